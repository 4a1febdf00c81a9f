using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the registered states and runs the active one. A switch exits the active state, makes the
/// new one active and then enters it, so the new state is already active inside its Enter and may
/// switch again from there. Waiting states are queued for LoadingState, which pops the latest one
/// once its scene has loaded.
/// </summary>
public class GameStateMgr
{
    private class WaitingState
    {
        public int id;
        public GameStateParam param;
    }

    private Dictionary<int, GameState> states = new Dictionary<int, GameState>();
    private List<WaitingState> waitingStates = new List<WaitingState>();
    private GameState activeState;
    private int oldActiveState;

    public GameStateMgr()
    {
    }

    public void Start()
    {
    }

    public void RegisterState(GameState state)
    {
        state.SetMgr(this);
        states[state.ID] = state;
    }

    public GameState GetState(int id)
    {
        GameState state;
        states.TryGetValue(id, out state);
        return state;
    }

    public GameState ActiveState
    {
        get { return activeState; }
    }

    /// <summary>
    /// Id of the state that was left to enter the active one (0 before the first switch).
    /// </summary>
    public int OldActiveState
    {
        get { return oldActiveState; }
    }

    public bool IsBattleState()
    {
        return activeState is BattleState;
    }

    /// <summary>
    /// Switching to the active state's own id exits and enters it again.
    /// </summary>
    public void SwitchTo(int id, GameStateParam param = null)
    {
        GameState next = GetState(id);
        if (next == null)
        {
            Logger.LogError("GameStateMgr: no state " + id);
            return;
        }
        if (activeState != null)
        {
            oldActiveState = activeState.ID;
            activeState.Exit();
        }
        activeState = next;
        next.Enter(param);
    }

    public void PushWaitingState(int id, GameStateParam param)
    {
        WaitingState ws = new WaitingState();
        ws.id = id;
        ws.param = param;
        waitingStates.Add(ws);
    }

    /// <summary>
    /// Takes the latest waiting state off before switching to it, since its Enter may push the
    /// next one.
    /// </summary>
    public void PopWaitingState()
    {
        if (waitingStates.Count == 0)
        {
            Logger.LogError("GameStateMgr: no waiting state");
            return;
        }
        WaitingState ws = waitingStates[waitingStates.Count - 1];
        waitingStates.RemoveAt(waitingStates.Count - 1);
        SwitchTo(ws.id, ws.param);
    }

    public void Update()
    {
        if (activeState != null)
        {
            activeState.Update();
        }
    }

    public void ShutDown()
    {
        if (activeState != null)
        {
            activeState.Exit();
            activeState = null;
        }
        foreach (GameState state in states.Values)
        {
            state.Release();
        }
        states.Clear();
        waitingStates.Clear();
    }
}
