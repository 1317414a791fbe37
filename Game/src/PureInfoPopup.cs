using UnityEngine;
using UnityEngine.UI;
using NBidi;
using SimpleJSON;

/// <summary>
/// Use when the code need to show information to the user.
/// </summary>
internal class PureInfoPopup : Popup
{
    public Text Message;    ///<The text use to show the message to the user

    // The Message will be pass in the Parameters of the popup as a string
    private void Start()
    {
        // Parameters[0] must be a string; any other type throws here.
        this.Message.text = NBidi.NBidi.LogicalToVisual((string)Parameters[0]);
    }

    public override void Close()
    {
        MonoBehaviourSingleton<SoundManager>.Instance.PlaySound(Sound.NormalBtnClick);
        base.Close();
    }
}
