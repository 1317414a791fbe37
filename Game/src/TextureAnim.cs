/*
 * Steps a SpriteRenderer through sprites, one every FrameTime seconds, starting from the first
 * sprite in Start. After the last frame it wraps when isLoop is set; otherwise it keeps showing
 * the last sprite.
 */
using UnityEngine;

class TextureAnim : MonoBehaviour
{
    public float FrameTime = 0.5f;
    public Sprite[] sprites;
    public bool isLoop;
    public bool stayInactive;

    int curSprite = -1;

    float counter = 0;

    SpriteRenderer spriteRenderer;


    void Start()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
        if (sprites.Length > 0)
        {
            curSprite = 0;
            spriteRenderer.sprite = sprites[0];
        }
    }

    void Update()
    {
        if (curSprite > -1)
        {
            counter += Time.deltaTime;
            if (counter >= FrameTime)
            {
                // Subtracting keeps the leftover time: with FrameTime 0.5, a 0.6 second frame
                // advances one sprite and carries 0.1 seconds. It advances at most one sprite per
                // Update.
                counter -= FrameTime;
                curSprite++;
                if (curSprite == sprites.Length)
                {
                    if (isLoop)
                        curSprite = 0;
                    else if (stayInactive)
                    {
                        // Destroys whatever scene object is named ParticleAnim, found by name,
                        // which need not be this one.
                        Destroy(GameObject.Find("ParticleAnim"));
                    }
                }
                if (curSprite < sprites.Length)
                    spriteRenderer.sprite = sprites[curSprite];
            }
        }
    }

}
