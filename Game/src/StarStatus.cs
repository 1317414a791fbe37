/// <summary>
/// Three values numbered from 0, so FadeIn is the default value.
/// </summary>
public enum StarStatus
{
    FadeIn,
    FadeOut,
    Blinking
}
