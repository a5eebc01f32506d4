/*
 * Pulses the object's scale between its starting x scale and max, changing by adder per second.
 */
using UnityEngine;

public class DinamicSwapDistance : MonoBehaviour
{
    [SerializeField] private float adder;
    [SerializeField] private float max;
    private float min;
    [SerializeField] private bool IsGrade;

    private void Start()
    {
        // The starting x scale becomes the lower bound of the pulse.
        min = transform.localScale.x;
    }

    private void FixedUpdate()
    {
        if (IsGrade)
        {
            // Assigning a Vector2 sets the z scale to 0.
            transform.localScale = new Vector2(transform.localScale.x + adder * Time.fixedDeltaTime,transform.localScale.y + adder * Time.fixedDeltaTime);
        }
        else
        {
            transform.localScale = new Vector2(transform.localScale.x - adder * Time.fixedDeltaTime,transform.localScale.y - adder * Time.fixedDeltaTime);
        }

        // With min 1, max 1.5 and adder 1, growth takes about half a second before shrinking
        // begins. Bounds are checked after the step, so the scale can pass them by one step.
        if (transform.localScale.x >= max)
        {
            IsGrade = false;
        } else if (transform.localScale.x <= min)
        {
            IsGrade = true;
        }
    }
}
