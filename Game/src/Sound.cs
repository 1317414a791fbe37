/// <summary>
/// Sounds passed to SoundManager.PlaySound, as NormalBtnClick is for button clicks; None is 0.
/// </summary>
public enum Sound
{
    None,
    MainTheme,
    Credits,
    NormalBtnClick,
    ErrorBtnClick,
    SongChooseBtn,
    OpenSongBook,
    Purchase,
    CardFlip,
    ChestOpen,
    Star,
    ArcFilling,
    LevelUp
}
