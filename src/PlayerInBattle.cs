/*
 * Holds one player's side of a battle: the dishes being made and the equipment list, both advanced
 * by Update on each call. It reports the battle result through the assigned BattleMgr.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerInBattle {

    public BattleField MyTerritory
    {
        get { return myTerritory; }
        set { myTerritory = value; }
    }

    public BattleMgr MyBattleMgr
    {
		get {
	        return myBattleMgr;
		}
        
        set
        {
            myBattleMgr = value;
        }
    }
    public string Name {
        get;
        set;
    }

    public void InitTerritory(int startRow, int startCol, int rows, int cols, int gravity)
	{
        myTerritory = new BattleField();
    }


    /// <summary>
    /// Only the dish list is cleared; added equipment remains.
    /// </summary>
    public void Clear()
    {
        dishesInProduction.Clear();
    }

    public void Update()
    {
        // Served dishes stay in the list but are no longer updated.
        for (int i = 0; i < dishesInProduction.Count; i++) {
			if (!dishesInProduction[i].IsServed)
				dishesInProduction [i].Update ();
		}

        for (int i = 0; i < equipments.Count; i++) {
            equipments[i].Update();
        }
    }

	public void UpdatePerInterval()
	{
	}

	public void AddNewDishInProduction(Dish d) {
		dishesInProduction.Add(d);

	}
    public void AddEquipment(Equipment e)
    {
        equipments.Add(e);
    }

    // Battle related 
	public void Lose(bool bImploded = false)
	{
		// Ends the battle as lost and posts a finish manipulation with 0; Win does the same with
		// true and 1, so MyBattleMgr must be assigned before either is called.
		Logger.Log(Name + " lose!  t " + Time.realtimeSinceStartup);
		myBattleMgr.Finish (false, false, 0, false);
		myBattleMgr.PostManipulation (new BattleFinishManipulation (0));
    }

    public void Win()
    {
		bool bWin = true;
		myBattleMgr.Finish(bWin, false, 1, false);
		int inti_t = (bWin) ? 1 : 0;
		myBattleMgr.PostManipulation (new BattleFinishManipulation (inti_t));
    }

    void SwitchToBuildMode()
    {
        // Queues the building state, then switches to a loading state for the main scene that
        // names the building state as its next step.
        App.Game.GameStateMgr.PushWaitingState(GameStateID.ST_BUILDING, new BuildStateParam());
		App.Game.GameStateMgr.SwitchTo(GameStateID.ST_LOADING, new LoadingStateParam("main", GameStateID.ST_BUILDING, true));
    }

    List<Dish> dishesInProduction = new List<Dish>();
    List<Equipment> equipments = new List<Equipment>();

    BattleField myTerritory;
    BattleMgr myBattleMgr;
}
