using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Buying spends an active skill point and unlocks the next buttons; using the skill costs mana,
/// heals, then blocks reuse for the cooldown.
/// </summary>
public class ActiveSkillButton : MonoBehaviour
{
    [SerializeField] private PlayerLevelSystem playerLevelSystem;
    [SerializeField] private Button skillButton; // Кнопка активного скилла
    [SerializeField] private Button[] nextSkillButtons; // Кнопки, которые становятся доступными после покупки
    [SerializeField] private SkillSlotManager skillSlotManager; // Ссылка на менеджер слотов
    [SerializeField] private Sprite skillIcon; // Иконка скилла
    [SerializeField] private PlayerStatsController playerStatsController; // Для хилок, уменьшения кулдауна и т.д.

    [SerializeField] private int manaCost = 20;
    [SerializeField] private int healAmount = 40;
    [SerializeField] private float cooldown = 5f;

    [SerializeField] private bool isPurchased = false;
    [SerializeField] private bool isOnCooldown = false;

    private void Start()
    {
        // A skill marked purchased in the Inspector starts with its button disabled.
        skillButton.interactable = !isPurchased;
    }

    public void OnClick()
    {
        if (isPurchased) return; // Если скилл уже куплен, ничего не делаем

        // State changes only on a successful spend, so a failed spend leaves the button clickable.
        if (playerLevelSystem.SpendActiveSkillPoint()) // Покупка скилла
        {
            isPurchased = true; // Отмечаем скилл как купленный
            skillButton.interactable = false; // Делаем кнопку некликабельной
            UnlockNextSkills(); // Разблокируем следующие скиллы
        }
    }

    private void UnlockNextSkills()
    {
        foreach (var nextSkill in nextSkillButtons)
        {
            nextSkill.interactable = true; // Делает кнопки после этого скилла доступными
        }
    }
    /// <summary>
    /// Each call fills the first free slot, so calling it twice puts the skill in two slots.
    /// </summary>
    public void ApplySkillEffect()
    {
        if (skillSlotManager != null)
        {
            skillSlotManager.AssignSkillToSlot(skillIcon, UseSkill);
        }
    }
    public void UseSkill()
    {
        if (isOnCooldown)
        {
            Debug.Log("Скилл на перезарядке!");
            return;
        }

        // Cooldown is checked first, so a press during cooldown never reaches UseMana.
        if (!playerStatsController.UseMana(manaCost))
        {
            Debug.Log("Скилл не может быть использован: недостаточно маны!");
            return;
        }

        // Логика скилла (например, лечение)
        playerStatsController.HealPlayer(healAmount);
        Debug.Log($"Использован скилл {skillIcon.name}. Восстановлено {healAmount} HP.");

        // Запуск перезарядки
        StartCoroutine(SkillCooldown());
    }

    /// <summary>
    /// StartCoroutine runs up to the first yield at once, so the flag is set before UseSkill
    /// returns.
    /// </summary>
    private System.Collections.IEnumerator SkillCooldown()
    {
        isOnCooldown = true;
        // WaitForSeconds uses scaled time, so the cooldown does not run out while Time.timeScale
        // is 0.
        yield return new WaitForSeconds(cooldown);
        isOnCooldown = false;
    }
}
