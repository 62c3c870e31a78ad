using UnityEngine;

/// <summary>
/// Player weapon trigger that hits one enemy per swing until ResetDamageFlag is called.
/// </summary>
public class PlayerAttack : MonoBehaviour
{
    [SerializeField]private LayerMask enemyLayer;//слой врага
    [SerializeField]private bool hasDealtDamage;//нанесен ли урон
    [SerializeField]private PlayerStatsController playerStatsController;//ссылка на контроллер игрока
    void OnTriggerEnter(Collider other)//при столкновении
    {
        if(hasDealtDamage)//если урон нанесен
        {
            return;//возврат
        }
        Debug.Log("Объект столкнулся: " + other.name);
        if((enemyLayer.value& (1<<other.gameObject.layer))>0)//если слой совпадает
        {
            // Damage is read at hit time, so damage upgrades apply to the next swing.
            other.GetComponent<EnemyHealth>()?.TakeDamage(playerStatsController.GetDamage());//получить урон от врага
            hasDealtDamage=true;//урон получен
        }
    }
    public void ResetDamageFlag()//сброс флага урона
    {
        hasDealtDamage=false;//сброс
    }
}
