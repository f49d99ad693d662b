/*
 * Holds the state of one tutorial step: a finished flag, a force flag and one finish callback.
 * Subclasses override OnStart and OnUpdateCheck, and finishing goes through OnFinish.
 */
using System;

namespace PririTo {
    public class BaseTutorial {
        Action onFinishCb;
        bool isFinished = false;
        bool force = false;

        public BaseTutorial (bool _force) {
            SetForce (_force);
        }

        public void SetCb (Action cb) {
            onFinishCb = cb;
        }

        public virtual void OnStart () {

        }
        public virtual void OnUpdateCheck () {}

        public bool IsFinish () {
            return isFinished;
        }
        public void SetFinish (bool flag) {
            isFinished = flag;
        }

        /// <summary>
        /// Marks the step finished, then runs the callback at most once, because it is cleared
        /// right after the call.
        /// </summary>
        public virtual void OnFinish () {
            isFinished = true;
            if (onFinishCb != null) {
                onFinishCb ();
                onFinishCb = null;
            }
        }

        public bool IsForce () {
            return force;
        }

        public void SetForce (bool flag) {
            force = flag;
        }
    }
}
