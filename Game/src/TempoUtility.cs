using UnityEngine;

/// <summary>
/// utility to sdjust ticks for tempo and speed duing game play
/// </summary>

class TempoUtility : MonoBehaviourInstance<TempoUtility>
{
  #region pulse per quarter
  private int pulsePerQuarter;
  public int PulsePerQuarter
  {
    get
    {
      return pulsePerQuarter;
    }
    set
    {
      pulsePerQuarter = value;
      // Both setters recompute the tick timing. Until both values are nonzero, tickTime is not a
      // finite positive number.
      UpdateTicksPerMinute();
    }
  }
  #endregion

  #region tempo, speed and other utilities
  private int beatsPerMinute;
  /// <summary>
  /// get and set beat per pulse count
  /// </summary>
  public int BeatsPerMinute
  {
    get
    {
      return beatsPerMinute;
    }
    set
    {
      beatsPerMinute = value;
      UpdateTicksPerMinute();
    }
  }

  private double ticksCount = 0;
  /// <summary>
  /// gets the total ticks count
  /// </summary>
  public int TicksCount
  {
    get
    {
      return (int)ticksCount;
    }
  }

  private float scale = 1.0f;
  /// <summary>
  /// gets and sets the scale size for current game play instance
  /// </summary>
  public float Scale
  {
    get
    {
      return scale;
    }
    set
    {
      // Negative scales are clamped to 0, which freezes tick progress and note speed.
      scale = value < 0f ? 0f : value;
    }
  }

  private float noteSpeed = 1.0f;
  /// <summary>
  /// gets the current note speed of the running game/song
  /// </summary>
  public float NoteSpeed
  {
    get
    {
      return noteSpeed;
    }
  }

  private float noteSpeedOriginal = 0f;
  /// <summary>
  /// gets the original note speed of the game
  /// </summary>
  public float OriginalNoteSpeed
  {
    get
    {
      return noteSpeedOriginal;
    }
  }

  private int ticksPerMinute = 0;
  private double tickTime = 0;
  private float lastTickTime = 0;
  private bool enable = false;

  /// <summary>
  /// gets the tick time for single tick for the current state and time
  /// </summary>
  public double TickTime
  {
    get { return tickTime; }
  }
  #endregion

  private void Start()
  {
    Reset();
  }

  /// <summary>
  /// sets the current state of game whether it is running or not
  /// - works on single game instance and running song is only one
  /// </summary>
  /// <param name="order"></param>
  public void SetActive(bool order)
  {
    enable = order;
    // The clock restarts on enable, so time spent paused is not turned into ticks.
    if (order) { lastTickTime = Time.time; }
  }

  /// <summary>
  /// gets the adjuster of speed and time so that proper time synch is achvied between frames
  /// over the whole count of updated ticks
  /// </summary>
  /// <param name="time"></param>
  /// <returns></returns>
  public float GetTicksCountForTime(float time)
  {
    // Converts seconds to ticks using the same scale as Update.
    return (float)(time / tickTime) * scale;
  }

  /// <summary>
  /// calculate current ticks and other variable throughging whole game at each frame
  /// </summary>
  private void Update()           // using update as in the gameloop the frequency is quite higher than that of fixedupdate
  {
    if (enable)
    {
      noteSpeed = noteSpeedOriginal * scale;
      float curTickTime = Time.time - lastTickTime;
      // Ticks advance only after at least one tick's time has passed. The whole elapsed time is
      // then converted at once, so no fractional time is lost.
      if (curTickTime >= tickTime)
      {
        ticksCount += curTickTime / tickTime * scale;
        lastTickTime = Time.time;
      }
    }
  }

  /// <summary>
  /// updates the tick count with new speed/tempo pace
  /// </summary>
  private void UpdateTicksPerMinute()
  {
    ticksPerMinute = beatsPerMinute * pulsePerQuarter;
    // Seconds per tick. Example: 120 BPM at 480 PPQ is 57600 ticks per minute, so each tick lasts
    // about 0.0000174 s.
    tickTime = 1d / (ticksPerMinute / 60d);
    // Seconds per beat. Example: 120 BPM gives 0.5.
    noteSpeedOriginal = 1f / (beatsPerMinute / 60f);
  }

  /// <summary>
  /// utility to get the current speed of the game based on the beat (second) and total bpm of the song
  /// - this is helper to calculate the speed of the moving object in the scene e.g ring gamlay mode - spiral line
  /// </summary>
  /// <returns></returns>
  public float GetBeatsPerSecond()
  {
    // Adds a fixed 0.1 to the true beats per second.
    return (float)((beatsPerMinute / 60d) + 0.1f);
  }

  /// <summary>
  /// reset the current game time and otehr utility param
  /// </summary>
  public void Reset()
  {
    lastTickTime = Time.time;
    ticksCount = 0;
  }

  public void ResetFactory()
  {
    // Unlike Reset, this also restores scale to 1 and zeroes the clock reference.
    lastTickTime = 0f;
    ticksCount = 0;
    scale = 1f;
  }
}
