/*
 * Time-line runner: FLM is a linked list of FLMTask entries, each a delay in seconds and a
 * callback, kept sorted by delay. Start records the start time and puts a cursor on the first
 * node. After that, each Update call runs, in order, every task whose delay has passed and moves
 * the cursor on. When the cursor runs off the end, Update sets finished and calls the finish
 * callback once. The caller must drive Update every frame. Add, Remove and ModifySec change tasks
 * through paths that keep the sort order.
 */
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// 单个FrameLoop任务
/// </summary>
public class FLMTask
{
    /// <summary>
    /// 执行时间
    /// </summary>
    public float second;
    /// <summary>
    /// 回调
    /// </summary>
    public System.Action callback;

    public FLMTask(float sec, System.Action cb)
    {
        second = sec;
        callback = cb;
    }
}

public class FLM : LinkedList<FLMTask>
{
    public bool finished;

    System.Collections.Generic.LinkedListNode<FLMTask> currentTask;

    System.Collections.Generic.LinkedListNode<FLMTask> lastTask;

    /// <summary>
    /// 完成后回调
    /// </summary>
    System.Action onFinishCb;

    float startTime = -1f;

    public FLM() : base()
    {
    }

    /// <summary>
    /// 添加任务
    /// </summary>
    /// <param name="sec">执行时间</param>
    /// <param name="cb">回调</param>
    public void Add(float sec, System.Action cb)
    {
        var cn = First;
        if (cn != null)
        {
            while (cn != null)
            {
                // Strict greater-than places a new task after any with the same delay, so ties run
                // in insertion order: delays [1,3] plus Add(3) give [1,3,3], and then Add(2) gives
                // [1,2,3,3].
                if (cn.Value.second > sec)
                {
                    AddBefore(cn, new FLMTask(sec, cb));
                    return;
                }
                cn = cn.Next;
            }

            AddLast(new FLMTask(sec, cb));
        }
        else
        {
            AddFirst(new FLMTask(sec, cb));
        }
    }

    /// <summary>
    /// 移除任务
    /// </summary>
    /// <param name="cb">回调</param>
    public void Remove(System.Action cb)
    {
        var cn = First;
        while (cn != null)
        {
            // Only the first task with this callback is removed; LinkedList.Remove then unlinks
            // the node holding that same task object.
            if(cn.Value.callback == cb)
            {
                Remove(cn.Value);
                break;
            }
            cn = cn.Next;
        }
    }

    /// <summary>
    /// 设置完成后回调
    /// </summary>
    /// <param name="cb">回调</param>
    public void SetFinishCb(System.Action cb)
    {
        onFinishCb = cb;
    }

    /// <summary>
    /// 修改执行时间
    /// </summary>
    /// <param name="cb">回调</param>
    /// <param name="sec">执行时间</param>
    public void ModifySec(System.Action cb, float sec)
    {
        var cn = First;
        System.Collections.Generic.LinkedListNode<FLMTask> insertBefore = null;
        while (cn != null)
        {
            if(insertBefore == null && cn.Value.second > sec)
            {
                insertBefore = cn;
                break;
            }
            if (cn.Value.callback == cb)
            {
                Remove(cn.Value);
                break;
            }
            cn = cn.Next;
        }

        // Removing and then re-adding through Add puts the callback's task at its new delay in
        // sorted position.
        Remove(cb);
        Add(sec, cb);
    }

    /// <summary>
    /// 开始执行任务。
    /// </summary>
    public void Start()
    {
        // Start must be called before Update does anything; until then startTime is -1 and
        // currentTask is null.
        startTime = Time.time;
        currentTask = First;
    }

    /// <summary>
    /// Update方法中的循环，每帧判断当前执行到的任务
    /// </summary>
    public void Update()
    {
        if (!finished)
        {
            // A task added after Start with a delay earlier than the cursor lands behind it and is
            // not run in this pass.
            if (currentTask != null)
            {
                while (currentTask != null)
                {
                    // Delays count from Start, not from the previous task, and the loop lets one
                    // long frame run several due tasks.
                    if (Time.time - startTime >= currentTask.Value.second)
                    {
                        currentTask.Value.callback();
                        lastTask = currentTask;
                        currentTask = currentTask.Next;

                    }
                    else
                        break;
                }
            }
            else if (startTime >= 0)
            {
                // With no tasks, Last is null and lastTask is still null, so the first Update
                // after Start finishes at once.
                if (lastTask == Last)
                {
                    finished = true;
                    if (onFinishCb != null)
                        onFinishCb();
                }
                Debug.Log("FLM finish!");
                currentTask = First;
            }
        }
    }

    public void Dispose()
    {
        // Only the task list is emptied; finished, the cursor and the start time keep their
        // values.
        Clear();
    }
}
