using UnityEngine;
using GoogleMobileAds.Common;

/// <summary>
/// Demo that checks purchase SKUs against a whitelist of valid product IDs.
/// These are defined in validSkus.
/// </summary>
public class GoogleMobileAdsDemoHandler : MonoBehaviour
{
    // Valid SKUs for demo purposes.
    private readonly string[] validSkus =
        new string[] { "android.test.purchased" };

    /// <summary>
    /// Exact, case-sensitive match against the whitelist; null or empty returns false.
    /// </summary>
    public bool IsValidPurchase(string sku)
    {
        foreach (string validSku in validSkus)
        {
            if (sku == validSku)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Always returns null here; a real key must be supplied for any check that needs it.
    /// </summary>
    public string AndroidPublicKey
    {
        // put your Google Play Android Public Key Base64 in the demo object that
        // you create.
        get { return null;  }
    }
}
