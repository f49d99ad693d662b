/*
 * Shows a hand pointer panel that hints at a tap or a swipe, and finishes the tutorial on the
 * matching pointer event. OnStart opens the panel, plays the animation chosen by the hand type,
 * then hooks the panel's click, press and release callbacks. The handler that finishes the
 * tutorial also closes the panel.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace PririTo {
    public class HandTutorial : BaseTutorial {
        //引导的方式
        GameObject handGo;
        eTutorialHandType type;
        Vector3 pos1;
        Vector3 pos2;
        TutorialHandPanel handPnl;
        Vector3 handPos1 = new Vector3();
        Vector3 handPos2 = new Vector3 ();
        public HandTutorial (eTutorialHandType t, Vector3 p1, Vector3 p2, bool force = true) : base (force) {
            type = t;
            pos1 = p1;
            pos2 = p2;
        }

        public override void OnStart () {
            MakeHandUI ();
            // Listeners are hooked after MakeHandUI because they are assigned on the panel that it
            // creates.
            RegistListener ();
        }

        void MakeHandUI () {
            handPnl = Mgr.uiMgr.Add<TutorialHandPanel> ();

            switch (type) {
                case eTutorialHandType.Tap:
                    handPnl.Click (pos1);
                    break;
                case eTutorialHandType.SwipeBetween:
                    // SwipeBetween loops back and forth between the two points (Yoyo), while
                    // SwipeOut restarts from pos1 on each loop.
                    handPnl.WaveFromTo (pos1, pos2, LoopType.Yoyo);
                    break;
                case eTutorialHandType.SwipeOut:
                    handPnl.WaveFromTo (pos1, pos2, LoopType.Restart);
                    break;
                default:
                    break;
            }
        }

        void RegistListener () {
            handPnl.onClick = OnClick;
            handPnl.onClickUp = OnClickUp;
            handPnl.onClickDown = OnClickDown;
        }

        void OnClick () {
            if (type == eTutorialHandType.Tap) {
                OnFinish ();
                Mgr.uiMgr.Close<TutorialHandPanel> (false);
            }
        }

        void OnClickUp () {
            handPos2 = handPnl.GetHandPos ();

            if (type == eTutorialHandType.SwipeOut) {
                OnFinish ();
                Mgr.uiMgr.Close<TutorialHandPanel> (false);
            }
        }

        /// <summary>
        /// Press and release positions are recorded for every type. Each type ends the tutorial on
        /// one event only: Tap on click, SwipeBetween on press, SwipeOut on release.
        /// </summary>
        void OnClickDown () {
            handPos1 = handPnl.GetHandPos ();
            if (type == eTutorialHandType.SwipeBetween) {
                OnFinish ();
                Mgr.uiMgr.Close<TutorialHandPanel> (false);
            }
        }
    }
}
