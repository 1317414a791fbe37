/*
 * Plays a sprite array frame by frame on a UI Image, advancing one frame every AnimTime divided by
 * the frame count. Start caches the Image, shows frame 0 and begins playback if AutoStart is set.
 * Without looping, the Image is disabled after the last frame and IsFinished turns true. Replaying
 * from frame 0 needs Reset before StartAnim, since StartAnim does not rewind.
 */
using UnityEngine;
using UnityEngine.UI;

public class ImageAnim : MonoBehaviour {
    public float AnimTime = 1.0f;
    public Sprite[] sprites;
    /// <summary>
    /// -1 before Reset; after a one-shot play it equals sprites.Length, which IsFinished tests.
    /// </summary>
    private int curSprite = -1;
    public bool EnableLooping = false;//false이면 한번만 재생

    public bool AutoStart = false;
    public bool AutoDestroy = false;

    float counter = 0;
    bool runAnim = false;
    float frameTime = 0;

	Image spriteRenderer;

    public void Reset()
    {
		if (spriteRenderer == null ) {
			spriteRenderer = GetComponent<Image>();
		}

        if (sprites != null && sprites.Length > 0) {
            curSprite = 0; 
            spriteRenderer.sprite = sprites[0];
            // Example: AnimTime 1 with 4 sprites gives 0.25 s per frame.
            frameTime = AnimTime / sprites.Length;
        }
    }
    public bool IsFinished
    {
        get
        {
            // Only a one-shot animation can report finished; a looping one never does.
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
        spriteRenderer = GetComponent<Image>();
        Reset();
        if (AutoStart)
            StartAnim();
    }

    public void StartAnim() {
        if (spriteRenderer == null)
            Start();

        // An empty array leaves the animation stopped and the Image as it was.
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
                // Subtracting keeps leftover time so frames do not drift, though at most one frame
                // advances per Update.
                counter -=frameTime;
                curSprite += 1;
                if (curSprite >= sprites.Length)
                {
                    if (EnableLooping)
                    {
                        curSprite = 0;
                    }
                    else {
                        // Hides the Image; StartAnim enables it again.
                        spriteRenderer.enabled = false;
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
