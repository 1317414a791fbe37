/*
 * Connects Unity to Java classes on Android for coin purchases, rating and email. Purchase stores
 * the popup to notify and opens the purchase activity for an SKU chosen by index. Each result
 * method receives a single string and forwards the outcome to that stored popup, so Purchase must
 * come before them. Awake keeps a single instance across scene loads.
 */
using UnityEngine;

internal class AndroidBridge : MonoBehaviour
{

    /// <summary>
    /// Indexed by the id given to DoPurchase. Entries 2 and 3 repeat entries 0 and 1, so four ids
    /// map to two products.
    /// </summary>
    public readonly string[] bazaarSKUNames = {"coin1" , "coin2" , "coin1" , "coin2" }; 
    static AndroidBridge _instance = null;
    string lastSku;
    CoinPurchaseConfirm purchasePopup;

    public static AndroidBridge Instance {
        get {
            return _instance;
        }
    }

    void Awake ()
    {  
        // DontDestroyOnLoad runs before the duplicate check, so a second copy is marked and then
        // destroyed, and the first one stays as Instance.
        DontDestroyOnLoad(gameObject);
        if( _instance == null)
            _instance = this;
        else
            Destroy (gameObject);
    }

    /// <summary>
    /// Expects "sku,receipt": the text before the first comma is the SKU and the rest is the
    /// receipt, so "coin2,abc" gives the SKU "coin2". The popup is told once, only for a known SKU;
    /// break keeps the repeated "coin1" entry from triggering a second call.
    /// </summary>
    public void PurhcaseSucceed(string result)
    {
        Debug.Log("PUrchase succeed");
        int index = result.IndexOf (",");
        string sku = result.Substring(0, index);
        string receipt = result.Substring(index + 1, result.Length - index - 1);
        for (int i = 0 ; i < bazaarSKUNames.Length ; i ++)
        {
            if (sku.Equals(bazaarSKUNames [i]))
            {
                purchasePopup.OnBazarPurchaseComplete();
                break;
		    }
        }
    }

    public void PurhcaseFailed(string result)
    {
        Debug.Log("Purchase Failed");
        purchasePopup.OnBazarPurchaseFailed();
    }

    public void SetDeviceID(string result)
    {
        
        
    }
    
    public void HasApplication(string _result)
    {
        if (_result.Equals ("1"))
        {
            
        }
    }

    /// <summary>
    /// Calls the static Rate method of the Java MainActivity class with the link; SendEmail below
    /// does the same for email.
    /// </summary>
    public void Rate(string link)
    {
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (var context = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                var androidJC = new AndroidJavaClass("com.bazaar.purchase.MainActivity");
                
                androidJC.CallStatic("Rate", link);
            }
        }
    }

    public void SendEmail(string to, string subject, string text)
    {
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (var context = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                var androidJC = new AndroidJavaClass("com.bazaar.purchase.MainActivity");

                androidJC.CallStatic("SendEmail", to, subject, text);
            }
        }
    }

    /// <summary>
    /// Reopens the purchase activity for the SKU saved by the last DoPurchase. It differs from
    /// DoPurchase only in the final flag being true, so it needs DoPurchase to have set lastSku
    /// first.
    /// </summary>
    public void SucceedLastPurchase()
    {

        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (var context = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                var androidJC = new AndroidJavaClass("com.bazaar.purchase.BuyActivity");
               
                androidJC.CallStatic("OpenActivityForPurchase", lastSku,
                    "Bekhar",
                    "YOUR_BAZAAR_RSA_PUBLIC_KEY",
                    true, true);
            }
        }
    }
    public void DoPurchase(int id)
    {
        // id must lie between 0 and 3. Any other value throws IndexOutOfRangeException here,
        // before Java is called.
        lastSku = bazaarSKUNames[id];
        Debug.Log("number " + id + " Bzar SKU = " + bazaarSKUNames[id]);
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (var context = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                var androidJC = new AndroidJavaClass("com.bazaar.purchase.BuyActivity");
                
                androidJC.CallStatic("OpenActivityForPurchase", bazaarSKUNames[id],
                    "Bekhar",
                    "YOUR_BAZAAR_RSA_PUBLIC_KEY",
                    true , false);
            }
        }

    }

    /// <summary>
    /// The popup is stored before the purchase starts so the result callbacks can reach it;
    /// skuIndex defaults to the first SKU.
    /// </summary>
    public void Purchase(CoinPurchaseConfirm popup, int skuIndex = 0)
    {
        purchasePopup = popup;
        DoPurchase(skuIndex);
    }

    
}
