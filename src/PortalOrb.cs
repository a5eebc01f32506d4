/*
 * An orb that flies toward the other portal and damages each enemy it overlaps once. After every
 * hit it squares its damage and sets timeScale to dashTime. On destruction it clears the hit marks
 * and restores timeScale to 1.
 */
using System.Collections.Generic;
using UnityEngine;

public class PortalOrb : MonoBehaviour
{
    [SerializeField] private float speed;
    [HideInInspector] public Transform OtherPortal;
    [SerializeField] private float radius;
    [SerializeField] private LayerMask enemyMask;
    [SerializeField] private List<EnemyHealth> enemies = new List<EnemyHealth>();
    [SerializeField] private long damage = 2;
    [SerializeField] private float dashTime;
    private void Start()
    {
        // Lives at most two seconds.
        Destroy(gameObject, 2);
        
    }

    private void FixedUpdate()
    {
        if (OtherPortal == null) return;
        transform.position = Vector2.MoveTowards(transform.position, OtherPortal.position, speed*Time.fixedDeltaTime);
        
        if (transform.position == OtherPortal.position)
        {
            Destroy(gameObject);
             
        }
    }

    private void LateUpdate()
    {
        if (OtherPortal == null)
        {
            Destroy(gameObject);
        }
        
        RaycastHit2D hit =
            Physics2D.CircleCast(transform.position, radius, transform.position, 0f, enemyMask);

        if (hit.collider != null)
        {
            // TakedDamageOrb keeps an enemy from being hit twice by this orb, and the list
            // remembers whom to unmark later.
            if (!hit.collider.GetComponent<EnemyHealth>().TakedDamageOrb)
            {
                hit.collider.GetComponent<EnemyHealth>().TakeDamage(damage);
                // Starting at 2, damage runs 2, 4, 16, 256 over successive hits.
                damage *= damage;
                
                Time.timeScale = dashTime;
                hit.collider.GetComponent<EnemyHealth>().TakedDamageOrb = true;
                enemies.Add(hit.collider.GetComponent<EnemyHealth>());
            }
        }
    }

    private void OnDrawGizmos()
    {
        Gizmos.DrawWireSphere(transform.position, radius);
    }

    private void OnDestroy()
    {
        for (int i = 0; i < enemies.Count; i++)
        {
            enemies[i].TakedDamageOrb = false;
        }


        // Restores normal game speed after the slowdowns set by hits.
        Time.timeScale = 1f;
    }
}
