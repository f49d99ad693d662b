// Stand-in for the app store's billing service, compiled with the game: every purchase answers unpaid on a later frame unless a test approves.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace BillingStandIn
{
    public static class AppStore
    {
        static bool approve;

        public static bool IsReachable()
        {
            return true;
        }

        /// <summary>Test hook: approve=true makes later purchases answer paid.</summary>
        public static void ApproveForTest(bool approve)
        {
            AppStore.approve = approve;
        }

        /// <summary>Answers <paramref name="onResult"/> on a later frame: false (unpaid) unless ApproveForTest(true).</summary>
        public static void Purchase(string productId, Action<bool> onResult)
        {
            bool paid = approve;
            StoreRunner.Later(() =>
            {
                Debug.Log("[Store stand-in] purchase " + productId + (paid ? ": paid" : ": unpaid"));
                onResult?.Invoke(paid);
            });
        }
    }

    /// <summary>Runs store answers from a hidden DontDestroyOnLoad object, each on the frame after the one it was queued in.</summary>
    internal sealed class StoreRunner : MonoBehaviour
    {
        static StoreRunner inst;
        static readonly List<Action> queued = new List<Action>();
        static readonly List<Action> seen = new List<Action>();

        internal static void Later(Action action)
        {
            if (inst == null)
            {
                queued.Clear();
                seen.Clear();
                var go = new GameObject("[Store stand-in]");
                DontDestroyOnLoad(go);
                inst = go.AddComponent<StoreRunner>();
            }
            queued.Add(action);
        }

        void Update()
        {
            var due = new List<Action>(seen);
            seen.Clear();
            seen.AddRange(queued);
            queued.Clear();
            foreach (var a in due)
            {
                try
                {
                    a();
                }
                catch (Exception e)
                {
                    Debug.LogError(e.ToString());
                }
            }
        }
    }
}
