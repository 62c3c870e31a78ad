/*
 * Checks the player's movement, swings, death, levels, skills, slots, camera and a dropdown
 * sample, each on a fresh Session's scene, by reading transforms, bars, texts or the lines that
 * each Do call printed.
 */
using UnityEngine;
using Xunit;

public class PlayerTests
{
    readonly Session s = new Session();
    Scene Scene => s.scene;
    PlayerStatsController Stats => Scene.player.GetComponent<PlayerStatsController>();
    Vector3 Player => Scene.player.transform.position;

    [Fact]
    public void MovesAtItsSpeedWithTheDiagonalCappedAndTurnsToTheCursor()
    {
        // Left of the middle of the screen, the cursor is over the ground at (-8.99, 0, 1).
        s.Do("mouse 420 540", "wait 1");
        Assert.Equal(276f, Scene.player.transform.rotation.eulerAngles.y, 0);
        s.Do("move 1 1 50");
        // Input (1, 1) is capped at length one, so the 5 units that 50 straight steps cover split
        // into 5/√2 ≈ 3.54 on each axis.
        Assert.Equal("(3.54, 1.00, 3.54)", Player.ToString());
        Assert.Equal(1f, Scene.player.GetComponent<Animator>().GetFloat("Speed"), 3);
    }

    [Fact]
    public void ASwingHitsTheEnemyOnceLocksMovementUntilItEndsAndWaitsForTheCooldown()
    {
        s.Do("move 0 1 20", "wait 2", "mouse 960 800", "wait 0.5");
        string swing = s.Do("click", "move 0 -1 25");
        Assert.Equal(1, Session.Count(swing, "Враг получил урон: 10"));
        Assert.Equal(0.9f, Scene.enemyBar.fillAmount, 3);
        // Backing up during the swing left the player at z 2, so movement was locked.
        Assert.Equal(2f, Player.z, 3);
        s.Do("wait 0.1", "move 0 1 5");
        Assert.Equal(2.5f, Player.z, 2);
        Assert.DoesNotContain("Враг получил урон", s.Do("click", "wait 0.6"));
        // The click right after the swing is refused by the cooldown, and after 0.7 s more a click
        // lands again.
        Assert.Contains("Враг получил урон: 10", s.Do("wait 0.7", "click", "wait 0.6"));
    }

    [Fact]
    public void HotkeysGiveExperienceAndOpenAndCloseTheMenus()
    {
        s.Do("key E", "key P", "key O");
        Assert.Equal("1", Scene.skillPoints.text);
        Assert.True(Scene.skillMenu.activeSelf && Scene.activeSkillMenu.activeSelf);
        s.Do("key P", "key O");
        Assert.False(Scene.skillMenu.activeSelf || Scene.activeSkillMenu.activeSelf);
    }

    [Fact]
    public void ThePlayerDiesAtNoHealthAndActsNoMore()
    {
        string fight = s.Do("move 0 1 20", "wait 16");
        Assert.Contains("Игрок погиб!", fight);
        Assert.False(Scene.player.activeSelf);
        Assert.Equal(0f, Scene.hpBar.fillAmount);
        s.Do("move 1 0 20", "key E");
        // Neither the move nor key E acts after death: the player stays at z 2 and gains no point.
        Assert.Equal("(0.00, 1.00, 2.00)", Player.ToString());
        Assert.Equal("0", Scene.skillPoints.text);
    }

    [Fact]
    public void LevelsRiseAt50Then75Then113WithTheRestCarriedOverAndActivePointsOnEvenLevels()
    {
        s.Do("key E");
        Assert.Equal(("1", "1"), (Scene.skillPoints.text, Scene.activePoints.text));
        // Key E adds 100 XP, and the first level costs 50, leaving 50 of the next 75.
        Assert.Equal(50f / 75, Scene.xpBar.fillAmount, 3);
        s.Do("key E");
        Assert.Equal(("2", "1"), (Scene.skillPoints.text, Scene.activePoints.text));
        // 150 less 75 leaves 75 of 113, and level 3 is odd, so there is no new active point.
        Assert.Equal(75f / 113, Scene.xpBar.fillAmount, 3);
        s.Do("key E");
        Assert.Equal(("3", "2"), (Scene.skillPoints.text, Scene.activePoints.text));
        // 175 less 113 leaves 62 of 170, and even level 4 adds the second active point.
        Assert.Equal(62f / 170, Scene.xpBar.fillAmount, 3);
    }

    [Fact]
    public void APassiveSkillNeedsAPointIsBoughtOnceAndRaisesDamage()
    {
        s.Do("key P");
        Assert.Contains("Недостаточно очков навыков для покупки!", s.Do("button Damage"));
        Assert.Equal(10, Stats.GetDamage());
        s.Do("key E", "button Damage", "key E");
        Assert.Equal(11, Stats.GetDamage());
        // The Damage button can't be pressed again, and the second E's point stays unspent.
        Assert.Contains("Button Damage is not shown or not interactable", s.Do("button Damage"));
        Assert.Equal("1", Scene.skillPoints.text);
    }

    [Fact]
    public void SpeedMakesTheSameInputCarryThePlayerFurther()
    {
        s.Do("key E", "key P", "button Speed", "move 0 1 50");
        // A 10% faster player covers 5.5 where 50 steps otherwise cover 5.
        Assert.Equal(5.5f, Player.z, 2);
    }

    [Fact]
    public void HealthRaisesMaxHpSoTheBarAndItsNumberDrop()
    {
        s.Do("key E", "key P", "button Health");
        Assert.Equal(100f / 110, Scene.hpBar.fillAmount, 3);
        // Max HP 110 with HP 100 puts the bar at 100/110 and the number at 91, that ratio as a
        // rounded percentage.
        Assert.Equal("91", Scene.hpNumber.text);
    }

    [Fact]
    public void TheActiveSkillIsBoughtEquippedThenHealsForManaAndCoolsDown()
    {
        s.Do("key O", "button Heal");
        Assert.Contains("Button Equip is not shown or not interactable", s.Do("button Equip"));
        s.Do("key E", "button Heal", "button Equip");
        Assert.Equal("0", Scene.activePoints.text);
        Assert.Equal(("Heal", null), (Scene.slots[0].sprite.name, Scene.slots[1].sprite));
        Assert.Contains("Использован скилл Heal. Восстановлено 40 HP.", s.Do("key Alpha1"));
        Assert.Equal(0.8f, Scene.manaBar.fillAmount, 3);
        // After 4.9 s the cooldown still holds and no mana is taken.
        Assert.Contains("Скилл на перезарядке!", s.Do("wait 4.9", "key Alpha1"));
        Assert.Equal(0.8f, Scene.manaBar.fillAmount, 3);
    }

    [Fact]
    public void HealingStopsAtMaxHpAndTheSkillFailsShortOfMana()
    {
        s.Do("key E", "key O", "button Heal", "button Equip", "key Alpha1", "move 0 1 20", "wait 2");
        // The Heal cast at full HP added nothing, so one enemy swing already shows 0.9.
        Assert.Equal(0.9f, Scene.hpBar.fillAmount, 3);
        for (int i = 0; i < 4; i++) s.Do("wait 5", "key Alpha1");
        // Five casts in all, at 0.2 each, empty the mana bar.
        Assert.Equal(0f, Scene.manaBar.fillAmount);
        Assert.Contains("Скилл не может быть использован: недостаточно маны!", s.Do("wait 5", "key Alpha1"));
    }

    [Fact]
    public void SlotsFillInOrderWarnWhenFullAndIgnoreAnEmptyOrMissingSlot()
    {
        s.Do("key E", "key O", "button Heal", "button Equip");
        // Slot 1 stays empty until a second Equip, so Alpha2 does nothing and mana stays full.
        Assert.DoesNotContain("Использован", s.Do("key Alpha2"));
        Assert.Equal(1f, Scene.manaBar.fillAmount);
        s.Do("button Equip");
        Assert.Contains("Использован скилл Heal. Восстановлено 40 HP.", s.Do("key Alpha2"));
        Assert.Contains("Warning: Нет доступных слотов для размещения навыка!", s.Do("button Equip"));
        Scene.slots[0].transform.parent.gameObject.GetComponent<SkillSlotManager>().UseSkillSlot(2);
        // Do with no commands returns just what the direct UseSkillSlot call printed.
        Assert.Contains("Error: Некорректный индекс слота.", s.Do());
    }

    [Fact]
    public void TheCameraKeepsItsOffsetAndAngleFromThePlayer()
    {
        s.Do("move 1 0 20");
        // The player moved two along x, and the camera sits 10 above it and 10 behind it.
        Assert.Equal("(2.00, 11.00, -10.00)", Scene.mainCamera.transform.position.ToString());
        Assert.Equal("(45.00, 0.00, 0.00)", Scene.mainCamera.transform.rotation.eulerAngles.ToString());
    }

    [Fact]
    public void TheDropdownSampleAsksForASelectionThenShowsTheValues()
    {
        s.Do("button Submit");
        Assert.Equal("Error: Please make a selection", Scene.sampleText.text);
        s.Do("select Dropdown 1", "select DropdownWithPlaceholder 2", "button Submit");
        Assert.Equal("Selected values:\n1 - 2", Scene.sampleText.text);
    }
}
