/*
 * Drives the main menu scene through a test host that steps frames and runs simulated seconds.
 * Each test presses buttons by object name, then checks which panels are shown, the background
 * sprite, the dim layer, sounds played and saved preferences. The static Menu helper wraps the
 * host calls the tests repeat, so each test reads as press, wait, assert. Many checks come in
 * pairs just before and after a delay, which shows that a tap takes effect between 0.45 and 0.55
 * seconds later. Further classes cover launching activities and store links, returning from
 * activity scenes through PlayerPrefsDataControl, and paging the guide.
 */
using Player;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

static class Menu
{
    /// <summary>
    /// Loads Main and runs one step before fetching the controller, so that the scene's setup has
    /// run before a test presses anything.
    /// </summary>
    public static MainTouchControl Open()
    {
        Scenes.Open("Main");
        UnityHost.Step();
        return Object.FindObjectOfType<MainTouchControl>();
    }
    /// <summary>
    /// Only an active object can be pressed, so pressing a hidden button fails here; the button
    /// name is the assert message, so a failed press says which button it was.
    /// </summary>
    public static void Press(string name) { Assert.True(UnityHost.PressButton(UnityHost.FindActive(name)), name); }
    /// <summary>
    /// FindAny also finds inactive objects, so this reads the object's own active flag and ignores
    /// whether its parents are active.
    /// </summary>
    public static bool Shown(string name) { return UnityHost.FindAny(name).activeSelf; }
    /// <summary>
    /// Home shows Bk_00, and panel N shows Bk_0N.
    /// </summary>
    public static string Background() { return UnityHost.FindAny("PanelBk").GetComponent<Image>().sprite.name; }
    public static string Scene() { return SceneManager.GetActiveScene().name; }
}

public class MainMenuTests
{
    [Fact]
    public void MenuButtonsOpenTheirPanelsAfterTheDelayAndBackReturnsHome()
    {
        Scenes.Start();
        // The DPI is set before the scene loads so that the drag threshold checked below comes
        // from 320.
        UnityHost.SetScreenDpi(320);
        UnityHost.LoadScene("Main");
        UnityHost.Step();
        var ctrl = Object.FindObjectOfType<MainTouchControl>();
        // The cast truncates: 0.5 × 320 / 2.54 is 62.99, which gives 62, not 63.
        Assert.Equal(62, Object.FindObjectOfType<EventSystem>().pixelDragThreshold); // (int)(0.5 cm × 320 dpi / 2.54)
        Assert.Equal(0, PlayerPrefs.GetInt("MainButtonType", -1));                  // missing keys get their defaults
        Assert.Equal((int)PlayerPrefsDataControl.SUB_MENU_TYPE.NonSelect, PlayerPrefs.GetInt("SubButtonType", -1));
        Assert.True(Menu.Shown("Panel_Home"));

        string[] buttons = { "Btn_Trace", "Btn_Game", "Btn_Coloring", "Btn_Guide" };
        // The loop counts from 1 because the panel index and the background number follow the
        // button order from 1: Btn_Trace opens panel[1] and shows Bk_01, while Btn_Guide opens
        // panel[4].
        for (int i = 1; i <= 4; i++)
        {
            // The sound count is read before each press, so the check below counts only this
            // press.
            int sounds = ctrl.sndButtonTouch.played.Count;
            Menu.Press(buttons[i - 1]);
            // After 0.45 s home is still shown, and after 0.55 s the new panel is up, which
            // brackets the delay.
            UnityHost.Run(0.45f);
            Assert.True(Menu.Shown("Panel_Home"));
            UnityHost.Run(0.1f);
            Assert.True(ctrl.panel[i].activeSelf);
            Assert.False(Menu.Shown("Panel_Home"));
            Assert.Equal("Bk_0" + i, Menu.Background());
            // Only the guide panel (i == 4) shows the dim layer.
            Assert.Equal(i == 4, Menu.Shown("DimBk"));
            Assert.Equal(sounds + 1, ctrl.sndButtonTouch.played.Count);

            Menu.Press("Btn_Back");
            UnityHost.Run(0.6f);
            Assert.True(Menu.Shown("Panel_Home"));
            Assert.False(ctrl.panel[i].activeSelf);
            Assert.Equal("Bk_00", Menu.Background());
            Assert.False(Menu.Shown("DimBk"));
        }
    }

    [Fact]
    public void TapsAndEscapeDuringAPanelChangeAreIgnored()
    {
        // The first press starts a panel change. The second tap, Escape and the direct sub-game
        // call all fall inside that change and must have no effect.
        MainTouchControl ctrl = Menu.Open();
        Menu.Press("Btn_Trace");
        Menu.Press("Btn_Game");
        UnityHost.PressKey(KeyCode.Escape);
        UnityHost.Step();
        ctrl.OnTouch_SubGame(0);
        UnityHost.Run(0.6f);

        Assert.True(Menu.Shown("Panel_Trace"));
        Assert.False(Menu.Shown("Panel_Game"));
        Assert.False(Menu.Shown("Panel_Quit"));
        // A single touch sound shows that only the first press was handled.
        Assert.Single(ctrl.sndButtonTouch.played);
        UnityHost.Run(1f);
        // The scene is still Main one second later, so the ignored sub-game call never loaded its
        // scene.
        Assert.Equal("Main", Menu.Scene());
    }

    [Fact]
    public void QuitPanelKeepsThePreviousBackgroundNoReturnsYesSavesHomeAndQuits()
    {
        MainTouchControl ctrl = Menu.Open();
        Menu.Press("Btn_Coloring");
        UnityHost.Run(0.6f);
        // Escape from an open panel replaces it with the quit panel but keeps that panel's
        // background, Bk_03.
        UnityHost.PressKey(KeyCode.Escape);
        UnityHost.Run(0.6f);
        Assert.True(Menu.Shown("Panel_Quit"));
        Assert.False(Menu.Shown("Panel_Coloring"));
        Assert.Equal("Bk_03", Menu.Background());
        Assert.True(Menu.Shown("DimBk"));

        int sounds = ctrl.sndButtonTouch.played.Count;
        UnityHost.PressKey(KeyCode.Escape);                   // already open: nothing
        UnityHost.Run(0.6f);
        Assert.Equal(sounds, ctrl.sndButtonTouch.played.Count);

        // No goes back to the panel that was open before quitting, and the dim layer goes away.
        Menu.Press("Btn_QuitNo");
        UnityHost.Run(0.6f);
        Assert.True(Menu.Shown("Panel_Coloring"));
        Assert.Equal("Bk_03", Menu.Background());
        Assert.False(Menu.Shown("DimBk"));

        UnityHost.PressKey(KeyCode.Escape);
        UnityHost.Run(0.6f);
        // A non-home value is stored first so that the check below shows Yes overwrites it with 0.
        PlayerPrefs.SetInt("MainButtonType", 3);
        Assert.False(Application.quitRequested);
        // Yes acts at once: the saved value and the quit request are checked without running any
        // time.
        Menu.Press("Btn_QuitYes");
        Assert.Equal(0, PlayerPrefs.GetInt("MainButtonType"));
        Assert.True(Application.quitRequested);
    }
}

public class LaunchActivityTests
{
    /// <summary>
    /// Each row gives the top button, the sub-menu item, the scene it loads, and the saved main,
    /// sub and coloring-picture values; -1 is the read default and means no picture index was
    /// saved.
    /// </summary>
    [Theory]
    [InlineData("Btn_Trace", "Btn_Trace_02", "HangulTrace_02", 1, 2, -1)]
    [InlineData("Btn_Game", "Btn_Game_01", "Game_02", 2, 4, -1)]
    [InlineData("Btn_Coloring", "Btn_Coloring_04", "ColoringExercise", 3, 9, 4)]
    public void SubMenuSavesTheChoiceShowsLoadingAndLoadsItsScene(string menu, string item, string scene, int main, int sub, int picture)
    {
        Menu.Open();
        Menu.Press(menu);
        UnityHost.Run(0.6f);
        Menu.Press(item);
        // Saving and the loading overlay both arrive between 0.45 and 0.55 s after the tap.
        UnityHost.Run(0.45f);
        Assert.False(Menu.Shown("LoadingAni"));
        UnityHost.Run(0.1f);
        Assert.Equal(main, PlayerPrefs.GetInt("MainButtonType"));
        Assert.Equal(sub, PlayerPrefs.GetInt("SubButtonType"));
        Assert.Equal(picture, PlayerPrefs.GetInt("ColoringImageIndex", -1));
        Assert.True(Menu.Shown("LoadingAni"));
        Assert.True(Menu.Shown("LoadingBk"));

        // The scene change lands between 0.9 and 1.05 s after the loading overlay appears.
        UnityHost.Run(0.9f);
        Assert.Equal("Main", Menu.Scene());
        UnityHost.Run(0.15f);
        Assert.Equal(scene, Menu.Scene());
    }

    [Fact]
    public void StoreLinksOpenAfterHalfASecondAndAnUnknownOnePlaysTheFailSound()
    {
        MainTouchControl ctrl = Menu.Open();
        // Unlike panel changes, three store taps in a row are all handled; their links open
        // between 0.4 and 0.55 s later.
        for (int i = 0; i < 3; i++) Menu.Press("Btn_Town_" + i.ToString("d2"));
        UnityHost.Run(0.4f);
        Assert.Empty(Application.openedUrls);
        UnityHost.Run(0.15f);
        Assert.Equal(3, Application.openedUrls.Count);
        Assert.Equal(3, ctrl.sndButtonTouch.played.Count);
        Assert.Empty(ctrl.sndButtonFail.played);

        // Index 3 has no store button. It plays only the fail sound, opens no link and adds no
        // touch sound.
        ctrl.OnTouch_SubTown(3);
        UnityHost.Run(1f);
        Assert.Single(ctrl.sndButtonFail.played);
        Assert.Equal(3, Application.openedUrls.Count);
        Assert.Equal(3, ctrl.sndButtonTouch.played.Count);
    }
}

public class BackHomeTests
{
    // The activity scene's own "Loading" object, as that scene would hold it.
    static void HostLoading()
    {
        using (UnityHost.Build()) Kit.Loading(Kit.Canvas());
    }

    [Fact]
    public void GoBackFromAGameReopensTheGameMenuAndGoHomeOpensHome()
    {
        Scenes.Open("Game_01");
        HostLoading();
        // GoBack stores the menu of the scene it leaves (2 for a game scene) before any time runs.
        PlayerPrefsDataControl.GoBack();
        Assert.Equal(2, PlayerPrefs.GetInt("MainButtonType"));
        UnityHost.Run(1.05f);
        Assert.Equal("Main", Menu.Scene());
        // One step after Main loads, the stored menu has reopened the game panel with its
        // background, Bk_02.
        UnityHost.Step();
        Assert.True(Menu.Shown("Panel_Game"));
        Assert.False(Menu.Shown("Panel_Home"));
        Assert.Equal("Bk_02", Menu.Background());

        UnityHost.LoadScene("ColoringExercise");
        HostLoading();
        PlayerPrefs.SetInt("MainButtonType", 3);
        // GoHome stores 0 even though 3 was stored just before.
        PlayerPrefsDataControl.GoHome();
        Assert.Equal(0, PlayerPrefs.GetInt("MainButtonType"));
        UnityHost.Run(1.05f);
        Assert.Equal("Main", Menu.Scene());
        UnityHost.Step();
        Assert.True(Menu.Shown("Panel_Home"));
        Assert.False(Menu.Shown("Panel_Coloring"));
    }

    [Theory]
    [InlineData("HangulTrace_01", 1)]
    [InlineData("Game_02", 2)]
    [InlineData("ColoringExercise", 3)]
    [InlineData("Logo", 4)]                   // any other scene keeps the stored menu
    public void GoBackSavesTheMenuOfTheSceneItLeaves(string scene, int menu)
    {
        Scenes.Open(scene);
        // A Loading object is added only when the scene has none.
        if (GameObject.FindGameObjectWithTag("Loading") == null) HostLoading();
        // 4 is stored first, so the Logo row shows that a scene without a menu of its own keeps
        // the stored value.
        PlayerPrefs.SetInt("MainButtonType", 4);
        PlayerPrefsDataControl.GoBack();
        Assert.Equal(menu, PlayerPrefs.GetInt("MainButtonType"));
    }
}

public class GuidePagesTests
{
    /// <summary>
    /// Found through FindAny, so it works while the guide panel is hidden.
    /// </summary>
    static SubGuideControl Guide() { return UnityHost.FindAny("Panel_Guide").GetComponent<SubGuideControl>(); }
    static string Page() { return UnityHost.FindAny("ImgGuide").GetComponent<Image>().sprite.name; }

    [Fact]
    public void ArrowsPageThroughTheGuideAfterTheDelayAndHideAtTheEnds()
    {
        Menu.Open();
        Menu.Press("Btn_Guide");
        UnityHost.Run(0.6f);
        Assert.Equal("Guide_00", Page());
        Assert.False(Menu.Shown("Btn_Left"));
        Assert.True(Menu.Shown("Btn_Right"));

        Menu.Press("Btn_Right");
        // Page turns follow the same delay as menu taps: the old page at 0.45 s, the new one at
        // 0.55 s.
        UnityHost.Run(0.45f);
        Assert.Equal("Guide_00", Page());
        UnityHost.Run(0.1f);
        Assert.Equal("Guide_01", Page());
        Assert.True(Menu.Shown("Btn_Left"));
        Assert.True(Menu.Shown("Btn_Right"));

        Menu.Press("Btn_Right");
        UnityHost.Run(0.6f);
        Assert.Equal("Guide_02", Page());
        // With three pages, the right arrow hides on the last page, Guide_02.
        Assert.False(Menu.Shown("Btn_Right"));

        Menu.Press("Btn_Left");
        UnityHost.Run(0.6f);
        Assert.Equal("Guide_01", Page());
        // The three arrow presses account for all three sounds on the guide's own sound player.
        Assert.Equal(3, Guide().sndButtonTouch.played.Count);
    }

    [Fact]
    public void OnePageHidesBothArrows()
    {
        Scenes.Open("Main");
        // The sprites are swapped before the first step, so the guide starts with a single page
        // named Only_00.
        Guide().spritesGuide = Kit.Sprites("Only_", 1);
        UnityHost.Step();
        Menu.Press("Btn_Guide");
        UnityHost.Run(0.6f);
        Assert.Equal("Only_00", Page());
        Assert.False(Menu.Shown("Btn_Left"));
        Assert.False(Menu.Shown("Btn_Right"));
    }
}
