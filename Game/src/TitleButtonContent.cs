#region Using
using UnityEngine;
using UnityEngine.UI;
using NBidi;
#endregion

/// <summary>
/// Controller for button and contents, data should be updated before showing view at first
/// </summary>
class TitleButtonContent : ButtonContent
{
	#region Public Variables
	public Text text;
	#endregion

	#region Private Variables
	/// <summary>
	/// Stays -1 until SetInfo is called.
	/// </summary>
	int cateogryID = -1;
	#endregion

	#region Public Properties
	public int CategoryID { get { return cateogryID; } }
	#endregion

	#region Mehtodes
	
	public void SetText(string st)
	{
		// A null title gives empty text; any other title, including an empty one, goes through
		// bidi reordering.
		if (st != null)
			text.text = NBidi.NBidi.LogicalToVisual(st);
		else
			text.text = string.Empty;
	}		
	public void SetInfo(string newSt, int catID)
	{
		cateogryID = catID;
		SetText(newSt);
	}
	#endregion
}
