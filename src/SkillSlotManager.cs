/*
 * Pairs a fixed row of image slots with callbacks. Assigning fills the first slot with no sprite,
 * and using a slot invokes its callback by index. Start must run before either call, because it
 * sizes the callback array to the slot count.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class SkillSlotManager : MonoBehaviour
{
    [SerializeField] private Image[] skillSlots; // Панели для скиллов

    private Action[] skillActions; // Действия, которые выполняют скиллы

    private void Start()
    {
        skillActions = new Action[skillSlots.Length];
    }

    public void AssignSkillToSlot(Sprite skillIcon, Action skillAction)
    {
        for (int i = 0; i < skillSlots.Length; i++)
        {
            if (skillSlots[i].sprite == null) // Находим пустой слот
            {
                skillSlots[i].sprite = skillIcon;
                skillActions[i] = skillAction;
                return;
            }
        }
        Debug.LogWarning("Нет доступных слотов для размещения навыка!");
    }

    public void UseSkillSlot(int slotIndex)
    {
        if (slotIndex < 0 || slotIndex >= skillActions.Length)
        {
            Debug.LogError("Некорректный индекс слота.");
            return;
        }

        // Slots that have no callback do nothing when used.
        skillActions[slotIndex]?.Invoke();
    }
}
