/*
 * Connects the game to an Android ad SDK through the current Unity activity, and shows an
 * on-screen placeholder when no SDK object exists. Start asks SFun.checkRenvanexAdShow whether the
 * five-minute cooldown has passed, then gets the activity and calls LoadAd with that flag. Results
 * come back as string callbacks, which MessageHandler, ButtonReceiver and PushReceiver turn into
 * static events. The SDK object, placeholder flag and SeeAlsoButton are static, so the static
 * LoadButton, RunButtonAction and ShowAd reach the SDK only after some instance's Start has run.
 */
using System;
using System.Collections.Generic;
using MiniJSON;
using UnityEngine;

namespace Dordevel
{
    /// <summary>
    /// Holds a decoded button, filled by ButtonReceiver: a texture from the base64 image and its
    /// label.
    /// </summary>
    public class RenvanexButton
    {
        public Texture2D Texture;
        public String Text;
    }

    public class DordevelAds : MonoBehaviour
    {
        public bool ShowOnStart;
        /// <summary>
        /// Each event starts with an empty delegate, so raising it with no subscribers does not
        /// throw.
        /// </summary>
        public static event Action AdClosed = delegate { };
        public static event Action AdLeftApplication = delegate { };
        public static event Action ButtonLoaded = delegate { };
        public bool isAdReady
        {
            get
            {
                if (DordevelSDKObject != null)
                {
                    return DordevelSDKObject.Call<bool>("isAdReady");
                }
                return false;
            }
        }
        public static RenvanexButton SeeAlsoButton;
        public static event Action PushReceived = delegate { };
        static DordevelAds instance = null;
        /// <summary>
        /// The first component whose getter is read becomes the shared instance, and later reads
        /// return that one.
        /// </summary>
        public DordevelAds Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = this;
                }
                return instance;
            }
        }

        static AndroidJavaObject DordevelSDKObject = null;
        static bool DummyAdShow = false;

        private void Awake()
        {
            DontDestroyOnLoad(this);
            // Once an earlier object of this type exists, a new copy destroys its own GameObject.
            if (FindObjectsOfType(GetType()).Length > 1)
            {
                Destroy(gameObject);
            }
        }

        // Use this for initialization
        void Start()
        {
            // True when no show time is stored or more than five whole minutes have passed since
            // it.
            ShowOnStart = SFun.checkRenvanexAdShow();
            DontDestroyOnLoad(gameObject);
            InitRenvanexSDK(ShowOnStart);
        }

        void InitRenvanexSDK(bool showOnStart)
        {
            AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            DordevelSDKObject = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            DordevelSDKObject.Call("LoadAd", showOnStart);
        }

        public void MessageHandler(string message)
        {
            // Only "ad_closed" maps to an event; any other string is logged as an error and
            // dropped.
            switch (message)
            {
                case "ad_closed":
                    AdClosed();
                    break;
                default:
                    Debug.LogError("Unhandled message : " + message);
                    break;
            }
        }
        public void ButtonReceiver(string buttonData)
        {
            // Expects a JSON object with string fields "text" and "image" (base64); input that
            // does not decode to an object stops here.
            Dictionary<string, object> deserializedButton = Json.Deserialize(buttonData) as Dictionary<string, object>;
            if (deserializedButton == null)
            {
                Debug.LogError("Error decode json");
                return;
            }
            RenvanexButton resultButton = new RenvanexButton();

            object buttonText = string.Empty;
            if (deserializedButton.TryGetValue("text", out buttonText))
            {
                resultButton.Text = buttonText as string;
            }
            else
            {
                Debug.LogError("ButtonText Parse Error");
                // A missing field returns before SeeAlsoButton changes, so ButtonLoaded fires only
                // for buttons with both fields.
                return;
            }
            object imageBase64 = string.Empty;
            if (deserializedButton.TryGetValue("image", out imageBase64))
            {
                // LoadImage resizes this 1x1 texture to the decoded image's size.
                Texture2D result = new Texture2D(1, 1, TextureFormat.ARGB32, false);
                // Text that is not valid base64 makes FromBase64String throw a FormatException.
                byte[] imageBytes = System.Convert.FromBase64String(imageBase64 as string);
                if (imageBytes != null && !result.LoadImage(imageBytes))
                {
                    Debug.LogError("ButtonImage Load Error");
                }
                // Assigned even when LoadImage fails, so the button can hold an unloaded texture.
                resultButton.Texture = result;
            }
            else
            {
                Debug.LogError("ButtonImage Parse Error");
                return;
            }
            SeeAlsoButton = resultButton;
            ButtonLoaded();
        }

        public void PushReceiver(string message)
        {
            Debug.Log("PushReceived : " + message);
            PushReceived();
        }

        public static void LoadButton()
        {
            // LoadButton and RunButtonAction do nothing until the SDK object has been set; ShowAd
            // then draws the placeholder ad.
            if (DordevelSDKObject != null)
            {
                DordevelSDKObject.Call("LoadButton");
            }
        }

        public static void RunButtonAction()
        {
            if (DordevelSDKObject != null)
            {
                DordevelSDKObject.Call("RunButtonAction");
            }
        }

        public static void ShowAd()
        {
            if (DordevelSDKObject != null)
            {
                DordevelSDKObject.Call("ShowAd");
            }
            else
            {
                // Without the SDK object, OnGUI draws a placeholder in place of the ad.
                DummyAdShow = true;
            }
        }

       
        public void OnGUI()
        {
            if (DummyAdShow)
            {
                // On 1920x1080 the box sits at (192,108) with size 1536x864, and the button at
                // (384,648) with size 1152x108.
                GUI.Box(new Rect(Screen.width / 10, Screen.height / 10, Screen.width * 0.8f, Screen.height * 0.8f), "Dordevel waz here");
                if (GUI.Button(new Rect(Screen.width / 5, (3*Screen.height / 5), Screen.width * 0.6f, Screen.height * 0.1f), "Close"))
                {
                    // Closing the placeholder raises the same AdClosed event as a real ad.
                    DummyAdShow = false;
                    AdClosed();
                }
            }
        }
    }
}
