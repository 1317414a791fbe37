using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// <para>
/// This class is the core control in popup. <br/>
/// </para>
/// It handle the creation and the destruction of every popup.<br/>
/// It also torns the background into a black screen or create a blocking space.<br/>
/// This class cannot be created but can only be extended by the children.<br/>
/// </summary>
internal abstract class Popup : MonoBehaviourBase
{
    public static string Name = null;

    /// <summary>
    /// Set by Show right after the popup is created, so it is already there in Awake's followers
    /// Start and later.
    /// </summary>
    protected object[] Parameters { 
		get { 
			return parameters; 
		} 
	}

    /// <summary>
    /// Checks weither if the player should be able to quit the popup by clicking out it.
    /// </summary>
    public bool QuitOnClickOut = false;

    /// <summary>
    /// Set it to true if the popup background should fill the screen; otherwise a dark quad is created behind it.
    /// </summary>
	public bool Fullscreen = false;

    /// <summary>
    /// The transform of the current background object.
    /// </summary>
    protected Transform background = null;
    
    /// <summary>
    /// The close buttone of the popup
    /// </summary>
    protected Button closeButton = null;

    private object[] parameters;

	protected System.Action onClose;

    /// <summary>
    /// A full-screen background is a UI Image; otherwise it is a sprite, so the matching component
    /// is set.
    /// </summary>
    protected Color BackgroundColor { 
		set {
			if (this.Fullscreen) {
				this.background.GetComponent<Image>().color = value;
			} else {
				this.background.GetComponent<SpriteRenderer>().color = value;
			}
		}
	}

	/// <summary>
	/// The current popup gameobject.
	/// </summary>
	public static GameObject CurrentPopup = null;
	
	/*! \brief Center Of the camera
     * It used to calculate wether the player is still touching the popup or not.
     */
    private Vector2 cameraCenter = Vector2.zero;

    /*! \brief Half Size of the background element.
     * 
     * It used to calculate wether the player is still touching the popup or not.
     */
    private Vector2 backHalfSize = Vector2.zero;
    
	protected virtual void Awake() {
		var canvas = this.gameObject.GetComponent<Canvas>();

		// A canvas popup only gets a 40% black image over itself; the world-space setup below is
		// skipped.
		if (canvas != null) {
			if (canvas.renderMode == RenderMode.ScreenSpaceCamera) {
				canvas.worldCamera = Camera.main;
			}

			this.gameObject.AddComponent<Image>();
	        var image = this.gameObject.GetComponent<Image>();

	        image.color = new Color(0, 0, 0, 0.4f);
			return;
		}

		var camera = Camera.main;
		var screenSize = (Vector3)camera.GetWorldSize();
		// The centre is stored for CheckClickOut, and z is set to 0 so the popup sits on the
		// camera plane.
		this.transform.position = this.cameraCenter = camera.GetWorldCenter();
		this.transform.position = new Vector3(this.transform.position.x, this.transform.position.y, 0);

		if (this.Fullscreen) {
			this.background = this.transform.FindChild("Background");
			this.background.gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(screenSize.x, screenSize.y);
		} else {
			this.background = this.transform.FindChild("Background");
	        var renderer = this.background.GetComponent<Renderer>();
	        // Half the background bounds, used for the click-out test around cameraCenter.
	        this.backHalfSize = (Vector2)(renderer.bounds.size / 2);

			var blackFull = GameObject.CreatePrimitive(PrimitiveType.Quad);
			blackFull.transform.SetParent(this.transform);
			// A screen-sized dark quad behind the popup blocks and dims the scene underneath.
			blackFull.transform.localPosition = new Vector3(0f, 0f, -12);
			blackFull.transform.localScale = new Vector3(screenSize.x, screenSize.y, 0);
			blackFull.GetComponent<Renderer>().sharedMaterial = ResourcesManager.GetMaterial("PopupQuad");
		}

		// Only popups that are not full screen get a close button, placed at the top-right corner
		// of their child Canvas.
		if (!this.Fullscreen) {
			this.closeButton = ResourcesManager.InstantiateFromPrefab("CloseButton").GetComponent<Button>();
			this.closeButton.transform.SetParent(this.Fullscreen ? this.background : this.background.FindChild("Canvas"));
			RectTransform rect = this.closeButton.transform.parent.GetComponent<RectTransform>();
			this.closeButton.transform.localPosition = new Vector3(rect.rect.width / 2, rect.rect.height / 2, 0);
			this.closeButton.onClick.AddListener(this.Close);
		}
	}

	/*! \brief function that check if the click is colliding with the popup background
     * 
     * This function should be called only if <see cref="QuitOnClickOut"/> is contracted.
     * 
     * \param mousePos object which contain information of the points where the click is happening.
     * \warning This function will only work if Fullscreen mod is not activated.
     * \return return either tru or false depending on the result. 
     */
	protected virtual bool CheckClickOut(Vector2 mousePos) {
		// Inside the background rectangle counts as a click on the popup; anything else counts as
		// outside.
		if (mousePos.x >= this.cameraCenter.x - this.backHalfSize.x) {
			if (mousePos.x <= this.cameraCenter.x + this.backHalfSize.x) {
				if (mousePos.y >= this.cameraCenter.y - this.backHalfSize.y) {
					if (mousePos.y <= this.cameraCenter.y + this.backHalfSize.y) {
						return false;
					}
				}
			}
		}
		return true;
    }

    public virtual void Close() {
        // Every popup close is paired with one PopLayout, matching the PushLayout in Show.
        Destroy(this.gameObject);

		LayoutController.PopLayout();
    }

    public static void Show(string Name, params object[] Parameters) {
		var popup = UnityEngine.Object.Instantiate(ResourcesManager.GetPopup(Name));
        // Parameters are set right after Instantiate; Awake has already run by then, but Start has
        // not.
        popup.GetComponent<Popup>().parameters = Parameters;
        
		LayoutController.PushLayout(UIStates.Popup, Name, popup);
		// Only the last popup shown is recorded; closing one does not restore the previous values.
		Popup.Name = Name;
		Popup.CurrentPopup = popup;
	}
}
