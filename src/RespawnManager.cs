using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

/// <summary>
/// Brings defeated enemies back after respawnTime seconds at a random point from its own list.
/// </summary>
public class RespawnManager : MonoBehaviour
{
    [SerializeField]private float respawnTime=5f;//время до респавна
    [SerializeField]private Transform[] patrolPoints;//точки патруля
    public void RespawnEnemy(GameObject enemy)//респавн врага
    {
        StartCoroutine(RespawnCoroutine(enemy));//запускаем корутину
    }
    IEnumerator RespawnCoroutine(GameObject enemy)//корутина респавна
    {
        yield return new WaitForSeconds(respawnTime);//дожидаемся таймера
        // With no points the enemy reappears where it died.
        if (patrolPoints.Length != 0)//если точки заданы
        {
            int randomIndex = Random.Range(0, patrolPoints.Length);//берем от 0 до кол-ва точек патруля
            enemy.transform.position = patrolPoints[randomIndex].position;//враг подходит к этой точке
            NavMeshAgent agent = enemy.GetComponent<NavMeshAgent>();
            if (agent != null)
            {
                // Toggling the agent re-seats it on the NavMesh at the new position, since setting
                // transform.position alone does not move the agent.
                agent.enabled = false;
                agent.enabled = true;
                agent.SetDestination(patrolPoints[randomIndex].position);
            }
        }
        EnemyHealth enemyHealth=enemy.GetComponent<EnemyHealth>();//каждый новай враг
        if(enemyHealth!=null)
        {
            enemyHealth.ResetHealth();//обновляется его здоровье (полностью заполненая полоска => макс. здоровье)
        }
        // Health is reset before reactivation so the bar shows full on the first visible frame.
        enemy.SetActive(true);//и выходиит из момента ожидания
    }
}
