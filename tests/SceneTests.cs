/*
 * Drives a Scene with input lines as the example's main loop would, then reads components directly
 * to check the player's velocity, position, time scale, material and kinematic flag and the intro
 * animator's counter. The expected numbers come from the example's fixed step of 0.02 s: speed 5
 * moves 0.1 per step, and gravity takes 0.1962 per step from the vertical velocity.
 */
using UnityEngine;
using Xunit;

// One class, so that the tests, which share the static Time and Input, never run in parallel.
public class SceneTests
{
    /// <summary>
    /// xUnit builds a new instance for each test, so each test starts with a fresh Scene, while the
    /// static Time and Input values carry over from the test before.
    /// </summary>
    private readonly Scene _scene = new Scene();

    private Rigidbody Body => _scene.player.GetComponent<Rigidbody>();

    private void Frames(params string[] lines)
    {
        foreach (string line in lines)
        {
            _scene.Frame(line);
        }
    }

    [Fact]
    public void Move()
    {
        Frames("right");
        Assert.Equal(5, Body.velocity.x);
        Frames("left");
        Assert.Equal(-5, Body.velocity.x);
    }

    [Fact]
    public void JumpNeedsAGroundEntryAndWorksOncePerEntry()
    {
        Frames("Jump");
        Assert.Equal(0, Body.velocity.y);
        Frames("ground", "Jump", "right");
        Assert.Equal(5, Body.velocity.x);
        // The jump frame and the "right" frame each run one physics step at time scale 1, so two
        // gravity steps have come off the jump's 5.
        Assert.Equal(5 - 2 * 0.1962f, Body.velocity.y, 4);
        Frames("Jump");
        // A second Jump with no new ground entry only loses one more gravity step.
        Assert.Equal(5 - 3 * 0.1962f, Body.velocity.y, 4);
    }

    [Fact]
    public void RewindReplaysNewestFirstReleaseRestoresRecordingGoesOnAndAwakeResetsTheTimeScale()
    {
        Frames("right", "right", "right", "right", "Rewind");
        // Four frames at speed 5 reach x 0.4; the rewind frame at time scale 2 lands at 0.2.
        Assert.Equal(0.2f, _scene.player.transform.position.x, 4);
        Assert.Equal(2, Time.timeScale);
        Assert.Equal("Rewind", _scene.player.GetComponent<MeshRenderer>().material.name);
        Assert.True(Body.isKinematic);
        Frames("");
        Assert.Equal(1, Time.timeScale);
        Assert.Equal("Default", _scene.player.GetComponent<MeshRenderer>().material.name);
        Assert.False(Body.isKinematic);
        // What was recorded after the release replays first, then the older positions that were left.
        Frames("Rewind");
        Assert.Equal(0.1f, _scene.player.transform.position.x, 4);
        Frames("Rewind");
        Assert.Equal(0, _scene.player.transform.position.x, 4);
        new Scene();
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void IntroCountsTwoPlayerEntriesOnly()
    {
        Animator animator = _scene.intro.GetComponent<Animator>();
        // The ground's collider is not the player's, so it is not counted.
        _scene.intro.SendMessage("OnTriggerEnter", _scene.ground.GetComponent<Collider>());
        Assert.Equal(0, animator.GetInteger("Interaction"));
        Frames("intro");
        Assert.Equal(1, animator.GetInteger("Interaction"));
        Frames("intro", "intro");
        Assert.Equal(2, animator.GetInteger("Interaction"));
    }
}
