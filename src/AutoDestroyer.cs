/*
 * Destroys its object after `time` seconds; a zero or negative delay falls back to ten seconds.
 */
using UnityEngine;
using UnityEngine.UI;
public class AutoDestroyer : MonoBehaviour
{
    [SerializeField] private float time;

    private void Start()
    {
        if (time <= 0)
        {
            Destroy(gameObject, 10);
        }
        else
        {
            Destroy(gameObject, time);
        }
    }
}
