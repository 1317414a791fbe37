/*
 * A Popup with no behaviour of its own beyond the base class.
 */
using UnityEngine;

internal class LoadingPopup : Popup
{
}
