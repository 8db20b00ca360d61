// Stands in for the Unity engine, which can't be had here: only the members that the scripts and the
// example call. The example does Unity's part: it hands over the scenes and drives the player loop.
using System;
using System.Buffers.Binary;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.IO.Hashing;
using System.Linq;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
    public class Object
    {
        public static void DontDestroyOnLoad(Object target)
        {
            PlayerLoop.Kept.Add(target);
        }

        // Memory here is the runtime's own: there is nothing to release.
        public static void Destroy(Object target)
        {
        }
    }

    public class MonoBehaviour : Object
    {
        public bool enabled = true;
        internal bool started;

        public void StartCoroutine(IEnumerator routine)
        {
            // This returns nothing, where Unity returns a Coroutine handle; as in Unity, the
            // routine runs to its first yield at once.
            PlayerLoop.Advance(new PlayerLoop.Routine { Owner = this, Body = routine });
        }
    }

    // Unity's player loop: the example hands it the build's scenes and runs its frames.
    public static class PlayerLoop
    {
        internal class Routine
        {
            public MonoBehaviour Owner;
            public IEnumerator Body;
            public Func<bool> Ready;
            public bool EndOfFrame;
        }

        public static readonly List<MonoBehaviour> Live = new List<MonoBehaviour>();
        internal static readonly HashSet<Object> Kept = new HashSet<Object>();
        static readonly List<Routine> routines = new List<Routine>();
        static Func<MonoBehaviour[]>[] scenes;

        // A fresh start of the player with the build's scenes, none loaded yet.
        public static void Reset(params Func<MonoBehaviour[]>[] buildScenes)
        {
            scenes = buildScenes;
            Live.Clear();
            Kept.Clear();
            routines.Clear();
            Time.time = 0;
        }

        internal static void Load(int scene)
        {
            Live.RemoveAll(script => !Kept.Contains(script));
            routines.RemoveAll(routine => !Live.Contains(routine.Owner));
            Live.AddRange(scenes[scene]());
        }

        public static void RunFrame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            Time.frameCount++;
            foreach (MonoBehaviour script in Live.ToArray())
            {
                if (!script.started && script.enabled)
                {
                    script.started = true;
                    if (Call(script, "Start") is IEnumerator routine)
                    {
                        script.StartCoroutine(routine);
                    }
                }
            }
            foreach (MonoBehaviour script in Live.ToArray())
            {
                if (script.enabled)
                {
                    Call(script, "Update");
                }
            }
            Array.ForEach(routines.Where(routine => !routine.EndOfFrame && routine.Ready()).ToArray(), Advance);
            Array.ForEach(routines.Where(routine => routine.EndOfFrame).ToArray(), Advance);
        }

        static object Call(MonoBehaviour script, string name)
        {
            MethodInfo method = script.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            return method?.Invoke(script, null);
        }

        // Runs a coroutine on to its next yield and notes what it waits for.
        internal static void Advance(Routine routine)
        {
            routines.Remove(routine);
            if (!routine.Body.MoveNext())
            {
                return;
            }
            object wait = routine.Body.Current;
            int frame = Time.frameCount;
            float resumeTime = Time.time + ((wait as WaitForSeconds)?.Seconds ?? 0);
            routine.EndOfFrame = wait is WaitForEndOfFrame;
            routine.Ready = () => wait is WaitForSeconds ? Time.time >= resumeTime : Time.frameCount > frame;
            routines.Add(routine);
        }
    }

    public class WaitForSeconds
    {
        internal readonly float Seconds;

        public WaitForSeconds(float seconds)
        {
            Seconds = seconds;
        }
    }

    public class WaitForEndOfFrame
    {
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public enum SystemLanguage
    {
        English,
        Turkish
    }

    public static class Application
    {
        static string dataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "FindTheDifferent");

        public static bool isEditor
        {
            // This is fixed at false, as in a built player, while Unity gives true in the editor.
            get { return false; }
        }

        public static SystemLanguage systemLanguage
        {
            // Every culture but Turkish reads as English here, where Unity reports the device's
            // actual language.
            get { return CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "tr" ? SystemLanguage.Turkish : SystemLanguage.English; }
        }

        public static string persistentDataPath
        {
            get { return Directory.CreateDirectory(dataPath).FullName; }
            // Unity's persistentDataPath is read-only; the setter lets each test use a folder of
            // its own.
            set { dataPath = value; }
        }

        public static void LoadLevel(int index)
        {
            PlayerLoop.Load(index);
        }
    }

    // Kept in a key=value file under Application.persistentDataPath.
    public static class PlayerPrefs
    {
        static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); }
        }

        static Dictionary<string, string> Read()
        {
            return File.Exists(FilePath) ? File.ReadLines(FilePath).Select(line => line.Split('=', 2)).ToDictionary(pair => pair[0], pair => pair[1]) : new Dictionary<string, string>();
        }

        static void Write(string key, object value)
        {
            // Unity keeps preferences in memory until PlayerPrefs.Save or quit, while here every
            // set rewrites the whole file and every get rereads it.
            Dictionary<string, string> prefs = Read();
            prefs[key] = Convert.ToString(value, CultureInfo.InvariantCulture);
            File.WriteAllLines(FilePath, prefs.Select(pair => pair.Key + "=" + pair.Value));
        }

        public static bool HasKey(string key)
        {
            return Read().ContainsKey(key);
        }

        public static int GetInt(string key)
        {
            return Read().TryGetValue(key, out string value) ? int.Parse(value, CultureInfo.InvariantCulture) : 0;
        }

        public static string GetString(string key)
        {
            return Read().GetValueOrDefault(key, "");
        }

        public static void SetInt(string key, int value)
        {
            Write(key, value);
        }

        public static void SetString(string key, string value)
        {
            Write(key, value);
        }

        public static void SetFloat(string key, float value)
        {
            Write(key, value);
        }
    }

    public class GameObject
    {
        public bool activeSelf { get; private set; } = true;

        public void SetActive(bool value)
        {
            activeSelf = value;
        }
    }

    public class Animation
    {
        string playing;

        public void Play(string animation)
        {
            // Only the name is kept, so IsPlaying stays true until Stop or another Play, where
            // Unity turns it false once a non-looping clip has played out.
            playing = animation;
        }

        public void Stop()
        {
            playing = null;
        }

        public bool IsPlaying(string name)
        {
            return playing == name;
        }
    }

    public class Sprite
    {
        public string name;
    }

    public struct Vector4
    {
        public float x, y, z, w;

        public Vector4(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }
    }

    public struct Color
    {
        public float r, g, b, a;

        public static implicit operator Color(Vector4 v)
        {
            return new Color { r = v.x, g = v.y, b = v.z, a = v.w };
        }
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        // Max exclusive.
        public static int Range(int min, int max)
        {
            return random.Next(min, max);
        }

        // Both ends inclusive.
        public static float Range(float min, float max)
        {
            return min + (max - min) * (float)(random.Next() / (double)(int.MaxValue - 1));
        }
    }

    public static class Debug
    {
        // The player log.
        public static void Log(object message)
        {
            // This writes to standard error, which keeps log lines apart from the example's
            // printed state on standard output.
            Console.Error.WriteLine(message);
        }
    }

    // A phone's screen.
    public static class Screen
    {
        public static int width
        {
            // The size is fixed at 720 by 1280, while Unity reports the real screen size.
            get { return 720; }
        }

        public static int height
        {
            get { return 1280; }
        }
    }

    public struct Rect
    {
        public float x, y, width, height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }
    }

    public enum TextureFormat
    {
        RGB24
    }

    public class Texture2D : Object
    {
        readonly int width, height;
        readonly byte[] pixels;

        public Texture2D(int width, int height, TextureFormat format, bool mipChain)
        {
            this.width = width;
            this.height = height;
            // mipChain is ignored, so no mipmaps are made even where Unity would make them.
            pixels = new byte[width * height * 3];
        }

        // There is no renderer here: the pixels stay blank.
        public void ReadPixels(Rect source, int destX, int destY)
        {
        }

        /// <summary>
        /// This is empty, while Unity uploads the changed pixels to the graphics card.
        /// </summary>
        public void Apply()
        {
        }

        public byte[] EncodeToPNG()
        {
            MemoryStream image = new MemoryStream();
            using (ZLibStream zlib = new ZLibStream(image, CompressionLevel.Optimal, true))
            {
                for (int row = 0; row < height; row++)
                {
                    zlib.WriteByte(0);
                    zlib.Write(pixels, row * width * 3, width * 3);
                }
            }
            byte[] header = new byte[13];
            BinaryPrimitives.WriteInt32BigEndian(header, width);
            BinaryPrimitives.WriteInt32BigEndian(header.AsSpan(4), height);
            header[8] = 8;
            header[9] = 2;
            MemoryStream png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            WriteChunk(png, "IHDR", header);
            WriteChunk(png, "IDAT", image.ToArray());
            WriteChunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static void WriteChunk(Stream png, string type, byte[] data)
        {
            byte[] body = Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
            byte[] number = new byte[4];
            BinaryPrimitives.WriteInt32BigEndian(number, data.Length);
            png.Write(number);
            png.Write(body);
            BinaryPrimitives.WriteUInt32BigEndian(number, Crc32.HashToUInt32(body));
            png.Write(number);
        }
    }
}

namespace UnityEngine.UI
{
    public class Text
    {
        public string text;
    }

    public class Image
    {
        public Color color;
        public Sprite sprite;
        float fill = 1;

        public float fillAmount
        {
            get { return fill; }
            set { fill = Math.Clamp(value, 0, 1); }
        }
    }
}
