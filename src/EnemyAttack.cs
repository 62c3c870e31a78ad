using UnityEngine;

/// <summary>
/// Weapon trigger that deals damage once per swing; ResetDamageFlag must be called before the next
/// swing can hit again.
/// </summary>
public class EnemyAttack : MonoBehaviour
{
    [SerializeField]private int attackDamage=10;//урон
    [SerializeField]private LayerMask playerLayer;//слой игрока
    [SerializeField]private bool hasDealtDamage;//нанесен ли урон
    void OnTriggerEnter(Collider other)//при столкновении
    {
        if(hasDealtDamage)//если урон нанесен
        {
            return;//возврат
        }
        // Tests whether the collider's layer bit is set in playerLayer.
        if((playerLayer.value& (1<<other.gameObject.layer))>0)//если слой совпадает
        {
            other.GetComponent<PlayerStatsController>()?.TakeDamage(attackDamage);//нанести урон игроку
            hasDealtDamage=true;//урон нанесен
        }
    }
    public void ResetDamageFlag()//сброс флага урона
    {
        hasDealtDamage=false;//сброс
    }
}
