// Stand-in for Unity's static services that the game calls: Time, Screen, Input, Application,
// PlayerPrefs, Resources, Debug and GUI. What the game hands to the outside is printed.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime => Engine.FrameTime;
    }

    public static class Screen
    {
        public static int width => 1080;
        public static int height => 1920;
    }

    public enum KeyCode
    {
        None = 0,
        Escape = 27
    }

    /// <summary>
    /// The example sets the state for one frame; the frame clears it.
    /// </summary>
    public static class Input
    {
        public static Vector3 mousePosition;
        public static bool mouseHeld;
        public static bool mouseReleased;
        public static KeyCode keyReleased;

        public static bool GetMouseButton(int button)
        {
            return mouseHeld;
        }

        public static bool GetMouseButtonUp(int button)
        {
            return mouseReleased;
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return keyReleased == key;
        }
    }

    public enum SystemLanguage
    {
        English,
        Russian
    }

    public static class Application
    {
        public static bool hasQuit;

        public static SystemLanguage systemLanguage => CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "ru" ? SystemLanguage.Russian : SystemLanguage.English;

        public static void OpenURL(string url)
        {
            Console.WriteLine("OpenURL " + url);
        }

        public static void Quit()
        {
            hasQuit = true;
            Console.WriteLine("Quit");
        }
    }

    /// <summary>
    /// Kept in memory for the life of the process; a missing key reads 0 or "".
    /// </summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static int GetInt(string key)
        {
            return values.TryGetValue(key, out object value) && value is int number ? number : 0;
        }

        public static void SetInt(string key, int value)
        {
            values[key] = value;
        }

        public static string GetString(string key)
        {
            return values.TryGetValue(key, out object value) && value is string text ? text : "";
        }

        public static void SetString(string key, string value)
        {
            values[key] = value;
        }

        public static void DeleteAll()
        {
            values.Clear();
        }
    }

    public static class Resources
    {
        /// <summary>
        /// A sprite from Resources/PATH.png beside the game's build, or null when there is none.
        /// </summary>
        public static T Load<T>(string path) where T : Object
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".png");
            if (typeof(T) != typeof(Sprite) || !File.Exists(file))
            {
                return null;
            }
            Texture2D texture = new Texture2D(1, 1);
            texture.LoadImage(File.ReadAllBytes(file));
            Sprite sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
            sprite.name = Path.GetFileName(path);
            return sprite as T;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Engine.Log(message?.ToString() ?? "Null");
        }

        public static void LogError(object message)
        {
            Engine.Log("Error: " + (message is Exception e ? e.GetType().Name + ": " + e.Message : message));
        }
    }

    /// <summary>
    /// Draws nothing: a box prints its text, a button where to tap it.
    /// </summary>
    public static class GUI
    {
        public static void Box(Rect position, string text)
        {
            Engine.Log("GUI.Box " + text);
        }

        /// <summary>
        /// True when the frame's tap is released inside the rectangle; GUI's y is from the top.
        /// </summary>
        public static bool Button(Rect position, string text)
        {
            float centreX = position.x + position.width / 2, centreY = Screen.height - position.y - position.height / 2;
            Engine.Log(string.Format(CultureInfo.InvariantCulture, "GUI.Button {0} at {1} {2}", text, centreX, centreY));
            return Input.mouseReleased && position.Contains(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y));
        }
    }
}
