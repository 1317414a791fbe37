using System;
using UnityEngine;
using UnityEngine.UI;
using NBidi;
using SimpleJSON;

internal class PurchasePackPopup : Popup
{
    /// <summary>
    /// Describe to the user what this popup is about
    /// </summary>
    public Text description;

    /// <summary>
    /// The message show to the user when there is an error
    /// </summary>
    public Text Message;

    /// <summary>
    /// A reference to the gameobject of the chest
    /// </summary>
    public GameObject Chest;

    public override void Close()
    {
        MonoBehaviourSingleton<SoundManager>.Instance.PlaySound(Sound.NormalBtnClick);
        base.Close();
    }

    /// <summary>
    /// <para>Onclick is called when the user press on the chest image</para>
    /// It plays a sound and opene the confirmation popup
    /// </summary>
    public void OnClick()
    {
        MonoBehaviourSingleton<SoundManager>.Instance.PlaySound(Sound.ChestOpen);
        // The confirm popup opens on top; this one stays open under it.
        Popup.Show("PackPurchaseConfirm");
    }

    /// <summary>
    /// <para>use when the popup is open</para>
    /// It checks if the song book is loaded or not<para/>
    /// If it's not, then it desactivate the chest sprite and the description and show an error message
    /// </summary>
    private void Start()
    {
        // Without the song book loaded, packs cannot be shown, so the chest is hidden and an error
        // is shown.
        if (!MonoBehaviourSingleton<LoadManager>.Instance.IsLoaded_SongBook)
        {
            Chest.SetActive(false);
            description.gameObject.SetActive(false);
            Message.text = NBidi.NBidi.LogicalToVisual(Language.GetSentence(Sentence.ErrorLeaveSection));
        }
        else
        {
            // Only the Message component is removed, not its GameObject.
            UnityEngine.Object.Destroy(Message);
        }
    }
}
