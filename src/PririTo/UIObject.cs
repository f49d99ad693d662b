/*
 * Base for UI panels that wrap a GameObject. Close runs onDestroy before destroying m_go, so the
 * handler can still reach the object.
 */
using System;
using UnityEngine;

namespace PririTo {
    public class UIObject {
        public GameObject m_go;
        public bool isSystemUI = false;
        public int forceDepth = -1;
        public Action onDestroy;
        /// <summary>
        /// Stays -1 until SetCurrentSortLayer is called.
        /// </summary>
        private int currentSortLayer = -1;

        public virtual int GetCurrentSortLayer () {
            return currentSortLayer;
        }

        public void SetCurrentSortLayer (int l) {
            currentSortLayer = l;
        }

        public virtual void Init () { }
        public virtual void Hide () { }

        public virtual void Show () { }

        public virtual void Close () {
            if (onDestroy != null) {
                onDestroy ();
            }
            GameObject.Destroy (m_go);
        }

    }
}
