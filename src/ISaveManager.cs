/// <summary>
/// Typed save contract: per-type init, save, load, path and existence check for saved data.
/// </summary>
public interface ISaveManager : IMgr {

    void InitData<T>() where T : BaseSaveInfo, new();
    void Save<T>(T data);
    T Load<T>() where T : BaseSaveInfo, new();
    string GetPath<T>();
    bool IsExist<T>();
}
