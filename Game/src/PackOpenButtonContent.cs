/*
 * A card that flips from back to front when tapped. Awake hides the front at zero width and
 * remembers its full width. OnClick starts the flip, and Update then calls OnRotate each frame. It
 * shrinks the back's x scale to zero, swaps the sides, grows the front back to full size and
 * starts the optional animation.
 */
using UnityEngine;
using UnityEngine.UI;

internal class PackOpenButtonContent : ButtonContent {

    public GameObject back
              , front
              , sold;

    public ImageAnim Anim;

    bool isRotating = false;
    bool backRotating = true;

    public float rotateSpeed = 1f;

    /// <summary>
    /// The front's original x scale, which also becomes its y scale at the end.
    /// </summary>
    float finalScale = 1;

    public GameObject GetSongButton()
    {
        return front;
    }
    private void OnRotate()
    {
        if (backRotating)
        {
            if (back.transform.localScale.x > 0)
            {
                back.transform.localScale += new Vector3(-rotateSpeed * Time.deltaTime, 0, 0);
            }
            else
            {
                back.SetActive(false);
                front.SetActive(true);

                backRotating = false;
            }
        }
        else
        {
            // Checking one step ahead keeps the front from overshooting; the last step snaps it to
            // finalScale.
            if (front.transform.localScale.x + rotateSpeed * Time.deltaTime < finalScale)
            {
                front.transform.localScale += new Vector3(rotateSpeed * Time.deltaTime, 0, 0);
                
            }
            else
            {
                front.transform.localScale = new Vector3(finalScale, finalScale, 1);
                isRotating = false;

                if (Anim != null)
                {
                    Anim.gameObject.SetActive(true);
                    Anim.StartAnim();
                }
            }
        }
    }


    public void OnClick()
    {
        // A card turns once: taps while it turns or after it has turned are ignored.
        if (isRotating || !backRotating)
            return;
        PlaySoundEffect();
        isRotating = true;

        // Scaling the speed by the back's starting width makes the back close in 1 / rotateSpeed
        // seconds at any width. For example, width 2 at speed 1 shrinks at 2 per second and takes
        // 1 second. The guard above ensures this multiplication happens only once.
        rotateSpeed *= back.transform.localScale.x;
    }

    /// <summary>
    /// When order is true, the front's lower elements are hidden before the sold badge is shown.
    /// </summary>
    public void ActivateSoldBadge(bool order)
    {
        if(order) 
        front.GetComponent<SongButtonContent>().SetDownElementInActive();
        sold.SetActive(order);
    }

	// Use this for initialization
    void Awake()
    {
        sold.SetActive(false);
        finalScale = front.transform.localScale.x;
        front.transform.localScale = new Vector3(0, front.transform.localScale.y, front.transform.localScale.z);
        front.SetActive(false);
    }

	void Start () {
        if (Anim != null)
        {
            Anim.gameObject.SetActive(false);
        }
	}
	
	// Update is called once per frame
	void Update () {
        if (isRotating)
        {
            OnRotate();
        }


	}
}
