using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// Coroutine yield instructions. Each one stops waiting as soon as the tween is killed, because
    /// active becomes false.
    /// </summary>
    public static class DOTweenCYInstruction
    {
        /// <summary>
        /// Returns an instruction that waits until the tween is killed or complete.
        /// If the tween has infinite loops the coroutine never ends, unless the tween is killed.
        /// Usage: yield return myTween.WaitForCompletion();
        /// </summary>
        public class WaitForCompletion : CustomYieldInstruction
        {
            public override bool keepWaiting
            {
                // Waits until the tween is complete, so with infinite loops it waits until the
                // tween is killed.
                get { return t.active && !t.IsComplete(); }
            }

            private readonly Tween t;

            public WaitForCompletion(Tween tween)
            {
                this.t = tween;
            }
        }

        /// <summary>
        /// Returns an instruction that waits until the tween is killed or rewinded.
        /// Usage: yield return myTween.WaitForRewind();
        /// </summary>
        public class WaitForRewind : CustomYieldInstruction
        {
            public override bool keepWaiting
            {
                // The product is zero only when position is zero, so this waits for a first play
                // and then a return to position zero, on any loop.
                get { return t.active && (!t.playedOnce || t.position * (t.CompletedLoops() + 1) > 0); }
            }

            private readonly Tween t;

            public WaitForRewind(Tween tween)
            {
                this.t = tween;
            }
        }

        /// <summary>
        /// Returns an instruction that waits until the tween is killed.
        /// Usage: yield return myTween.WaitForKill();
        /// </summary>
        public class WaitForKill : CustomYieldInstruction
        {
            public override bool keepWaiting
            {
                get { return t.active; }
            }

            private readonly Tween t;

            public WaitForKill(Tween tween)
            {
                this.t = tween;
            }
        }

        /// <summary>
        /// Returns an instruction that waits until the tween is killed.
        /// If the tween loops less than the given amount of loops, the coroutine ends when the tween is killed or the tween's loops
        /// surpass the given loops, otherwise never.
        /// Usage: yield return myTween.WaitForElapsedLoops();
        /// </summary>
        public class WaitForElapsedLoops : CustomYieldInstruction
        {
            public override bool keepWaiting
            {
                // With elapsedLoops 3 it stops once CompletedLoops reaches 3. A value of 0 or less
                // never waits.
                get { return t.active && t.CompletedLoops() < elapsedLoops; }
            }

            private readonly Tween t;
            private readonly int elapsedLoops;

            public WaitForElapsedLoops(Tween tween, int elapsedLoops)
            {
                this.t = tween;
                this.elapsedLoops = elapsedLoops;
            }
        }

        /// <summary>
        /// Returns an instruction that waits until the tween is killed or reaches the given position (loops included, useful to wait inside Sequences).
        /// Usage: yield return myTween.WaitForPosition();
        /// </summary>
        public class WaitForPosition : CustomYieldInstruction
        {
            public override bool keepWaiting
            {
                // Position is scaled by completed loops plus one: position 0.5 with 2 completed
                // loops counts as 1.5.
                get { return t.active && t.position * (t.CompletedLoops() + 1) < position; }
            }

            private readonly Tween t;
            private readonly float position;

            public WaitForPosition(Tween tween, float position)
            {
                this.t = tween;
                this.position = position;
            }
        }

        /// <summary>
        /// Returns an instruction that waits until the tween is killed or started (meaning when the tween is set in a playing state the first time, 
        /// after any eventual delay).
        /// Usage: yield return myTween.WaitForStart();
        /// </summary>
        public class WaitForStart : CustomYieldInstruction
        {
            public override bool keepWaiting
            {
                // playedOnce turns true only after any start delay, when the tween first plays.
                get { return t.active && !t.playedOnce; }
            }

            private readonly Tween t;

            public WaitForStart(Tween tween)
            {
                this.t = tween;
            }
        }
    }
}
