/*
 * Checks the knight in a fresh scene: forward input lifts it onto a step, and it faces the cursor
 * and stays put until its attack clip ends.
 */
using UnityEngine;
using Xunit;

public class KnightTests
{
    readonly Session s = new Session();
    Transform Knight => s.scene.knight.transform;

    [Fact]
    public void WalkingForwardTheKnightClimbsTheLowStep()
    {
        s.Do("move 0 1 45", "wait 1");
        Assert.Equal(1.3f, Knight.position.y, 2);
        Assert.InRange(Knight.position.z, 3.5f, 4.5f);
    }

    [Fact]
    public void StandingTheKnightTurnsToTheCursorAndItsAttackHoldsItUntilTheClipEnds()
    {
        // The middle of the screen is over the ground at (0, 0, 1): 8 left of the knight and 1 ahead.
        s.Do("mouse 960 540", "wait 3");
        // atan2(-8, 1) is about -83 degrees, which reads as 277.
        Assert.Equal(277f, Knight.rotation.eulerAngles.y, 0);
        s.Do("click", "move 0 1 25");
        Assert.Equal("(8.00, 1.00, 0.00)", Knight.position.ToString());
        s.Do("wait 0.1", "move 0 1 10");
        Assert.True(Knight.position.z > 0.1f);
    }
}
