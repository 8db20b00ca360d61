/*
 * Drives the example's scenes through Program.Begin and Program.Run, the entry points that typed
 * lines reach, and checks scripts found in PlayerLoop.Live and fields read by reflection. xUnit
 * builds a new GameTests for each test, so the constructor's fresh data folder keeps saved scores,
 * dates and screenshots from leaking between tests. The player loop, time, data path and console
 * are static and shared, which is why parallel runs are turned off. OddCube finds the cube that a
 * correct tap must hit, and a wrong tap steps one past it.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using SmartLocalization;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays the example's scenes with typed lines, on PlayerPrefs of its own.
public class GameTests
{
    /// <summary>
    /// The culture is set before Begin because the menu's texts follow the UI language it finds
    /// when it loads.
    /// </summary>
    public GameTests()
    {
        Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
        CultureInfo.CurrentUICulture = new CultureInfo("en-US");
        Program.Begin();
    }

    static T Live<T>()
    {
        // Single fails the test when no script of type T is live, as after a scene that did not
        // load, or when more than one is.
        return PlayerLoop.Live.OfType<T>().Single();
    }

    // The number of the one cube whose colour differs in the level shown.
    static int OddCube(Controller game, string cube, int count)
    {
        Color[] colours = Enumerable.Range(1, count).Select(number => ((Image)typeof(Controller).GetField(cube + number).GetValue(game)).color).ToArray();
        // The odd numbers are those whose colour occurs once, and the next check demands that all
        // other cubes share one colour: for colours A, A, B, A the result is 3, while all-alike
        // colours leave none and Single throws.
        int[] odd = Enumerable.Range(1, count).Where(number => colours.Count(colour => colour.Equals(colours[number - 1])) == 1).ToArray();
        Assert.Equal(count - 1, colours.Count(colour => !colour.Equals(colours[odd.Single() - 1])));
        return odd.Single();
    }

    [Theory]
    [InlineData("en-US", "Find The Different", "Start", "Watch")]
    [InlineData("tr-TR", "Farklı Olanı Bul", "Başla", "İzle")]
    public void MenuShowsTheTextsOfTheSystemLanguage(string culture, string appName, string button, string adsButton)
    {
        // Calling Begin again, after the constructor's call, reloads the menu under this culture,
        // and Application.systemLanguage turns "tr" into Turkish.
        CultureInfo.CurrentUICulture = new CultureInfo(culture);
        Program.Begin();
        Enter menu = Live<Enter>();
        Assert.Equal(appName, menu.AppName.text);
        Assert.Equal(button, menu.Button.text);
        Assert.Equal(adsButton, menu.AdsButtonText.text);
        Assert.False(string.IsNullOrEmpty(menu.AppDescription.text + menu.AdsDescription.text));
    }

    [Fact]
    public void WeaselButtonShowsTheWeaselText()
    {
        Program.Run("Enter.SenCakal");
        Assert.Equal("You weasel!", Live<Enter>().Test.text);
    }

    [Fact]
    public void StartButtonLoadsTheGameAndStopsTheMenu()
    {
        Program.Run("Enter.StartButton");
        Assert.Single(PlayerLoop.Live.OfType<Controller>());
        Assert.Empty(PlayerLoop.Live.OfType<Enter>());
        Assert.Empty(PlayerLoop.Live.OfType<AdsSliderControl>());
        // UnityAdsDemoSimple outlives the load only because it is in the kept set, the one thing
        // Load spares, and Single also shows that the game scene did not add a second one.
        Assert.Single(PlayerLoop.Live.OfType<UnityAdsDemoSimple>());
    }

    [Fact]
    public void ARoundStartsAtLevelOneWithOneOddCube()
    {
        Program.Run("Enter.StartButton");
        Controller game = Live<Controller>();
        Assert.Equal("Score: 0", game.SkorText.text);
        Assert.Equal("60", game.TimerText.text);
        Assert.Equal("Best Score: 0", game.RestartDescription.text);
        Assert.True(game.Level1.activeSelf && !game.Level2.activeSelf && !game.LevelDefault.activeSelf);
        OddCube(game, "Level1_Cube_", 4);
        Assert.StartsWith("Difficulty %", game.test.text);
    }

    [Fact]
    public void TappingTheOddCubeScoresAndGrowsTheGridAndAnotherCubeIsAFault()
    {
        Program.Run("Enter.StartButton");
        Controller game = Live<Controller>();
        // odd % 4 + 1 always names a different cube: an odd cube of 4 gives 1, and 2 gives 3.
        Program.Run("Controller.TouchDetect " + (OddCube(game, "Level1_Cube_", 4) % 4 + 1));
        Assert.Equal("Red", game.Fault1.sprite.name);
        Assert.Equal("Score: 0", game.SkorText.text);

        Program.Run("Controller.TouchDetect " + OddCube(game, "Level1_Cube_", 4));
        Assert.Equal("Score: 1", game.SkorText.text);
        Assert.True(game.Level2.activeSelf && !game.Level1.activeSelf);
        Assert.Equal("Gray", game.Fault1.sprite.name);

        Program.Run("Controller.TouchDetect " + OddCube(game, "Level2_Cube_", 9));
        Program.Run("Controller.TouchDetect " + OddCube(game, "Cube_", 16));
        Assert.Equal("Score: 3", game.SkorText.text);
        Assert.True(game.LevelDefault.activeSelf && !game.Level2.activeSelf);
        OddCube(game, "Cube_", 16);
    }

    [Fact]
    public void TheClockCountsDownAndEndsTheGameAtSixtySeconds()
    {
        Program.Run("Enter.StartButton");
        Controller game = Live<Controller>();
        Program.Run("wait 59");
        Assert.Equal("01", game.TimerText.text);
        Assert.InRange(game.ProgressCircle.fillAmount, 0, 0.02f);
        Assert.True(game.enabled);
        Program.Run("wait 1");
        Assert.False(game.enabled);
        Assert.True(Live<SliderControl>().Anim.IsPlaying("PlayAgainCome"));
    }

    [Fact]
    public void TheThirdFaultEndsTheGameAndKeepsTheBestScore()
    {
        Program.Run("Enter.StartButton");
        Controller game = Live<Controller>();
        Program.Run("Controller.TouchDetect " + OddCube(game, "Level1_Cube_", 4));
        // This is one past the odd cube of the 3x3 grid, wrapping 9 to 1, so the same wrong cube
        // is tapped three times.
        int wrong = OddCube(game, "Level2_Cube_", 9) % 9 + 1;
        Program.Run("Controller.TouchDetect " + wrong);
        Program.Run("Controller.TouchDetect " + wrong);
        Assert.True(game.enabled);
        // The third fault disables the controller, so the player loop stops calling its Update,
        // and the test then checks that the timer text holds still over two seconds.
        Program.Run("Controller.TouchDetect " + wrong);
        Assert.True(Live<SliderControl>().Anim.IsPlaying("PlayAgainCome"));
        Assert.False(game.enabled);
        Assert.Equal("1", game.PlayAgainScoreText.text);
        Assert.Equal(1, PlayerPrefs.GetInt("SaveScore"));
        Assert.Equal("Best Score: 1", game.RestartDescription.text);
        string time = game.TimerText.text;
        Program.Run("wait 2");
        Assert.Equal(time, game.TimerText.text);
    }

    [Fact]
    public void PlayAgainStartsAFreshGameThatShowsTheBestScoreAlsoAfterARestart()
    {
        Program.Run("Enter.StartButton");
        Program.Run("Controller.TouchDetect " + OddCube(Live<Controller>(), "Level1_Cube_", 4));
        Program.Run("wait 60");
        Program.Run("Controller.PlayAgainButton");
        Controller game = Live<Controller>();
        Assert.True(game.enabled);
        Assert.Equal("Score: 0", game.SkorText.text);
        Assert.Equal("Best Score: 1", game.RestartDescription.text);

        Program.Run("wait 60");
        Assert.Equal(1, PlayerPrefs.GetInt("SaveScore"));
        // Begin resets the player but not Application.persistentDataPath, since the constructor
        // does not run again, so the saved PlayerPrefs file survives as it would over a restart.
        Program.Begin();
        Program.Run("Enter.StartButton");
        Assert.Equal("Best Score: 1", Live<Controller>().RestartDescription.text);
    }

    [Fact]
    public void ShareWritesAPngOfTheScreenAndTheOtherShareWaitsASecond()
    {
        Program.Run("Enter.StartButton");
        Program.Run("Share.ShareButton");
        byte[] png = File.ReadAllBytes(Directory.GetFiles(Application.persistentDataPath, "*.png").Single());
        Assert.Equal(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, png.Take(8));
        // Bytes 16 to 19 hold the IHDR width in big-endian order, after the 8-byte signature, the
        // 4-byte chunk length and the 4-byte type; bytes 20 to 23 hold the height.
        Assert.Equal(Screen.width, png[16] << 24 | png[17] << 16 | png[18] << 8 | png[19]);
        Assert.Equal(Screen.height, png[20] << 24 | png[21] << 16 | png[22] << 8 | png[23]);

        File.Delete(Directory.GetFiles(Application.persistentDataPath, "*.png").Single());
        Program.Run("AllShareScreenPic.ShareButton");
        // Nothing is written in the press's own frame, and one more second of frames, 30 of them,
        // is needed.
        Assert.Empty(Directory.GetFiles(Application.persistentDataPath, "*.png"));
        Program.Run("wait 1");
        Assert.Single(Directory.GetFiles(Application.persistentDataPath, "*.png"));
    }

    [Fact]
    public void TheAdsPanelShowsOnceADay()
    {
        AdsSliderControl slider = Live<AdsSliderControl>();
        Assert.True(Live<UnityAdsDemoSimple>().AdsGameObject.activeSelf);
        Assert.True(slider.Anim.IsPlaying("AdsAgain"));
        Program.Run("UnityAdsDemoSimple.ShowAdsButton");
        Assert.False(slider.SliderGameObject.activeSelf);
        Assert.Equal(DateTime.Today.ToString(), PlayerPrefs.GetString("Yesterday"));

        // A restart on the same day finds today's date saved, so the panel stays hidden and
        // AdsAgain does not play.
        Program.Begin();
        Assert.False(Live<UnityAdsDemoSimple>().AdsGameObject.activeSelf);
        Assert.False(Live<AdsSliderControl>().Anim.IsPlaying("AdsAgain"));
    }

    [Fact]
    public void ALineThatNamesNoMethodSaysSoAndChangesNothing()
    {
        // Standard output is captured to read Press's message, then reset to a fresh auto-flushing
        // writer so that later output still appears.
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        Program.Run("Enter.Nothing");
        Program.Run("Enter.StartButton 2");
        Console.SetOut(new StreamWriter(Console.OpenStandardOutput()) { AutoFlush = true });
        Assert.Contains("'Enter.Nothing' names no", output.ToString());
        Assert.Contains("'Enter.StartButton 2' names no", output.ToString());
        Assert.Single(PlayerLoop.Live.OfType<Enter>());
    }
}
