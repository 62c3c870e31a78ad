using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Player health, mana and damage with upgrade methods; bars are refreshed after each change.
/// </summary>
public class PlayerStatsController : MonoBehaviour
{
    [SerializeField]private int maxHp=100;
    [SerializeField]private int maxMana=100;
    public int playerDamage=10;
    [SerializeField]private int currentManna; // текущая мана 
    [SerializeField]private int currentHp;    // текущее здоровье 
    [SerializeField]private Image hpBar;//здоровье
    [SerializeField]private Image manaBar;//мана
    public float damageMultiplier = 1f;
    void Start()
    {
        currentHp=maxHp;//полное хп
        currentManna=maxMana;//полная мана
        UpdateHpBar();//визуализировать текущее хп
        UpdateManaBar();//визуализировать текущую ману
    }

    void Update()
    {

    }
    public int GetDamage()//получить текущий урон
    {
        // Rounds up, e.g. 10 with multiplier 1.15 gives 12.
        return Mathf.CeilToInt(playerDamage*damageMultiplier);//возвращаем урон
    }
    public void IncreaseDamage(float percent)//улучашение урона
    {
        // Additive: two 10% upgrades give 1.2, not 1.21.
        damageMultiplier += percent/100f;//умножаем урон на процент который хотим дать
        Debug.Log($"Урон увеличен на {percent}%. Текущий множитель: {damageMultiplier}");
    }
    public void IncreaseHealth(float percent)//максимальное хп
    {
        // Raises only the maximum; current health stays, so the bar drops after an upgrade, e.g.
        // 100 of 110 fills about 91%.
        maxHp+=Mathf.CeilToInt(maxHp*(percent/100f));//увеличиваем хп
        UpdateHpBar();//визуализируем
        Debug.Log($"Максимальное здоровье увеличено на {percent}%. Новое здоровье: {maxHp}");
    }
    /// <summary>
    /// Mana is spent only when enough is left; otherwise nothing changes and false is returned.
    /// </summary>
    public bool UseMana(int manaCost)//трата маны на скиллы
    {
        if(currentManna>=manaCost)//если мана есть
        {
            currentManna-=manaCost;//то мы можем потратить ее
            UpdateManaBar();
            Debug.Log($"Использовано {manaCost} маны. Осталось: {currentManna}");
            return true;
        }
        Debug.Log("Недостаточно маны!");//или выведем в консоль
        return false;
    }
    void UpdateHpBar()//визуализация здоровья
    {
        if(hpBar!=null)
        {
            hpBar.fillAmount=(float)currentHp/maxHp;//заполняем чтобы не краснело и примерно узнать насколько близок конец нашей жизни
        }
    }
    void UpdateManaBar()//визуализация маны
    {
        if(manaBar!=null)
        {
            manaBar.fillAmount=(float)currentManna/maxMana;//заполняем полоску следуя тому сколько маны у нас есть
        }
    }
    public void TakeDamage(int damage)//получить урон
    {
        // Health can go negative; the check below uses less than or equal to zero.
        currentHp-=damage;//нанести хп урон
        UpdateHpBar();//визуализируем изменения
        if(currentHp<=0)//если хп==0 то считай игрок умер
        {
            Die();
        }
    }
    public void HealPlayer(int healAmount)
    {
        Debug.Log("ok");
        currentHp+=healAmount;
        // Clamped so healing never goes above maxHp.
        if(currentHp>maxHp)
        {
            currentHp=maxHp;
        }
        UpdateHpBar();
    }
    private void Die()
    {
        Debug.Log("Игрок погиб!");//выводим в консоль
        gameObject.SetActive(false);//игрок выходит из игры
    }
}
