using System;
using System.Collections.Generic;

/// <summary>
/// Runs the plane's buffs. A buff is taken out of the list before its End is called, so End sees
/// HasBuff false for its own type (AllColorBuff restores the colour through PlaneCom.SetColor).
/// </summary>
public class BuffMgr
{
    private List<BaseBuff> buffs = new List<BaseBuff>();

    /// <summary>
    /// A buff of a type already running replaces it: the old one ends first, so AllColorBuff saves
    /// the real colour again instead of All.
    /// </summary>
    public void AddBuff(BaseBuff buff)
    {
        for (int i = buffs.Count - 1; i >= 0; i--)
        {
            if (i < buffs.Count && buffs[i].GetType() == buff.GetType())
            {
                BaseBuff old = buffs[i];
                buffs.RemoveAt(i);
                old.End(false);
            }
        }
        buffs.Add(buff);
        buff.Begin();
        buff.Start();
    }

    public void Update()
    {
        // A copy, since an Update or End may add or stop buffs.
        BaseBuff[] current = buffs.ToArray();
        for (int i = 0; i < current.Length; i++)
        {
            BaseBuff b = current[i];
            if (!buffs.Contains(b))
            {
                continue;
            }
            if (b.IsTimeUp() || b.IsEnded())
            {
                buffs.Remove(b);
                if (!b.IsEnded())
                {
                    b.End(false);
                }
                continue;
            }
            b.Update();
        }
    }

    public bool HasBuff(Type buffType)
    {
        for (int i = 0; i < buffs.Count; i++)
        {
            if (buffs[i].GetType() == buffType)
            {
                return true;
            }
        }
        return false;
    }

    public void StopAllBuff(bool isDestroyed)
    {
        BaseBuff[] current = buffs.ToArray();
        buffs.Clear();
        for (int i = 0; i < current.Length; i++)
        {
            current[i].End(isDestroyed);
        }
    }
}
