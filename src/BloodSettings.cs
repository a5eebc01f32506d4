/*
 * Toggles the "blood" PlayerPrefs flag between 1 and 0 and shows the matching one of two indicator
 * objects.
 */
using UnityEngine;

public class BloodSettings : MonoBehaviour
{
    [SerializeField] private GameObject bloodActivated;
    [SerializeField] private GameObject bloodDeActivated;

    public void activateDeactivateBlood() {
        // A stored 1 switches to the activated indicator and writes 0; anything else, including a
        // missing key read as 0, does the reverse.
        if (PlayerPrefs.GetInt("blood") == 1) {
            bloodDeActivated.SetActive(false);
            bloodActivated.SetActive(true);

            PlayerPrefs.SetInt("blood", 0);
        }
        else
        {
            bloodDeActivated.SetActive(true);
            bloodActivated.SetActive(false);

            PlayerPrefs.SetInt("blood", 1);
        }
    }
}
