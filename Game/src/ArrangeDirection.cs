/// <summary>
/// Reading direction from Language.LanguageDirection; scroll lists place items from the matching
/// edge.
/// </summary>
public enum ArrangeDirection
{
    LeftToRight,
    RightToLeft
}

namespace arrange
{
}
