/*
 * Scales the object's x and y together from startScale to finalScale over AnimTime seconds,
 * keeping z, and stops exactly on finalScale. Start applies startScale and works out the
 * per-second rate. StartAnim only begins when the current x scale differs from finalScale, and the
 * direction comes from comparing finalScale with startScale.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScalingAnim : MonoBehaviour {
    public float AnimTime = 1.0f;
    public float startScale = 1.0f;
	public float finalScale = 0;
    bool runAnim = false;

    float scaleSpeed = 1;

    public bool IsFinished
    {
        get 
        {
            // An exact comparison works here because Update snaps to finalScale when it ends.
            return (transform.localScale.x == finalScale) ? true : false;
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
	void Start () {
        transform.localScale = new Vector3(startScale, startScale, transform.localScale.z);
        runAnim = false;
		// Rate is unsigned and the branch in Update supplies the sign; example: 1 to 0 over 0.5 s
		// gives 2 per second.
		scaleSpeed = Mathf.Abs(finalScale - startScale) / AnimTime; 
    }

    public void StartAnim() {
		if(transform.localScale.x != finalScale)
        	runAnim = true;
    }
	// Update is called once per frame
	void Update () {
        if(runAnim)
        {
            // The direction is fixed by startScale, not the current scale, so a shrink that starts
            // already below finalScale snaps to it on the first frame.
            if(finalScale < startScale) // 줄어드는 거
            {
				float temp = transform.localScale.x - (scaleSpeed * Time.deltaTime);
                if(temp > finalScale)
                {
                    transform.localScale = new Vector3(temp, temp, transform.localScale.z);
                }
                else
                {
                    // Snapping here stops the last step from overshooting the target.
                    transform.localScale = new Vector3(finalScale, finalScale, transform.localScale.z);
                    runAnim = false;
                }
                
            }
            else //점점 커지는거
            {
				float temp = transform.localScale.x + (scaleSpeed * Time.deltaTime);
                if(temp < finalScale)
                {
                    transform.localScale = new Vector3(temp, temp, transform.localScale.z);
                }
                else
                {
                    transform.localScale = new Vector3(finalScale, finalScale, transform.localScale.z);
                    runAnim = false;
                }
                
            }
        }
	}
}
