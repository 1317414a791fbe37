/*
 * Controls a note's glow sprite. Awake hides it, and re-showing it resets its scale to zero; each
 * Animate call then grows it by scaleSpeed per second until x reaches 1. ActiveShine and
 * DeactiveShine switch the alpha between full and Constants.NoteNormalAlpha.
 */
using UnityEngine;

class NoteGlow : MonoBehaviourBase
{
    public SpriteRenderer spriteRenderer;
    public float scaleSpeed = 0.8f;
    public Color Color
    {
        get
        {
            return spriteRenderer.color;
        }
        set
        {
            if (spriteRenderer == null)
            {
                Awake();
            }
            spriteRenderer.color = value;
        }
    }
    
    public void ActiveShine()
    {
        var tmpColor = spriteRenderer.color;
        tmpColor.a = 1.0f;
        spriteRenderer.color = tmpColor;
    }

    public void DeactiveShine()
    {
        var tmpColor = spriteRenderer.color;
        tmpColor.a = Constants.NoteNormalAlpha;
        spriteRenderer.color = tmpColor;
    }

    /// <summary>
    /// Maps to the GameObject's active state, so it also reads false when a parent is inactive.
    /// </summary>
    public bool enabled
    {
        get
        {
            return gameObject.activeInHierarchy;
        }
        set
        {
            if (value == true)
            {
                if (this.gameObject.activeInHierarchy == false)
                {
                    transform.localScale = new Vector3(0, 0, 1);
                }
            }
            this.gameObject.SetActive(value);
        }
    }

    void Awake()
    {
        this.enabled = false;
    }
    public void Animate()
    {
        if (this.enabled == true)
        {
            if (transform.localScale.x < 1)
            {
                // At 0.8 per second the glow reaches full size in about 1.25 s; the last step can
                // slightly exceed 1.
                float scale = scaleSpeed * Time.deltaTime;
                transform.localScale = new Vector3(transform.localScale.x + scale, transform.localScale.y + scale, 1);
            }
        }
    }
}
