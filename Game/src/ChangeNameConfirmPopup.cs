/*
 * Confirmation popup that closes itself and then runs the Action passed in Parameters[0].
 */
using UnityEngine;

class ChangeNameConfirmPopup : Popup {
	
	public void OnYesClick()
	{
		Close();
		((System.Action) Parameters[0]).Invoke();
	}
	
}
