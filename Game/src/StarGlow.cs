/*
 * Animates a UI Image star's alpha and scale each time Glow is called, driven by a StarStatus
 * state machine. FadeIn grows both values from zero until the star is opaque or reaches maxScale,
 * then switches to Blinking. Blinking moves alpha between 0.5 and 1 and scale between 0.3 and
 * maxScale while ShinigTime counts down, then FadeOut shrinks and fades the star until it
 * deactivates its GameObject. Glow is not a Unity message, so other code must call it each frame;
 * all speeds are per second through Time.deltaTime.
 */
using UnityEngine;
using UnityEngine.UI;
class StarGlow : MonoBehaviourBase
{

    private Image spriteRenderer;
    public float FadeSpeed = 0.1f;
    /// <summary>
    /// Alpha change per second. Its sign is the direction, and FadeIn, FadeOut, SetPosition and
    /// Blinking all flip it.
    /// </summary>
    public float GlowSpeed = 0.1f;
    public float ScaleSpeed = 0.1f;
    public StarStatus Status = StarStatus.Blinking;
    /// <summary>
    /// Seconds spent blinking before FadeOut starts. Nothing in this class resets it, so once it
    /// reaches zero every later Blinking frame calls FadeOut at once.
    /// </summary>
    public float ShinigTime = 1f;
    #region random Population
    /// <summary>
    /// SetPosition sets it to a value from 0.6 to 1; it stays 0.5 until then.
    /// </summary>
    private float maxScale = 0.5f;
    /// <summary>
    /// Used only to pick the starting scale in SetPosition.
    /// </summary>
    private float minScale = 0.5f;
    #endregion
    public Color Color
    {
        get { return spriteRenderer.color; }
        // Calls Awake when the image is not yet cached, so the color can be set before Unity runs
        // Awake; the random alpha that Awake sets is overwritten by this assignment.
        set
        {
            if (spriteRenderer == null)
                Awake();
            spriteRenderer.color = value;
        }
    }

    /// <summary>
    /// Hides Behaviour.enabled: reads and writes the GameObject's active state, so disabling
    /// deactivates the whole object, not just this component.
    /// </summary>
    public new bool enabled
    {
        get { return gameObject.activeInHierarchy; }
        set { gameObject.SetActive(value); }
    }

    void Awake()
    {
        spriteRenderer = transform.GetComponent<Image>();
        // Starting alpha is random between 0 and 1.
        spriteRenderer.color = new Color(spriteRenderer.color.r, spriteRenderer.color.g, spriteRenderer.color.b, Random.Range(0f, 1f));
    }

    public void FadeIn()
    {
        enabled = true;

        // Both speeds are made positive so FadeIn grows alpha and scale from zero.
        if (ScaleSpeed < 0)
            ScaleSpeed *= -1;
        if (GlowSpeed < 0)
            GlowSpeed *= -1;
        Status = StarStatus.FadeIn;
        transform.localScale = new Vector3(0, 0, 1);
        spriteRenderer.color = new Color(spriteRenderer.color.r, spriteRenderer.color.g, spriteRenderer.color.b, 0);
    }

    public void SetPosition(Vector2 pos)
    {
        maxScale = Random.Range(0.6f, 1);
        minScale = Random.Range(0.1f, 0.4f);
        var sc = Random.Range(minScale, maxScale);
        transform.localScale = new Vector3(sc, sc, 1);
        // Random.Range(1, 100) returns 1 to 99; values 1 to 49 keep the sign, so 49 of 99 outcomes
        // keep it and the rest reverse it.
        ScaleSpeed = Random.Range(1, 100) < 50 ? ScaleSpeed : -ScaleSpeed;
        GlowSpeed = Random.Range(1, 100) < 50 ? GlowSpeed : -GlowSpeed;
        transform.localPosition = new Vector3(pos.x, pos.y, transform.localPosition.z);
    }

    public void FadeOut()
    {
        if (ScaleSpeed > 0)
            ScaleSpeed *= -1;
        if (GlowSpeed > 0)
            GlowSpeed *= -1;
        Status = StarStatus.FadeOut;
    }

    public void Glow()
    {
        if (enabled)
        {

            switch (Status)
            {
                case StarStatus.FadeIn:
                    // Alpha and scale both step by speed times deltaTime. For example, with
                    // GlowSpeed and ScaleSpeed at 0.1 and maxScale 0.8, scale reaches 0.8 after
                    // about 8 seconds and ends FadeIn before alpha reaches 1.
                    spriteRenderer.color = new Color(spriteRenderer.color.r, spriteRenderer.color.g, spriteRenderer.color.b, spriteRenderer.color.a + GlowSpeed * Time.deltaTime);
                    var delta = ScaleSpeed * Time.deltaTime;
                    transform.localScale = new Vector3(transform.localScale.x + delta, transform.localScale.y + delta, 1);
                    if (spriteRenderer.color.a >= 1 || transform.localScale.x >= maxScale)
                        Status = StarStatus.Blinking;
                    break;
                case StarStatus.FadeOut:
                    spriteRenderer.color = new Color(spriteRenderer.color.r, spriteRenderer.color.g, spriteRenderer.color.b, spriteRenderer.color.a + GlowSpeed * Time.deltaTime);
                    delta = ScaleSpeed * Time.deltaTime;
                    transform.localScale = new Vector3(transform.localScale.x + delta, transform.localScale.y + delta, 1);
                    // At zero alpha or zero scale the object is hidden, and the status is set back
                    // to FadeIn for its next activation.
                    if (spriteRenderer.color.a <= 0 || transform.localScale.x <= 0)
                    {
                        Status = StarStatus.FadeIn;
                        enabled = false;
                    }
                    break;
                case StarStatus.Blinking:
                    // The direction is checked before the step, so alpha can pass 0.5 or 1 by up
                    // to one frame's step before it turns back.
                    if (spriteRenderer.color.a <= 0.5 && GlowSpeed < 0 || spriteRenderer.color.a >= 1 && GlowSpeed > 0)
                        GlowSpeed = -GlowSpeed;
                    spriteRenderer.color = new Color(spriteRenderer.color.r, spriteRenderer.color.g, spriteRenderer.color.b, spriteRenderer.color.a + GlowSpeed * Time.deltaTime);
                    // Scale bounces the same way, between 0.3 and maxScale.
                    if (transform.localScale.x > maxScale && ScaleSpeed > 0 || transform.localScale.x < 0.3f && ScaleSpeed < 0)
                        ScaleSpeed = -ScaleSpeed;
                    delta = ScaleSpeed * Time.deltaTime;
                    transform.localScale = new Vector3(transform.localScale.x + delta, transform.localScale.y + delta, 1);

                    ShinigTime -= Time.deltaTime;
                    if (ShinigTime <= 0)
                    {
                        FadeOut();
                    }
                    break;
                default:
                    break;
            }

        }



    }


}
