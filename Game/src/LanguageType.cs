/// <summary>
/// Three values numbered from 0, so English is the default value.
/// </summary>
public enum LanguageType
{
    English,
    Persian,
    Arabic
}
