using UnityEngine;

/// <summary>
/// Rigidbody-based player mover with ground check, step climbing and attack lock.
/// </summary>
public class PlayerMovement : MonoBehaviour
{
    [SerializeField]private Animator animator;
    [SerializeField]private Rigidbody rb;
    [SerializeField]private Camera mainCamera;
    [SerializeField]private float speed = 5f;
    [SerializeField]private float rotationSpeed =2f;
    [SerializeField]private float smoothness = 10f;
    [SerializeField]private float attackCooldown = 2f;
    [SerializeField]private bool canAttack = true;
    [SerializeField]private float groundDistance=0.2f;
    [SerializeField]private float stepHeight = 0.5f;
    [SerializeField]private float stepSmooth = 0.2f;
    [SerializeField]private float stepCheckForwardDistance = 0.3f;
    [SerializeField]private float rayOriginHeightOffset = 0.05f;
    [Header("Ground / Jump / Step")]
    [SerializeField]private LayerMask groundLayer;
    [SerializeField]private Transform groundCheck;
    
    private bool canMove = true;
    private Vector3 movement;

    private bool isGrounded;

    // конечные точки для дебага
    private Vector3 debugRayLowerStart;
    private Vector3 debugRayLowerEnd;
    private bool debugHitLower;

    private Vector3 debugRayUpperStart;
    private Vector3 debugRayUpperEnd;
    private bool debugHitUpper;

    void Start()
    {
        if(rb==null)
            rb=GetComponent<Rigidbody>();

        if(animator==null)
            animator=GetComponent<Animator>();

        if(mainCamera==null)
            mainCamera=Camera.main;
    }
    void Update()
    {
        // Everything below depends on this; groundCheck must be assigned or Update throws every
        // frame.
        isGrounded=Physics.CheckSphere(groundCheck.position,groundDistance,groundLayer);//проверка находимся ли мы в прыжке
        if(Input.GetMouseButtonDown(0)&&canAttack)//если нажата кнопка и есть возмжность атаковать
        {
            Attack();
        }
        // Attack input is read before this, so attacking still works in the air.
        if(!canMove || !isGrounded)//если находимся в прыжке
        {
            animator.SetFloat("Speed",0f);//то анимации бега быть не может
            return;
        }
        float horizontal = Input.GetAxis("Horizontal");
        float vertical = Input.GetAxis("Vertical");
        // normalized makes analog input all-or-nothing: any tilt moves at full speed.
        movement = new Vector3(horizontal, 0,vertical ).normalized;//вызываем вектор координат 
        animator.SetFloat("Speed", movement.magnitude);//получаем анимацию бега
    }
    void FixedUpdate()
    {
        // FixedUpdate reads movement set in Update; it stays at its last value while Update
        // returns early.
        if(!canMove)// если мы атакуем
        {
            StopXZVelocityImmediately();//то мы не двигаемся
            return;
        }
        if(!isGrounded)//если мы в прыжке
        {
            KeepVerticalVelocity();//то мы не двигаемся
            return;
        }
        // The 0.1 threshold ignores tiny leftover input so the player then turns to the mouse
        // instead.
        if (movement.magnitude > 0.1f)//если есть направление движения
        {
            MoveWithSmoothing();//то мы двигаемся
            RotateTowardsMovementDirection();//мы поворачиваемся туда куда нужно
            StepClimb();//проверяем на высоту которую можно перепрыгнуть
            return;
        }
        StopXZVelocityWithGravity();//после таймера мы не двигаемся под действием гравитации
        RotateTowardsMouse();//и поворачиваемся на курсор мыши
    }
    void MoveWithSmoothing()//плавное движение
    {
        Vector3 currentVelocity=rb.linearVelocity;//вписываем скорость
        Vector3 targetXZ=movement*speed;//находим целевую скорость вдоль оси
        // Vertical speed is kept so physics gravity and falling are not damped by the lerp.
        Vector3 targetVelocity=new Vector3(targetXZ.x,currentVelocity.y,targetXZ.z);//состояние куда нужно двигаться с плавностью
        // smoothness 10 at a 0.02 s step closes 20% of the gap each physics step.
        rb.linearVelocity=Vector3.Lerp(currentVelocity,targetVelocity,smoothness*Time.fixedDeltaTime);//двигаемся с плавностью
    }
    void StopXZVelocityWithGravity()//остановка по осям вниз (действие гравитации)
    {
        Vector3 currentVelocity=rb.linearVelocity;//вписываем скорость
        Vector3 targetVelocity=new Vector3(0,currentVelocity.y,0);//состояние не двигаемся
        rb.linearVelocity=Vector3.Lerp(currentVelocity,targetVelocity,smoothness*Time.fixedDeltaTime);//останавливаемся с плавностью
    }
        void StopXZVelocityImmediately()//остановка по осям мгновенная
    {
        Vector3 currentVelocity=rb.linearVelocity;//вписываем скорость
        rb.linearVelocity=new Vector3(0, currentVelocity.y, 0); //останавливаем движение
    }
    void KeepVerticalVelocity()//сохранение вертикальной скорости
    {
        Vector3 currentVelocity=rb.linearVelocity;//вписываем скорость
        // Writes back the same velocity, so in the air momentum is left unchanged.
        rb.linearVelocity=new Vector3(currentVelocity.x, currentVelocity.y, currentVelocity.z);//сохраняем скорость для массированного падения или резкой остановки
    }
    void RotateTowardsMovementDirection()//поворот в сторону движения
    {
        Quaternion targetRotation=Quaternion.LookRotation(movement);//вычисление куда смотреть
        transform.rotation=Quaternion.Lerp(transform.rotation,targetRotation,rotationSpeed*Time.fixedDeltaTime);//поворот с плавностью
    }
    void RotateTowardsMouse()//поворот в сторону мыши
    {
        Ray ray=mainCamera.ScreenPointToRay(Input.mousePosition);//координаты куда направлен луч
        // Aims at the world plane y=0 regardless of terrain height.
        Plane floorPlane=new Plane(Vector3.up,Vector3.zero);//плоскость на которую ложится луч
        if(floorPlane.Raycast(ray,out float distance))//если луч находит пересечение с плоскостью
        {
            Vector3 targetPoint=ray.GetPoint(distance)-transform.position;//получаем координаты этой точки
            targetPoint.y=0;
            // Skips the cursor over the player, where LookRotation would get a zero vector.
            if(targetPoint.sqrMagnitude>0.001f)//если точка не совпадает с нашей позицией
            {
                Quaternion targetRotation=Quaternion.LookRotation(targetPoint);//то ворачиваемся в её сторону
                transform.rotation=Quaternion.Lerp(transform.rotation,targetRotation,rotationSpeed*Time.fixedDeltaTime);//вращаемся к ней с плавностью
            }
        }
    }
    /// <summary>
    /// Casts a low and a high ray forward; a low hit with no high hit means an obstacle under
    /// stepHeight, so the body is raised.
    /// </summary>
    void StepClimb()//преодоление порогов по оси Y
    {
        Vector3 rayOrigin=groundCheck.position+Vector3.up*rayOriginHeightOffset;//участок на котором можно встать
        Vector3 forward=transform.forward;
        debugRayLowerStart=rayOrigin;//если нет пересечений с объектами по направлению где стоим
        debugRayLowerEnd=rayOrigin+forward*stepCheckForwardDistance;//если есть препятствия то запускаем луч с необходимым направлением
        debugHitLower=false;//стандартное положение без препятствий
        // Only groundLayer objects count as steps.
        if(Physics.Raycast(rayOrigin,forward,out RaycastHit lowerHit, stepCheckForwardDistance,groundLayer))//если есть препятствие
        {
            debugHitLower=true;//наше препятствие
            Vector3 upperOrigin=rayOrigin+Vector3.up*stepHeight;//нужно ли на него перепрыгнуть
            debugRayUpperStart=upperOrigin;//если препятствия по направлению верхнего луча не существует, то нам необходимо перепрыгиуть =)
            debugRayUpperEnd=upperOrigin+forward*stepCheckForwardDistance;
            debugHitUpper=false;
            if(!Physics.Raycast(upperOrigin,forward,out RaycastHit upperHit, stepCheckForwardDistance,groundLayer))//если луч наносит пересечния с объектом
            {
                // Raise amount is stepHeight minus the forward hit distance, e.g. 0.5 minus 0.1
                // gives 0.4; it uses distance ahead, not the obstacle's real height.
                float heightDifference=stepHeight-lowerHit.distance;//то будет зафиксирована разница высот с препятствия и плавно перепрыгнут
                Vector3 targetPosition=new Vector3(transform.position.x,transform.position.y+heightDifference,transform.position.z);
                // stepSmooth 0.2 moves 20% of the raise per physics step, so the climb spans
                // several steps.
                transform.position=Vector3.Lerp(transform.position,targetPosition,stepSmooth);
            }
            else//если наш луч без препятствий, а нижний находится с какой то собриственностью то мы им ограничены
            {
                debugHitUpper=true;
            }
        }
        else//если еще и нет препятствия по направлению
        {
            Vector3 upperOrigin = rayOrigin + Vector3.up * stepHeight;//проверяем есть ли препятствия на верхней границе взгляда
            debugRayUpperStart = upperOrigin;
            debugRayUpperEnd = upperOrigin + forward * stepCheckForwardDistance;
            debugHitUpper = Physics.Raycast(upperOrigin, forward, stepCheckForwardDistance, groundLayer);
        }
    }
    void Attack()
    {
        animator.SetTrigger("Attack");
        // Movement stays locked until EndAttack is called from outside; the cooldown timer does
        // not unlock it.
        canMove=false;
        canAttack=false;
        Invoke(nameof(ResetAttackCooldown),attackCooldown);// вызываем метод ResetAttackCooldown через attackCooldown секунд
    }
    void ResetAttackCooldown()
    {
        canAttack=true;//сбрасываем возможность атаковать
    }
    public void EndAttack()
    {
        canMove=true;
    }
    void OnDrawGizmos()//визуализация проверки на кочки и пороги 
    {
        if(groundCheck!=null)//на сколько можно приподняться над землей
        {
            Gizmos.color=Color.blue;//цвет шара
            Gizmos.DrawWireSphere(groundCheck.position,groundDistance);
        }
        // Uses the last values stored by StepClimb, so the gizmos show the most recent check only.
        Gizmos.color=debugHitLower?Color.red:Color.green;//эмитация прохождения луча
        Gizmos.DrawLine(debugRayLowerStart,debugRayLowerEnd);
        Gizmos.DrawSphere(debugRayLowerEnd,0.02f);
        Gizmos.color = debugHitUpper ? Color.red : Color.green;
        Gizmos.DrawLine(debugRayUpperStart, debugRayUpperEnd);
        Gizmos.DrawSphere(debugRayUpperEnd, 0.02f);
    }
}
