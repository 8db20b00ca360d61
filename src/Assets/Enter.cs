/*
 * Fills the start screen's texts in Turkish or English and loads the scene at build index 1 when
 * the start button is pressed. The language follows the device's system language and is set on the
 * LanguageManager singleton before any text is fetched by key.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SmartLocalization
{
    public class Enter : MonoBehaviour
    {
        private LanguageManager languageManager;
        public Text AppName, Button, AppDescription;
        public Text AdsDescription, AdsButtonText;

        public Text Test;
        void Start()
        {
           
            languageManager = LanguageManager.Instance;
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
            AppName.text = languageManager.GetTextValue("AppName");
            Button.text = languageManager.GetTextValue("Button.Start");
            AppDescription.text = languageManager.GetTextValue("App.Description");
            AdsDescription.text = languageManager.GetTextValue("Ads.text");
            AdsButtonText.text = languageManager.GetTextValue("Ads.button.text");
        }

        void Update()
        {

        }
        
        public void StartButton() {
          
            Application.LoadLevel(1);

        }

        /// <summary>
        /// languageManager is assigned only in Start, so this works only after Start has run.
        /// </summary>
        public void SenCakal() {
            Test.text =  languageManager.GetTextValue("Weasel");
            Debug.Log("Weasel");
        }
    }
}
