/*
 * Declares three abstract hooks, Enter, Execute and Exit, that every concrete state must
 * implement.
 */
using UnityEngine;
public abstract class BaseState
{
    public abstract void Enter();

    public abstract void Execute();

    public abstract void Exit();
}
