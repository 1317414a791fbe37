using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A NotePlayer is an entity that actually plays the note.
/// This class makes it easier to play (multiple AudioSources can be added to an instance)
/// </summary>
class NotePlayer : TPoolObject<NotePlayer>
{
    public NoteGlow glow;

    /*!< Glow affect around the note */
    public GameObject note; /*!< Note Sprite */
    public SpriteRenderer spriteRenderer;
    /// <summary>
    /// Sources are reused across pool cycles; only the first sourcesIndex entries hold clips for
    /// the current note, the rest are spare.
    /// </summary>
    List<AudioSource> sources = new List<AudioSource>();

    int sourcesIndex;
    bool alreadyPlayed;
    NotePlayerGroup group;

    NoteLight noteLight;

    public float scaleSpeed = 1;

    /// <summary>
    /// True only once MarkAsPlayed ran and none of the active sources is still sounding, so the
    /// group is not pooled mid-sound.
    /// </summary>
    public bool AlreadyPlayed
    {
        get
        {
            if (!alreadyPlayed)
                return false;

            for (int i = 0; i < sourcesIndex; i++)
            {
                if (sources[i].isPlaying)
                    return false;
            }

            return true;
        }
    }

	/// <summary>
	/// Group this instance belongs to.
	/// </summary>
    public NotePlayerGroup Group
    {
        get { return group; }
        set { this.group = value; }
    }

    public NoteLight Light
    {
        get { return noteLight; }
        // Assigning a light enables it and aligns it with this note's x; assigning null throws
        // here.
        set
        {
            noteLight = value;
            noteLight.Enabled = true;
            noteLight.SetXPosition(transform.position.x);
        }
    }

    /// <summary>
    /// Color of this instance.
    /// </summary>
    public Color Color
    {
        get { return this.spriteRenderer.color; }
        // The glow takes the same color at alpha 0.4, so a null glow throws after the log line.
        set
        {
            this.spriteRenderer.color = value;
            if (glow == null)
                Debug.Log("Gloaw is null ");
            Color glowColor = value;
            glowColor.a = Constants.NoteNormalAlpha;
            this.glow.Color = glowColor;
        }
    }

	/// <summary>
	/// Whether the glow affect is enabled.
	/// </summary>
    public bool GlowEnabled
    {
        get { return this.glow.enabled; }
        set { glow.enabled = value; }
    }

    #region Tween
    void Update()
    {
        if (spriteRenderer.enabled)
        {
            // Pulses the note scale between 0.7 and 1.2: on crossing a bound the direction flips
            // and the scale is clamped back to that bound.
            if (this.note.transform.localScale.x > 1.2f)
            {
                scaleSpeed = -scaleSpeed;
                this.note.transform.localScale = new Vector3(1.2f, 1.2f, 1);
            }

            else if (this.note.transform.localScale.x < 0.7f)
            {
                scaleSpeed = -scaleSpeed;
                this.note.transform.localScale = new Vector3(0.7f, 0.7f, 1);
            }

            // Adds the same delta to x and y, so the scale stays uniform while it pulses.
            float d = this.scaleSpeed * Time.deltaTime;
            this.note.transform.localScale = new Vector3(note.transform.localScale.x + d, note.transform.localScale.y + d, 1);
        }

        if (this.glow != null)
            this.glow.Animate();
    }
    #endregion

	/// <summary>
	/// Adds a note sound to this instance.
	/// </summary>
	/// <param name="NoteID">Note id.</param>
    public void AddNoteID(int NoteID)
    {
        AudioSource source = null;
        // Adds a new AudioSource only when every existing one is in use; otherwise the next spare
        // source is reused.
        if (this.sourcesIndex == this.sources.Count)
        {
            source = this.gameObject.AddComponent<AudioSource>();
            source.playOnAwake = false;
            source.loop = false;
            this.sources.Add(source);
        }
        else
        {
            source = this.sources[this.sourcesIndex];
        }

        this.sourcesIndex++;

        source.clip = MonoBehaviourSingleton<SoundManager>.Instance.LoadNoteSound(NoteID);
        // Priority 0 is the highest, so a loaded but not yet played note is not dropped; Play
        // lowers it to 128.
        source.priority = 0;
    }

	/// <summary>
	/// Marks this instance as not played.
	/// Allows the user to play this instance.
	/// </summary>
	public void Reset()
    {
        alreadyPlayed = false;
        spriteRenderer.enabled = true;
        // Leaves the sources attached but marks them all spare, so AddNoteID refills them from
        // index 0.
        sourcesIndex = 0;

        for (int i = 0; i < this.sources.Count; i++)
        {
            // Play adds its offset to pitch, so pitch must return to 1 before reuse or offsets
            // pile up.
            this.sources[i].pitch = 1.0f;
        }
    }

	/// <summary>
	/// Plays this instance.
	/// </summary>
    public void Play(float PitchOffset = 0)
    {
        // All sources of this note play together, each shifted by PitchOffset.
        for (int i = 0; i < this.sourcesIndex; i++)
        {
            this.sources[i].pitch += PitchOffset;
            this.sources[i].Play();
            this.sources[i].priority = 128;
        }
        MarkAsPlayed();
    }

    public void ActiveShine()
    {
        glow.ActiveShine();
    }

    public void DeactiveShine()
    {
        glow.DeactiveShine();
    }

	/// <summary>
	/// This function marks the instance as played.
	/// </summary>
	public void MarkAsPlayed()
    {
        // The light is faded and dropped so a later EnableGlow fetches a new one.
        if (noteLight != null)
        {
            noteLight.FadeOut();
            noteLight = null;
        }

        // The destroy animation takes this note's position and color before the sprite is hidden.
        SpriteAnim anim = MonoBehaviourInstance<MidiPlayer>.Instance.GetNoteDestroyAnim();
        anim.transform.position = this.transform.position;
        anim.SetColor(Color);
        anim.StartAnim();

        this.spriteRenderer.enabled = false;
        this.GlowEnabled = false;

        alreadyPlayed = true;
    }
}
