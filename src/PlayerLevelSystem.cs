using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Tracks level and experience; each level grants a skill point and every even level an active
/// skill point.
/// </summary>
public class PlayerLevelSystem : MonoBehaviour
{
    [SerializeField]private int currentLevel=1;//текущий уровень
    [SerializeField]private int currentExperience=0;//текущий опыт
    [SerializeField]private int experienceToNextLevel=50;//опыт для следующего уровня
    [SerializeField]private float experienceMultiplier=1.5f;//множитель опыта для следующего уровня
    [SerializeField]private TextMeshProUGUI skillPointsText;//текст очков навыков
    [SerializeField]private Image experienceBar;//полоса опыта
    [SerializeField]private int skillPoints=0;//очки навыков
    [SerializeField]private int activeSkillPoints=0;//очки активных навыков
    [SerializeField]private TextMeshProUGUI activeSkillPointsText;//текст очков активных навыков
    /// <summary>
    /// Only one level is gained per call; surplus experience over two thresholds stays stored and
    /// the bar shows above 100% until more experience arrives.
    /// </summary>
    public void AddExperience(int amount)//добавление опыта
    {
        currentExperience+=amount;
        if(currentExperience>=experienceToNextLevel)//если опыта достаточно
        {
            LevelUp();
        }
        UpdateExperienceBar();//обновляем полосу опыта
    }
    void LevelUp()//повышение уровня
    {
        currentLevel++;//уровень
        // Extra experience carries over, e.g. 70 at a threshold of 50 leaves 20.
        currentExperience-=experienceToNextLevel;//опыт
        // Threshold grows rounded up: 50, 75, 113, 170 with the 1.5 multiplier.
        experienceToNextLevel=Mathf.CeilToInt(experienceToNextLevel*experienceMultiplier);//множитель опыта
        skillPoints++;
        UpdateSkillPointsText();//обновляем текст очков навыков
        // Level 2, 4, 6 and so on give the active point, since the level starts at 1.
        if (currentLevel % 2 == 0)//за каждый 2ой
        {
            activeSkillPoints++;// + абил поинт
            UpdateActiveSkillPointsUI();
        }
        Debug.Log($"Уровень повышен до {currentLevel}. Очков навыков: {skillPoints}");
    }
    void UpdateActiveSkillPointsUI()//обновление очков активных навыков
    {
        if(activeSkillPointsText!=null)
        {
            activeSkillPointsText.text=activeSkillPoints.ToString();
        }
    }
    /// <summary>
    /// Returns false and spends nothing when no active points are left.
    /// </summary>
    public bool SpendActiveSkillPoint()//на что можно потратить
    {
        if (activeSkillPoints > 0)
        {
            activeSkillPoints--;
            UpdateActiveSkillPointsUI();
            return true;
        }
        return false;
    }
    void UpdateExperienceBar()//обновление полосы опыта
    {
        if(experienceBar!=null)
        {
            experienceBar.fillAmount=(float)currentExperience/experienceToNextLevel;//заплоняем
        }
    }
    void UpdateSkillPointsText()//обновление текста очков навыков
    {
        if(skillPointsText!=null)
        {
            skillPointsText.text=skillPoints.ToString();
        }
    }
    public bool SpendSkillPoint()//потратить очки навыков
    {
        if(skillPoints>0)
        {
            skillPoints--;
            UpdateSkillPointsText();
            return true;
        }
        return false;
    }
}
