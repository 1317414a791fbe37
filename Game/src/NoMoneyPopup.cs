using UnityEngine;
using UnityEngine.UI;
using NBidi;
using SimpleJSON;

///<summary>
/// <para>The NoMoney Popup class</para>
///</summary>
internal class NoMoneyPopup : Popup
{

    ///<summary>
    /// Define a onclick action. When the user click on this button
    /// a sound is play, the popup close and a popup to buy credit is shown
    ///</summary>
    public void OnClick()
    {
        // This popup is closed before the purchase popup opens, so the layout stack gets one pop
        // and then one push.
        MonoBehaviourSingleton<SoundManager>.Instance.PlaySound(Sound.NormalBtnClick);
        Close();
        Popup.Show("RealMoney");
    }

}
