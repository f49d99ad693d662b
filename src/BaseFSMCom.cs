using UnityEngine;

/// <summary>
/// State-machine base: one current state, entered on ChangeState and executed every Update.
/// Subclasses declare their own Start/OnDestroy, so the base leaves those out.
/// </summary>
public class BaseFSMCom : MonoBehaviour
{
    private BaseState currentState;

    protected virtual void Awake()
    {
    }

    /// <summary>
    /// A state may change the state from inside its own Execute.
    /// </summary>
    protected virtual void Update()
    {
        if (currentState != null)
        {
            currentState.Execute();
        }
    }

    /// <summary>
    /// Exits the old state, swaps in the new one, then enters it.
    /// </summary>
    protected void ChangeState(BaseState next)
    {
        if (currentState != null)
        {
            currentState.Exit();
        }
        currentState = next;
        if (currentState != null)
        {
            currentState.Enter();
        }
    }

    protected BaseState GetCurrentState()
    {
        return currentState;
    }

    /// <summary>
    /// Exits the current state and leaves none; called from the subclasses' OnDestroy.
    /// </summary>
    public void StopCurrentState()
    {
        BaseState s = currentState;
        currentState = null;
        if (s != null)
        {
            s.Exit();
        }
    }
}
