using UnityEngine;
using NBidi;

/**
  \brief This the script for the quit popup.
  
  This popup will appear when quiting the game.
  There is two button, YES and NO in return.
*/
class QuitPopup : Popup
{

	/*!
        \brief OnYesClick is the function call when the user click on the yes button.
        
        It saves the player preferences, then closes the app.
    */
	public void OnYesClick()
    {
        // Preferences are saved before quitting so they persist.
        PlayerPrefs.Save();
        MonoBehaviourSingleton<SoundManager>.Instance.PlaySound(Sound.NormalBtnClick);
        Application.Quit();
	}
	/*! \brief OnNoClick is the function called when the user click on the no button.
	 * 
	 * This function will close the popup and go back to the previous screen.
	 */
	public void OnNoClick()
    {
        MonoBehaviourSingleton<SoundManager>.Instance.PlaySound(Sound.NormalBtnClick);
		Close();
	}
}
