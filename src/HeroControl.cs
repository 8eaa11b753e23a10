/*
 * Controls one fighter. Input methods such as Walk, Jump, Duck, Hit and Skill change state and
 * fire Animator triggers, and isLocked and isDead block most of them. Update applies walking
 * force, picks a target with two horizontal raycasts, turns the body toward it and detects death
 * once. Lock stuns the fighter for a time reduced by stunEndurance. The Activate and Deactivate
 * methods forward to the four HeroHitter limbs, and SetContainers points their shockwaves and the
 * projectile at a shared parent.
 */
using UnityEngine;

public partial class HeroControl : MonoBehaviour
{
    public HeroStats stats;
    public Animator anim;
    public Rigidbody2D body;
    public LayerMask targets;
    public float detectionRange;
    public GameObject target;
    public Transform container;
    public HeroHitter hand1;
    public HeroHitter hand2;
    public HeroHitter foot1;
    public HeroHitter foot2;
    public GameObject projectileModel;
    public bool projectileAlwaysHold;
    public GameObject shieldOn;
    public GameObject shieldOff;
    public GameObject stunStars;
    public bool isDespawn;
    public bool isLocked;
    public bool isDead;
    private GameObject projectile;
    private float direction;
    private float gravity;
    private Vector3 initialSize;
    private bool isOnGround;
    private bool justJumped;
    private bool isDucking;
    private bool isDown;
    private bool movementLock;

    #region unity

    // Start is called before the first frame update
    void Start()
    {
        anim.SetBool("isReady", true);
        anim.speed = stats.animSpeed;
        // The original gravity is saved here so that StartGravity can restore it after StopGravity
        // sets it to zero.
        gravity = body.gravityScale;
        if(container)
        {
            SetContainers(container);
        }

        if(shieldOn)
        {
            shieldOn.SetActive(false);
        }
        if (shieldOff)
        {
            shieldOff.SetActive(true);
        }

        // initialSize always holds a negative x magnitude: a scale x of 1.5 or -1.5 both give
        // -1.5. Facing then flips between that value and its opposite.
        initialSize = new Vector3(-Mathf.Abs(transform.localScale.x),transform.localScale.y,transform.localScale.z);
    }

    // Update is called once per frame
    void Update()
    {
        if(!isDead)
        {
            // The held weapon model is shown again as soon as no thrown projectile exists. A
            // destroyed projectile compares as null under Unity's equality check.
            if(projectileAlwaysHold)
            {
                if(!projectile)
                {
                    projectileModel.SetActive(true);
                }
            }
            if (!isLocked)
            {
                // Force is added only below the speed cap and never while ducking or
                // movement-locked. For example, acceleration 2, direction 1 and deltaTime 0.02 add
                // 40 units of force in that frame.
                if (direction != 0 && !movementLock && !isDucking && Mathf.Abs(body.velocity.x) < stats.speed)
                {
                    body.AddForce(Vector2.right * stats.acceleration * 1000f * direction * Time.deltaTime);
                }
                ScanTarget();
                ArrangeBodyRotation();
            }
            // Once isDead is set, this whole block is skipped, so the dead trigger and the despawn
            // run a single time.
            if (stats.curHp <= 0 && !isDead)
            {
                isDead = true;
                anim.SetTrigger("dead");
                if (isDespawn)
                {
                    // Disabling every child collider stops hits and raycasts on the corpse during
                    // its 3 s before SelfDestruct.
                    Collider2D[] colliders = GetComponentsInChildren<Collider2D>();
                    foreach (Collider2D col in colliders)
                    {
                        col.enabled = false;
                    }
                    Invoke("SelfDestruct", 3f);
                }
            }
        }

        anim.SetBool("isOnGround", isOnGround);
        // This value has the sign of direction times -scale.x. For example, direction 1 with scale
        // x -1.5 gives 1.5, and direction -1 gives -1.5.
        anim.SetFloat("direction",direction * -transform.localScale.x);
        anim.SetFloat("painIndex", stats.pain);
        anim.SetBool("isDown", isDown);

    }

    /// <summary>
    /// With a living target, the fighter faces it: a target to the right gets initialSize.x and one
    /// to the left gets its opposite. A dead target is dropped. With no target, the fighter faces
    /// its walking direction by the same rule, where direction 1 gives initialSize.x.
    /// </summary>
    private void ArrangeBodyRotation()
    {
        if (target)
        {
            if (!target.GetComponent<HeroControl>().isDead)
            {
                if (target.transform.position.x > transform.position.x)
                {
                    transform.localScale = new Vector3(initialSize.x, initialSize.y, initialSize.z);
                }
                else
                {
                    transform.localScale = new Vector3(-initialSize.x, initialSize.y, initialSize.z);
                }
            }
            else
            {
                target = null;
            }
        }
        else
        {
            if(direction != 0)
            {
                transform.localScale = new Vector3(direction * initialSize.x, initialSize.y, initialSize.z);
            }
        }
    }

    /// <summary>
    /// Casts one ray right and one ray left, starting one unit to each side, along targets layers
    /// for detectionRange. A hit counts if the collider or one of its parents has a living
    /// HeroControl. The left hit replaces the right one only if strictly closer. dist starts at
    /// 1000, so a left hit alone wins. If neither ray finds a living fighter, target keeps its
    /// previous value.
    /// </summary>
    private void ScanTarget()
    {
        float dist = 1000f;
        RaycastHit2D hit = Physics2D.Raycast(transform.position + Vector3.right, Vector2.right, detectionRange, targets);
        if(hit.collider!=null)
        {
            if(hit.collider.GetComponent<HeroControl>())
            {
                if(!hit.collider.GetComponent<HeroControl>().isDead)
                {
                    dist = Vector2.Distance(hit.collider.transform.position, transform.position);
                    target = hit.collider.gameObject;
                }
            }
            else if(hit.collider.GetComponentInParent<HeroControl>())
            {
                if (!hit.collider.GetComponentInParent<HeroControl>().isDead)
                {
                    dist = Vector2.Distance(hit.collider.transform.position, transform.position);
                    target = hit.collider.GetComponentInParent<HeroControl>().gameObject;
                }
            }
        }
        hit = Physics2D.Raycast(transform.position + Vector3.left, Vector2.left, detectionRange, targets);
        if (hit.collider != null)
        {
            if (hit.collider.GetComponent<HeroControl>())
            {
                if (!hit.collider.GetComponent<HeroControl>().isDead)
                {
                    float leftDist = Vector2.Distance(hit.collider.transform.position, transform.position);
                    if (dist > leftDist)
                    {
                        target = hit.collider.gameObject;
                    }
                }
            }
            else if (hit.collider.GetComponentInParent<HeroControl>())
            {
                if (!hit.collider.GetComponentInParent<HeroControl>().isDead)
                {
                    float leftDist = Vector2.Distance(hit.collider.transform.position, transform.position);
                    if (dist > leftDist)
                    {
                        target = hit.collider.GetComponentInParent<HeroControl>().gameObject;
                    }
                }
            }
        }
    }
    #endregion

    #region Movement
    /// <summary>
    /// Ducking raises the shield visuals and sets stats.isShielding. Update also stops adding walk
    /// force while isDucking is true.
    /// </summary>
    public void Duck()
    {
        if (!isDead && !isLocked)
        {
            if (shieldOn)
            {
                shieldOn.SetActive(true);
            }
            if (shieldOff)
            {
                shieldOff.SetActive(false);
            }

            isDucking = true;
            stats.isShielding = true;
            anim.SetBool("isDucking", isDucking);
        }
    }
    public void UnDuck()
    {
        if (!isDead && !isLocked)
        {
            if (shieldOn)
            {
                shieldOn.SetActive(false);
            }
            if (shieldOff)
            {
                shieldOff.SetActive(true);
            }

            isDucking = false;
            stats.isShielding = false;
            anim.SetBool("isDucking", isDucking);
        }
    }

    public bool CheckDuck()
    {
        return isDucking;
    }

    /// <summary>
    /// isOnGround is cleared here and comes back only through TouchGround. justJumped blocks
    /// another jump for 0.5 s even if ground contact returns sooner.
    /// </summary>
    public void Jump()
    {
        if (isOnGround && !justJumped && !isDown && !isDead && !isLocked)
        {
            anim.SetTrigger("jump");
            justJumped = true;
            body.AddForce(Vector2.up * stats.jumpForce *10f, ForceMode2D.Impulse);
            isOnGround = false;
            Invoke("RecoverJump", 0.5f);
        }
    }

    private void RecoverJump()
    {
        justJumped = false;
    }

    public void Walk(bool front)
    {
        if (!isDead && !isLocked)
        {
            if (front)
            {
                direction = 1;
            }
            else
            {
                direction = -1;
            }
        }
    }

    public void Stop()
    {
        direction = 0;
    }

    /// <summary>
    /// This fires only when the meter is full. It empties the meter and shows the held projectile
    /// model that Throw later clones.
    /// </summary>
    public void Skill()
    {
        if(stats.curSkill >= stats.skill)
        {
            stats.curSkill = 0;
            anim.SetTrigger("skill");
            
            projectileModel.SetActive(true);
        }
    }

    public void Throw()
    {
        projectileModel.SetActive(false);
        // The clone is parented under container. The local direction below is the facing sign
        // taken from scale, not the walking field.
        projectile = Instantiate(projectileModel, projectileModel.transform.position, transform.rotation,container);
        float direction =1f;
        if(transform.localScale.x < 0)
        {
            direction = -1f;
        }
        // When this fighter's scale x is negative, the projectile's x scale is negated so it
        // points the same way.
        projectile.transform.localScale = new Vector3(projectile.transform.localScale.x*direction, projectile.transform.localScale.y, projectile.transform.localScale.z);
        projectile.GetComponent<Projectile>().isThrownWeapon = true;
        projectile.GetComponent<Projectile>().Throw();
    }

    public void LockMovement()
    {
        movementLock = true;
    }

    public void UnlockMovement()
    {
        movementLock = false;
    }

    public void TouchGround()
    {
        isOnGround = true;
    }

    public void StopGravity()
    {
        body.gravityScale = 0f;
    }
    public void StartGravity()
    {
        body.gravityScale = gravity;
    }
    #endregion

    #region attack

    public void HitUp()
    {
        if (!isDead && !isLocked)
        {
            anim.SetTrigger("hitUp");
        }
    }

    public void HitDown()
    {
        if (!isDead && !isLocked)
        {
            anim.SetTrigger("hitDown");
        }
    }

    public void HitRight()
    {
        if (!isDead && !isLocked)
        {
            anim.SetTrigger("hitRight");
        }
    }

    public void HitLeft()
    {
        if (!isDead && !isLocked)
        {
            anim.SetTrigger("hitLeft");
        }
    }

    /// <summary>
    /// The pain value is passed unchanged to the hitter's Activate.
    /// </summary>
    public void ActivateHand1(float pain)
    {
        hand1.Activate(pain);
    }
    
    public void DeactivateHand1()
    {
        hand1.Deactivate();
    }

    public void ActivateHand2(float pain)
    {
        hand2.Activate(pain);
    }

    public void DeactivateHand2()
    {
        hand2.Deactivate();
    }

    public void ActivateFoot1(float pain)
    {
        foot1.Activate(pain);
    }

    public void DeactivateFoot1()
    {
        foot1.Deactivate();
    }

    public void ActivateFoot2(float pain)
    {
        foot2.Activate(pain);
    }

    public void DeactivateFoot2()
    {
        foot2.Deactivate();
    }

    public void DeactivateAllAttack()
    {
        hand1.Deactivate();
        hand2.Deactivate();
        foot1.Deactivate();
        foot2.Deactivate();
    }

    #endregion

    #region Utility
    /// <summary>
    /// isDown blocks Jump and is fed to the Animator each frame.
    /// </summary>
    public void SetDown()
    {
        isDown = true;
    }
    public void SetUp()
    {
        isDown = false;
    }

    /// <summary>
    /// Victory sets isLocked directly without a timer, so only StartFight or Unlock clears it.
    /// </summary>
    public void Victory()
    {
        isLocked = true;
        anim.SetTrigger("victory");
        
    }

    /// <summary>
    /// The stun lasts lockTime minus stunEndurance, clamped to 0..10000 s. For example, 2 minus 0.5
    /// gives 1.5 s, and 2 minus 3 gives 0 s. Repeated calls queue several Unlocks.
    /// </summary>
    public void Lock(float lockTime)
    {
        if(!isDead)
        {
            isLocked = true;
            stunStars.SetActive(true);
            anim.SetBool("isStunned", true);
            Invoke("Unlock", Mathf.Clamp(lockTime-stats.stunEndurance,0,10000));
        }
    }

    public void Unlock()
    {
        isLocked = false;
        stunStars.SetActive(false);
        // The first Unlock to run cancels any other queued Unlocks from repeated Lock calls.
        CancelInvoke("Unlock");
        anim.SetBool("isStunned", false);
    }

    /// <summary>
    /// Must run before any hit or throw so that all four hitters and the held projectile model have
    /// a shockwave parent. Start calls it only when container is already set.
    /// </summary>
    public void SetContainers(Transform newContainer)
    {
        container = newContainer;
        hand1.shockwaveContainer = container.gameObject;
        hand2.shockwaveContainer = container.gameObject;
        foot1.shockwaveContainer = container.gameObject;
        foot2.shockwaveContainer = container.gameObject;
        projectileModel.GetComponent<Projectile>().shockwaveContainer = container;
    }

    private void SelfDestruct()
    {
        Destroy(gameObject);
    }
    #endregion
}
