// Stand-in for Unity's Android bridge and, behind it, the device's activity, which is the
// Dordevel ad SDK: it prints what it is asked to show or do. Closing a shown ad is the user's:
// the SDK then sends "ad_closed" to the DordevelAds object (the example's `send` command).
using System;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        /// <summary>
        /// False runs the game as on a host other than Android: there is no activity.
        /// </summary>
        public static bool onDevice = true;
        static bool adLoaded;
        protected readonly string className;

        public AndroidJavaObject(string className)
        {
            this.className = className;
        }

        public void Call(string methodName, params object[] args)
        {
            Call<object>(methodName, args);
        }

        public T Call<T>(string methodName, params object[] args)
        {
            switch (className + "." + methodName)
            {
                case "activity.LoadAd":
                    adLoaded = true;
                    if ((bool)args[0])
                    {
                        Console.WriteLine("Dordevel SDK: ad shown");
                    }
                    return default;
                case "activity.isAdReady":
                    return (T)(object)adLoaded;
                case "activity.ShowAd":
                    Console.WriteLine("Dordevel SDK: ad shown");
                    return default;
                case "activity.LoadButton":
                case "activity.RunButtonAction":
                    Console.WriteLine("Dordevel SDK: " + methodName);
                    return default;
            }
            throw new AndroidJavaException("java.lang.NoSuchMethodError: " + className + "." + methodName);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }

        public T GetStatic<T>(string fieldName)
        {
            if (className + "." + fieldName == "com.unity3d.player.UnityPlayer.currentActivity")
            {
                return onDevice ? (T)(object)new AndroidJavaObject("activity") : default;
            }
            throw new AndroidJavaException("java.lang.NoSuchFieldError: " + className + "." + fieldName);
        }
    }

    public class AndroidJavaException : Exception
    {
        public AndroidJavaException(string message) : base(message)
        {
        }
    }
}
