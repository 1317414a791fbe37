/*
 * Shows an app update error, choosing between the download and install texts by the ErrorType in
 * Parameters[0]; the address is filled in only for install errors.
 */
using UnityEngine;
using NBidi;
using UnityEngine.UI;

class AppUpdateError : Popup {

	public Text InstallErrorDescription;
	public Text DownloadErrorDescription;
	public Text Address;
	
	void Start()
	{
		ErrorType type = (ErrorType) Parameters[0];
		// Any value other than DownlaodError takes the install branch.
		if(type == ErrorType.DownlaodError)
		{
				Address.gameObject.SetActive(false);
				InstallErrorDescription.gameObject.SetActive(false);
		}
		else
		{
			DownloadErrorDescription.gameObject.SetActive(false);
			Address.text = PlayTimeData.VersionUpdatorInstance.GetAddress();
		}

	}
	
	enum ErrorType
	{
		DownlaodError = 1,
		InstallError = 2
		
	}
}
