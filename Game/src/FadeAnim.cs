/*
 * Fades the alpha of the Text component on the same object toward 1 or 0, and sets IsFinished once
 * the end value is reached. The public methods call Start themselves when the component is not
 * cached yet, so they work before Unity has run Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class FadeAnim : MonoBehaviour {
	public float AnimTime = 1.0f;
	bool fadeIn = true;
	float speed = 0;
	bool finished = false;
	bool runAnim = false;
	/// <summary>
	/// Cached Text component; null until Start runs.
	/// </summary>
	Text spriteRenderer;
	public void SetColor(Color color)
	{
		if (spriteRenderer == null)
			Start ();
		
		spriteRenderer.color = color;
	}

	public void StartFadeIn()
	{
		if (spriteRenderer == null)
			Start ();
		
		finished = false;
		fadeIn = true;
		runAnim = true;
	}

	/// <summary>
	/// Only clears the flag; a running fade keeps going and alpha is left as it is.
	/// </summary>
	public void Reset()
	{
		finished = false;
	}

	public void StartFadeOut()
	{
		if (spriteRenderer == null)
			Start ();

		finished = false;
		fadeIn = false;
		runAnim = true;
	}

	public bool IsFinished
	{
		get 
		{
			return finished;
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
		spriteRenderer = GetComponent<Text>();
		// Alpha units per second; example: AnimTime 0.5 gives 2, so a full 0-to-1 fade takes half
		// a second.
		speed =  1f / AnimTime;
	}

	// Update is called once per frame
	void Update () {
		if( runAnim )
		{
			if (fadeIn == true)
			{
				// The fade continues from the current alpha, so a partly faded text reaches 1
				// sooner than AnimTime.
				float alpha = spriteRenderer.color.a + Time.deltaTime * speed;
				if (alpha < 1)
				{
					spriteRenderer.color = new Color(spriteRenderer.color.r, spriteRenderer.color.g, spriteRenderer.color.b, alpha);
				}
				else
				{
					Debug.Log("finished");
					// Clamps to exactly 1 so a frame's overshoot never leaves alpha above the
					// range.
					spriteRenderer.color = new Color(spriteRenderer.color.r, spriteRenderer.color.g, spriteRenderer.color.b, 1.0f);
					runAnim = false;
					finished = true;
				}
			}

			else
			{
				float alpha =  spriteRenderer.color.a - Time.deltaTime * speed;
				if (alpha > 0)
				{
					spriteRenderer.color = new Color(spriteRenderer.color.r, spriteRenderer.color.g, spriteRenderer.color.b, alpha);
				}
				else
				{
					spriteRenderer.color = new Color(spriteRenderer.color.r, spriteRenderer.color.g, spriteRenderer.color.b, 0);
					runAnim = false;
					finished = true;
				}
			}
		}
	}
}
