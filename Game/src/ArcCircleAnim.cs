/*
 * Animates a UI Image as a radial fill from the top, raising fillAmount by Speed per second from
 * StartPercent. When it reaches FinalPercent it calls the optional end callback once and stops.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
public class ArcCircleAnim : MonoBehaviour {
    public float AnimTime = 1.0f;
    public Image sprite;
    public float StartPercent = 0;
    public float FinalPercent = 0;
    public float Speed = 0;
    bool startAnim = false;
    Action endFunction;

    private void Awake()
    {
        // Forces filled radial mode so fillAmount alone controls how much of the circle shows.
        sprite.type = Image.Type.Filled;
        sprite.fillMethod = Image.FillMethod.Radial360;
        sprite.fillOrigin = (int)Image.Origin360.Top;
        sprite.fillAmount = StartPercent;
    }

    public void SetEndEvent(Action endFunc)
    {
        endFunction = endFunc;
    }

    public void StartAnim()
    {
        sprite.fillAmount = StartPercent;
        startAnim = true;
    }

    public void Reset()
    {
        sprite.fillAmount = StartPercent;
    }

    public void SetColor(Color color)
    {
        sprite.color = color;
    }

    public bool IsFinished
    {
        get
        {
            // An exact float comparison works here because Update assigns FinalPercent itself when
            // it ends.
            return (sprite.fillAmount == FinalPercent) ? true : false; 
        }
    }

    //동작 중인지
    public bool IsPlaying
    {
        get
        {
            return startAnim;
        }
    }

    // Update is called once per frame
    void Update () {
        if(startAnim)
        {
            // The fill only grows; example: Speed 0.5 at 30 fps adds about 0.017 per frame, and a
            // FinalPercent at or below the current fill ends on the first frame.
            float temp = Time.deltaTime * Speed;
            float temp_curPercent = sprite.fillAmount + temp;
            if(temp_curPercent < FinalPercent)
                sprite.fillAmount = temp_curPercent;
            else
            {
                sprite.fillAmount = FinalPercent;
                // The callback runs before startAnim is cleared, so IsPlaying still reads true
                // inside it.
                if (endFunction != null)
                    endFunction();

                startAnim = false;
            }
        }
    }
}
