using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

/// <summary>
/// Reads EnemyData.txt, PlaneData.txt and ShopData.txt (tab-separated, in the game's DataTable format)
/// through each record's GetData(DataRow) and writes the protobuf DataSources the game loads.
/// Usage: BuildData [tablesDir] [outFile]; relative paths resolve against the repo root
/// (the first folder up from the working directory that holds src/Game.csproj).
/// </summary>
static class Program
{
    static int Main(string[] args)
    {
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        string root = Directory.GetCurrentDirectory();
        while (root != null && !File.Exists(Path.Combine(root, "src", "Game.csproj")))
        {
            root = Path.GetDirectoryName(root);
        }
        root = root ?? Directory.GetCurrentDirectory();
        string tables = Path.Combine(root, args.Length > 0 ? args[0] : "tools/Tables");
        string output = Path.Combine(root, args.Length > 1 ? args[1] : "Assets/StreamingAssets/Protos/DataSources.bytes");

        var ds = new DataSources
        {
            m_EnemyData = Read(tables, "EnemyData.txt", new EnemyData().GetData),
            m_PlaneData = Read(tables, "PlaneData.txt", new PlaneData().GetData),
            m_ShopData = Read(tables, "ShopData.txt", new ShopData().GetData),
        };
        Directory.CreateDirectory(Path.GetDirectoryName(output));
        using (var fs = File.Create(output))
        {
            ProtoBuf.Serializer.Serialize(fs, ds);
        }
        Console.WriteLine("Wrote " + output + ": " + ds.m_EnemyData.Count + " enemies, "
                          + ds.m_PlaneData.Count + " planes, " + ds.m_ShopData.Count + " shop rows");
        return 0;
    }

    static List<T> Read<T>(string dir, string file, Func<DataRow, T> parse)
    {
        var list = new List<T>();
        foreach (DataRow row in new DataTable(File.ReadAllText(Path.Combine(dir, file))))
        {
            list.Add(parse(row));
        }
        return list;
    }
}
