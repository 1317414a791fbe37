/*
 * Moves the object by DistanceX and DistanceY over AnimTime seconds. Start records the target
 * local position and a signed speed per axis. Update steps by speed times frame time while
 * tracking the unsigned distance left on each axis, and snaps to the target once both reach zero.
 */
using UnityEngine;

public class TranslateAnim : MonoBehaviour {
	public float AnimTime = 1.0f;

	public float DistanceX = 0;
	public float DistanceY = 0;

	private Vector3 finalPos;
	private Vector3 startPos;

	bool runAnim = false;

	private Vector2  remainedDist = Vector2.zero;

	private Vector2 translateSpeed;
	
	// Use this for initialization
	void Start () {
		// The target is fixed once, from the local position the object has at Start.
		finalPos = new Vector3(transform.localPosition.x + DistanceX, transform.localPosition.y + DistanceY, transform.localPosition.z);
		runAnim = false;
		// Example: DistanceX 100 over AnimTime 0.5 gives 200 units per second on x.
		translateSpeed = new Vector2(DistanceX / AnimTime, DistanceY / AnimTime);

		// Stored unsigned so the remaining distance shrinks toward zero whichever way the axis
		// moves.
		remainedDist.x = Mathf.Abs(DistanceX);
		remainedDist.y = Mathf.Abs(DistanceY);
	}
	
	public bool IsFinished
	{
		get 
		{
			// Unity's Vector3 == allows a small tolerance, and Update snaps to finalPos exactly
			// anyway.
			return (finalPos == transform.localPosition ) ? true : false;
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

	public void StartAnim() {
		// A second call after arrival does nothing, because the position already equals finalPos.
		if(finalPos != transform.localPosition)
			runAnim = true;
	}
	
	// Update is called once per frame
	void Update () {
		if(runAnim)
		{
			float distanceX = translateSpeed.x * Time.deltaTime;
			float distanceY = translateSpeed.y * Time.deltaTime;
			
			float restX = remainedDist.x - Mathf.Abs(distanceX);
			float restY = remainedDist.y - Mathf.Abs(distanceY);
			
			if(restX > 0 && restY > 0)
			{
				transform.Translate(distanceX, distanceY, 0);
				remainedDist.x = restX;
				remainedDist.y = restY;
			}
			else if(restX > 0)
			{
				transform.Translate(distanceX, restY, 0);
				remainedDist.x = restX;
				remainedDist.y = 0;
			}
			else if(restY > 0)
			{
				transform.Translate(restX, distanceY, 0);
				remainedDist.x = 0;
				remainedDist.y = restY;
			}
			
			// Snapping to finalPos, with the current z, absorbs any rounding left over from the
			// per-frame steps.
			if(restX <= 0 && restY <= 0)
			{
				transform.localPosition = new Vector3(finalPos.x, finalPos.y, transform.localPosition.z);
				runAnim = false;
			}
		}
	}
}
