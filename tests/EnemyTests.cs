/*
 * Checks the enemy's patrol, sight cone, attacks and respawn by driving a Session's scene with
 * typed commands and reading back positions, Animator flags, bars and printed lines. xUnit builds
 * a new instance for each test, so the field gives every test a fresh scene from the same start.
 */
using UnityEngine;
using Xunit;

public class EnemyTests
{
    readonly Session s = new Session();
    Scene Scene => s.scene;
    Vector3 Enemy => Scene.enemy.transform.position;

    string State
    {
        get
        {
            var animator = Scene.enemy.GetComponent<Animator>();
            // Running outranks walking, which outranks idling, so if several flags are set the
            // higher one is reported, and none set gives an empty string.
            return animator.GetBool("isRunning") ? "run" : animator.GetBool("isWalking") ? "walk" : animator.GetBool("isIdle") ? "idle" : "";
        }
    }

    [Fact]
    public void TheEnemyPatrolsWhileThePlayerIsFarThenChasesItOnceSeen()
    {
        s.Do("wait 1");
        Assert.Equal("walk", State);
        s.Do("wait 2");
        Assert.Equal(("idle", "(0.00, 1.00, 6.00)"), (State, Enemy.ToString()));
        s.Do("move 0 1 20", "wait 0.5");
        Assert.Equal("run", State);
        Assert.True(Enemy.z < 6);
    }

    [Fact]
    public void AWallOnTheObstacleLayerHidesThePlayerInsideTheCone()
    {
        // The wall stands at z 4, between the player's stop at z 2 and the enemy at z 6, on the
        // layer the ground uses.
        Scene.Box(Scene.Make("Wall", null, 0, 1, 4, Scene.GroundLayer), 4, 2, 0.5f);
        s.Do("wait 3", "move 0 1 20", "wait 0.5");
        Assert.NotEqual("run", State);
        Assert.Equal(6f, Enemy.z, 2);
    }

    [Fact]
    public void APlayerBehindTheEnemyBeyondAttackRangeIsNotChased()
    {
        // Round its side to (0, 1, 9), three behind the enemy waiting at (0, 1, 6) and facing away.
        s.Do("wait 2.2", "move 1 0 30", "move 0 1 90", "move -1 0 30");
        Assert.Equal(9f, Scene.player.transform.position.z, 2);
        // The enemy stays idle on its spot, because three units is past the 1.8 to 2 units at
        // which it halts to attack.
        Assert.Equal(("idle", "(0.00, 1.00, 6.00)"), (State, Enemy.ToString()));
    }

    [Fact]
    public void AnEnemySwingHitsThePlayerOnceThoughItStepsOutAndBackIn()
    {
        s.Do("move 0 1 20");
        // Polls in 0.02 s steps, up to 200 times, until the first swing is printed, so the step
        // out and back in falls inside that swing.
        for (int i = 0; i < 200 && !s.Do("wait 0.02").Contains("Враг атакует!"); i++) { }
        s.Do("move 0 -1 3", "move 0 1 3");
        // That is one 0.1 hit; a second hit on stepping back in would read 0.8.
        Assert.Equal(0.9f, Scene.hpBar.fillAmount, 3);
    }

    [Fact]
    public void TheEnemyStopsInAttackRangeAndAttacksAgainAfterItsCooldown()
    {
        int swings = Session.Count(s.Do("move 0 1 20", "wait 5"), "Враг атакует!");
        Assert.InRange(swings, 2, 4);
        Assert.Equal(1 - 0.1f * swings, Scene.hpBar.fillAmount, 3);
        Assert.InRange(Vector3.Distance(Enemy, Scene.player.transform.position), 1.8f, 2f);
    }

    [Fact]
    public void TheEnemyBarTurnsToTheCameraOnItsYawOnly()
    {
        s.Do("wait 7");
        Transform bar = Scene.enemyBarCanvas.transform;
        Vector3 toCamera = Scene.mainCamera.transform.position - bar.position;
        Assert.Equal(45f, Scene.enemy.transform.rotation.eulerAngles.y, 0);
        // The expected yaw points the bar at the camera: atan2(x, z) in degrees, shifted into 0 to
        // 360, so a camera straight down -z gives 180.
        Assert.Equal((System.Math.Atan2(toCamera.x, toCamera.z) * 180 / System.Math.PI + 360) % 360, bar.rotation.eulerAngles.y, 0);
        Assert.Equal(0f, bar.rotation.eulerAngles.x);
    }

    [Fact]
    public void AKilledEnemyGivesFiftyXpThenComesBackAtAPatrolPointWithFullHealth()
    {
        s.Do("key E", "key O", "button Heal", "button Equip", "move 0 1 20", "wait 2", "mouse 960 800", "wait 0.5");
        for (int i = 0; i < 10; i++) s.Do("click", "wait 2", "key Alpha1");
        Assert.False(Scene.enemy.activeSelf);
        Assert.Equal("2", Scene.skillPoints.text);
        // Key E left 50 of 75, and the kill's 50 makes 100, which is one level up and leaves 25 of
        // 113.
        Assert.Equal(25f / 113, Scene.xpBar.fillAmount, 3);
        s.Do("wait 2.5");
        Assert.False(Scene.enemy.activeSelf);
        for (int i = 0; i < 50 && !Scene.enemy.activeSelf; i++) s.Do("wait 0.02");
        Assert.Contains(Enemy.ToString(), new[] { "(0.00, 1.00, 6.00)", "(4.00, 1.00, 10.00)", "(-4.00, 1.00, 10.00)" });
        Assert.Equal(1f, Scene.enemyBar.fillAmount);
    }
}
