/// <summary>
/// Implicit values run 0 to 13 in declaration order, so inserting a member shifts every later
/// value.
/// </summary>
public enum eAssetType
{
    Prefab,
    Text,
    Character,
    Effect,
    Texture,
    Audio,
    Anim,
    UI,
    AssetBundle,
    Localization,
    Shader,
    UpdateFile,
    Framework,
    NormalFile
}

public enum eLanguage
{
    Cn,
    En,
    Tw
}
