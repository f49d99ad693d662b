/*
 * Opens panel T as a tutorial, optionally pausing the game, and finishes once the UI manager no
 * longer holds that panel.
 */
namespace PririTo {
    public class PanelTutorial<T> : BaseTutorial where T : UIObject, new () {
        //直接用UI来讲解
        bool stopGame = false;
        public PanelTutorial (bool _stopGame, bool _force = false) : base(_force) {
            stopGame = _stopGame;
        }

        public override void OnStart () {
            if (stopGame) {
                TimeScaleStatic.PauseGame ();
            }
            Mgr.uiMgr.Add<T> ();
        }

        public override void OnUpdateCheck () {
            if (!IsFinish ()) {
                // Polled each update. The game is resumed before OnFinish, so the finish callback
                // runs with time running again.
                if (Mgr.uiMgr.Get<T> () == null) {
                    if (stopGame) {
                        TimeScaleStatic.ResumeGame ();
                    }
                    OnFinish ();
                }
            }
        }
    }
}
