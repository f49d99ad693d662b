/*
 * Contract for choosing a language and getting localized strings by key and the font.
 */
using UnityEngine;

public interface ILocalizationManager : IMgr {
    void SetLanguage(eLanguage t);
    string GetStr(string k);
    Font GetFont();
}
