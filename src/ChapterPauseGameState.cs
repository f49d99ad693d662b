/*
 * A pause state that holds the chapter, and its Enter, Execute and Exit do nothing.
 */
using UnityEngine;

public class ChapterPauseGameState : BaseState
{
    ChapterCom chapter;

    public ChapterPauseGameState(ChapterCom c)
    {
        this.chapter = c;
    }

    public override void Enter()
    {
        
    }

    public override void Execute()
    {
       
    }

    public override void Exit()
    {
       


    }


}
