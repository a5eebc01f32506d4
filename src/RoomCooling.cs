/*
 * Shows or hides a linked object depending on whether a player-layer collider overlaps a box. The
 * box sits at checkPos, or at this object when checkPos is unset. With a PlayerController in the
 * scene, the object is active only while the box detects the player. With none, it is turned on
 * when nothing is detected and is never turned off here.
 */
using UnityEngine;

public class RoomCooling : MonoBehaviour {

    [SerializeField]
    private GameObject lacates;

    [SerializeField]
    private LayerMask playerMask;
    [SerializeField]
    private Vector2 size;
    [SerializeField]
    private bool visible;

    [SerializeField]
    private PlayerController playerController;
    [SerializeField]
    private Transform checkPos;
    RaycastHit2D check;

    private void Start() {
        // Replaces any value set in the inspector.
        playerController = FindObjectOfType<PlayerController>();
    }
    
    private void LateUpdate() {
        if (checkPos == null) {
            check = Physics2D.BoxCast(transform.position, size, 0f, transform.position, 0f, playerMask);
        }
        else {
            check = Physics2D.BoxCast(checkPos.position, size, 0f, transform.position, 0f, playerMask);
        }

        if (playerController != null) {           
            if (check.collider == null) {
                lacates.SetActive(false);
            }
            else {
                lacates.SetActive(true);
            }
        }
        else {
            if(check.collider == null) {
                lacates.SetActive(true);
            }
        }
    }

    void OnDrawGizmos() {
        if (visible) {
            Gizmos.color = Color.yellow;
            if (checkPos == null) {
                Gizmos.DrawCube(transform.position, size);
            }
            else {
                Gizmos.DrawCube(checkPos.position, size);
            }
        }
    }
}
