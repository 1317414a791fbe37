/*
 * Plays a sprite array frame by frame on a SpriteRenderer, advancing one frame every AnimTime
 * divided by the frame count. Start caches the renderer, shows frame 0 and begins playback if
 * AutoStart is set. StartAnim activates the GameObject, and a one-shot play deactivates it after
 * the last frame, so Enabled also shows whether the animation is visible. Looping plays wrap back
 * to index 0 and never finish.
 */
using UnityEngine;

public class SpriteAnim : MonoBehaviour {
    public float AnimTime = 1.0f;
    public Sprite[] sprites;
    private int curSprite = -1;
    public bool EnableLooping = false;//false이면 한번만 재생

    public bool AutoStart = false;
    public bool AutoDestroy = false;

    float counter = 0;
    bool runAnim = false;
    float frameTime = 0;

    SpriteRenderer spriteRenderer;
    
    public bool	Enabled{
		get
		{
			// Reports the object's own active flag, which StartAnim sets and a finished one-shot
			// play clears.
			return this.gameObject.activeSelf;
		}
	}

    public void SetColor(Color color)
    {
        // Needs the renderer cached first, by Start or by Reset with a non-empty sprite array.
        spriteRenderer.color = color;
    }

    public void Reset()
    {
        if (sprites != null && sprites.Length > 0) {
            curSprite = 0; 
            if (spriteRenderer == null ) {
                spriteRenderer = GetComponent<SpriteRenderer>();
            }
            spriteRenderer.sprite = sprites[0];
            // Example: AnimTime 0.6 with 3 sprites gives 0.2 s per frame.
            frameTime = AnimTime / sprites.Length;
        }
    }
    public bool IsFinished
    {
        get
        {
            return (EnableLooping == false && curSprite == sprites.Length) ? true : false;
        }
    }
    //동작 중인지
    public bool IsPlaying
    {
        get
        {
            return runAnim;
        }
    }
    // Use this for initialization
    void Start () {
        spriteRenderer = GetComponent<SpriteRenderer>();
        Reset();
        if (AutoStart)
            StartAnim();
    }

    public void StartAnim() {
		// An inactive object gets no Update calls, so playback must activate it first; Start is
		// then run by hand if the renderer is still missing.
		this.gameObject.SetActive (true);
        if (spriteRenderer == null)
            Start();

        // An empty array leaves the animation stopped though the object is now active.
        if (sprites.Length > 0)
        {
            runAnim = true;
            spriteRenderer.enabled = true;
        }

    }

    // Update is called once per frame
    void Update () {
        if (runAnim) {
            counter += Time.deltaTime;
            if (counter >= frameTime)
            {
                // Leftover time is kept so frame timing does not drift.
                counter -=frameTime;
                curSprite += 1;
                if (curSprite >= sprites.Length)
                {
                    if (EnableLooping)
                    {
                        curSprite = 0;
                    }
                    else {
						// Deactivating stops Update calls, and clearing runAnim lets IsPlaying
						// report the stop.
						this.gameObject.SetActive(false);
                        runAnim = false;
                    }
                }
                else {
                    spriteRenderer.sprite = sprites[curSprite];
                }
            }
        }
	}

}
