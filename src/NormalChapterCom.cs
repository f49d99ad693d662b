/*
 * Adds one behaviour to the base chapter: while the game is unfinished, each OnCreateEnemy event
 * spawns an uncounted, chestless enemy from the id, local position and color in its arguments. The
 * listener is added and removed alongside the base events.
 */
using UnityEngine;

public class NormalChapterCom : ChapterCom
{
    public override void InitEvents()
    {
        base.InitEvents();
        EvtDispatcher.AddListener(Events.OnCreateEnemy, OnCreateEnemy);
    }

    public override void DisposeEvents()
    {
        base.DisposeEvents();
        EvtDispatcher.RemoveListener(Events.OnCreateEnemy, OnCreateEnemy);
    }

    void OnCreateEnemy(object[] args)
    {
        if (finishGame == false)
        {
            int id = (int)args[0];
            Vector3 localPos = (Vector3)args[1];
            eColor color = (eColor)args[2];
            AddEnemy(id, localPos, false, false, color);
        }

    }
}
