/*
 * Covers the menus and rules around play: level-mode checkpoints saved in PlayerPrefs, the
 * settings, skin and gift panels, the tutorial, the escape-to-quit window, focus loss and the
 * camera shake. Some tests call LevelManager and Engine directly to press or release at an exact
 * moment. A Host built without Play.Start keeps the saved prefs, so a later launch can be checked.
 */
using UnityEngine;
using Xunit;

public class MenuTests
{
    static CanvasGroup Operation => LevelManager.Instance.m_OperationCanvasGroup;

    [Fact]
    public void LevelModeSavesCheckpointsResumesThereAndEndsAtTheLast()
    {
        var host = Play.Start("Level");
        Assert.Contains("Progress value=0/3", host.Look());
        host.Climb(2);
        // Two climbs in the level scene reach the first checkpoint, which saves its index and its
        // position as "x|y|z" text.
        Assert.Contains("toast=\"Check point!\"", host.Run("wait 0.1"));
        Assert.Contains("Progress value=1/3", host.Look());
        Assert.Equal(1, PlayerPrefs.GetInt("CurrentCheckPointIndex"));
        Assert.Equal("0|3.6|0", PlayerPrefs.GetString("CheckPointPosition"));
        Assert.True(PlayerPrefs.HasKey("CheckPointAngle"));

        // A new Host made without Play.Start keeps those prefs, so the player starts at the saved
        // y of 3.6 and the already-reached checkpoint raises no toast.
        var later = new Host("Level");
        Assert.True(PlayerController.Instance.transform.position == new Vector3(0, 3.6f));
        Assert.DoesNotContain("toast", later.Run("wait 0.1"));
        Assert.Contains("Progress value=1/3", later.Look());
        // Four more climbs reach the last checkpoint, which ends the game with the restart panel
        // and clears the saved checkpoint.
        later.Climb(4);
        var state = later.Run("wait 0.1");
        Assert.Contains("toast=\"Awesome!\"", state);
        Assert.Contains("RestartPanel", state);
        Assert.True(LevelManager.Instance.m_IsGameOver);
        Assert.Equal(0, PlayerPrefs.GetInt("CurrentCheckPointIndex"));
        Assert.False(PlayerPrefs.HasKey("CheckPointPosition"));
    }

    [Fact]
    public void SettingsToggleVolumeAndVibrationAndCloseAtTheEndOfTheirAnimation()
    {
        var log = Play.Log();
        var host = Play.Start(map: 1);
        Assert.Contains("SettingsPanel", host.Run("click Settings"));
        Assert.Contains("Volume sprite=On", host.Look());
        host.Run("click Volume");
        Assert.Equal(0f, AudioListener.volume);
        Assert.Contains("Volume sprite=Off", host.Look());
        host.Run("click Volume");
        Assert.Equal(1f, AudioListener.volume);
        host.Run("click Vibrate");
        // A flag of 1 turns vibration off: the short, fatal hold afterwards logs no vibration, and
        // the button then shows Off.
        Assert.Equal(1, PlayerPrefs.GetInt("GameVibrateFlag"));
        host.Run("click SettingsClose");
        // Closing plays an animation. Within 0.2 s the panel is in its disable state, and within
        // 0.4 s it is gone.
        Assert.Contains("SettingsPanel [CanvasGroupDisable]", host.Run("wait 0.2") + host.Look());
        Assert.DoesNotContain("SettingsPanel", host.Run("wait 0.2"));

        host.Run("hold 0.5");
        Assert.DoesNotContain("Handheld.Vibrate", log.ToString());
        host.Run("click Settings");
        Assert.Contains("Vibrate sprite=Off", host.Look());
        // With vibration back on, the death after the revive logs a vibration.
        host.Run("click Vibrate");
        host.Run("click PlayAgain");
        host.Run("wait 0.6");
        host.Run("hold 0.5");
        Assert.Contains("Handheld.Vibrate", log.ToString());
    }

    [Fact]
    public void SkinPanelsScrollOneStepAndTurnTheirArrowsOffAtTheEnds()
    {
        var host = Play.Start(map: 1);
        host.Run("wait 1");
        foreach (var skin in new[] { "Skin", "ToolSkin" })
        {
            host.Run("click " + skin);
            // On the first page the left arrow cannot be clicked. Two right steps of 300 each
            // scroll Content to -600, where the right arrow goes away, and one left step returns
            // it to -300.
            Assert.Equal("no button to click: " + skin + "Left", host.Run("click " + skin + "Left"));
            host.Run("click " + skin + "Right");
            host.Run("click " + skin + "Right");
            host.Run("wait 1");
            Assert.Contains("Content x=-600", host.Look());
            Assert.Equal("no button to click: " + skin + "Right", host.Run("click " + skin + "Right"));
            host.Run("click " + skin + "Left");
            host.Run("wait 1");
            Assert.Contains("Content x=-300", host.Look());
            host.Run("click " + skin + "Close");
            Assert.DoesNotContain(skin + "Panel", host.Run("wait 0.4"));
        }
    }

    [Fact]
    public void TheGiftPanelFadesInOnUnscaledTimeFromZeroEachPress()
    {
        var host = Play.Start(map: 1);
        // With focus off, time is frozen, so reaching alpha 0.50 after 0.1 s shows the fade runs
        // on unscaled time over about 0.2 s. A second press restarts the fade at 0.
        host.Run("focus off");
        host.Run("click Gift");
        host.Run("wait 0.1");
        Assert.Contains("GiftPanel alpha=0.50", host.Look());
        host.Run("click Gift");
        Assert.Contains("GiftPanel alpha=0.00", host.Look());
        host.Run("wait 0.2");
        Assert.Contains("GiftPanel alpha=1.00", host.Look());
    }

    [Fact]
    public void TheTutorialFollowsTheToolAndEndsAfterThreeFullReleases()
    {
        var host = Play.Start(map: 1, tutorial: true);
        // The tutorial appears between 1.9 s and 2.1 s after the start.
        Assert.DoesNotContain("Tutorial", host.Run("wait 1.9"));
        host.Run("wait 0.2");
        Assert.Contains("Tutorial \"Hold to get ready\"", host.Look());
        // Calling the press handler and Engine directly keeps the press down for exactly 1.7 s,
        // when the prompt changes to the release step.
        LevelManager.Instance.OnOperationPanelDown();
        Engine.Run(1.7f);
        Assert.Contains("Tutorial \"Release to swing\"", host.Look());
        LevelManager.Instance.OnOperationPanelUp();
        Engine.ReleaseMouse();
        Engine.Run(0.3f);
        host.Run("hold 2");
        // The tutorial is still up after the one-second hold and gone after the next hold, leaving
        // FirstLearnIndex at 1.
        Assert.Contains("Tutorial", host.Run("hold 1"));
        Assert.DoesNotContain("Tutorial", host.Run("hold 2"));
        Assert.Equal(1, PlayerPrefs.GetInt("FirstLearnIndex"));

        PlayerPrefs.SetInt("FirstLearnIndex", 3);
        var done = new Host();
        done.Run("wait 2.1");
        Assert.DoesNotContain("Tutorial", done.Run("hold 1"));

        var over = Play.Start(map: 1, tutorial: true);
        over.Run("wait 2.1");
        // Dying twice during the tutorial ends the game. The tutorial is then gone and
        // FirstLearnIndex stays at 0.
        over.Run("hold 0.5");
        over.Run("click PlayAgain");
        over.Run("wait 0.6");
        over.Run("hold 0.5");
        Assert.DoesNotContain("Tutorial", over.Run("wait 0.1"));
        Assert.Equal(0, PlayerPrefs.GetInt("FirstLearnIndex"));
    }

    [Fact]
    public void EscapeWarnsThenQuitsWithinTwoSeconds()
    {
        var host = Play.Start(map: 1);
        host.Run("wait 0.5");
        Assert.Contains("toast=\"Press again to exit.\"", host.Run("key escape"));
        // A second press 2.1 s after the first comes too late to quit, but it opens a new window,
        // so the press 1.9 s later quits.
        host.Run("wait 2.1");
        host.Run("key escape");
        Assert.False(host.Quit);
        host.Run("wait 1.9");
        host.Run("key escape");
        Assert.True(host.Quit);
    }

    [Fact]
    public void LosingFocusFreezesTimeAndComingBackRampsItUp()
    {
        var host = Play.Start(map: 1);
        host.Run("focus off");
        // Focus loss sets timeScale to 0. Input stays on, yet a one-second hold leaves the tool at
        // 1.00 and Time.time unchanged.
        Assert.Equal(0f, Time.timeScale);
        Assert.True(Operation.blocksRaycasts);
        var time = Time.time;
        Assert.Contains("tool=1.00", host.Run("hold 1"));
        Assert.Equal(time, Time.time);
        host.Run("focus on");
        host.Run("wait 1");
        // Once focus returns, the time scale climbs back: it is near 0.5 after 1 s and reaches 1
        // after about 2 s.
        Assert.InRange(Time.timeScale, 0.45f, 0.55f);
        host.Run("wait 1.02");
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void TheGemLabelRefreshesEveryTwentyFrames()
    {
        var host = Play.Start(map: 1);
        host.Run("wait 0.4");
        host.Run("click Gift");
        host.Run("click GiftVideo");
        // Right after the video the label still reads 0 although the player has 10 gems. It
        // catches up within 0.4 s at its twenty-frame refresh.
        Assert.Contains("Gems \"0\"", host.Look());
        host.Run("wait 0.4");
        Assert.Contains("Gems \"10\"", host.Look());
    }

    [Fact]
    public void TheCameraShakesForItsLifetimeThenStops()
    {
        var host = Play.Start(map: 1);
        host.Climb(3);
        // Three climbs on map 1 start the avalanche. The position sampled at 1.9 s is the camera
        // before it shakes, and two samples taken after 2.1 s must differ.
        host.Run("wait 1.9");
        var before = LevelManager.Instance.m_MainCamera.transform.position;
        host.Run("wait 0.2");
        var shaking = LevelManager.Instance.m_MainCamera.transform.position;
        host.Run("wait 0.1");
        Assert.False(shaking == LevelManager.Instance.m_MainCamera.transform.position);
        host.Run("wait 3");
        Assert.False(LevelManager.Instance.m_MainCameraShake.enabled);
        var still = LevelManager.Instance.m_MainCamera.transform.position;
        // Once the shake component is off, the camera is within 0.05 of its earlier x and y, and
        // it no longer moves.
        Assert.True(((Vector2)(still - before)).magnitude < 0.05f);
        host.Run("wait 0.5");
        Assert.True(still == LevelManager.Instance.m_MainCamera.transform.position);
    }
}
