/// <summary>
/// Lists four boss states; idle is zero, so an unset field reads idle.
/// </summary>
public enum BossState
{
    idle,
    hurt,
    combo,
    move,

}
