/*
 * Tutorial chapter that swaps in its own start and end states, ignoring the win flag, and pays its
 * base coin scaled by GetChapterPercent.
 */
using System;
using UnityEngine;

public class Tutorial1ChapterCom : ChapterCom
{
    public override void StartGame()
    {
        ChangeState(new Tutorial1ChapterStartState(this));

    }

    public override void EndGame(bool isWin)
    {
        ChangeState(new Tutorial1ChapterEndState(this));
    }

    public override long GetChapterCoin()
    {
        // Convert.ToInt64 rounds the product: base 100 at 0.5 gives 50.
        return Convert.ToInt64(chapterBaseCoin * GetChapterPercent());
    }
}
