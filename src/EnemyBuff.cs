/*
 * A healing aura: every frame it fully heals each enemy inside a circle sized from its scale, and
 * it keeps its light radius matched to that scale. Once destroySphere is called, it shrinks to
 * zero and removes itself.
 */
using UnityEngine;
using UnityEngine.Rendering.Universal;

public class EnemyBuff : MonoBehaviour
{
   public bool visibleGizmos;
   
   [SerializeField] private float sizeCoeff;
   [SerializeField] private LayerMask layerMask;

   private float localScale;

   [SerializeField] private float DestroyTime;
   private bool destroying;

   [SerializeField] private Light2D light;
   [SerializeField] private float lightCoeff;

   [SerializeField] private GameObject self;
   
   void Start()
   {
      // The starting x scale is the value the shrink counts down from.
      localScale = transform.localScale.x;
   }

   private void OnValidate()
   {
      // Keeps the light radius in step with the scale while values are edited in the inspector.
      light.pointLightOuterRadius = transform.localScale.x * lightCoeff;
   }

   private void FixedUpdate()
   {
      if (destroying)
      {
         // Shrinks by DestroyTime per second, so from scale 2 with DestroyTime 4 it vanishes in
         // half a second.
         localScale -= Time.fixedDeltaTime * DestroyTime;

         transform.localScale = new Vector3(localScale, localScale, localScale);

         if (transform.localScale.x <= 0f)
         {
            Destroy(gameObject);
         }
      }
   }

   private void LateUpdate()
   {
      light.pointLightOuterRadius = transform.localScale.x * lightCoeff;
      
      // The radius is scale.x / sizeCoeff, so scale 3 with sizeCoeff 2 covers 1.5 units.
      RaycastHit2D[] hits = Physics2D.CircleCastAll(transform.position, transform.localScale.x / sizeCoeff, transform.position,
         0f, layerMask);

      foreach (RaycastHit2D hit in hits)
      {
         if (hit.collider != null)
         {
            // Skips the aura's own host; every other collider on the mask is expected to carry
            // EnemyHealth.
            if (hit.collider.gameObject != self)
            {
               hit.collider.gameObject.GetComponent<EnemyHealth>().fullHeal();
            }
         }
      }
   }

   /// <summary>
   /// A one-way switch: nothing here resets it.
   /// </summary>
   public void destroySphere()
   {
      destroying = true;
   }

   private void OnDrawGizmos()
   {
      if (visibleGizmos)
      {
         Gizmos.color = Color.blue;
      
         Gizmos.DrawWireSphere(transform.position, transform.localScale.x / sizeCoeff);
      }
   }
}
