/*
 * Opens the door once something on the mask overlaps the box at BoxCastStart. Ruins are swapped
 * for effects and two sound objects are spawned. The door flips, shows its open sprite, and loses
 * its collider and outline.
 */
using UnityEngine;

public class Door : MonoBehaviour
{
    [SerializeField] private Sprite openDoor;

    private bool opened;
    
    [SerializeField] private LayerMask mask;
    [SerializeField] private Vector2 size;
    [SerializeField] private Transform BoxCastStart;

    [SerializeField] private bool gizmos;

    [SerializeField] private GameObject PunchDoorSource;

    [SerializeField] private GameObject Outline;

    [SerializeField] private GameObject[] Ruins;

    [SerializeField] private GameObject PoddonSource;

    [SerializeField] private GameObject poddonEffect;

    private void LateUpdate()
    {
        // A zero-distance cast, so it only detects overlap at BoxCastStart.
        RaycastHit2D hit =
            Physics2D.BoxCast(BoxCastStart.position, size, 0f, transform.position, 0f, mask);
        
        // The opened flag keeps this block from running twice, though the cast still runs every
        // frame.
        if (!opened && hit.collider != null)
        {
            foreach (GameObject o in Ruins)
            {
                Instantiate(poddonEffect, o.transform.position, Quaternion.identity);
                Destroy(o.gameObject);
            }
            
            Instantiate(PoddonSource);
            
            // Negating the world x scale mirrors the door; the result is written into local scale.
            transform.localScale = new Vector2(transform.lossyScale.x * -1, transform.localScale.y );
            
            GetComponent<SpriteRenderer>().sprite = openDoor;

            // With its collider off, the open door no longer collides with anything.
            GetComponent<Collider2D>().enabled = false;    

            Instantiate(PunchDoorSource);
            
            Destroy(Outline);
            
            opened = true;
        }
    }

    private void OnDrawGizmos()
    {
        if (gizmos)
        {
            Gizmos.color = Color.yellow;
        
            Gizmos.DrawCube(BoxCastStart.position, size);
        }
    }
}
