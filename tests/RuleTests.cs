/*
 * Checks static helpers outside any scene: PlayerPrefsX round trips and defaults, and
 * GlobalManager's hierarchy, audio and particle helpers. The first test clears PlayerPrefs and the
 * second resets Engine, so neither relies on state left by other tests.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The engine stand-in is static state: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class RuleTests
{
    [Fact]
    public void PlayerPrefsXRoundTripsVectorsAndArraysAndRefusesEmptyOnes()
    {
        PlayerPrefs.DeleteAll();
        PlayerPrefsX.SetVector3("v", new Vector3(1f, 2.5f, -3f));
        Assert.True(PlayerPrefsX.GetVector3("v") == new Vector3(1f, 2.5f, -3f));
        Assert.True(PlayerPrefsX.GetVector3("missing") == Vector3.zero);

        Assert.True(PlayerPrefsX.SetBoolArray("b", true, false));
        Assert.Equal(new[] { true, false }, PlayerPrefsX.GetBoolArray("b"));
        Assert.True(PlayerPrefsX.SetIntArray("i", 3, -1));
        Assert.Equal(new[] { 3, -1 }, PlayerPrefsX.GetIntArray("i", 0, 5));
        Assert.True(PlayerPrefsX.SetFloatArray("f", 0.5f, 2f));
        Assert.Equal(new[] { 0.5f, 2f }, PlayerPrefsX.GetFloatArray("f"));
        Assert.True(PlayerPrefsX.SetStringArray("s", "a", "b c"));
        Assert.Equal(new[] { "a", "b c" }, PlayerPrefsX.GetStringArray("s"));

        // An empty array is refused and writes no key. A missing key gives an array of the
        // requested default value and length, or an empty array for floats.
        Assert.False(PlayerPrefsX.SetIntArray("empty"));
        Assert.False(PlayerPrefs.HasKey("empty"));
        Assert.Equal(new[] { 7, 7 }, PlayerPrefsX.GetIntArray("missing", 7, 2));
        Assert.Equal(new[] { "x", "x", "x" }, PlayerPrefsX.GetStringArray("missing", "x", 3));
        Assert.Empty(PlayerPrefsX.GetFloatArray("missing"));
    }

    [Fact]
    public void GlobalManagerHelpersReachTheWholeHierarchyAndDropTheSoundAfterItsClip()
    {
        Engine.Reset();
        var root = new GameObject("root");
        var child = new GameObject("child");
        child.transform.parent = root.transform;
        var grandchild = new GameObject("grandchild");
        grandchild.transform.parent = child.transform;
        // Both changes recurse, so they reach the grandchild two levels down.
        GlobalManager.ChangeAllTag(root.transform, "Player");
        GlobalManager.ChangeAllLayer(root.transform, 9);
        Assert.Equal("Player", grandchild.tag);
        Assert.Equal(9, grandchild.layer);

        // 11025 samples at 44100 Hz make a 0.25 s clip. Its object still exists at 0.2 s and is
        // destroyed by 0.3 s, which Unity's bool test on objects reveals.
        var source = GlobalManager.Play2DAudioClips(AudioClip.Create("clip", 11025, 1, 44100, false), 0.5f);
        Assert.Equal(0.5f, source.volume);
        Engine.Run(0.2f);
        Assert.True(source.gameObject);
        Engine.Run(0.1f);
        Assert.False(source.gameObject);

        var prefab = new GameObject("effect");
        prefab.AddComponent<ParticleSystem>();
        var particles = GlobalManager.InstanceParticles(prefab, new Vector3(1, 2));
        Assert.NotSame(prefab, particles.gameObject);
        Assert.True(particles.transform.position == new Vector3(1, 2));
    }
}
