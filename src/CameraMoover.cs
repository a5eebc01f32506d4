/*
 * Smoothly follows the player each LateUpdate, but holds still whenever a box below the camera
 * overlaps something on the mask.
 */
using UnityEngine;

public class CameraMoover : MonoBehaviour
{
   private Transform target;

   [SerializeField] private float speed;
   [SerializeField] private float YOffset;
   [SerializeField] private Vector2 BoxSize;
   [SerializeField] private LayerMask mask;
   [SerializeField] private bool gizmos;

   private void Start()
   {
      // Start needs a PlayerController in the scene.
      target = FindObjectOfType<PlayerController>().transform;
   }

   private void LateUpdate()
   {
      if (target != null)
      {
         // A zero-distance cast only tests overlap at the box centred YOffset below the camera,
         // and any hit freezes the camera for that frame. Otherwise each frame closes
         // speed*deltaTime of the gap to the target, so speed 6 at 60 fps closes about a tenth per
         // frame.
         if (Physics2D.BoxCast(new Vector2(transform.position.x, transform.position.y - YOffset), BoxSize, 0f,
                new Vector2(transform.position.x, transform.position.y - YOffset), 0f, mask).collider == null)
         {
            // Z is pinned at -10.
            transform.position =Vector3.Lerp(transform.position,new Vector3(target.position.x, target.position.y + YOffset, -10f), speed * Time.deltaTime);
         }
      }
   }

   private void OnDrawGizmos()
   {
      if (gizmos)
      {
         Gizmos.color = Color.red;
            
         Gizmos.DrawCube(new Vector2(transform.position.x, transform.position.y - YOffset), BoxSize);
      }
   }
}
