/*
 * Drives the player from keyboard and mouse each frame: hotkeys for experience, menus and skill
 * slots, then turning toward the cursor, one attack per click, and movement with gravity through
 * the CharacterController. An attack sets isAttacking, which halts turning, gravity and movement
 * until EndAttack is called from outside. The cooldown is cleared separately by a timed Invoke, so
 * a new attack needs both the timer and EndAttack.
 */
using Unity.VisualScripting;
using UnityEngine;

public class NewPlayerControlle : MonoBehaviour
{
    [SerializeField]private Camera mainCamera;

    [SerializeField]private float playerSpeed=5f;
    [SerializeField]private float gravity=-9.81f;
    [SerializeField]private float rotationSpeed = 10f;

    [SerializeField] private float attackCooldown = 2f;
    [SerializeField] private bool canAttack = true;
    private bool isAttacking = false;
    [SerializeField]private GameObject skillMenu;
    [SerializeField]private GameObject activeSkillMenu;
    [SerializeField]private CharacterController characterController;
    /// <summary>
    /// Only y is used; it carries fall speed from frame to frame.
    /// </summary>
    [SerializeField]private Vector3 playerVelocity;
    [SerializeField]private Animator animator;
    [SerializeField]private SkillSlotManager skillSlotManager;
    void Start()
    {
        characterController=GetComponent<CharacterController>();
        animator=GetComponent<Animator>();
        if(!mainCamera){
            mainCamera=Camera.main;
        }
    }

    void Update()
    {
        if(Input.GetKeyDown(KeyCode.E))
        {
            GetComponent<PlayerLevelSystem>().AddExperience(100);
        }
        if(Input.GetKeyDown(KeyCode.P))
        {
            skillMenu.SetActive(!skillMenu.activeSelf);
        }
        if(Input.GetKeyDown(KeyCode.O))
        {
            activeSkillMenu.SetActive(!activeSkillMenu.activeSelf);
        }
        if(Input.GetKeyDown(KeyCode.Alpha1))
        {
            skillSlotManager.UseSkillSlot(0);
        }
        if(Input.GetKeyDown(KeyCode.Alpha2))
        {
            skillSlotManager.UseSkillSlot(1);
        }
        // The hotkeys above still run mid-attack; everything below is skipped until EndAttack
        // clears the flag.
        if(isAttacking){
            return;
        }
        RotateTowardsMouse();
        // Resetting fall speed on the ground keeps gravity from building up while standing still.
        if(characterController.isGrounded && playerVelocity.y<0f){
            playerVelocity.y=0f;
        }
        if(Input.GetMouseButtonDown(0) && canAttack)
        {
            Attack();
            // Returning here skips movement on the frame of the click.
            return;
        }
        float horizontal = Input.GetAxis("Horizontal");
        float vertical = Input.GetAxis("Vertical");
        Vector3 move = new Vector3(horizontal, 0, vertical);
        // Clamps diagonals: input (1,1) has length about 1.41 and becomes about (0.71,0,0.71), so
        // diagonal speed matches straight speed.
        if(move.magnitude>1f)
        {
            move=move.normalized;
        }
        animator.SetFloat("Speed", move.magnitude);
        characterController.Move(move*playerSpeed*Time.deltaTime);
        playerVelocity.y += gravity*Time.deltaTime;
        // Vertical motion gets its own Move, with y growing by gravity*deltaTime each frame, about
        // -0.16 per frame at 60 fps.
        characterController.Move(playerVelocity*Time.deltaTime);
    }
    public void IncreaseSpeed(float percent)
    {
        // Compounds on the current value: from 5, two 10% calls give 5.5 and then 6.05.
        playerSpeed += playerSpeed*(percent/100f);
        Debug.Log($"Скорость увеличена на {percent}%. Новая скорость: {playerSpeed}");
    }
    void RotateTowardsMouse()
    {
        Ray ray = mainCamera.ScreenPointToRay(Input.mousePosition);//из курсора только направление по которому идти
        // Uses whatever collider the cursor ray hits but the player's own layer, so aim height
        // depends on the object under the cursor.
        if (Physics.Raycast(ray, out RaycastHit hit,Mathf.Infinity,~(1 << gameObject.layer)))
        {
            Vector3 targetPoint = hit.point;
            // Flattening y keeps the turn to yaw only.
            targetPoint.y = transform.position.y;
            Quaternion targetRotation = Quaternion.LookRotation(targetPoint - transform.position);
            transform.rotation = Quaternion.Slerp(transform.rotation, targetRotation, rotationSpeed * Time.deltaTime);//плавный поворот
        }
    }
    void Attack()
    {
        animator.SetTrigger("Attack");
        isAttacking = true;
        canAttack=false;
        Invoke(nameof(ResetAttackCooldown), attackCooldown);// вызываем метод ResetAttackCooldown через attackCooldown секунд
    }
    void ResetAttackCooldown()
    {
        canAttack=true;// сбрасываем возможность атаковать
    }
    public void EndAttack()
    {
        isAttacking=false;
    }
}
