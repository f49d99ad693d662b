/*
 * UI text that flickers through option strings every rollGap seconds of unscaled time, so it keeps
 * rolling while Time.timeScale is 0. SetRandOptions loads the options, and Select fixes the
 * result. On the next tick the text shows that result, the callback receives it and rolling stops.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class JumpNumCom : MonoBehaviour
{

	public List<Percentage> percents = new List<Percentage>();

    public System.Action<string> onSelectCb;

    public Text numTxt;

    public float rollGap = 0.05f;
    private float lastRollTime;

    public bool stoped;
    public bool waitForNext;

    // Use this for initialization
    void Start()
    {
        // This replaces any Text assigned in the inspector with the one on this object.
        numTxt = GetComponent<Text>();
    }

    // Update is called once per frame
    void Update()
    {
        if (!stoped)
            if (Time.unscaledTime - lastRollTime > rollGap)
            {
                lastRollTime = Time.unscaledTime;
                if (waitForNext)
                    RollSelectedNum();
                else
                    RollNewNum();
            }
    }

    void RollNewNum()
    {
        // Integer Range excludes the upper bound and ignores percent, so each entry is equally
        // likely while rolling.
        var i = UnityEngine.Random.Range(0, percents.Count);
        numTxt.text = percents[i].txt;
    }

    void RollSelectedNum()
    {
        numTxt.text = selectedTxt;
        onSelectCb(selectedTxt);
        stoped = true;
    }

    public void SetRandOptions(Dictionary<string, float> dic)
    {
        percents.Clear();
        foreach (var key in dic.Keys)
        {
            var p = new Percentage();
            p.txt = key;
            p.percent = dic[key];
            percents.Add(p);
        }
    }

    string selectedTxt = "";
    public void Select(System.Action<string> cb, string txt = "")
    {
        waitForNext = true;
        onSelectCb = cb;
        // A null or empty txt means a result is drawn; any other value is used as given.
        if(string.IsNullOrEmpty(txt))
        {
            // Weights of entries that share a text are summed before the draw, e.g. ("7",1),
            // ("7",2), ("9",1) give {"7":3, "9":1}; that map goes to RandomUtils.GetRand and the
            // result is cast back to string.
            var c = new Dictionary<object, float>();
            for (int i = 0; i < percents.Count; i++)
            {
                if (c.ContainsKey(percents[i].txt))
                    c[percents[i].txt] += percents[i].percent;
                else
                    c.Add(percents[i].txt, percents[i].percent);
            }
            selectedTxt = (string)RandomUtils.GetRand(c);
        }
        else
        {
            selectedTxt = txt;
        }
    }

    void Reset()
    {
        stoped = false;
        waitForNext = false;
        selectedTxt = "";
    }
}

public class Percentage { public string txt; public float percent; }
