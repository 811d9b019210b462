/// <summary>
/// Lists four prefab choices, numbered zero to three from prefab1 to prefab4.
/// </summary>
public enum Prefab { prefab1, prefab2, prefab3,prefab4 }
