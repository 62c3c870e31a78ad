using TMPro;
using UnityEngine;
using Xunit;

public class LevelTests
{
    [Fact]
    public void FiftyExperienceGivesASkillPoint()
    {
        Host.Reset();
        var player = new GameObject("Player");
        var levels = player.AddComponent<PlayerLevelSystem>();
        var text = player.AddComponent<TextMeshProUGUI>();
        typeof(PlayerLevelSystem).GetField("skillPointsText", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(levels, text);
        levels.AddExperience(50);
        Assert.Equal("1", text.text);
    }
}
