/// <summary>
/// Lists nine NPC states; move is zero, so an unset value reads move.
/// </summary>
public enum NPCstate
{
    move,
    run,
    combo,
    attack,
    evade,
    hurt,
    idle,
    parry,
    spell,
}
