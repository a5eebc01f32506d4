/*
 * Every LateUpdate, enables the enemies object while something on the mask overlaps the room's
 * box, and disables it otherwise.
 */
using UnityEngine;

public class checkInRoom : MonoBehaviour
{
    public bool InRoom;

    [SerializeField] private Vector2 size;

    public bool visibleGizmos;

    [SerializeField] private LayerMask mask;
    [SerializeField] private GameObject enemyes;
    
    private void LateUpdate()
    {
        // A zero-distance box cast centred on this object, so it only tests overlap within size.
        if (Physics2D.BoxCast(transform.position, size, 0f, transform.position, 0f, mask).collider != null)
        {
            InRoom = true;
        }
        else
        {
            InRoom = false;
        }

        // This runs every frame, so the enemies re-enable whenever the overlap returns.
        if (InRoom)
        {
            enemyes.SetActive(true);
        }
        else
        {
            enemyes.SetActive(false);
        }
    }

    private void OnDrawGizmos()
    {
        if (visibleGizmos)
        {
            Gizmos.color = Color.red;
            
            Gizmos.DrawCube(transform.position, size);
        }
    }
}
