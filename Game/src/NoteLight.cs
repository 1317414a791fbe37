using UnityEngine;

/// <summary>
/// Light under a played note, pooled by MidiPlayer: a disabled light is free to be reused.
/// </summary>
class NoteLight : MonoBehaviourBase
{
    public float FadeSpeed = 2f;                                                // alpha lost per second

    private SpriteRenderer spriteRenderer;
    private bool fading;

    public bool Enabled
    {
        get { return gameObject.activeSelf; }
        set
        {
            // Showing again drops a fade in progress and restores full alpha.
            if (value)
            {
                fading = false;
                SetAlpha(1);
            }
            gameObject.SetActive(value);
        }
    }

    void Awake()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
    }

    public void SetXPosition(float x)
    {
        transform.position = new Vector3(x, transform.position.y, transform.position.z);
    }

    public void FadeOut()
    {
        fading = true;
    }

    private void SetAlpha(float alpha)
    {
        spriteRenderer.color = new Color(spriteRenderer.color.r, spriteRenderer.color.g, spriteRenderer.color.b, alpha);
    }

    void Update()
    {
        if (fading)
        {
            float alpha = spriteRenderer.color.a - FadeSpeed * Time.deltaTime;
            if (alpha > 0)
                SetAlpha(alpha);
            else
                Enabled = false;
        }
    }
}
