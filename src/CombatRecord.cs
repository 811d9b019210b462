/*
 * Holds one combat record as strings; the setters write fixed difficulty labels and map a boss
 * index to a name.
 */
using UnityEngine;

/*创建战斗记录*/
[CreateAssetMenu(menuName = "BossToughLevel/CombatRecord")]
public class CombatRecord : ScriptableObject
{
    public string boss_name ;
    public string difficulty;
    public string speed;
    public string date;

    public void SetDifficulty_xingzhe()
    {
        difficulty = "行者";
    }
    public void SetDifficulty_rusheng()
    {
        difficulty = "入圣";
    }
    public void SetDifficulty_qitian()
    {
        difficulty = "齐天";
    }
    public void Set_Bossname(int bossIndex)
    {
        // Only indices 1 and 2 are mapped; any other index leaves boss_name as it was.
        switch(bossIndex) 
        {
            case 1:
                boss_name = "大圣残躯";
                break;
            case 2:
                boss_name = "虎先锋";
                break;
        }
    }
}
