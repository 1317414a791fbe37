/// <summary>
/// None is 0, so DifficultyBoard passes node index plus one, and DifficultyNode subtracts one.
/// </summary>
public enum DifficultyLevel
{
    None = 0,
    Easy = 1,
    Medium = 2,
    Hard = 3
}
