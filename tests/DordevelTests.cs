/*
 * Checks the DordevelAds bridge from the outside: messages sent to its receivers, the SDK calls it
 * logs, its survival across scene loads, the placeholder drawn when no device SDK is present, and
 * how often the game's interstitial appears. Handlers on its static events are removed in finally
 * blocks, because these events and DordevelAds.SeeAlsoButton outlive the per-test reset that
 * GameTest does.
 */
using System;
using Dordevel;
using UnityEngine;
using Xunit;

public class DordevelTests : GameTest
{
    const string Png = "iVBORw0KGgoAAAANSUhEUgAAAAIAAAADCAYAAAC56t6BAAAAEklEQVR4nGNgYGD4z8DAwMDAAAAMAAGPxrN3AAAAAElFTkSuQmCC";

    [Fact]
    public void ButtonReceiverPublishesOnlyAWholeButton()
    {
        int loaded = 0;
        Action onLoaded = () => loaded++;
        DordevelAds.ButtonLoaded += onLoaded;
        try
        {
            // Cleared by hand because the GameTest constructor resets PlayerPrefs and objects but
            // not this static.
            DordevelAds.SeeAlsoButton = null;
            // The first message is not JSON and the second has no image field, so each logs its
            // own error and neither sets SeeAlsoButton.
            Run("load mainscene", "wait 0.1", "send DordevelAds ButtonReceiver not json",
                "send DordevelAds ButtonReceiver {\"text\":\"See also\"}");
            Assert.Null(DordevelAds.SeeAlsoButton);
            Assert.Equal(1, Count("Error: Error decode json"));
            Assert.Equal(1, Count("Error: ButtonImage Parse Error"));
            Run("send DordevelAds ButtonReceiver {\"text\":\"See also\",\"image\":\"" + Png + "\"}");
            // Only the message with both text and the image in Png raises ButtonLoaded, once, and
            // its texture is expected to be 3 pixels high.
            Assert.Equal(1, loaded);
            Assert.Equal("See also", DordevelAds.SeeAlsoButton.Text);
            Assert.Equal(3, DordevelAds.SeeAlsoButton.Texture.height);
        }
        finally
        {
            DordevelAds.ButtonLoaded -= onLoaded;
        }
    }

    [Fact]
    public void MessagesPushesAndSdkCallsReachTheirPlaces()
    {
        int pushed = 0;
        Action onPush = () => pushed++;
        DordevelAds.PushReceived += onPush;
        try
        {
            Run("load mainscene", "wait 0.1", "send DordevelAds PushReceiver hello", "send DordevelAds MessageHandler what");
            DordevelAds.LoadButton();
            DordevelAds.RunButtonAction();
            // With logging off, the next unhandled message prints no error line, which the count
            // of zero below relies on; logging is turned back on at once for the other tests.
            DordevelSettings.Logging = false;
            Run("send DordevelAds MessageHandler again");
            DordevelSettings.Logging = true;
        }
        finally
        {
            DordevelAds.PushReceived -= onPush;
        }
        Assert.Equal(1, pushed);
        Assert.Equal(1, Count("PushReceived : hello"));
        Assert.Equal(1, Count("Error: Unhandled message : what"));
        Assert.Equal(0, Count("Error: Unhandled message : again"));
        Assert.Equal(1, Count("Dordevel SDK: LoadButton"));
        Assert.Equal(1, Count("Dordevel SDK: RunButtonAction"));
    }

    [Fact]
    public void OneDordevelObjectIsKeptAcrossSceneLoads()
    {
        Run("load mainscene", "wait 0.1");
        DordevelAds kept = Find("DordevelAds").GetComponent<DordevelAds>();
        // The second load destroys every root not kept by DontDestroyOnLoad, and the copy the new
        // scene builds must leave only the first DordevelAds alive.
        Run("load mainscene", "wait 0.1");
        Assert.Single(UnityEngine.Object.FindObjectsOfType(typeof(DordevelAds)));
        Assert.True(Find("DordevelAds").GetComponent<DordevelAds>() == kept);
    }

    [Fact]
    public void WithoutTheSdkShowAdDrawsThePlaceholderThatClosesOnTap()
    {
        // The constructor of GameTest sets this back to true before every test.
        AndroidJavaObject.onDevice = false;
        int closed = 0;
        Action onClosed = () => closed++;
        DordevelAds.AdClosed += onClosed;
        try
        {
            Run("load mainscene", "wait 0.1");
            DordevelAds.ShowAd();
            // This bare tap prints the placeholder box but does not close it, as closed stays 0.
            Run("wait 0.1", "tap");
            Assert.Equal(1, Count("GUI.Box Dordevel waz here"));
            Assert.Equal(0, closed);
            // GUI.Button flips y against the 1920-pixel screen height, so this tap at y 672 is at
            // 1920 − 672 = 1248 in GUI coordinates, and x 540 is the middle of the 1080-pixel
            // width.
            Run("tap 540 672", "wait 0.1");
            Assert.Equal(1, closed);
        }
        finally
        {
            DordevelAds.AdClosed -= onClosed;
        }
    }

    [Fact]
    public void AdmobShowsTheInterstitialOnEveryOtherShowAd()
    {
        Run("load mainscene", "wait 0.1");
        // Three clicks give counts of 1, 1 and 2, so the interstitial shows on the first call and
        // then on every second one.
        Run("click MainCamera Achievements");
        Assert.Equal(1, Count("Interstitial shown: game-over-interstitial"));
        Run("click MainCamera Achievements");
        Assert.Equal(1, Count("Interstitial shown: game-over-interstitial"));
        Run("click MainCamera Achievements");
        Assert.Equal(2, Count("Interstitial shown: game-over-interstitial"));
    }
}
