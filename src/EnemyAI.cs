using System.Collections;
using System.Collections.Generic;
using Unity.VisualScripting;
using UnityEngine;
using UnityEngine.AI;

/// <summary>
/// Enemy state machine: attack when in range, chase once seen, patrol otherwise; speed blends
/// between patrol and chase.
/// </summary>
public class EnemyAI : MonoBehaviour
{
    [Header("Patrol & Chase Settings")]//новый хедер
    [SerializeField] private Transform[] patrolPoints;//точки патруля
    [SerializeField] private float waitTime = 2f;//время ожидания на точке патруля
    [SerializeField] private float viewRadius = 5f;//радиус обзора
    [SerializeField] private float viewAngle = 60f;//угол обзора врага
    [SerializeField] private int rayCount = 5;//кол-во лучей для увеличения угла обзора
    [SerializeField] private LayerMask obstacleMask;//маска препятствий
    [SerializeField] private float patrolSpeed = 2f;//скорость патруля
    [SerializeField] private float chaseSpeed = 6f;//скорость преследования
    [SerializeField] private float accelerationRate = 2f;//скорость сдвига
    private bool isAttacking = false;//не атакует

    [Header("Attack Settings")]//новый хедер
    [SerializeField] private float attackRadius = 2f;//радиус атаки
    [SerializeField] private float attackCooldown = 1.5f;//время перезаряда атаки
    [Header("References")]//ссылки
    [SerializeField] private Transform player;//ссылка на игрока
    [SerializeField] private NavMeshAgent navAgent;//ссылка на навигацию
    [SerializeField] private Animator animator;//ссылка на аниматор

    private int currentPointIndex = 0;//индекс точки патруля (начальный)
    private bool isChasing = false;//не преследует (начальный)
    private float waitTimer = 0f;//время ожидания
    private float currentSpeed = 0f;//текущая скорость
    void Start()//инициализация
    {
        // Requires exactly one object tagged "Player" in the scene, otherwise this throws and the
        // enemy never starts.
        player = GameObject.FindGameObjectWithTag("Player").transform;//находим игрока
        navAgent = GetComponent<NavMeshAgent>();//находим навигацию
        animator = GetComponent<Animator>();//находим аниматор
        currentSpeed=patrolSpeed;//начальная скорость
        navAgent.speed=currentSpeed;//начальная скорость
        // Despite the name, every patrol target is picked at random, so the same point can be
        // chosen twice in a row.
        GoToNextPatrolPoint();// переход к следующей точке патруля
    }
    void Update()
    {
        // Attack range is checked before sight, so an enemy in range attacks even when it cannot
        // see the player.
        if (CanAttackPlayer())//если можно атаковать
        {   if (!isAttacking)//если не атакует
            {
                StartCoroutine(AttackPlayer());//атакуем
            }
        }
        else if (CanSeePlayer())//если видит игрока
        {
            if (!isChasing)//если не преследует
            {
                isChasing = true;//то начинает преследовать
            }
        }
        else if(isChasing && Vector3.Distance(transform.position, player.position) > viewRadius)//если преследует и дистанция больше радиуса обзора
        {
            isChasing = false;//игрок убежал и враг его не видит
        }
        // While the attack coroutine runs, neither chase nor patrol updates the destination or
        // speed.
        if (isChasing && !isAttacking)//если преследует и не атакует
        {
            IncreaseSpeed(chaseSpeed);//скорость преследования
            ChasePlayer();//преследует
        }
        else if (!isChasing && !isAttacking)//если не преследует и не атакует
        {
            DecreaseSpeed(patrolSpeed);//скорость патруля
            Patrol();//патруль
        }
        // Animation booleans are left untouched during an attack so the attack trigger can play
        // out.
        if(!isAttacking)//если не атакует
        {
            UpdateAnimations();//обновление анимаций
        }
            RotateTowardsVelocity();//вращение к вектору скорости
    }
    void Patrol()//патрулирование
    {
        // pathPending must be false first, because remainingDistance is not valid until the path
        // is computed.
        if (!navAgent.pathPending && navAgent.remainingDistance < 0.2f)//если не в пути и почти подошел к цели
        {
            waitTimer+=Time.deltaTime;//счетчик ожидания
            if(waitTimer>=waitTime)//если время ожидания закончилось
            {
                waitTimer=0f;//сбрасываем счетчик
                GoToNextPatrolPoint();//переходим к следующей точке патруля
            }
        }
    }
    void ChasePlayer()//преследование игрока
    {
        navAgent.SetDestination(player.position);
    }
    void GoToNextPatrolPoint()//переход к следующей точке патруля
    {
        // With no patrol points the agent keeps its last destination.
        if (patrolPoints.Length == 0) return;//если нет точек патруля то выходим из метода
        int randomIndex=Random.Range(0,patrolPoints.Length);//выбираем случайную точку патруля
        navAgent.SetDestination(patrolPoints[randomIndex].position);//идем к выбранной точке патруля
    }
    bool CanSeePlayer()//может ли враг видеть игрока
    {
        Vector3 directionToPlayer=(player.position-transform.position).normalized;//направление на игрока
        // Cheap cone test first; rays are cast only when the player is inside half the view angle
        // on either side.
        if(Vector3.Angle(transform.forward,directionToPlayer)<viewAngle/2f)//если угол обзора больше
        {
            for (int i = 0; i < rayCount; i++)
            {
                // rayCount of 1 divides by zero here; the gizmo code guards against this, this
                // loop does not.
                float angleStep = viewAngle / (rayCount - 1);
                // Rays fan evenly from -viewAngle/2 to +viewAngle/2, e.g. 60 degrees and 5 rays
                // give -30, -15, 0, 15, 30.
                float rayAngle = -viewAngle / 2 + angleStep * i;
                Vector3 rayDirection = Quaternion.Euler(0, rayAngle, 0) * transform.forward;
                // The mask hits obstacleMask and the player's layer, so an obstacle in between is
                // hit first and hides the player.
                if (Physics.Raycast(transform.position, rayDirection, out RaycastHit hit, viewRadius, obstacleMask | 1 << player.gameObject.layer))
                {
                    if(hit.collider.CompareTag("Player"))
                    {
                        Debug.DrawRay(transform.position,rayDirection*hit.distance,Color.red);//иначе луч красный
                        return true;//игрок был замечен
                    }
                    Debug.DrawRay(transform.position,rayDirection*viewRadius,Color.yellow);//если луч не задет игроков и задевает препятствие то желтый
                }
            }
        }
        return false;    
    }
    bool CanAttackPlayer()//может ли враг атаковать игрока
    {
        return Vector3.Distance(transform.position,player.position)<=attackRadius;//дистанция до игрока меньше или равна радиусу атаки
    }
    /// <summary>
    /// isAttacking is held for the whole cooldown, which also stops Update from starting a second
    /// coroutine.
    /// </summary>
    IEnumerator AttackPlayer()//атака игрока
    {
        isAttacking=true;//начало атаки
        navAgent.isStopped=true;//враг остановлен
        animator.SetTrigger("Attack");//триггер анимации атаки
        Debug.Log("Враг атакует!");//вывод в консоль
        yield return new WaitForSeconds(attackCooldown);//ожидание перезарядки
        navAgent.isStopped=false;//враг не остановлен
        isAttacking=false;//конец атаки
    }
    void IncreaseSpeed(float targetSpeed)//плавное ускорение
    {
        // Lerp with rate times deltaTime closes a fraction of the gap each frame, e.g. rate 2 at
        // 60 fps moves about 3% toward the target per frame.
        currentSpeed=Mathf.Lerp(currentSpeed,targetSpeed,accelerationRate*Time.deltaTime);//текущая скорость увеличивается до необходимой за счет разницы скорости и ускорения
        navAgent.speed=currentSpeed;//назначение скорости
    }
    void DecreaseSpeed(float targetSpeed)//плавное замедление
    {
        currentSpeed=Mathf.Lerp(currentSpeed,targetSpeed,accelerationRate*Time.deltaTime);//так же только в обратном порядке
        navAgent.speed=currentSpeed;
    }
    void UpdateAnimations()//обновление анимаций
    {
        // Idle only while patrolling and standing at the target; a chasing enemy always shows the
        // run animation.
        if (!navAgent.pathPending && navAgent.remainingDistance < 0.2f && !isChasing)//если стоит на месте
        {
            animator.SetBool("isIdle", true);//выбор анимации стояния
            animator.SetBool("isWalking", false);
            animator.SetBool("isRunning", false);
            return;
        }
        if (!isChasing)//ходим
        {
            animator.SetBool("isIdle", false);//выбор анимации ходьбы
            animator.SetBool("isWalking", true);
            animator.SetBool("isRunning", false);
        }
        else if (isChasing)//бежим
        {
            animator.SetBool("isIdle", false);//выбор анимации бега
            animator.SetBool("isWalking", false);
            animator.SetBool("isRunning", true);
        }
    }
    void RotateTowardsVelocity()//вращение в сторону движения
    {
         // Skips rotation at near-zero speed, where the normalized velocity would give an unstable
         // direction.
         if (navAgent.velocity.sqrMagnitude > 0.01f) // чтобы не дергался
        {
            Quaternion targetRotation;//говорим противнику куда смотреть
            targetRotation = Quaternion.LookRotation(navAgent.velocity.normalized);
            // Multiplying by angularSpeed (often 120) usually saturates the lerp factor above 1,
            // so turning is close to instant.
            transform.rotation = Quaternion.Lerp(transform.rotation, targetRotation, Time.deltaTime * navAgent.angularSpeed);//плавный перевод на необходимую сторону
        }
    }
    void OnDrawGizmos()//визуализация области обзора
    {
        Gizmos.color=Color.green;//нарисуй мне окружность вокруг врага
        Gizmos.DrawWireSphere(transform.position,viewRadius);//радиус обзора
        Gizmos.color=Color.red;//тоже самое но для радиуса атаки
        Gizmos.DrawWireSphere(transform.position,attackRadius);
        // Guarded because one ray would make the angle step divide by zero.
        if(rayCount>1)
        {
            float angleStep=viewAngle/(rayCount-1);//шаг угла
            for(int i=0;i<rayCount;i++)//все лучами
            {
                float rayAngle=-viewAngle/2+angleStep*i;//угол обзора
                Vector3 rayDirection=Quaternion.Euler(0,rayAngle,0)*transform.forward;//направление луча
                Gizmos.color=Color.cyan;//цвет лучей
                Gizmos.DrawRay(transform.position,rayDirection*viewRadius);//луч в направлении угла радиуса
            }
        }
        Gizmos.color=Color.blue;//цвет
        Vector3 leftLimit=Quaternion.Euler(0,-viewAngle/2,0)*transform.forward;//рисуем левый нвправляющий луч
        Vector3 rightLimit=Quaternion.Euler(0,viewAngle/2,0)*transform.forward;//и правый
        Gizmos.DrawRay(transform.position,leftLimit*viewRadius);//рисуем границы обзора
        Gizmos.DrawRay(transform.position,rightLimit*viewRadius);
    }
}
