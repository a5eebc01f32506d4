/*
 * Drives the player's 2D movement, jumping and three directional melee attacks. Update reads key
 * presses for jumping and attack triggers, and FixedUpdate applies walking velocity and resolves
 * hits. LateUpdate copies the animator's current state into the attack flags that CheckHit reads,
 * so a hit box is live only while its attack animation plays. Input, movement and hits pause while
 * CanMoove is false or PlayerHealth reports the ult running. With CanMoove false the player is
 * also pinned where it stood. Enemy hits feed PlayerHealth's ult meter and heal counter and damage
 * EnemyHealth.
 */
using UnityEngine;

public class PlayerController : MonoBehaviour {

    [Header("Shaders")]
    private SpriteRenderer _renderer;
    [SerializeField]
    private Vector3 lastSurvivePos;
    private bool getLastPos;

    public bool CanMoove = true;

    [Header("moove")]
    public float speed;
    private float horMoove;
    [HideInInspector]
    public Rigidbody2D _rb;
    public float jumpForce;
    private bool isGrounded;

    [Header("Keys")]
    [SerializeField]
    private Keys keys;

    [Header("reyCasts")]
    [SerializeField]
    private Transform _rayPos;
    [SerializeField]
    private LayerMask Ground;
    [SerializeField]
    private Vector2 checkGroundDistance;
    public bool visGizm;

    [Header("flip")]
    private bool isFacingLeft;
    private bool isJumped;

    private Animator anim;
    [Header("Source")]
    [SerializeField]
    private GameObject JumpSource;

    [Space(15)]
    [Header("Attaks")]
    [SerializeField]
    private Transform RightAttackPosition;
    [SerializeField]
    private Vector2 RightAttackSize;
    [SerializeField]
    private LayerMask HitMask;
    [SerializeField]
    private int damageCoeff;
    [SerializeField]
    private bool visibleRightGizmos;
    [SerializeField]
    private bool visibleUpGizmos;
    [SerializeField]
    private bool visibleDownGizmos;
    [SerializeField]
    private Transform UpAttackPosition;
    [SerializeField]
    private Vector2 UpAttackSize;
    [SerializeField]
    private Transform DownAttackPosition;
    [SerializeField]
    private Vector2 DownAttackSize;
    [SerializeField]
    private float attackKnockBack;
    [SerializeField]
    private AudioSource HitSound;
    [SerializeField]
    private GameObject HitOrb;
    /// <summary>
    /// Set each LateUpdate from the animator state. PlayerHealth also reads these flags to block
    /// the ult during an attack.
    /// </summary>
    public bool attackUp;
    public bool attackRight;
    public bool attackDown;
    [SerializeField]
    private string downAnim;
    [SerializeField]
    private string rightAnim;
    [SerializeField]
    private string upAnim;

    /// <summary>
    /// Looked up on every access rather than cached.
    /// </summary>
    private PlayerHealth playerHp {
        get { return gameObject.GetComponent<PlayerHealth>(); }
    }

    void Start() {
        _renderer = GetComponent<SpriteRenderer>();
        _rb = GetComponent<Rigidbody2D>();
        anim = GetComponent<Animator>();
    }


    void Update() {
        if (CanMoove && playerHp.ultVel == false) {
            Jump();
            if (playerHp.ultVel == false) {
                UseAttak();
            }
        }
    }

    void FixedUpdate() {
        if (CanMoove && playerHp.ultVel == false) {
            anim.SetBool("Fall", !isGrounded);
            GetWalkInput();
            Moove();
            CheckHit();
        }
    }

    void LateUpdate() {
        // Each flag is true while layer 0 is in the state named by the matching string field.
        // CheckHit therefore acts for the whole animation, not just the frame of the key press.
        attackDown = anim.GetCurrentAnimatorStateInfo(0).IsName(downAnim);
        attackRight = anim.GetCurrentAnimatorStateInfo(0).IsName(rightAnim);
        attackUp = anim.GetCurrentAnimatorStateInfo(0).IsName(upAnim);

        if (CanMoove == false) {
            if (getLastPos == false) {
                lastSurvivePos = transform.position;
                getLastPos = true;
            }
            transform.position = lastSurvivePos;
        }
    }

    private void GetWalkInput() {
        // Scaled by 100 and the physics step. Speed 3 at a 0.02 s step with the axis fully held
        // gives 3 × 100 × 0.02 = 6 units per second.
        horMoove = Input.GetAxis("Horizontal") * speed * 100f * Time.fixedDeltaTime;
    }

    private void Moove() {
        // Uses the velocity from the previous step, before the new value is written below.
        if (_rb.velocity.x != 0 && isGrounded) {
            anim.SetBool("isRunning", true);
        }
        else {
            anim.SetBool("isRunning", false);
        }

        // Vertical velocity is kept, so jumps and falls are not affected.
        _rb.velocity = new Vector2(horMoove, _rb.velocity.y);

        // Moving against the facing direction flips the sprite.
        if (horMoove > 0 && isFacingLeft) {
            Flip();
        }
        if (horMoove < 0 && !isFacingLeft) {
            Flip();
        }
    }

    private void Jump() {
        // A zero-distance box cast at _rayPos works as an overlap test against the Ground mask.
        RaycastHit2D checkGround = Physics2D.BoxCast(_rayPos.position, checkGroundDistance, 0f, _rayPos.position, 0f, Ground);

        if (checkGround.collider) isGrounded = true; else isGrounded = false;

        if (isGrounded && Input.GetKeyDown(KeyCode.Z)) {
            Instantiate(JumpSource);
            isJumped = true;
            anim.SetTrigger("JumpUp");
            // Uses the same scaling as walking: jumpForce 5 at a 0.02 s step sets an upward speed
            // of 10.
            _rb.velocity = new Vector2(_rb.velocity.x, jumpForce * 100f * Time.fixedDeltaTime);
        }
        else if (isGrounded == false && isJumped == false) {
            anim.SetBool("Fall", true);
        }

        // While grounded, the Fall flag is cleared every frame.
        if (isGrounded) {
            isJumped = true;
            anim.SetBool("Fall", false);
        }
       
    }

    private void Flip() {
        // Negating scale x mirrors the sprite and its children. CheckHit and PlayerHealth read the
        // sign of scale x as the facing.
        isFacingLeft = !isFacingLeft;
        Vector2 scr = transform.localScale;
        scr.x *= -1;
        transform.localScale = scr;
    }

    private void UseAttak() {
        // Up is tested before Down, so X with both held gives the up attack. X with only Down held
        // gives the down attack.
        if (Input.GetKeyDown(KeyCode.X) && !Input.GetKey(KeyCode.UpArrow) && !Input.GetKey(KeyCode.DownArrow)) {
            AttakAnim();
        }
        else if (Input.GetKeyDown(KeyCode.X) && Input.GetKey(KeyCode.UpArrow)) {
            AttakAnimUp();
        } else if (Input.GetKeyDown(KeyCode.X) && Input.GetKey(KeyCode.DownArrow)) {
            AttakAnimDown();
        }
    }

    private void AttakAnim() {
        anim.SetTrigger("attakRight");
    }

    private void AttakAnimUp() {
        anim.SetTrigger("attakUp");
    }

    private void AttakAnimDown() {
        anim.SetTrigger("attakDown");
    }

    private void CheckHit() {
        if (attackRight) {
            // With zero distance the box cast returns every collider on HitMask that overlaps the
            // box at RightAttackPosition.
            RaycastHit2D[] Hit = Physics2D.BoxCastAll(RightAttackPosition.position, RightAttackSize, 0f, transform.position, 0f, HitMask);
            foreach (var item in Hit) {
                if (item.collider != null) {
                    // Only Enemy-tagged colliders give ult charge, a heal step and damage.
                    // Knockback, the OffAttak trigger and the sound follow every collider hit on
                    // HitMask, once per collider.
                    if (item.collider.gameObject.tag == "Enemy") {
                        playerHp.ultFill += playerHp.salaryForHit;
                        Instantiate(HitOrb, new Vector2(transform.position.x + Random.Range(-3, 3), transform.position.y + Random.Range(-3, 3)), Quaternion.identity);
                        playerHp.Heal();
                    item.collider.GetComponent<EnemyHealth>().TakeDamage(damageCoeff); }
                    // The recoil force points opposite to the sign of scale x, away from the side
                    // being attacked.
                    if (transform.localScale.x > 0) {
                        _rb.AddForce(Vector2.left * attackKnockBack);
                    }
                    else {
                        _rb.AddForce(Vector2.right * attackKnockBack);
                    }
                    anim.SetTrigger("OffAttak");
                    HitSound.Play();
                }
            }
        } else if (attackDown) {
            RaycastHit2D[] Hit = Physics2D.BoxCastAll(DownAttackPosition.position, DownAttackSize, 0f, transform.position, 0f, HitMask);
            foreach (var item in Hit) {
                if (item.collider != null) {
                    if(item.collider.gameObject.tag == "Enemy") {
                        playerHp.ultFill += playerHp.salaryForHit;
                        playerHp.Heal();
                    item.collider.GetComponent<EnemyHealth>().TakeDamage(damageCoeff); }
                    // A down hit bounces the player up at the same speed as a jump.
                    _rb.velocity = new Vector2(_rb.velocity.x, jumpForce * 100f * Time.fixedDeltaTime);
                    anim.SetTrigger("OffAttak");
                    HitSound.Play();
                }
            }
        }else if (attackUp) {
            RaycastHit2D[] Hit = Physics2D.BoxCastAll(UpAttackPosition.position, UpAttackSize, 0f, transform.position, 0f, HitMask);
            foreach (var item in Hit) {
                if (item.collider != null) {
                    if (item.collider.gameObject.tag == "Enemy") {
                        playerHp.ultFill += playerHp.salaryForHit;
                        playerHp.Heal();
                        item.collider.GetComponent<EnemyHealth>().TakeDamage(damageCoeff); }
                    // An up hit pushes the player down at half the jump speed, since the factor is
                    // 50 instead of 100.
                    _rb.velocity = new Vector2(_rb.velocity.x, -jumpForce * 50f * Time.fixedDeltaTime);
                    anim.SetTrigger("OffAttak");
                    HitSound.Play();
                }
            }
        }
    }

    /// <summary>
    /// Editor previews of the ground box and the three attack boxes, each behind its own toggle.
    /// </summary>
    void OnDrawGizmos() {
        if (visGizm) {
            Gizmos.color = Color.yellow;
            Gizmos.DrawCube(_rayPos.position, checkGroundDistance);
        }
        if (visibleRightGizmos) {
            Gizmos.color = Color.yellow;
            Gizmos.DrawCube(RightAttackPosition.position, RightAttackSize);
        }
        if (visibleUpGizmos) {
            Gizmos.color = Color.blue;
            Gizmos.DrawCube(UpAttackPosition.position, UpAttackSize);
        }
        if (visibleDownGizmos) {
            Gizmos.color = Color.red;
            Gizmos.DrawCube(DownAttackPosition.position, DownAttackSize);
        }
    }
}
