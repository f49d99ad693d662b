/*
 * Parses tab-separated text into rows of string cells. DataTable keeps each non-empty line that
 * does not start with // as a DataRow. Each DataRow hands out its cells in column order through
 * the Pull overloads, whose argument only selects the result type; the Enum overload also uses the
 * argument's runtime type.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 数据行
/// </summary>
public class DataRow : List<string>
{
    /// <summary>
    /// Index of the next cell Pull returns; it only moves forward, so a row can be read through
    /// once.
    /// </summary>
    int m_iPullIndex = 0;

    public DataRow(string data)
        : base(data.Split('\t'))
    {

    }

    public string Pull()
    {
        return this[m_iPullIndex++];
    }

    public byte Pull(byte t)
    {
        return Convert.ToByte(Pull());
    }

    public float Pull(float t)
    {
        return Convert.ToSingle(Pull());
    }

    public float[] Pull(float[] t)
    {
        // A list is comma-separated inside one cell; an empty cell splits into one empty string,
        // which float.Parse rejects.
        string[] str = Pull().Split(',');
        float[] v = new float[str.Length];
        for (int i = 0; i < str.Length; ++i)
        {
            v[i] = float.Parse(str[i]);
        }
        return v;
    }

    public int[] Pull(int[] t)
    {
        string[] str = Pull().Split(',');
        int[] v = new int[str.Length];
        for (int i = 0; i < str.Length; ++i)
        {
            v[i] = int.Parse(str[i]);
        }
        return v;
    }


	public string[] Pull(string[] t)
	{
		return Pull().Split (',');
	}

    public bool Pull(bool t)
    {
        // Reads the cell as an int, and nonzero means true: "1" gives true, "0" gives false.
        return Convert.ToBoolean(Pull(1));
    }

    public int Pull(int t)
    {
        return Convert.ToInt32(Pull());
    }

    public Enum Pull(Enum t)
    {
        return (Enum)Enum.Parse(t.GetType(), Pull());
    }

}

/// <summary>
/// 数据表格
/// </summary>
public class DataTable : List<DataRow>
{
    public DataTable(string data)
    {
        // Lines end in \n or \r\n, so an empty first or last column stays in place. Lines starting
        // with // are comments.
        string[] lines = data.Split(new[] { "\r\n", "\n" }, StringSplitOptions.None);
        for (int i = 0; i < lines.Length; ++i)
        {
            if (!lines[i].StartsWith("//") && !string.IsNullOrEmpty(lines[i]))
            {
                this.Add(new DataRow(lines[i]));
            }
        }
    }
}
