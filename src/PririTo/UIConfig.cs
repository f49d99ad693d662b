/*
 * Maps a panel type to its enter effects, exit effects and mask flag. GetUIConfig returns null for
 * a type with no entry.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace PririTo {
    public class UIConfig {
        static Dictionary<Type, UIConfigData> m_uiConfigDict = new Dictionary<Type, UIConfigData> ();
        public static UIConfigData GetUIConfig<T> () where T : UIObject {
            if (m_uiConfigDict.ContainsKey (typeof (T))) {
                return m_uiConfigDict[typeof (T)];
            }
            return null;
        }
    }

    public class UIConfigData {
        public List<eUIEffect> m_inEffects = new List<eUIEffect> ();
        public List<eUIEffect> m_outEffects = new List<eUIEffect> ();
        public bool m_mask = false;
        public Type m_type;
        public UIConfigData (List<eUIEffect> inEff, List<eUIEffect> outEff, bool mask, Type type) {
            // The effect lists are copied, so later changes to the passed lists do not affect this
            // config. Null lists throw here.
            m_inEffects.AddRange (inEff);
            m_outEffects.AddRange (outEff);
            m_mask = mask;
            m_type = type;
        }
    }
}
