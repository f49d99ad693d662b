/*
 * Starts the chapter by calling chap.StartGame as soon as this state is entered, then does nothing
 * further.
 */
using UnityEngine;

public class ChapterWaitGameState : BaseState
{
    ChapterCom chap;

    public ChapterWaitGameState(ChapterCom c)
    {
        this.chap = c;
    }

    public override void Enter()
    {
        chap.StartGame();
    }

    public override void Execute()
    {
       
    }

    public override void Exit()
    {
        
    }


}
