/// <summary>
/// Five values from 0; PurchasableAndLevelBase is its own value, not a flag combination.
/// </summary>
public enum SongPrePlayMode
{
    Playable,
    HasPlayedBefore,
    Purchasable,
    LevelBase,
    PurchasableAndLevelBase
}
