using UnityEngine;
using UnityEngine.UI;

public class blood : MonoBehaviour
{
    [SerializeField] private float speed;
    [SerializeField] private float contactForce;

    private void FixedUpdate()
    {
        // Shrinks by a fixed amount per physics step, independent of the step length.
        transform.localScale = new Vector2(transform.localScale.x - speed, transform.localScale.y - speed);

        if (transform.localScale.x <= 0f)
        {
            Destroy(gameObject);
        }
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision != null)
        {
            // The upper bound is exclusive, so i is -1, 0 or 1. Contact pushes right, left or
            // applies no force.
            int i = Random.Range(-1, 2);
            
            gameObject.GetComponent<Rigidbody2D>().AddForce(Vector2.left * contactForce * i);
        }
    }
}
