/*
 * Makes a one-way platform for the object tagged Player. Each frame it turns collision between its
 * own collider and the player's on or off, so the player lands on it from above. The player passes
 * through while dashing, while holding Down, or while at or below the top marker. Start finds the
 * player once and clears any global ignore between two physics layers. The editor gizmo previews a
 * downward ray of length CheckDist.
 */
using UnityEngine;

public class Platform : MonoBehaviour {

    private GameObject playerObg;

    void Start () {
        // Found only once; if no object has the Player tag, Update does nothing.
        playerObg = GameObject.FindGameObjectWithTag("Player");
        Physics2D.IgnoreLayerCollision(3, 8, false);
    }

    [SerializeField]
    private bool CanSwap = true;

    [SerializeField]
    private Transform HeighestPoint;
    [SerializeField]
    private float CheckDist;

    [SerializeField]
    private LayerMask checkMaskSort;

    void Update() {
        if(playerObg != null) {
            // Dash state is read again each frame from PlayerHealth. The height test below runs
            // next and sets the same collider pair, so its result is the one that holds.
            if (playerObg.GetComponent<PlayerHealth>().dashing) {
                Physics2D.IgnoreCollision(gameObject.GetComponent<Collider2D>(), playerObg.gameObject.GetComponent<Collider2D>(), true);
            }
            else {
                Physics2D.IgnoreCollision(gameObject.GetComponent<Collider2D>(), playerObg.gameObject.GetComponent<Collider2D>(), false);
            }
            // Solid only while the player is more than 0.2 above HeighestPoint, Down is not held,
            // no dash is running and X plus Down is not held.
            if (playerObg.transform.position.y > HeighestPoint.position.y + 0.2f && Input.GetKey(KeyCode.DownArrow) == false && playerObg.GetComponent<PlayerHealth>().dashing == false
                && !(Input.GetKey(KeyCode.X) && Input.GetKey(KeyCode.DownArrow))) {
                Physics2D.IgnoreCollision(gameObject.GetComponent<Collider2D>(), playerObg.gameObject.GetComponent<Collider2D>(), false);
            }
            else {
                Physics2D.IgnoreCollision(gameObject.GetComponent<Collider2D>(), playerObg.gameObject.GetComponent<Collider2D>(), true);
            }
        }   
    }

    private void OnDrawGizmos() {
        // The ray is cast down from the platform. A hit draws a blue line to the hit point; a miss
        // draws a red line at full length.
        RaycastHit2D check = Physics2D.Raycast(transform.position, Vector2.down, CheckDist, checkMaskSort);
        if (check.collider != null) {
            Gizmos.color = Color.blue;
            Gizmos.DrawLine(transform.position, check.point);
        }
        else {
            Gizmos.color = Color.red;
            Gizmos.DrawLine(transform.position, new Vector2(transform.position.x, transform.position.y - CheckDist));
        }
    }
}
