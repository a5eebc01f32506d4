/*
 * Makes the button image ignore clicks on pixels whose alpha is below alfa.
 */
using UnityEngine;
using UnityEngine.UI;

public class pointButton : MonoBehaviour {

    [SerializeField]
    [Range(0, 1)] private float alfa;
    [SerializeField]
    private Image image;

    void Start() {
        image.alphaHitTestMinimumThreshold = alfa;
    }
}
