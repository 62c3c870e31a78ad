/*
 * Skill-tree button for passive upgrades. A click spends one skill point through the level system
 * and applies a percentage boost to damage, speed or health. It then locks itself and enables the
 * buttons it leads to. The purchase flag lives only in memory, so Start always makes the button
 * clickable on scene load.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkillButton : MonoBehaviour
{
    [SerializeField] private SkillType skillType;
    [SerializeField] private float increasePercent = 10f;
    [SerializeField] private PlayerLevelSystem playerLevelSystem;
    [SerializeField] private PlayerStatsController playerStatsController;
    [SerializeField] private NewPlayerControlle newPlayerControlle;
    [SerializeField] private Button[] nextSkillButtons; // Кнопки, которые становятся доступными после покупки
    [SerializeField] private Button skillButton;

    private bool isPurchased = false;

    private void Start()
    {
        skillButton.interactable = !isPurchased;
    }

    public void OnClick()
    {
        if (isPurchased)
        {
            Debug.Log("Этот навык уже куплен!");
            return;
        }

        // Nothing changes unless the level system reports that the point was spent; a false result
        // only logs.
        if (playerLevelSystem.SpendSkillPoint())
        {
            // The boost is applied before the flag is set; later clicks are stopped by the flag
            // and by the disabled button.
            ApplySkillEffect();
            Debug.Log($"Навык куплен! Тип: {skillType}, Увеличение: {increasePercent}%");

            isPurchased = true;
            skillButton.interactable = false; // Делаем кнопку некликабельной
            UnlockNextSkills(); // Разблокируем следующие скиллы
        }
        else
        {
            Debug.Log("Недостаточно очков навыков для покупки!");
        }
    }

    private void ApplySkillEffect()
    {
        // Damage and Health go to the stats controller and Speed to the movement controller, each
        // with the same percentage, for example the default 10.
        switch (skillType)
        {
            case SkillType.Damage:
                playerStatsController.IncreaseDamage(increasePercent);
                break;
            case SkillType.Speed:
                newPlayerControlle.IncreaseSpeed(increasePercent);
                break;
            case SkillType.Health:
                playerStatsController.IncreaseHealth(increasePercent);
                break;
        }
    }

    /// <summary>
    /// Enabling only goes one way: buttons that are already on stay on, and an empty array unlocks
    /// nothing.
    /// </summary>
    private void UnlockNextSkills()
    {
        foreach (var nextSkill in nextSkillButtons)
        {
            nextSkill.interactable = true; // Делает кнопки после этого скилла доступными
        }
    }

    public enum SkillType
    {
        Damage,
        Speed,
        Health
    }
}
