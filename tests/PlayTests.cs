/*
 * Follows the core loop: start-up set-up, map choice, holding to climb, idle shivering, the death
 * countdown, revive, a second death, scene reload and video rewards. Several scenarios run again
 * in the Ads state, where rewarded requests are expected to end with the "No ads available!"
 * toast.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using UnityStandardAssets.ImageEffects;
using Xunit;

public class PlayTests
{
    static CanvasGroup Operation => LevelManager.Instance.m_OperationCanvasGroup;
    static Vector3 PlayerPosition => PlayerController.Instance.transform.position;

    [Fact]
    public void StartUpSeedsTheDefaultSkinsAndSetsUpTheAdAdapter()
    {
        var log = Play.Log();
        var host = Play.Start(state: GameSDKState.Ads);
        // After 1.1 s the default skin and tool skin are owned and selected, and the ad adapter
        // has logged its set-up and shown the banner.
        host.Run("wait 1.1");
        Assert.Equal(1, PlayerPrefs.GetInt("Skin#Skin0"));
        Assert.Equal(1, PlayerPrefs.GetInt("ToolSkin#ToolSkin0"));
        Assert.Equal("Skin0", PlayerPrefs.GetString("CurrentSkin"));
        Assert.Equal("ToolSkin0", PlayerPrefs.GetString("CurrentToolSkin"));
        Assert.Contains("Reyun[YOUR_REYUN_APP_KEY] Login", log.ToString());
        Assert.Contains("Reyun[YOUR_REYUN_APP_KEY] Event Wugan Init", log.ToString());
        Assert.Contains("TJAds.ShowBanner", log.ToString());
        // The re-init is due 1800 s in: it is absent at 1799.1 s and logged by 1800.1 s.
        host.Run("wait 1798");
        Assert.DoesNotContain("Wugan Reinit", log.ToString());
        host.Run("wait 1");
        Assert.Contains("Reyun[YOUR_REYUN_APP_KEY] Event Wugan Reinit", log.ToString());
    }

    [Fact]
    public void EndlessModeShowsAMapOtherThanTheLastAndLevelModeTheLevelMap()
    {
        for (int map = 0; map < 2; map++)
        {
            // Play.Start stores 1 - map as the last map, so the other map is shown, and that map
            // becomes the new last map.
            var host = Play.Start(map: map);
            host.Run("wait 0.1");
            Assert.Contains("Map" + map, host.Look());
            Assert.DoesNotContain("Map" + (1 - map), host.Look());
            Assert.Equal(map, PlayerPrefs.GetInt("LastMapListIndex"));
        }
        var level = Play.Start("Level");
        level.Run("wait 0.1");
        Assert.Contains("LevelMap", level.Look());
    }

    [Fact]
    public void AHoldLongEnoughClimbsToTheStruckBlockAndAShortOneDies()
    {
        var host = Play.Start(map: 1);
        // A 2.5 s hold on map 1 reaches the first block at y 1.80, scores 1 and hides the tool.
        Assert.Contains("player=(0.00, 1.80, 0.00)", host.Run("hold 2.5"));
        // Held 2.5 s the tool grows from 1 to 3 (one step past it at most) and shrinks back.
        Assert.InRange(PlayerController.Instance.PlayerToolController.transform.localScale.y, 2.5f, 2.55f);
        Assert.Equal(1, ScoreManager.Instance.GetScore());
        Assert.False(PlayerController.Instance.PlayerToolController.gameObject.activeSelf);
        Assert.True(Operation.blocksRaycasts);
        // A 0.5 s hold falls short: the death panel shows, input is blocked and the player drops
        // below 1.5.
        Assert.Contains("panels=[PlayAgainPanel]", host.Run("hold 0.5"));
        Assert.False(Operation.blocksRaycasts);
        host.Run("wait 0.5");
        Assert.True(PlayerPosition.y < 1.5f);
    }

    [Fact]
    public void IdleThePlayerShiversUntilAPressRestoresItsAngle()
    {
        var host = Play.Start(map: 1);
        // After 5.1 s idle the shiver starts and moves the angle off (0, 0, 5). A hold stops it
        // and puts that angle back.
        host.Run("wait 5.1");
        Assert.True(PlayerController.Instance.m_IsShake);
        Assert.Contains("IceBackground [IceBackground]", host.Look());
        Assert.False(PlayerController.Instance.transform.eulerAngles == new Vector3(0, 0, 5));
        host.Run("hold 1");
        Assert.False(PlayerController.Instance.m_IsShake);
        Assert.Contains("IceBackground [IceBackgroundStop]", host.Look());
        Assert.True(PlayerController.Instance.transform.eulerAngles == new Vector3(0, 0, 5));
    }

    [Fact]
    public void FirstDeathCountsDownToTheRestartPanel()
    {
        var host = Play.Start(map: 1);
        host.Run("hold 0.5");
        host.Run("wait 1.5");
        // The fill is near 0.5 at 1.5 s after the death, and the restart panel appears 1.6 s
        // later, which matches a countdown of about 3 s. With no best score yet, the label reads
        // "GO GO!".
        var fill = float.Parse(Regex.Match(host.Look(), @"Countdown fill=([\d.]+)").Groups[1].Value);
        Assert.InRange(fill, 0.45f, 0.55f);
        Assert.Contains("panels=[RestartPanel]", host.Run("wait 1.6"));
        Assert.Contains("Best \"GO GO!\"", host.Look());
    }

    [Fact]
    public void PlayAgainRevivesAtTheLastLandingOrSaysThereIsNoAd()
    {
        var host = Play.Start(map: 1);
        host.Climb(1);
        host.Run("hold 0.5");
        host.Run("click PlayAgain");
        // PlayAgain puts the player back on the last landing at y 1.8 and blocks input for half a
        // second.
        Assert.True(PlayerPosition == new Vector3(0, 1.8f));
        Assert.False(Operation.blocksRaycasts);
        host.Run("wait 0.5");
        Assert.True(Operation.blocksRaycasts);
        // The next climb lands at 3.60 and brings the score to 2.
        Assert.Contains("player=(0.00, 3.60, 0.00) tool=2.00 score=2", host.Climb(1));

        var ads = Play.Start(state: GameSDKState.Ads, map: 1);
        ads.Run("hold 0.5");
        var state = ads.Run("click PlayAgain");
        // In the Ads state no ad is served, so the restart panel stays up with a toast.
        Assert.Contains("RestartPanel", state);
        Assert.Contains("toast=\"No ads available!\"", state);
    }

    [Fact]
    public void SecondDeathEndsTheGame()
    {
        var log = Play.Log();
        var host = Play.Start(map: 1);
        host.Climb(1);
        host.Run("hold 0.5");
        host.Run("click PlayAgain");
        host.Run("wait 0.6");
        // Dying again after a revive ends the game: the restart panel shows, the best is 1 and no
        // video button is offered.
        Assert.Contains("panels=[RestartPanel]", host.Run("hold 0.5"));
        Assert.True(LevelManager.Instance.m_IsGameOver);
        Assert.False(Operation.blocksRaycasts);
        Assert.Contains("Best \"BEST: 1\"", host.Look());
        Assert.Contains("Restart (0.00, -100.00, 0.00)", host.Look());
        Assert.Equal("no button to click: Video", host.Run("click Video"));
        host.Run("wait 2");
        // Two seconds on, the camera's saturation has dropped below 0.2.
        Assert.True(LevelManager.Instance.m_MainCamera.GetComponent<ColorCorrectionCurves>().saturation < 0.2f);
        Assert.DoesNotContain("TJAds.RemoveBanner", log.ToString());

        var ads = Play.Start(state: GameSDKState.Ads, map: 1);
        ads.Run("hold 0.5");
        ads.Run("wait 3.1");
        // Only in the Ads state, 3.1 s after the death, is the banner removed, an interstitial
        // shown and the Video button offered.
        Assert.Contains("TJAds.RemoveBanner", log.ToString());
        Assert.Contains("TJAds.ShowNormal", log.ToString());
        Assert.Contains("  Video", ads.Look());
    }

    [Fact]
    public void RestartReloadsTheSceneWithOneGlobalManager()
    {
        var log = Play.Log();
        var host = Play.Start(state: GameSDKState.Ads, map: 1);
        host.Climb(1);
        host.Run("hold 0.5");
        host.Run("wait 3.1");
        var global = GlobalManager.Instance;
        var level = LevelManager.Instance;
        Assert.Contains("RestartBackground", host.Run("click Restart"));
        host.Run("wait 1.4");
        // Restart keeps the old LevelManager for 1.4 s and has a new one with score 0 within 0.1 s
        // more. GlobalManager and its GameAddSet carry over.
        Assert.Same(level, LevelManager.Instance);
        Assert.Contains("score=0", host.Run("wait 0.1"));
        Assert.NotSame(level, LevelManager.Instance);
        Assert.Same(global, GlobalManager.Instance);
        Assert.Same(global.GetComponent<GameAddSet>(), GameAddSet.Instance);
        host.Run("wait 1.1");
        // The first start's banner, then the reload's coroutine and the new scene's set-up.
        Assert.Equal(3, Regex.Matches(log.ToString(), "TJAds.ShowBanner").Count);
        Assert.Single(Regex.Matches(log.ToString(), "Wugan Init"));
    }

    [Fact]
    public void AVideoGivesTenGemsAtOnceOrSaysThereIsNoAd()
    {
        var host = Play.Start(map: 1);
        host.Run("click Gift");
        // With no ad SDK, the video pays 10 gems at once.
        Assert.Contains("gems=10", host.Run("click GiftVideo"));

        var ads = Play.Start(state: GameSDKState.Ads, map: 1);
        ads.Run("click Gift");
        var state = ads.Run("click GiftVideo");
        Assert.Contains("gems=0", state);
        Assert.Contains("toast=\"No ads available!\"", state);
    }
}
