/*
 * Switches a menu between three panels. SellectMode shows the play panel and SettingsOpen shows
 * the settings panel, each hiding the other two.
 */
using UnityEngine;

public class PlayButton : MonoBehaviour {

    [SerializeField]
    private GameObject firstTier;
    [SerializeField]
    private GameObject playTier;
    [SerializeField]
    private GameObject settingsTier;

    public void SellectMode() {
        settingsTier.SetActive(false);
        firstTier.SetActive(false);
        playTier.SetActive(true);
    }

    public void SettingsOpen() {
        settingsTier.SetActive(true);
        firstTier.SetActive(false);
        playTier.SetActive(false);
    }
}
