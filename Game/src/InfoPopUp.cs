/*
 * Shows a MessageTypeNode as a title, text and logo. Error messages get the error sprite and an
 * empty title. When the message has a URL, the button opens that URL instead of closing, and
 * CloseBtn is shown so the popup can still be closed. Closing records the message's ID as seen and
 * saves the list, unless the ID is 0.
 */
using NBidi;
using System;
using UnityEngine;
using UnityEngine.UI;

internal class InfoPopUp : Popup
{
	public Image Logo;

	public Text Message;

	public Text Title;

	public GameObject CloseBtn;

	private MessageTypeNode message;

	public Text BtnText;

	private string URL;

	private bool hasUrl;

	private void Start()
	{
		message = (MessageTypeNode)Parameters[0];
		if (message.Type == MessageType.Error)
		{
			Logo.sprite = ResourcesManager.GetSprite("error");
			Title.text = string.Empty;
		}
		else
		{
			Title.text = NBidi.NBidi.LogicalToVisual(message.Title);
		}
		Message.text = NBidi.NBidi.LogicalToVisual(message.Contex);
		hasUrl = !string.IsNullOrEmpty(message.Url);
		if (hasUrl)
		{
			BtnText.text = NBidi.NBidi.LogicalToVisual(Language.GetSentence(Sentence.OpenUrl));
			CloseBtn.SetActive(value: true);
		}
		else
		{
			CloseBtn.SetActive(value: false);
		}
	}

	public void OnClick()
	{
		if (hasUrl)
		{
			Application.OpenURL(message.Url);
		}
		else
		{
			Close();
		}
	}

	public override void Close()
	{
		MonoBehaviourSingleton<SoundManager>.Instance.PlaySound(Sound.NormalBtnClick);
		base.Close();
		// ID 0 skips the seen list, so such a message isn't stored as seen.
		if (message.ID != 0)
		{
			MonoBehaviourSingleton<Contents>.Instance.AddSeenMessage(message.ID);
			MonoBehaviourSingleton<Contents>.Instance.SaveSeenMessage();
		}
	}
}
