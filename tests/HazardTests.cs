/*
 * Checks each hazard of the endless maps and the hidden level through scripted holds, waits and
 * clicks. It reads the scene listing from Look, the status text Run returns and LevelManager
 * flags. Each run comes from Play.Start, which clears prefs and fixes the map, so a given climb
 * count always lands on the same block. A later run in the same test replaces the singletons that
 * earlier asserts read, so each run's checks must finish before the next run starts.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityStandardAssets.Cameras;
using Xunit;

/// <summary>Each hazard, reached by climbing its map (see README).</summary>
public class HazardTests
{
    static Vector3 PlayerPosition => PlayerController.Instance.transform.position;

    /// <summary>Map0 up to the bird's ledge, where the bird kills; revived there.</summary>
    static Host PastTheBird()
    {
        // Four climbs on map 0 reach the bird's ledge and die there. Clicking PlayAgain revives
        // the player on the last landing, and the 0.6 s wait outlasts the half second that input
        // stays blocked after a revive.
        var host = Play.Start(map: 0);
        host.Climb(4);
        Assert.Contains("PlayAgainPanel", host.Run("wait 0.1"));
        host.Run("click PlayAgain");
        host.Run("wait 0.6");
        return host;
    }

    [Fact]
    public void TheJewelBlockGivesScoreAndGemsAndFliesOff()
    {
        var host = Play.Start(map: 0);
        host.Climb(1);
        var state = host.Run("wait 0.1");
        Assert.Contains("score=6 gems=3", state);
        Assert.Contains("toast=\"Get gems + 3 ！\"", state);
        // The jewel block's collider is off while it falls, and 5 s later the block is gone from
        // the scene.
        Assert.Matches(@"JewelBlock .* PolygonCollider2D=off .*falling", host.Look());
        host.Run("wait 5");
        Assert.DoesNotContain("JewelBlock", host.Look());
    }

    [Fact]
    public void TheBirdKillsOnceThenTumblesAndGoes()
    {
        var log = Play.Log();
        var host = PastTheBird();
        host.Run("wait 1");
        Assert.Matches(@"Bird \(.*\) angles=.* falling", host.Look());
        // The log is captured before the run starts, so a single vibrate line shows the bird
        // killed once and the revive did not set it off again.
        Assert.Single(Regex.Matches(log.ToString(), "Handheld.Vibrate"));
        host.Run("wait 5");
        Assert.DoesNotContain("Bird", host.Look());
        Assert.False(LevelManager.Instance.m_IsWait);
    }

    [Fact]
    public void StandingOnTheDownWarningBlockDropsAStoneAndLeavingCancelsIt()
    {
        var host = Play.Start(map: 0);
        host.Climb(2);
        host.Run("wait 0.1");
        Assert.Contains("Warning [WarningPanel]", host.Look());
        // The stone drops just under 2 s after landing, as the panel hides, and appears above the
        // block at a y of about 6.
        host.Run("wait 1.95");
        Assert.Contains("Warning [WarningPanel_Hide]", host.Look());
        Assert.Matches(@"FallingStone\(Clone\) \(0.00, 6.\d\d, 0.00\) .*falling", host.Look());
        host.Run("wait 3");
        Assert.DoesNotContain("FallingStone", host.Look());

        var leaving = Play.Start(map: 0);
        // Three climbs step off the block within the first second. The panel still hides, but no
        // stone falls, so leaving cancels the drop.
        leaving.Climb(3);
        leaving.Run("wait 2");
        Assert.Contains("Warning [WarningPanel_Hide]", leaving.Look());
        Assert.DoesNotContain("FallingStone", leaving.Look());
    }

    [Fact]
    public void TheLandslideFallsFiveSecondsOnAndKillsWhoStaysOrTouchesAgain()
    {
        var host = PastTheBird();
        host.Climb(1);
        host.Run("wait 0.1");
        Assert.Contains("Warning [WarningPanel]", host.Look());
        Assert.Contains("Stone_1 (0.00, 9.00, 0.00) color=(0.60, 0.30, 0.20)", host.Look());
        host.Climb(1);
        // Climbing off at once, Stone_1 is falling about 4.6 s after the touch, but the player is
        // elsewhere and lives.
        host.Run("wait 4.5");
        Assert.Matches(@"Stone_1 .* falling", host.Look());
        Assert.False(LevelManager.Instance.m_IsGameOver);

        var staying = PastTheBird();
        staying.Climb(1);
        // Staying 5.4 s outlasts the collapse, which kills.
        staying.Run("wait 5.4");
        Assert.True(LevelManager.Instance.m_IsGameOver);

        // A second touch before the 5 s brings the collapse 0.3 s on, and it kills.
        var touching = PastTheBird();
        touching.Climb(3);
        touching.Run("wait 0.1");
        Assert.False(LevelManager.Instance.m_IsGameOver);
        touching.Run("wait 0.3");
        Assert.Matches(@"Stone_0 .* falling", touching.Look());
        Assert.True(LevelManager.Instance.m_IsGameOver);
    }

    [Fact]
    public void TheSnowSlideWarnsThenItsAvalancheKillsAndShakesTheCamera()
    {
        var host = Play.Start(map: 1);
        // Three climbs on map 1 reach the snow slide. Within 2 s the avalanche kills and the
        // camera's shake component is enabled.
        host.Climb(3);
        host.Run("wait 0.1");
        Assert.Contains("Warning [WarningPanel]", host.Look());
        Assert.Contains("PlayAgainPanel", host.Run("wait 2"));
        Assert.Contains("Avalanche", host.Look());
        Assert.True(LevelManager.Instance.m_MainCameraShake.enabled);
        host.Run("wait 4");
        Assert.DoesNotContain("SnowSlide", host.Look());

        var escaping = Play.Start(map: 1);
        // A fourth climb gets the player past the slide in time, so no death panel follows.
        escaping.Climb(4);
        Assert.DoesNotContain("PlayAgainPanel", escaping.Run("wait 2"));
    }

    [Fact]
    public void TheStabBlockStabsShowsTheHitAndKills()
    {
        var host = Play.Start(map: 1);
        // Six climbs reach the hidden terrain. The wait and the 2 s hold take the player out of
        // the hidden level, so the next climb lands on the stab block.
        host.Climb(6);
        host.Run("wait 3");
        host.Run("hold 2");
        host.Climb(1);
        var state = host.Run("wait 0.1");
        Assert.Contains("PlayAgainPanel", state);
        Assert.Contains("StabBlock (0.00, 13.40, 0.00) [StabTerrain]", host.Look());
        Assert.Contains("HitEffect(Clone) (0.00, 13.40, 0.00)", host.Look());
    }

    [Fact]
    public void TheFireBlockBurstsAtRandomForItsHideTime()
    {
        var host = Play.Start(map: 1);
        host.Climb(2);
        // 400 samples taken 0.02 s apart cover 8 s, each noting whether a Fire child is listed.
        // Trimming '1's off both ends drops bursts cut off by the sampling window, and splitting
        // on '0' keeps only whole bursts. Each whole burst must be 25 samples, which is 0.5 s.
        var shown = Enumerable.Range(0, 400).Select(_ => { host.Run("wait 0.02"); return host.Look().Contains("    Fire ("); }).ToList();
        var runs = string.Concat(shown.Select(on => on ? '1' : '0')).Trim('1').Split('0', System.StringSplitOptions.RemoveEmptyEntries);
        Assert.True(runs.Length >= 2);
        Assert.All(runs, run => Assert.Equal(25, run.Length));
    }

    [Fact]
    public void TheHiddenTerrainDropsThePlayerIntoTheHiddenLevelUntilItClimbsOut()
    {
        var host = Play.Start(map: 1);
        host.Climb(6);
        host.Run("wait 0.1");
        var camera = LevelManager.Instance.m_MainCamera.GetComponent<AutoCam>();
        Assert.False(LevelManager.Instance.m_OperationCanvasGroup.blocksRaycasts);
        // Entering the hidden terrain speeds the follow camera from AutoCam's default of 3 up to
        // 5.
        Assert.Equal(5f, camera.m_MoveSpeed);
        Assert.Contains("HiddenFlash [Flash]", host.Look());
        Assert.Contains("HiddenSkybox", host.Look());
        Assert.Contains("CaveBackground", host.Look());
        host.Run("wait 0.5");
        Assert.True(PlayerPosition == new Vector3(0, 9.4f));
        Assert.True(LevelManager.Instance.m_OperationCanvasGroup.blocksRaycasts);
        Assert.DoesNotContain("HiddenFlash", host.Look());
        // Climbing back onto the hidden terrain before it goes starts nothing again.
        Assert.Contains("player=(0.00, 10.80, 0.00)", host.Run("hold 1"));
        host.Run("wait 2");
        // After 2 s the camera speed is back to 3. The next 2 s hold climbs out, which clears
        // m_PlayerInHidden.
        Assert.Equal(3f, camera.m_MoveSpeed);
        Assert.Contains("player=(0.00, 11.60, 0.00)", host.Run("hold 2"));
        Assert.False(HiddenLevelManager.Instance.m_PlayerInHidden);
        Assert.DoesNotContain("HiddenSkybox", host.Look());
    }

    [Fact]
    public void TheStoneBlockTakesAUniformRandomScale()
    {
        var host = Play.Start(map: 0);
        Assert.Contains("player=(0.00, 5.40, 0.00)", host.Climb(3));
        // Matching the scale as text lets the three captured strings be compared for equality, so
        // a uniform scale is checked without float rounding.
        var scale = Regex.Match(host.Look(), @"StoneBlock .* scale=\(([\d.]+), ([\d.]+), ([\d.]+)\)").Groups;
        Assert.InRange(float.Parse(scale[1].Value), 0.8f, 1.2f);
        Assert.Equal(scale[1].Value, scale[2].Value);
        Assert.Equal(scale[1].Value, scale[3].Value);
    }

    [Fact]
    public void TriggersShowCopiesAreDisabledAndTimedObjectsGo()
    {
        var host = Play.Start(map: 1);
        Assert.Contains("StartUI", host.Climb(1));
        host.Run("wait 0.1");
        var look = host.Look();
        Assert.Contains("Sign (1.50, 1.80, 0.00)", look);
        // The cloud copied under Clouds must carry a disabled CopyToObject component, and StartUI
        // goes within 0.7 s.
        Assert.Matches(@"Clouds .*\n\s+Cloud\(Clone\) .* CopyToObject=off", look);
        Assert.DoesNotContain("StartUI", host.Run("wait 0.7"));
    }
}
