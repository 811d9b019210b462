/// <summary>
/// Lists two scene kinds; Location is zero, the default for unset values.
/// </summary>
public enum SceneType
{
    Location,
    Menu
}
