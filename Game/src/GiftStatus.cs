/// <summary>
/// NotCompleted turns Claimable at the goal, then Claimed; header nodes stay Unavailable.
/// </summary>
public enum GiftStatus
{
    Unavailable,
    NotCompleted,
    Claimable,
    Claimed
}
