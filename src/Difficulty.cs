/// <summary>
/// Lists three difficulty levels; xingzhe is zero, the default for unset fields.
/// </summary>
public enum Difficulty
{
    xingzhe,
    rusheng,
    qitian
}
