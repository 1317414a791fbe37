/// <summary>
/// Harmony shares MP3's value and Challenge shares Midi's, so only two distinct values exist.
/// </summary>
public enum PlayType
{
    Midi,
    MP3,
    Harmony = MP3,
    Challenge = Midi
}
