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
            // The upper bound is exclusive, so i is -1 or 0. Contact either pushes right or
            // applies no force.
            int i = Random.Range(-1, 1);
            
            gameObject.GetComponent<Rigidbody2D>().AddForce(Vector2.left * contactForce * i);
        }
    }
}
