/*
 * Runs one tutorial at a time and stores each tutorial's completion in the saved PlayerRecordInfo.
 * Tutorials are identified by their index in the list built through AddTutorial. The tutorial
 * event starts one by index, and the per-frame update polls the running one. A tutorial's OnFinish
 * calls FinishTutorial, which writes 1 for it to the save. A tutorial left unfinished when another
 * starts is recorded as 0.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
namespace PririTo {
    public class TutorialManager : IMgr {
        List<BaseTutorial> tutorials = new List<BaseTutorial> ();
        private ISaveManager saveMgr;
        private BaseTutorial currentTutorial = null;
        private PlayerRecordInfo recordInfo; 
        public TutorialManager (ISaveManager _saveMgr) {
            saveMgr = _saveMgr;
            EvtDispatcher.AddListener (Events.OnTutorial, OnTutorial);
            EvtDispatcher.AddListener (Events.OnTutorialFinish, OnTutorialFinish);

        }

        public void Init () {
            InitTutorials ();
            RefreshTutorialFinishs ();
            SupportBehavior.inst.m_onUpdate.Add (OnUpdate);
        }

        //新手引导情况会变化
        public void RefreshTutorialFinishs () {
            recordInfo = saveMgr.Load<PlayerRecordInfo> ();
            // Pads the record with 0 so every registered tutorial has a slot. The save is written
            // only when slots were added.
            if (recordInfo.tutorialRecord.Count < tutorials.Count) {
                for (int i = recordInfo.tutorialRecord.Count; i < tutorials.Count; i++) {
                    recordInfo.tutorialRecord.Add (0);
                }
                saveMgr.Save (recordInfo);
            }

            for (int i = 0; i < tutorials.Count; i++) {
                // Forced tutorials are always marked unfinished, so they run whenever started,
                // whatever the save holds.
                if (tutorials[i].IsForce ()) {
                    tutorials[i].SetFinish (false);
                } else {
                    tutorials[i].SetFinish (recordInfo.tutorialRecord[i] == 1);
                }
            }
        }
        public void AddTutorial (BaseTutorial t) {
            tutorials.Add (t);
            t.SetCb (FinishTutorial);
        }

        /// <summary>
        /// Empty here. Tutorials enter the list only through AddTutorial, so ids follow the order
        /// of those calls.
        /// </summary>
        public virtual void InitTutorials () {

        }

        public void OnUpdate () {
            if (currentTutorial != null) {
                currentTutorial.OnUpdateCheck ();
            }
        }

        private void OnTutorial (object[] args) {
            StartTutorial ((int) args[0]);
        }

        private void OnTutorialFinish (object[] args) {
            // Ignored when no tutorial is running.
            if (currentTutorial != null && !currentTutorial.IsFinish ()) {
                currentTutorial.OnFinish ();
            }
        }

        public void StartTutorial (int id) {
            if (currentTutorial != null && !currentTutorial.IsFinish ()) {
                RefreshPlayRecordInfo (0);
            }

            RefreshTutorialFinishs ();

            // id must be a valid index into tutorials. An already finished tutorial is not
            // started, and currentTutorial keeps its previous value.
            if (!tutorials[id].IsFinish ()) {
                currentTutorial = tutorials[id];
                currentTutorial.OnStart ();
            }
        }

        public void FinishTutorial () {
            // The record is written before currentTutorial is cleared, because
            // RefreshPlayRecordInfo finds the slot through it.
            RefreshPlayRecordInfo (1);
            RefreshTutorialFinishs ();
            currentTutorial = null;
        }

        //将信息写入存档当中
        public void RefreshPlayRecordInfo (int result) {
            PlayerRecordInfo info = saveMgr.Load<PlayerRecordInfo> ();
            int idx = tutorials.IndexOf (currentTutorial);
            info.tutorialRecord[idx] = result;
            saveMgr.Save<PlayerRecordInfo> (info);
        }

        public bool IsInited () {
            return saveMgr.IsInited ();
        }

        public bool CanSkip () {
            return true;
        }

        public void Dispose () {
            tutorials.Clear ();
            SupportBehavior.inst.m_onUpdate.Remove (OnUpdate);
            EvtDispatcher.RemoveListener (Events.OnTutorial, OnTutorial);
            EvtDispatcher.RemoveListener (Events.OnTutorialFinish, OnTutorialFinish);
        }
    }
}
