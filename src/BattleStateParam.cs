/*
 * A GameStateParam subclass with only an empty constructor and no members of its own.
 */
using UnityEngine;

class BattleStateParam : GameStateParam
{
    public BattleStateParam()
    {
    }
}
