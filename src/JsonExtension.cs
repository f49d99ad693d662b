using LitJson;

/// <summary>
/// LitJson conversions the save classes need beyond LitJson's own.
/// </summary>
public static class JsonExtension
{
    /// <summary>
    /// LitJson already round-trips int, long, float, bool, string and List&lt;int&gt;. It reads a
    /// whole number too big for int as long and has no long to float/double conversion, so a
    /// float or double field holding such a number (written by hand or another tool) would fail.
    /// </summary>
    public static void RegisterImporters()
    {
        JsonMapper.RegisterImporter<long, float>(v => v);
        JsonMapper.RegisterImporter<long, double>(v => v);
    }
}
