/// <summary>
/// Sprite prefabs; each name is the asset's name in Resources.
/// </summary>
public enum SpriteType
{
    PopGunCork
}
