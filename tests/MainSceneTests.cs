/*
 * Plays the main scene through the example's commands and checks what the player would see and
 * what is saved: the loading bar, the first-launch comic, the start ad timing, block placement and
 * swing speed, cats and branches, the fall and its results, the menus, the Russian texts and the
 * links. Each test starts from empty PlayerPrefs, so values a test needs, such as records or
 * ShowComics, are set before the scene is loaded.
 */
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MainSceneTests : GameTest
{
    static Animation Animation(string name)
    {
        return Find(name).GetComponent<Animation>();
    }

    [Fact]
    public void LoadingFillsItsBarThenMainSceneStarts()
    {
        // After 0.06 s the bar stands at 0.6 and the main scene is not built yet; 0.04 s later the
        // loading scene's objects are gone and the main scene has printed its comic flag, 0
        // because ShowComics is unset.
        Run("load loading", "wait 0.06");
        Assert.Equal(0.6f, Find("loadingBar").GetComponent<Image>().fillAmount, 3);
        Assert.Null(Find("MainCamera"));
        Run("wait 0.04");
        Assert.Null(Find("SceneLoading"));
        Assert.Contains("comics int: 0", output.ToString());
    }

    [Fact]
    public void FirstLaunchPlaysTheComicUntilTwoClicks()
    {
        // The comic plays at speed 1, pauses at speed 0 a little after two seconds, resumes on a
        // click and pauses again; the second click closes it and stores ShowComics as 1.
        Run("load mainscene", "wait 1.9");
        Assert.True(Find("comicsMenu").activeSelf);
        Assert.Equal(1f, Animation("comicsMenu")["Comics"].speed);
        Run("wait 0.2");
        Assert.Equal(0f, Animation("comicsMenu")["Comics"].speed);
        Run("click MainCamera comicsClick");
        Assert.Equal(1f, Animation("comicsMenu")["Comics"].speed);
        Run("wait 2.3");
        Assert.Equal(0f, Animation("comicsMenu")["Comics"].speed);
        Run("click MainCamera comicsClick", "wait 1.1");
        Assert.False(Find("comicsMenu").activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("ShowComics"));
        Assert.True(Find("MainCamera").GetComponent<AudioSource>().isPlaying);
        Assert.Equal("ON", Text("music"));
        Assert.Equal("ON", Text("sound"));
    }

    [Fact]
    public void LaterLaunchSkipsTheComicAndShowsTheStartAdOnce()
    {
        // After one launch the second load no longer shows the comic.
        Run("load mainscene", "wait 0.1", "load mainscene", "wait 0.1");
        Assert.False(Find("comicsMenu").activeSelf);
        Assert.Equal("ON", Text("music"));
        PlayerPrefs.SetInt("DisableMusic", 0);
        string shownAt = DateTime.Now.ToBinary().ToString();
        PlayerPrefs.SetString("wazzad_showtime", shownAt);
        Run("load mainscene", "wait 0.1");
        Assert.Equal("OFF", Text("music"));
        Assert.Equal("ON", Text("sound"));
        int shown = Count("Dordevel SDK: ad shown");
        // The start ad appears only after these three more seconds, and showing it writes a new
        // wazzad_showtime.
        Run("wait 1", "wait 2");
        Assert.Equal(shown + 1, Count("Dordevel SDK: ad shown"));
        Assert.NotEqual(shownAt, PlayerPrefs.GetString("wazzad_showtime"));
    }

    [Fact]
    public void DordevelShowsOnStartOnlyAfterFiveMinutes()
    {
        // With no stored time the check passes; a time six minutes back passes, and one two
        // minutes back fails, so the load below shows no ad.
        Assert.True(SFun.checkRenvanexAdShow());
        PlayerPrefs.SetString("wazzad_showtime", DateTime.Now.AddMinutes(-6).ToBinary().ToString());
        Assert.True(SFun.checkRenvanexAdShow());
        PlayerPrefs.SetString("wazzad_showtime", DateTime.Now.AddMinutes(-2).ToBinary().ToString());
        Assert.False(SFun.checkRenvanexAdShow());
        Run("load mainscene", "wait 0.1");
        Assert.Equal(0, Count("Dordevel SDK: ad shown"));
    }

    [Fact]
    public void StartGameThenTapsPlaceBlocksAtTheSwingsX()
    {
        Run("load mainscene", "wait 0.1", "click MainCamera StartGame");
        Assert.False(Find("mainMenu").activeSelf);
        Assert.True(Animation("addBlock").isPlaying);
        Assert.True(Animation("cloud4").isPlaying);
        Assert.Single(All("branch1(Clone)"));
        Assert.Equal(1, Count("Interstitial shown: game-over-interstitial"));
        Assert.Empty(All("blocks(Clone)"));
        // The first block lands at 0.3 though the swing stood at 0.304, while the second keeps the
        // swing's 0.55.
        Run("move addBlock 0.304 3");
        Place(1);
        Run("move addBlock 0.55 3");
        Place(1);
        GameObject block = Find("blocks(Clone)");
        GameObject part = Find("blocksPart(Clone)");
        Assert.Equal(0.3f, All("blocks(Clone)")[0].transform.position.x, 4);
        Assert.Equal(0.55f, block.transform.position.x, 4);
        // The part lies 70% of the way from the new block towards the old one: 0.55 + (0.3 − 0.55)
        // × 0.7 = 0.375.
        Assert.Equal(0.55f + (0.3f - 0.55f) * 0.7f, part.transform.position.x, 4);
        Assert.Equal(1.1f, part.transform.localScale.x);
        Assert.Equal("2", Text("stairsCountThis"));
        Assert.Equal(block.transform.position, Find("fireMan").transform.position);
        // After four blocks the bottom block is still dynamic; the fifth freezes it and the first
        // part, while the second block stays dynamic and the camera has risen.
        Place(2);
        Assert.False(All("blocks(Clone)")[0].GetComponent<Rigidbody2D>().isKinematic);
        Place(1);
        Assert.True(All("blocks(Clone)")[0].GetComponent<Rigidbody2D>().isKinematic);
        Assert.True(All("blocksPart(Clone)")[0].GetComponent<Rigidbody2D>().isKinematic);
        Assert.False(All("blocks(Clone)")[1].GetComponent<Rigidbody2D>().isKinematic);
        Assert.True(Find("MainCamera").transform.position.y > 0f);
    }

    [Fact]
    public void SwingSpeedAndNewCatsFollowTheRules()
    {
        Run("load mainscene", "wait 0.1", "click MainCamera StartGame");
        AnimationState swing = Animation("addBlock")["AddBlockAnim"];
        Place(3);
        // The swing speed is 0.8 after three blocks, 1.0 after six and 0.9 after seven.
        Assert.Equal(0.8f, swing.speed, 4);
        Place(1);
        // After four blocks exactly one cat of the three kinds and one branch exist; after eight
        // there are two branches, one of each kind, at x 2 and x 1.
        Assert.Equal(1, All("cat1(Clone)").Count + All("cat2(Clone)").Count + All("cat3(Clone)").Count);
        Assert.Equal(1, All("branch1(Clone)").Count + All("branch2(Clone)").Count);
        Place(2);
        Assert.Equal(1.0f, swing.speed, 4);
        Place(1);
        Assert.Equal(0.9f, swing.speed, 4);
        Place(1);
        Assert.Equal(2, All("branch1(Clone)").Count + All("branch2(Clone)").Count);
        Assert.Equal(2f, Assert.Single(All("branch2(Clone)")).transform.position.x);
        Assert.Equal(1f, Assert.Single(All("branch1(Clone)")).transform.position.x);
    }

    [Fact]
    public void FiremanRescuesTheCatAtItsHeight()
    {
        Run("load mainscene", "wait 0.1", "click MainCamera StartGame");
        // The cat is taken right after the start; five blocks leave it uncounted, and the sixth
        // reaches its height, counts it and removes it with the purring sound.
        GameObject cat = Find("cat1(Clone)") ?? Find("cat2(Clone)") ?? Find("cat3(Clone)");
        Place(5);
        Assert.Equal("0", Text("catCountThis"));
        Assert.True(cat != null);
        Place(1);
        Assert.Equal("1", Text("catCountThis"));
        Assert.True(cat == null);
        Assert.Equal(1, Count("PlayOneShot purring 1"));
    }

    [Fact]
    public void TowerFallShowsResultsAndSavesRecords()
    {
        // Saved totals add to what is stored: 10 stairs before plus 6 placed gives the 16 checked
        // below.
        PlayerPrefs.SetInt("StairsTotal", 10);
        Run("load mainscene", "wait 0.1", "click MainCamera StartGame");
        Place(6);
        Vector3 camera = Find("MainCamera").transform.position;
        // Two seconds into the fall the fall sounds have played but the final menu is hidden; 0.6
        // s later the fireman's ground hit plays, the menu opens and the camera has not moved.
        Run("tilt blocks(Clone) 20", "wait 2");
        Assert.False(Find("finalMenu").activeSelf);
        Assert.Equal(1, Count("PlayOneShot stairs_fall_classic2 1"));
        Assert.Equal(1, Count("PlayOneShot fallen 1"));
        Run("wait 0.6");
        Assert.Equal(1, Count("PlayOneShot fireman_ground_hit 1"));
        Assert.Equal(camera, Find("MainCamera").transform.position);
        Assert.True(Find("finalMenu").activeSelf);
        Assert.Equal(16, PlayerPrefs.GetInt("StairsTotal"));
        Assert.Equal(1, PlayerPrefs.GetInt("CatTotal"));
        Assert.Equal(6, PlayerPrefs.GetInt("StairsRecord"));
        Assert.Equal(1, PlayerPrefs.GetInt("CatRecord"));
        Assert.Equal("1", Text("catCountFinal"));
        Assert.True(Find("record").activeSelf);
        Assert.False(Find("saved_cats").activeSelf);
        Run("click MainCamera StartGame");
        // A new game sets the swing back to speed 0.7.
        Assert.Equal(0.7f, Animation("addBlock")["AddBlockAnim"].speed, 4);
    }

    [Fact]
    public void LowTowerFallPlaysTheShortSound()
    {
        Run("load mainscene", "wait 0.1", "click MainCamera StartGame");
        Place(1);
        // A one-block tower plays the short fall sound and no fallen sound, and with no cat saved
        // CatRecord stays 0 and the record mark stays hidden.
        Run("tilt blocks(Clone) 20", "wait 1.6");
        Assert.Equal(1, Count("PlayOneShot stairs_fall_classic 1"));
        Assert.Equal(0, Count("PlayOneShot fallen 1"));
        Assert.True(Find("finalMenu").activeSelf);
        Assert.Equal(0, PlayerPrefs.GetInt("CatRecord"));
        Assert.False(Find("record").activeSelf);
    }

    [Fact]
    public void BackShowsTheReadyAdAndItsCloseReturns()
    {
        // With ShowComics set the comic is skipped; Back hides the menu and shows the ad, and the
        // menu comes back only on the ad_closed message, after which Escape quits.
        PlayerPrefs.SetInt("ShowComics", 1);
        Run("load mainscene", "wait 0.1", "click MainCamera StartGame", "click MainCamera Back");
        Assert.False(Find("mainMenu").activeSelf);
        Assert.Equal(2, Count("Dordevel SDK: ad shown"));
        Run("send DordevelAds MessageHandler ad_closed");
        Assert.True(Find("mainMenu").activeSelf);
        Run("escape");
        Assert.True(Application.hasQuit);
    }

    [Fact]
    public void BackWithoutTheSdkReturnsAtOnce()
    {
        // Without the device SDK, Escape in the game goes back to the menu at once, shows no ad
        // and does not quit.
        AndroidJavaObject.onDevice = false;
        Run("load mainscene", "wait 0.1", "click MainCamera StartGame", "escape");
        Assert.True(Find("mainMenu").activeSelf);
        Assert.Equal(0, Count("Dordevel SDK: ad shown"));
        Assert.False(Application.hasQuit);
    }

    [Fact]
    public void AchievementsShowSavedTotalsAndRecords()
    {
        PlayerPrefs.SetInt("StairsTotal", 40);
        PlayerPrefs.SetInt("CatTotal", 7);
        PlayerPrefs.SetInt("StairsRecord", 12);
        PlayerPrefs.SetInt("CatRecord", 3);
        Run("load mainscene", "wait 0.1", "click MainCamera Achievements");
        Assert.True(Find("achieveMenu").activeSelf);
        Assert.False(Find("mainMenu").activeSelf);
        Assert.Equal(new[] { "40", "7", "12", "3" }, new[] { Text("stairsCountAll"), Text("catCountAll"), Text("stairsCountRecord"), Text("catCountRecord") });
    }

    [Fact]
    public void SettingsToggleMusicAndSound()
    {
        Run("load mainscene", "wait 0.1", "click MainCamera settingsShow");
        Assert.True(Find("settingsMenu").activeSelf);
        // With sound off, closing the settings plays the button sound once at volume 0.
        Run("click MainCamera settingsMusic", "click MainCamera settingsSound");
        Assert.Equal("OFF", Text("music"));
        Assert.Equal("OFF", Text("sound"));
        Assert.False(Find("MainCamera").GetComponent<AudioSource>().isPlaying);
        Run("click MainCamera settingsClose");
        Assert.False(Find("settingsMenu").activeSelf);
        Assert.Equal(1, Count("PlayOneShot buttons 0"));
        Run("click MainCamera settingsMusic", "click MainCamera settingsSound");
        Assert.Equal("ON", Text("music"));
        Assert.Equal("ON", Text("sound"));
        Assert.True(Find("MainCamera").GetComponent<AudioSource>().isPlaying);
    }

    [Fact]
    public void RussianSystemLanguageSwapsTextsAndSprites()
    {
        // The stub derives Application.systemLanguage from this culture, and GameTest.Dispose
        // restores the culture afterwards.
        CultureInfo.CurrentUICulture = new CultureInfo("ru-RU");
        Run("load mainscene", "wait 0.1");
        Assert.Equal("Спасено котов", Text("saved_cats"));
        Assert.Equal("Музыка:", Text("music_text"));
        Assert.Equal("Вкл", Text("sound"));
        // Resources.Load names each sprite after its file, so these names show which sprite was
        // swapped in.
        Assert.Equal("play_ru", Find("start").GetComponent<Image>().sprite.name);
        Assert.Equal("record_ru", Find("record").GetComponent<Image>().sprite.name);
    }

    [Fact]
    public void MoreAndShareOpenTheirLinks()
    {
        // Each of the two buttons opens its link once, the Share text being URL-escaped.
        Run("load mainscene", "wait 0.1", "click MainCamera More", "click MainCamera Share");
        Assert.Equal(1, Count("OpenURL market://search?q=pub:CyteTix"));
        Assert.Equal(1, Count("OpenURL https://twitter.com/intent/tweet?text=%23cytetix%20https%3A%2F%2Fshare.example%2Fapp"));
    }
}
