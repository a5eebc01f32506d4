/*
 * Holds the player's hit points, heart display and invulnerability, plus the cooldown abilities
 * parry, dash, teleport portals and an ult. Each cooldown is a UI Image fill amount that
 * FixedUpdate refills, and an ability is usable only when its fill is full. LateUpdate checks for
 * death, then runs FirstCharAbility. That method reads keys, moves the ult bar toward ultFill and
 * holds the player still during the ult. PlayerController feeds ultFill and Heal on enemy hits,
 * and reads ultVel. PlayerController and Platform both read dashing.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class PlayerHealth : MonoBehaviour {

    [Header("abilityes")]
    [Space(10)]
    [Header("Parry")]
    private Animator anim;
    [SerializeField]
    private GameObject parrySource;
    [SerializeField]
    private GameObject parryResetSource;
    private Image parryIcon;
    [SerializeField]
    private float resetParryTime;
    [SerializeField]
    private Color resetColor;
    [SerializeField]
    private Color activeColor;
    [SerializeField]
    private float Emmision;
    private bool ResetSoundPlaying;

    /// <summary>
    /// Multiplies damage on the normal path of TakeDamage; the NoBaseOneShot path ignores it.
    /// </summary>
    public int TakeDamageCoeff;
    [SerializeField]
    private GameObject DieScreen;
    [SerializeField]
    private int MaxHp;
    [SerializeField]
    private int curHp;
    [SerializeField]
    private Sprite fullHp;
    [SerializeField]
    private Sprite emptyHp;
    [SerializeField]
    private Image[] Herts;
    /// <summary>
    /// Seconds of invulnerability left. TakeDamage sets it to UnDamageblTime, and FixedUpdate
    /// counts it down past zero.
    /// </summary>
    private float frameUnDamagebl;
    [SerializeField]
    private float UnDamageblTime;
    [SerializeField]
    private Color normal;
    [SerializeField]
    private Color frame;


    /// <summary>
    /// Set by the S key. It is consumed by the next TakeDamage call that is not one-shot, or by
    /// OffParry.
    /// </summary>
    private bool parry;
    [Header("Teleport")]
    [Space(10)]
    [SerializeField]
    private GameObject portalFab;
    [SerializeField]
    private GameObject tpSound;
    [SerializeField]
    private float resetTpSpeed;
    public Image TpImage;
    public int portalCount;
    [Space(10)]

    [Header("dash")]
    [SerializeField]
    private float DashStreight;
    [SerializeField]
    private float DashTime;
    [SerializeField]
    private float StartDashTime;
    [SerializeField]
    private Image DashImage;
    [SerializeField]
    private float DashResetSpeed;
    [SerializeField]
    private GameObject DashEffect;
    [SerializeField]
    private AudioSource DashSound;
    [HideInInspector]
    public bool dashing;


    [Space(15)]

    [Header("Heal")]
    [SerializeField]
    private int NeedHitForHeal;
    [SerializeField]
    private AudioSource HealHeartSound;

    /// <summary>
    /// Enemy hits counted toward the next heal.
    /// </summary>
    private int CurrentHitForHeal;

    private GameObject firstPortal;
    private GameObject secondPortal;



    [Header("Ult")]
    private Image FirstCharUltFill;
    public float salaryForHit;
    
    /// <summary>
    /// Clamped to 0..1 each LateUpdate, so needToUseFirstCharUlt is a fraction of a full bar.
    /// </summary>
    public float ultFill;
    [SerializeField]
    private float needToUseFirstCharUlt;
    /// <summary>
    /// True while the ult animation runs. While it is set, PlayerController stops movement and
    /// attacks, and FirstCharAbility pins the player at lastPosUlt.
    /// </summary>
    public bool ultVel;
    [SerializeField]
    private GameObject Spine;
    private Vector2 lastPosUlt;
    public float ammountadd;
    [SerializeField]
    private float FirstCharUltNearDamageradius;
    [SerializeField]
    private LayerMask FirstCharUltNearDamageenemymask;
    public bool visUltNear;

    private PlayerController playerController {
        get { return gameObject.GetComponent<PlayerController>(); }
    }

    void Start() {
        FirstCharUltFill = GameObject.FindGameObjectWithTag("FirstCharUltFill").GetComponent<Image>();
        parryIcon = GameObject.FindGameObjectWithTag("ParryIcon").GetComponent<Image>();
        anim = GetComponent<Animator>();
    }

    public void OffParry() {
        parry = false;
    }

    void LateUpdate() {
        // die runs every LateUpdate for as long as hp stays at or below zero.
        if (curHp <= 0) {
            die();
        }
        FirstCharAbility();


    }

    void FixedUpdate() {
        // Each bar refills at its rate per second. Image.fillAmount stays within 0..1, which the
        // == 1 checks below rely on.
        DashImage.fillAmount += Time.fixedDeltaTime*DashResetSpeed;
        TpImage.fillAmount += Time.fixedDeltaTime * resetTpSpeed;
        parryIcon.fillAmount += Time.fixedDeltaTime * resetParryTime;

        // During a dash, velocity is zeroed every step, which keeps the dash level. A force along
        // scale x is then applied until DashTime runs out. After that, DashTime is restored from
        // StartDashTime for the next dash.
        if (dashing) {
            if (DashTime >0) {
                playerController._rb.velocity = new Vector2(0, 0);
                playerController._rb.AddForce(Vector2.right * transform.localScale.x * DashStreight);
                DashTime -= Time.fixedDeltaTime;
            }
            else {            
                dashing = false;
                DashTime = StartDashTime;
            }
        }

        // These clamps run before the heart loop, so it never shows more full hearts than MaxHp or
        // more hearts than exist.
        if (curHp > MaxHp) {
            curHp = MaxHp;
        }

        if (MaxHp > Herts.Length) {
            MaxHp = Herts.Length;
        }

        // Heart i is full when curHp > i and hidden when i >= MaxHp. With 6 hearts, MaxHp 5 and
        // curHp 3, hearts 0–2 are full, 3–4 are empty and 5 is hidden.
        for (int i = 0; i < Herts.Length; i++) {
            if (curHp > i) {
                Herts[i].sprite = fullHp;
            }
            else {
                Herts[i].sprite = emptyHp;
            }
            if (i >= MaxHp) {
                Herts[i].gameObject.SetActive(false);
            } else {
                Herts[i].gameObject.SetActive(true);
            }
        }

        frameUnDamagebl -= Time.fixedDeltaTime;
    }

    private void FirstCharAbility() {
        // The bar moves toward ultFill at ammountadd per second, in whichever direction is needed,
        // rather than jumping to it.
        ultFill = Mathf.Clamp(ultFill, 0, 1);
        if(FirstCharUltFill.fillAmount < ultFill) {
            FirstCharUltFill.fillAmount += ammountadd * Time.deltaTime;
        }
        else if(FirstCharUltFill.fillAmount> ultFill) {
            FirstCharUltFill.fillAmount -= ammountadd * Time.deltaTime;
        }
        // UltUse is skipped while the ult animation plays, so ultVel is not cleared mid-ult.
        if (!anim.GetCurrentAnimatorStateInfo(0).IsName("FirstCharUlt") && playerController.CanMoove) {
            UltUse();
        }

        if (playerController.CanMoove && ultVel == false) {
            // At portalCount 0 this places the first portal. At 1 it places the second and links
            // the two both ways, so it expects firstPortal to exist already.
            if (Input.GetKeyDown(KeyCode.A) && TpImage.fillAmount == 1) {
                if (portalCount == 0) {
                   firstPortal= Instantiate(portalFab, transform.position, Quaternion.identity);
                }
                else if(portalCount == 1) {
                    secondPortal = Instantiate(portalFab, transform.position, Quaternion.identity);
                    firstPortal.GetComponent<Portal>().otherPortal = secondPortal.transform;
                    secondPortal.GetComponent<Portal>().otherPortal = firstPortal.transform;
                    secondPortal.GetComponent<Portal>().isSecondPortal = true;
                }
            }
            // The icon is tinted resetColor while recharging and activeColor once full, both
            // scaled by Emmision. The ready sound plays once per refill and is re-armed when a
            // parry is used.
            if(parryIcon.fillAmount <1) {
                parryIcon.material.SetColor("_Color", resetColor*Emmision);
            }
            else if(parryIcon.fillAmount == 1) {
                if (ResetSoundPlaying == false) {
                    Instantiate(parryResetSource, transform.position, Quaternion.identity);
                    ResetSoundPlaying = true;
                }
                parryIcon.material.SetColor("_Color", activeColor * Emmision);
            }
            if (Input.GetKeyDown(KeyCode.S) && parryIcon.fillAmount == 1) {
                parryIcon.fillAmount = 0;
                parry = true;
                anim.SetTrigger("Parry");
                ResetSoundPlaying = false;
            }
            if (Input.GetKeyDown(KeyCode.C) && DashImage.fillAmount == 1) {
                dashing = true;
                anim.SetTrigger("Dash");
                DashImage.fillAmount = 0;
                Instantiate(DashEffect, transform.position, Quaternion.identity, transform);
                DashSound.Play();
            }
            if (ultVel) {
                gameObject.GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0);
            }
        }

        
        // While ultVel is set, velocity is zeroed and the position restored every frame.
        if (ultVel) {
            gameObject.GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0);
            transform.position = lastPosUlt;
        }
    }

    public void TakeDamage(int damage, bool NoBaseOneShot = false) {
        // One-shot damage ignores parry, dash, invulnerability and TakeDamageCoeff.
        if (NoBaseOneShot) {
            curHp -= damage;
        }
        else {
            // Normal damage lands only when no parry is up, invulnerability has expired and no
            // dash is running. Damage 1 with TakeDamageCoeff 2 removes 2 hp and starts the
            // invulnerability window.
            if (!parry && frameUnDamagebl <= 0 && dashing == false) {
                StartCoroutine(FrameUnDamagebl());
                curHp -= damage  * TakeDamageCoeff;
                frameUnDamagebl = UnDamageblTime;
            } else if(parry){
                OffParry();
                Instantiate(parrySource, transform.position, Quaternion.identity);
                StartCoroutine(FrameUnDamagebl());
                frameUnDamagebl = UnDamageblTime;
            }
        }
    }

    private void die() {
        foreach (var item in Herts) {
            item.sprite = emptyHp;
        }
        DieScreen.SetActive(true);
        // Setting CanMoove false makes PlayerController pin the player where it stood.
        gameObject.GetComponent<PlayerController>().CanMoove = false;
    }

    private IEnumerator FrameUnDamagebl() {
        // Three flashes over five 0.5 s waits, 2.5 s in total, whatever UnDamageblTime is.
        gameObject.GetComponent<SpriteRenderer>().color = frame;
        yield return new WaitForSeconds(0.5f);
        gameObject.GetComponent<SpriteRenderer>().color = normal;
        yield return new WaitForSeconds(0.5f);
        gameObject.GetComponent<SpriteRenderer>().color = frame;
        yield return new WaitForSeconds(0.5f);
        gameObject.GetComponent<SpriteRenderer>().color = normal;
        yield return new WaitForSeconds(0.5f);
        gameObject.GetComponent<SpriteRenderer>().color = frame;
        yield return new WaitForSeconds(0.5f);
        gameObject.GetComponent<SpriteRenderer>().color = normal;
    }

    public void Heal() {
        if (curHp < MaxHp) {
            // The counter must reach NeedHitForHeal before a hit heals. With NeedHitForHeal 3,
            // every fourth enemy hit restores one heart, and at full health the counter stays at
            // zero.
            if (CurrentHitForHeal < NeedHitForHeal) {
                CurrentHitForHeal++;
            }
            else {
                HealHeartSound.Play();
                curHp++;
                CurrentHitForHeal = 0;
            }
        } else {
            CurrentHitForHeal = 0;
        }
    }
     
    private void UltUse() {
        // The caller runs this only outside the FirstCharUlt state, so this line clears ultVel.
        ultVel = anim.GetCurrentAnimatorStateInfo(0).IsName("FirstCharUlt");
        // The ult needs enough charge, the W key and no attack animation. Only its cost is
        // subtracted, so any extra charge is kept.
        if (ultFill >= needToUseFirstCharUlt && Input.GetKeyDown(KeyCode.W) && !playerController.attackUp && !playerController.attackRight && !playerController.attackDown) {
            anim.SetTrigger("Ult");
            ultFill -= needToUseFirstCharUlt;
      }
    }

    public void activateUltVelocity() {
        // Stores where the player stands. FirstCharAbility then holds the player there until
        // UltUse clears ultVel.
        lastPosUlt = transform.position;
        ultVel = true;
    }

    public void CastArrow() {
        GameObject _fab = Instantiate(Spine, transform.position, Quaternion.identity);
        // Facing is read from the sign of scale x; a negative sign mirrors the projectile and
        // reverses its speed.
        if (transform.localScale.x < 0) {
            _fab.transform.localScale = new Vector2(_fab.transform.localScale.x * -1, _fab.transform.localScale.y);
            _fab.GetComponent<Spine>().speed *= -1;
        }
    }

    public void FirstCharUltNearDamage() {
        // A zero-distance circle cast returns every collider on the mask that overlaps the radius.
        // Each one takes 2 damage and is expected to carry EnemyHealth.
        RaycastHit2D[] hits = Physics2D.CircleCastAll(transform.position, FirstCharUltNearDamageradius, transform.position, 0, FirstCharUltNearDamageenemymask);
        foreach (RaycastHit2D hit in hits) {          
            hit.collider.gameObject.GetComponent<EnemyHealth>().TakeDamage(2);
            print(hit.collider.gameObject.GetComponent<EnemyHealth>().hp);
        }
    }

    void OnDrawGizmos() {
        if (visUltNear) {
            Gizmos.DrawWireSphere(transform.position, FirstCharUltNearDamageradius);
        }
    }
}
