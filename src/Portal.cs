/*
 * One of a linked pair of portals. While its lifeTime is positive, each portal raises its "_step"
 * material value toward 1. Once the second portal reaches 1, it mirrors the first, and the first's
 * lifetime starts running down. The first then fades out, and the pair is destroyed when a step
 * value reaches 0. A player overlapping a portal that is off cooldown is moved to the other
 * portal, and an orb is sent between them.
 */
using UnityEngine;

public class Portal : MonoBehaviour
{
    public Transform otherPortal;
    private PlayerHealth player;
    [SerializeField] private float lifeTime;
    [SerializeField] private float stepSpeed;
    public bool isSecondPortal;
    private bool DoSpawn = false;
    [SerializeField]private Vector2 size;
    [SerializeField] private LayerMask playerMask;
    public float cd;
    public float startcd;
    [SerializeField] private GameObject orb;

    private void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerHealth>();
        // Paired with the decrement in OnDestroy, so portalCount tracks live portals.
        player.portalCount++;
    }

    private void FixedUpdate()
    {

        // DoSpawn latches once on the second portal when its fade-in completes, and this also
        // clears the player's teleport fill image.
        if (!DoSpawn && isSecondPortal && gameObject.GetComponent<SpriteRenderer>().material.GetFloat("_step") >= 1)
        {
            player.TpImage.fillAmount = 0f;
            DoSpawn = true;
        }
        
        if (isSecondPortal)
        {
            if (DoSpawn)
            {
                gameObject.GetComponent<SpriteRenderer>().material.SetFloat("_step",
                    otherPortal.GetComponent<SpriteRenderer>().material.GetFloat("_step"));
            }
        }
        else
        {
            // The first portal's lifetime only counts down after the second has finished
            // appearing.
            if (otherPortal != null && otherPortal.GetComponent<Portal>().DoSpawn)
            {
                lifeTime -= Time.fixedDeltaTime;
            }
        }

        if (lifeTime <= 0f)
        {
            gameObject.GetComponent<SpriteRenderer>().material.SetFloat("_step",
                gameObject.GetComponent<SpriteRenderer>().material.GetFloat("_step") - stepSpeed * Time.fixedDeltaTime);
        }
        else
        {
            // With stepSpeed 2, _step goes from 0 to 1 in half a second and is capped there.
            gameObject.GetComponent<SpriteRenderer>().material.SetFloat("_step",
                Mathf.Min(gameObject.GetComponent<SpriteRenderer>().material.GetFloat("_step") + stepSpeed * Time.fixedDeltaTime, 1f));
        }

        if (gameObject.GetComponent<SpriteRenderer>().material.GetFloat("_step") <= 0f)
        {
            Destroy(gameObject);
            // Destroying one portal takes its partner with it.
            Destroy(otherPortal.gameObject);
        }             

        cd -= Time.fixedDeltaTime;
    }

    private void LateUpdate()
    {
        var hit = Physics2D.BoxCast(transform.position, size, 0f, transform.position, 0f, playerMask);

        if (hit.collider != null && otherPortal != null && cd <= 0f)
        {
            hit.collider.gameObject.transform.position = otherPortal.transform.position;

            // A fresh cooldown on the arrival portal stops the player from being sent straight
            // back.
            otherPortal.GetComponent<Portal>().cd = startcd;

            FindObjectOfType<voidEffect>().doing = true;
            Instantiate(orb, transform.position, Quaternion.identity).GetComponent<PortalOrb>().OtherPortal = otherPortal;
        }
    }

    private void OnDestroy()
    {
        player.portalCount--;
    }
}
