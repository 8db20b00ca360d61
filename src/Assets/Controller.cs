/*
 * Runs a find-the-odd-tile colour game. Each round paints every tile one base colour and one
 * random tile a colour whose blue channel is higher. A tap on that tile advances the level, and
 * three wrong taps in a round end the game. Start loads the saved best score, picks the UI
 * language and builds the first round, and Update counts down a 60-second timer. CheckAnswer,
 * Fault and YouLose share LevelCounter, FaultNumber and CubeRandomNumber. Losing saves the best
 * score, disables the referenced controller and opens the play-again slider.
 */
using UnityEngine;
using UnityEngine.UI;
namespace SmartLocalization
{
    public class Controller : MonoBehaviour {
        public SliderControl slidercontrol;
        public Controller ControllerScript;
        public Text test; 
        private LanguageManager languageManager;
        public Text RestartDescription;
        public Text SkorText;
        public Text TimerText;
        public Text PlayAgainText;
        public Text PlayAgainScoreText;
        public Text GameOverText;
        public Text ShareText;


        public GameObject Level1, Level2, LevelDefault;


        public Image Level1_Cube_1, Level1_Cube_2, Level1_Cube_3, Level1_Cube_4;
        public Image Level2_Cube_1, Level2_Cube_2, Level2_Cube_3, Level2_Cube_4, Level2_Cube_5, Level2_Cube_6, Level2_Cube_7, Level2_Cube_8, Level2_Cube_9;
        public Image Cube_1, Cube_2, Cube_3, Cube_4, Cube_5, Cube_6, Cube_7, Cube_8, Cube_9, Cube_10, Cube_11, Cube_12, Cube_13, Cube_14, Cube_15, Cube_16;
        /// <summary>
        /// Colour of the single odd tile; every other tile gets ColorMaterial.
        /// </summary>
        Color ColorMaterialDifferent;
        Color ColorMaterial;
        /// <summary>
        /// 1-based index of the odd tile in the current round, compared with the index passed to
        /// TouchDetect.
        /// </summary>
        int CubeRandomNumber;
        float ColorRandomNumber1, ColorRandomNumber2, ColorRandomNumber3, ColorRandomNumber4;
        /// <summary>
        /// The score is always LevelCounter - 1, because the counter starts at 1 before any correct
        /// tap.
        /// </summary>
        int LevelCounter = 1;
        float Timer = 60;
        int BestScore;
        /// <summary>
        /// Wrong taps in the current round; Construct resets it, so faults do not carry over
        /// between rounds.
        /// </summary>
        int FaultNumber = 0;
        public Image Fault1, Fault2, Fault3;
        public Sprite Gray, Red;
        public Image ProgressCircle;
        float DifficultyNumber;
        public GameObject PlayAgainGameObject;
        /// <summary>
        /// True while play is running; YouLose sets it false, which stops the timer and the
        /// progress circle.
        /// </summary>
        bool isLose=true;

       
        void Start()
        {
            // On first run the key is created with 0, and BestScore keeps its default of 0.
            if (PlayerPrefs.HasKey("SaveScore"))
            {
                BestScore = PlayerPrefs.GetInt("SaveScore");
            }
            else
            {
                PlayerPrefs.SetInt("SaveScore", 0);
            }
            languageManager = LanguageManager.Instance;
            // Any system language other than Turkish falls back to en-US.
            if (Application.systemLanguage.ToString().Equals("Turkish"))
            {
                languageManager.ChangeLanguage("tr-TR");
                Debug.Log("Language Turkish");
            }
            else
            {
                languageManager.ChangeLanguage("en-US");
                Debug.Log("Language English");
            }
            SkorText.text = languageManager.GetTextValue("Score") +" 0";
            PlayAgainText.text = languageManager.GetTextValue("PlayAgain.text");
            RestartDescription.text = languageManager.GetTextValue("BestScore") +" "+ BestScore;
            GameOverText.text = languageManager.GetTextValue("GameOver.text");
            ShareText.text = languageManager.GetTextValue("Share");
            Timer = 60;
            LevelCounter = 1;
            // Construct writes the difficulty label through languageManager, so it must run after
            // the language is set.
            Construct();
        }
        
        /// <summary>
        /// CubeNumber is a 1-based tile index, matched directly against CubeRandomNumber.
        /// </summary>
        public void TouchDetect(int CubeNumber) {
            CheckAnswer(CubeNumber);
        }
        void Update() {

            if (isLose)
            {
                
                Timer -= Time.deltaTime;
                TimerText.text = Timer.ToString("00");
                // The circle loses 1/60 of its fill per second, so it empties together with the
                // 60-second timer; at 60 fps each frame removes about 0.00028.
                ProgressCircle.fillAmount -= 1f / 60 * Time.deltaTime;


                // YouLose clears isLose, so this branch fires once rather than on every frame
                // after zero.
                if (Timer <= 0)
                {
                    YouLose();
                }
            }
            Debug.Log(LevelCounter);
        }
       
        /// <summary>
        /// Builds one round: it clears the fault markers, draws the colours, paints all three
        /// grids, activates the grid for the level and repaints one index with the odd colour.
        /// </summary>
        void Construct() {
            FaultNumber = 0;
            Fault1.sprite = Gray;
            Fault2.sprite = Gray;
            Fault3.sprite = Gray;



            ColorRandomNumber1 = Random.Range(0.2f, 1.1f);
            ColorRandomNumber2 = Random.Range(0.2f, 1.1f); 
            ColorRandomNumber3 = Random.Range(0.2f, 1.1f);
            ColorRandomNumber4 = Random.Range(0.3f, 1.1f);
            // Difference (0.08 to 0.16) is subtracted only from blue in the base colour, so the
            // odd tile differs from the others in that channel alone.
            float Difference = Random.Range(0.08f, 0.16f);
            Debug.Log("ColorRandomNumber1 > " + ColorRandomNumber1 + "  -- ColorRandomNumber2  > " + ColorRandomNumber2 + "   - - ColorRandomNumber3  > " + ColorRandomNumber3);

            ColorMaterialDifferent = new Vector4(ColorRandomNumber1, ColorRandomNumber2, ColorRandomNumber3, ColorRandomNumber4);
            ColorMaterial = new Vector4(ColorRandomNumber1,ColorRandomNumber2, ColorRandomNumber3 - Difference, ColorRandomNumber4);
           
            Debug.Log("Aradaki Fark > "+ Difference);

            // Hidden grids are painted too, so whichever grid is active shows this round's
            // colours.
            Level1_Cube_1.color = ColorMaterial;
            Level1_Cube_2.color = ColorMaterial;
            Level1_Cube_3.color = ColorMaterial;
            Level1_Cube_4.color = ColorMaterial;

            Level2_Cube_1.color = ColorMaterial;
            Level2_Cube_2.color = ColorMaterial;
            Level2_Cube_3.color = ColorMaterial;
            Level2_Cube_4.color = ColorMaterial;
            Level2_Cube_5.color = ColorMaterial;
            Level2_Cube_6.color = ColorMaterial;
            Level2_Cube_7.color = ColorMaterial;
            Level2_Cube_8.color = ColorMaterial;
            Level2_Cube_9.color = ColorMaterial;


            Cube_1.color = ColorMaterial;
            Cube_2.color = ColorMaterial;
            Cube_3.color = ColorMaterial;
            Cube_4.color = ColorMaterial;
            Cube_5.color = ColorMaterial;
            Cube_6.color = ColorMaterial;
            Cube_7.color = ColorMaterial;
            Cube_8.color = ColorMaterial;
            Cube_9.color = ColorMaterial;
            Cube_10.color = ColorMaterial;
            Cube_11.color = ColorMaterial;
            Cube_12.color = ColorMaterial;
            Cube_13.color = ColorMaterial;
            Cube_14.color = ColorMaterial;
            Cube_15.color = ColorMaterial;
            Cube_16.color = ColorMaterial;

            
            // Integer Random.Range excludes its upper bound: Range(1, 5) gives 1–4, matching the
            // 4-, 9- and 16-tile grids. Level 4 and above take the default branch, which leaves
            // the 16-tile grid from level 3 active.
            switch (LevelCounter)
            {
                case 1:
                    Level1.SetActive(true);
                    Level2.SetActive(false);
                    LevelDefault.SetActive(false);
                    CubeRandomNumber = Random.Range(1, 5);
                    Debug.Log("case1");
                    break;
                case 2:
                    Level2.SetActive(true);
                    Level1.SetActive(false);
                    LevelDefault.SetActive(false);
                    CubeRandomNumber = Random.Range(1, 10);
                    break;
                case 3:
                    LevelDefault.SetActive(true);
                    Level1.SetActive(false);
                    Level2.SetActive(false);
                    CubeRandomNumber = Random.Range(1, 17);
                    break;

                default:
                    
                    CubeRandomNumber = Random.Range(1, 17);
                    break;
            }
            
            // Each index is repainted in every grid that has it; indices 10–16 exist only in the
            // 16-tile set.
            switch (CubeRandomNumber)
            {
                case 1:
                    Level1_Cube_1.color = ColorMaterialDifferent;
                    Level2_Cube_1.color = ColorMaterialDifferent;
                    Cube_1.color = ColorMaterialDifferent;
                    break;
                case 2:
                    Level1_Cube_2.color = ColorMaterialDifferent;
                    Level2_Cube_2.color = ColorMaterialDifferent;
                    Cube_2.color = ColorMaterialDifferent;
                    break;
                case 3:
                    Level1_Cube_3.color = ColorMaterialDifferent;
                    Level2_Cube_3.color = ColorMaterialDifferent;
                    Cube_3.color = ColorMaterialDifferent;
                    break;
                case 4:
                    Level1_Cube_4.color = ColorMaterialDifferent;
                    Level2_Cube_4.color = ColorMaterialDifferent;
                    Cube_4.color = ColorMaterialDifferent;
                    break;
                case 5:
                    Level2_Cube_5.color = ColorMaterialDifferent;
                    Cube_5.color = ColorMaterialDifferent;
                    break;
                case 6:
                    Level2_Cube_6.color = ColorMaterialDifferent;
                    Cube_6.color = ColorMaterialDifferent;
                    break;
                case 7:
                    Level2_Cube_7.color = ColorMaterialDifferent;
                    Cube_7.color = ColorMaterialDifferent;
                    break;
                case 8:
                    Level2_Cube_8.color = ColorMaterialDifferent;
                    Cube_8.color = ColorMaterialDifferent;
                    break;
                case 9:
                    Level2_Cube_9.color = ColorMaterialDifferent;
                    Cube_9.color = ColorMaterialDifferent;
                    break;
                case 10:
                    Cube_10.color = ColorMaterialDifferent;
                    break;
                case 11:
                    Cube_11.color = ColorMaterialDifferent;
                    break;
                case 12:
                    Cube_12.color = ColorMaterialDifferent;
                    break;
                case 13:
                    Cube_13.color = ColorMaterialDifferent;
                    break;
                case 14:
                    Cube_14.color = ColorMaterialDifferent;
                    break;
                case 15:
                    Cube_15.color = ColorMaterialDifferent;
                    break;
                case 16:
                    Cube_16.color = ColorMaterialDifferent;
                    break;
                default:

                    break;
            }
            Debug.Log("Random Cube > " + CubeRandomNumber);

            // The value is inversely proportional to the colour gap: 8/0.08 = 100 and 8/0.16 = 50,
            // so the label runs from 50 to 100 and rises as the gap shrinks.
            DifficultyNumber = 8f / Difference;
            Debug.Log(DifficultyNumber.ToString("00.00"));
            test.text =languageManager.GetTextValue("Difficulty.text") +" %" + DifficultyNumber.ToString("00.00");
           
        }
     
        void CheckAnswer(int CubeNumber) {
            if (CubeNumber == CubeRandomNumber)
            {
                // The level rises before Construct, so the new round uses the next grid. For
                // example, the first correct tap turns LevelCounter 1 into 2 and shows a score of
                // 1.
                LevelCounter++;
                Construct();
                SkorText.text = languageManager.GetTextValue("Score")+" " + (LevelCounter - 1);
                Debug.Log("Bildin!");
            }
            else
            {
                Debug.Log("Bilemedin!");
                Fault();
            }
        }
        void Fault() {
            FaultNumber++;
            
            // The markers turn red in order; the third fault ends the game, and the default branch
            // covers any call after that.
            switch (FaultNumber)
            {
                case 1:
                    Fault1.sprite = Red;
                    break;
                case 2:
                    Fault2.sprite = Red;
                    break;
                case 3:
                    Fault3.sprite = Red;
                    YouLose();
                    break;
               
                default:
                    YouLose();
                    break;
            }
        }
        void YouLose() {
          
            //Skor Tutar | Save score 
            if ((LevelCounter - 1)>BestScore)
            {
                PlayerPrefs.SetInt("SaveScore", LevelCounter-1);
            }

            // Disabling the referenced controller stops its Update, and isLose = false also halts
            // the timer.
            ControllerScript.enabled = false;
            slidercontrol.OpenStop();
            isLose = false;
            PlayAgainScoreText.text = (LevelCounter-1).ToString();
            // Read back from PlayerPrefs, so the label shows the stored best, whether or not it
            // changed.
            RestartDescription.text = languageManager.GetTextValue("BestScore") + " " + PlayerPrefs.GetInt("SaveScore");
            
        }
        
        public void PlayAgainButton()
        {
            // Loads the scene at build index 1 again, which brings back the starting field values.
            Application.LoadLevel(1);

        }
        public void ShareButton() {

        }
        
       
    }
}
