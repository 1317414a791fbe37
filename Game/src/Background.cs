/*
 * Scatters a fixed set of twinkling stars over the background rect and keeps them cycling. Start
 * sizes each star and gives it a random position and shine time. Update respawns any star whose
 * component is disabled at a new random spot and fades it in; every other star gets Glow.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

class Background : MonoBehaviour {

    private RectTransform rect;
    private float halfWidth, halfHeight;
    public StarGlow[] stars = new StarGlow[Constants.BackGroundStarsNumber];

    float shiningTimeMin = 10, shiningTimeMax = 30;
    private void Start() {
        rect = gameObject.GetComponent<RectTransform>();
        Vector2 ratio = transform.parent.localScale;
        if (ratio.x==0) {
            ratio.x = 1;
        }
        if (ratio.y == 0) {
            ratio.y = 1;
        }
        // Stars stay within 95% of the width and 70% of the height around the center. Each star's
        // size is 5% of the half width.
        halfWidth = (0.95f * rect.rect.width) / 2;
        halfHeight = (0.7f * rect.rect.height) / 2;
        for (int i = 0; i < Constants.BackGroundStarsNumber; i++) {
            stars[i].SetPosition(SetRandomPos(i));
            stars[i].ShinigTime = UnityEngine.Random.Range(shiningTimeMin, shiningTimeMax);
            stars[i].GetComponent<RectTransform>().sizeDelta = new Vector2(0.05f * halfWidth, 0.05f * halfWidth);
            // Passing false keeps the local position and size set above, rather than preserving
            // world placement.
            stars[i].transform.SetParent(transform, false);
         }
    }

    private Vector2 SetRandomPos(int i) {
        // Runs Start lazily if this is called first, so rect and the half sizes exist.
        if (rect == null) {
            Start();
        }
        // The index mod 5 spreads stars evenly. 0 is top-left, 1 top-right, 2 bottom-left, 3
        // bottom-right, and 4 can be anywhere; for example, star 7 gives 2 and lands in the
        // bottom-left quadrant.
        int mod = (int)(i%5.0f);
        switch (mod) {
            case 0: {
                    return new Vector2(UnityEngine.Random.Range(-halfWidth, 0), UnityEngine.Random.Range(0, halfHeight));
                }
            case 1: {
                    return new Vector2(UnityEngine.Random.Range(0, halfWidth), UnityEngine.Random.Range(0, halfHeight));
                }
            case 2: {
                    return new Vector2(UnityEngine.Random.Range(-halfWidth, 0), UnityEngine.Random.Range(-halfHeight, 0));
                }
            case 3: {
                    return new Vector2(UnityEngine.Random.Range(0, halfWidth), UnityEngine.Random.Range(-halfHeight, 0));
                }
            default: {
                    return new Vector2(UnityEngine.Random.Range(-halfWidth, halfWidth), UnityEngine.Random.Range(-halfHeight + rect.position.y, halfHeight));
                }
        }
     }
    private void Update() {
        for (int i = 0; i < stars.Length; i++) {
            // A disabled StarGlow counts as finished, so it is reused at a fresh position with a
            // new shine time.
            if (!stars[i].enabled) {
                stars[i].SetPosition(SetRandomPos(i));
                stars[i].ShinigTime = UnityEngine.Random.Range(shiningTimeMin, shiningTimeMax);
                stars[i].FadeIn();
            } else {
                stars[i].Glow();
            }
        }
    }

}
