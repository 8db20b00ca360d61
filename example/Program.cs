// Unity's part: makes the two scenes, runs frames and passes typed button presses to the scripts.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using SmartLocalization;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Drives the game's scripts as the engine and a player would: Main starts the player and hands
/// each standard-input line to Run until input ends. Begin resets the shared static PlayerLoop with
/// Menu as scene 0 and Game as scene 1 and loads the menu, so it must come before any Run. Run
/// either plays frames for a wait or calls a script's method through Press, then always runs one
/// more frame and prints the state through Show.
/// </summary>
public static class Program
{
    const float FrameLength = 1f / 30;

    public static void Main()
    {
        Begin();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Run(line);
        }
    }

    // Starts the player with the build's scenes, 0 the menu and 1 the game, and loads the menu.
    public static void Begin()
    {
        PlayerLoop.Reset(Menu, Game);
        Application.LoadLevel(0);
        PlayerLoop.RunFrame(FrameLength);
        Show();
    }

    // "wait S", or a script's public method as a button's On Click calls it: "Controller.TouchDetect 3".
    public static void Run(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 2 && words[0] == "wait" && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))
        {
            // Runs one frame fewer than round(S * 30), because the frame after this branch adds
            // the last one: "wait 2" runs 59 here plus 1, so 60 frames; "wait 0.01" rounds to 0
            // and runs only that one frame.
            for (int frame = 1; frame < Math.Round(seconds / FrameLength); frame++)
            {
                PlayerLoop.RunFrame(FrameLength);
            }
        }
        else
        {
            Press(line, words);
        }
        PlayerLoop.RunFrame(FrameLength);
        Show();
    }

    static void Press(string line, string[] words)
    {
        string[] name = words.FirstOrDefault("").Split('.');
        // Only a name of exactly two parts can match, so name[1] is read only once a script is
        // found; "Enter.StartButton" qualifies, while "StartButton" or a blank line does not.
        MonoBehaviour script = PlayerLoop.Live.FirstOrDefault(live => name.Length == 2 && live.GetType().Name == name[0]);
        // DeclaredOnly keeps inherited members such as StartCoroutine from being pressed.
        MethodInfo method = script?.GetType().GetMethod(name[1], BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
        // Words that parse become boxed ints and the others stay strings, so
        // "Controller.TouchDetect 3" gives [3]; any leftover string, or a count unlike the
        // method's parameters as in "Enter.StartButton 2", rejects the line.
        object[] args = words.Skip(1).Select(word => int.TryParse(word, out int number) ? number : (object)word).ToArray();
        if (method == null || method.GetParameters().Length != args.Length || args.Any(arg => arg is string))
        {
            Console.WriteLine("'" + line + "' names no live script's public method, with a whole number where it takes one");
            return;
        }
        method.Invoke(script, args);
    }

    /// <summary>
    /// The slider is built first so the ad script can hold it, and it then takes the ad script's
    /// AdsGameObject, so both refer to one panel; the array order is the order in which Start and
    /// Update run.
    /// </summary>
    static MonoBehaviour[] Menu()
    {
        AdsSliderControl slider = Fill(new AdsSliderControl());
        UnityAdsDemoSimple ads = Fill(new UnityAdsDemoSimple { gameId = "find-the-different", testMode = true, sliderControl = slider });
        slider.SliderGameObject = ads.AdsGameObject;
        return new MonoBehaviour[] { Fill(new Enter()), ads, slider };
    }

    /// <summary>
    /// The sprites are named because Show and the tests tell a fault mark's state only by its
    /// sprite's name; Share and AllShareScreenPic skip Fill, so any scene-object fields they
    /// declare stay null.
    /// </summary>
    static MonoBehaviour[] Game()
    {
        SliderControl slider = Fill(new SliderControl());
        Controller game = Fill(new Controller { slidercontrol = slider, Gray = new Sprite { name = "Gray" }, Red = new Sprite { name = "Red" } });
        game.ControllerScript = game;
        slider.SliderGameObject = game.PlayAgainGameObject;
        return new MonoBehaviour[] { game, slider, new Share(), new AllShareScreenPic() };
    }

    // Gives each empty Text, Image, GameObject and Animation field an object of its own, as the scene file does.
    static T Fill<T>(T script)
    {
        // Only public fields of the static type T that are still null are filled, so values set in
        // an initializer stay; each new object starts in its default state, such as an active
        // GameObject or an Image filled to 1.
        Type[] sceneObjects = { typeof(Text), typeof(Image), typeof(GameObject), typeof(Animation) };
        foreach (FieldInfo field in typeof(T).GetFields().Where(field => sceneObjects.Contains(field.FieldType) && field.GetValue(script) == null))
        {
            field.SetValue(script, Activator.CreateInstance(field.FieldType));
        }
        return script;
    }

    /// <summary>
    /// Scripts print in Live order, where scripts kept across a load come before the newly loaded
    /// scene's.
    /// </summary>
    static void Show()
    {
        Console.WriteLine("----");
        foreach (MonoBehaviour script in PlayerLoop.Live)
        {
            foreach (FieldInfo field in script.GetType().GetFields().Where(field => field.FieldType == typeof(Text)))
            {
                Console.WriteLine(script.GetType().Name + "." + field.Name + ": " + ((Text)field.GetValue(script)).text);
            }
            if (script is Controller game)
            {
                ShowLevel(game);
            }
            if (script is SliderControl slider && slider.Anim.IsPlaying("PlayAgainCome"))
            {
                Console.WriteLine("Play-again slider plays PlayAgainCome");
            }
            if (script is AdsSliderControl adsSlider)
            {
                Console.WriteLine("Ads panel " + (adsSlider.SliderGameObject.activeSelf ? "shown" : "hidden") + (adsSlider.Anim.IsPlaying("AdsAgain") ? ", slider plays AdsAgain" : ""));
            }
        }
    }

    // The level shown with each cube's number and colour, the fault marks and the progress circle.
    static void ShowLevel(Controller game)
    {
        // Only active levels print, with cubes numbered from 1 row by row, so the second row of
        // the 3x3 grid shows cubes 4, 5 and 6.
        foreach ((string level, string cube, int side) in new[] { ("Level1", "Level1_Cube_", 2), ("Level2", "Level2_Cube_", 3), ("LevelDefault", "Cube_", 4) })
        {
            if (!((GameObject)SceneObject(game, level)).activeSelf)
            {
                continue;
            }
            Console.WriteLine(level + " " + side + "x" + side);
            for (int row = 0; row < side; row++)
            {
                Console.WriteLine(string.Join("  ", Enumerable.Range(row * side + 1, side).Select(number => number.ToString().PadLeft(2) + " " + Colour((Image)SceneObject(game, cube + number)))));
            }
        }
        Console.WriteLine("Faults: " + game.Fault1.sprite.name + " " + game.Fault2.sprite.name + " " + game.Fault3.sprite.name + "  Progress circle: " + game.ProgressCircle.fillAmount.ToString("0.00"));
    }

    static object SceneObject(Controller game, string field)
    {
        return typeof(Controller).GetField(field).GetValue(game);
    }

    static string Colour(Image cube)
    {
        return "(" + cube.color.r.ToString("0.00") + " " + cube.color.g.ToString("0.00") + " " + cube.color.b.ToString("0.00") + ")";
    }
}
