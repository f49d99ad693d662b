/*
 * Loads a key=value text table for the current language and answers string lookups from it. Init
 * picks the language from the device's system language. SetLanguage reloads the table only when
 * the UI type is UGUI; with eUIType.None the table is left as it was.
 */
using System.Collections.Generic;
using UnityEngine;

namespace PririTo {
    //多语言
    public class LocalizationManager : ILocalizationManager, IMgr {
        private IAssetManager assetMgr;
        private eUIType uiType;
        private eLanguage langType;
        private Dictionary<string, string> languageDic = new Dictionary<string, string> ();
        private Font font;

        public LocalizationManager (IAssetManager _assetMgr, eUIType _uiType) {
            assetMgr = _assetMgr;
            uiType = _uiType;
        }

        public void Init () {
            eLanguage type = eLanguage.En;
            // Simplified Chinese maps to Cn, generic and Traditional Chinese map to Tw, and every
            // other system language maps to En.
            switch (Application.systemLanguage) {
                case SystemLanguage.ChineseSimplified:
                    type = eLanguage.Cn;
                    break;
                case SystemLanguage.Chinese:
                case SystemLanguage.ChineseTraditional:
                    type = eLanguage.Tw;
                    break;
                case SystemLanguage.English:
                    type = eLanguage.En;
                    break;
                default:
                    type = eLanguage.En;
                    break;
            }
            SetLanguage (type);
        }

        public bool CanSkip () {
            return false;
        }

        public void SetLanguage (eLanguage t) {
            langType = t;
            if (uiType == eUIType.None) {} else if (uiType == eUIType.UGUI) {
                InitDic ();
            }
        }

        public string GetStr (string key) {
            // A missing key throws KeyNotFoundException; there is no fallback value.
            return languageDic[key];
        }

        public Font GetFont () {
            return font;
        }

        private void InitDic () {
            // The table asset is named after the language enum value, so eLanguage.Cn loads "Cn".
            // Clearing first keeps entries from a previous language out.
            languageDic.Clear ();
            // Lines are split on '\r' and '\n', so CRLF files read the same; the empty pieces are
            // skipped.
            string[] strs = assetMgr.LoadFromResource<TextAsset> (eAssetType.Localization, langType.ToString ()).text.Split ('\r', '\n');
            for (int i = 0; i < strs.Length; i++) {
                if (strs[i] == null || string.IsNullOrEmpty (strs[i])) {
                    continue;
                } else {
                    // Splitting into at most two parts keeps any later '=' in the value:
                    // "title=A=B" gives key "title" and value "A=B". A line with no '=' throws
                    // IndexOutOfRangeException, and a repeated key throws ArgumentException.
                    string[] val = strs[i].Split (new char[] { '=' }, 2);
                    languageDic.Add (val[0], val[1]);
                }
            }
        }

        public bool IsInited () {
            return assetMgr.IsInited ();
        }

        public void Dispose () {
        }
    }
}
