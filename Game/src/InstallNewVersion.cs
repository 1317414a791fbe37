/*
 * Closes the popup, then starts the install through the shared version updater.
 */
using UnityEngine;

internal class InstallNewVersion : Popup
{
	public void InstallVersion()
	{
		Close();
		PlayTimeData.VersionUpdatorInstance.InstallVersion();
	}
}
