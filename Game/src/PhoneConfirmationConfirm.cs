/*
 * Shows the stored phone number in a confirmation question; either button closes this popup and
 * passes the same Parameters on to GetPhoneNumber or PhoneConfirm.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using NBidi;

internal class PhoneConfirmationConfirm : Popup
{
    public Text Description;

    private void Start()
    {
        this.Description.text = NBidi.NBidi.LogicalToVisual(Language.GetSentence(Sentence.Question_ConfirmPhoneNumber).Replace("%s", PlayerInfo.PhoneNumber.ToString()));
    }

    public void OnChangeNumberClick()
    {
        Close();
        Popup.Show("GetPhoneNumber", this.Parameters);
    }

    public void OnConfirmNumberClick()
    {
        Close();
        Popup.Show("PhoneConfirm", this.Parameters);
    }
}
