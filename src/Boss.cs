/// <summary>
/// Lists two bosses as enum constants; DaShengCanQu is zero, the default value.
/// </summary>
public enum Boss
{
    DaShengCanQu,
    TigerPioneer
}
