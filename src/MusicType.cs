/// <summary>
/// Music tracks; each name is the clip's asset name.
/// </summary>
public enum MusicType
{
    GamePlayAlternateMusic
}
