/*
 * Ping-pongs a named colour property on the Image's material between two emission-scaled colours.
 * Each fixed step lerps toward the current target, and direction flips when the colour compares
 * equal to either target.
 */
using UnityEngine;
using UnityEngine.UI;

public class ColorChange : MonoBehaviour
{
    [SerializeField] private Color first;
    [SerializeField] private Color second;
    [SerializeField] private float firstEmmis;
    [SerializeField] private float secondEmmis;
    [SerializeField] private bool GoToSecond;
    [SerializeField] private bool Material;
    [SerializeField] private string name;
    [SerializeField] private float swapSpeed;

    private void FixedUpdate()
    {
        // Nothing happens unless Material is set.
        if (Material)
        {
            if (GoToSecond)
            {
                // Each fixed step moves swapSpeed of the remaining gap. At 0.1, 90% of the gap is
                // left after one step, so the colour approaches the target gradually rather than
                // in a fixed number of steps.
                gameObject.GetComponent<Image>().material.SetColor(name, Color.LerpUnclamped( gameObject.GetComponent<Image>().material.GetColor(name), second * secondEmmis, swapSpeed));
            }
            else
            {
                gameObject.GetComponent<Image>().material.SetColor(name, Color.LerpUnclamped( gameObject.GetComponent<Image>().material.GetColor(name), first * firstEmmis, swapSpeed));
            }

            // Direction changes only once the colour compares equal to a target, so the colour
            // keeps heading to the same target until then.
            if (gameObject.GetComponent<Image>().material.GetColor(name) == second * secondEmmis)
            {
                GoToSecond = false;
            } else if (gameObject.GetComponent<Image>().material.GetColor(name) == first* firstEmmis)
            {
                GoToSecond = true;
            }
        }
    }
}
