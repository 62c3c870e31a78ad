using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Enemy health with a world-space bar that faces the camera; on death it grants experience and
/// hands itself to the respawn manager.
/// </summary>
public class EnemyHealth : MonoBehaviour
{
    [SerializeField]private int currenthealth;//текущее здоровье
    public int maxHealth=100;//максимальное здоровье
    [SerializeField]private int experienceReward=50;//награда опыта
    [SerializeField]private Image healthBar;//картинка полоски здоровья
    [SerializeField]private Transform healthBarCanvas;//канвас полоски здоровья
    [SerializeField]private Camera mainCamera;//главная камера
    [SerializeField]private RespawnManager respawnManager;//менеджер респавна
    void Start()
    {
        currenthealth=maxHealth;//текущее здоровье равно максимуму
        UpdateHealthBar();//обновляем полоску здоровья
        if(mainCamera==null)//если камера не назначена
        {
            mainCamera=Camera.main;//назначаем главную камеру
        }
    }

    void Update()
    {
        RotateHealthBar();//вращаем полоску здоровья
    }
    public void TakeDamage(int damage)//начиляем урон
    {
        Debug.Log($"Враг получил урон: {damage}");//выводим в консоль
        // Health can go below zero; the bar fill then goes negative too.
        currenthealth-=damage;//отнимаем от текущего здоровья
        UpdateHealthBar();//обновляем полоску здоровья
        // A hit after death can call Die again only if the object stays active, which
        // SetActive(false) prevents.
        if(currenthealth<=0)//если здоровье меньше или равно нулю
        {
            Die();//умираем
        }
    }
    public void ResetHealth()//восстановление полного здоровья
    {
        currenthealth=maxHealth;
        UpdateHealthBar();
    }
    private void Die()
    {
        // Experience goes to the object tagged "Player"; if none exists the reward is silently
        // skipped.
        PlayerLevelSystem playerLevelSystem=GameObject.FindGameObjectWithTag("Player")?.GetComponent<PlayerLevelSystem>();//берем назначенный уровень опыта
        if(playerLevelSystem!=null)
        {
            playerLevelSystem.AddExperience(experienceReward);//назначаем опыт
        }
        if(respawnManager!=null)//если назначен
        {
            // Respawn is started before deactivation because the coroutine runs on the manager,
            // not on this disabled object.
            respawnManager.RespawnEnemy(gameObject);//значит выбрана точка
        }
        gameObject.SetActive(false);//и она не видна пока не сработает метод установки
    }
    private void UpdateHealthBar()//обновляем полоску здоровья
    {
        if(healthBar!=null)
        {

            // Cast to float is needed; integer division would give 0 for every value below
            // maxHealth.
            healthBar.fillAmount=(float)currenthealth/maxHealth;//подсчитываем заполнение на сколько процентов уменьшить здоровье
        }
    }
    private void RotateHealthBar()//вращение полоски здоровья
    {
        if(healthBarCanvas!=null && mainCamera!=null)//если они назначены
        {
            healthBarCanvas.LookAt(mainCamera.transform);//следим всегда за камерой
            // Keeps only the yaw so the bar stays upright instead of tilting toward the camera.
            healthBarCanvas.rotation=Quaternion.Euler(0f,healthBarCanvas.rotation.eulerAngles.y,0f);//вращаем
        }
    }
}
