/*
 * Removes the SeedGeneration component found in the scene, then loads the Menu scene.
 */
using UnityEngine;

public class BackToMenu : MonoBehaviour
{
    public void ComeBackToMenu()
    {
        Destroy(FindObjectOfType<SeedGeneration>());
        Application.LoadLevel("Menu");
    }
}
