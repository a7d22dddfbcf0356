using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The HUD: shows the saved counts of the D, S and M powers.
/// </summary>
public class UIManager : MonoBehaviour
{
    public static UIManager _instace;
    public static bool isMpower;
    public Text DPowerText, DestroyerPowerText, MagnetPowerText;

    // Start is called before the first frame update
    void Start()
    {
        _instace = this;
    }

    public void purchaseDPower()
    {
        DPowerText.text = PlayerPrefs.GetInt("DPowerCount", 0).ToString();
    }

    public void purchaseDestroyerPower()
    {
        DestroyerPowerText.text = PlayerPrefs.GetInt("DestroyerPowerCount", 0).ToString();
    }

    // An M power also switches the magnet on; HitBoxBehavior pulls food only while both flags are on.
    public void purchaseMagnetPower()
    {
        MagnetPowerText.text = PlayerPrefs.GetInt("MagnetPowerCount", 0).ToString();
        PlayerPrefs.SetInt("MagnetPower", 1);
        isMpower = true;
    }
}
