/*
 * Checks rules of shared helpers: the static EvtDispatcher event bus, tab-separated DataTable
 * parsing including the real plane table, LocalizationManager reading a CRLF language file served
 * by a proxy asset manager, and the colour rule for shooting. The dispatcher tests clear every
 * listener before and after each test and join the "game" collection, because the bus is static
 * and other tests use it too.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using PririTo;
using Xunit;

/// <summary>Event bus rules (shares EvtDispatcher statics with the save tests).</summary>
[Collection("game")]
public class EvtDispatcherTests : IDisposable
{
    const Events E = Events.OnCoinChange;

    /// <summary>
    /// Clearing in both the constructor and Dispose keeps listeners from leaking between tests on
    /// the static bus.
    /// </summary>
    public EvtDispatcherTests() => EvtDispatcher.RemoveAllListener();

    public void Dispose() => EvtDispatcher.RemoveAllListener();

    [Fact]
    public void TriggerRunsLastToFirstAndIsolatesEachListener()
    {
        var calls = new List<string>();
        Action<object[]> selfRemoving = null;
        selfRemoving = p => { calls.Add("b"); EvtDispatcher.RemoveListener(E, selfRemoving); };
        // A null listener is registered to show that Trigger survives it.
        EvtDispatcher.AddListener(E, null);
        EvtDispatcher.AddListener(E, p => calls.Add("a" + p[0]));
        EvtDispatcher.AddListener(E, selfRemoving);
        EvtDispatcher.AddListener(E, p => { calls.Add("c"); throw new InvalidOperationException(); });
        EvtDispatcher.Trigger(E, 5);
        EvtDispatcher.Trigger(E, 6);
        // Listeners run newest first: "c" throws, yet "b" and "a5" still run; "b" removed itself,
        // so the second trigger gives only "c" and "a6".
        Assert.Equal(new[] { "c", "b", "a5", "c", "a6" }, calls);
    }

    [Fact]
    public void RemoveTakesOutEveryDuplicate()
    {
        int a = 0, b = 0;
        Action<object[]> la = p => a++, lb = p => b++;
        EvtDispatcher.AddListener(E, la);
        EvtDispatcher.AddListener(E, lb);
        EvtDispatcher.AddListener(E, la);
        // Both copies of la go in one call, so only lb runs.
        EvtDispatcher.RemoveListener(E, la);
        EvtDispatcher.Trigger(E);
        Assert.Equal((0, 1), (a, b));
        // The single-argument form drops the whole event, and a later Trigger on it calls nothing.
        EvtDispatcher.RemoveListener(E);
        Assert.False(EvtDispatcher.HasEvent(E));
        EvtDispatcher.Trigger(E);
        Assert.Equal(1, b);
    }
}

/// <summary>Tab tables (DataTable/DataRow) and a record read from the real table tools/ builds the data from.</summary>
public class DataTableTests
{
    [Fact]
    public void ParsesRowsCellsAndLists()
    {
        // The input holds a // comment line, a CRLF line end, a blank line and an empty middle
        // cell, and only two rows remain.
        var t = new DataTable("//comment\n1\t\tx\r\n\n2.5\t1,2,3\t0.5,1.5\ta,b\t1\tBlue\t7\n");
        Assert.Equal(2, t.Count);
        Assert.Equal(new[] { "1", "", "x" }, t[0]);
        var r = t[1];
        // Each Pull reads the next cell in order, converted to the type of the default passed;
        // array defaults split the cell on commas.
        Assert.Equal(2.5f, r.Pull(0f));
        Assert.Equal(new[] { 1, 2, 3 }, r.Pull(new int[0]));
        Assert.Equal(new[] { 0.5f, 1.5f }, r.Pull(new float[0]));
        Assert.Equal(new[] { "a", "b" }, r.Pull(new string[0]));
        Assert.True(r.Pull(false));
        Assert.Equal(eColor.Blue, (eColor)r.Pull((Enum)eColor.Red));
        Assert.Equal((byte)7, r.Pull((byte)0));
        // After the row's seven cells are read, the parameterless Pull throws an
        // ArgumentException.
        Assert.ThrowsAny<ArgumentException>(() => r.Pull());
        // Empty edge cells keep their columns; a blank CRLF line is no row.
        Assert.Equal(new[] { "", "1", "" }, Assert.Single(new DataTable("\t1\t\r\n\r\n")));
    }

    [Fact]
    public void PlaneTableRowsReadInColumnOrder()
    {
        var t = new DataTable(File.ReadAllText(Repo("tools/Tables/PlaneData.txt")));
        Assert.Equal(10, t.Count);
        var planes = t.ConvertAll(new PlaneData().GetData);
        for (int i = 0; i < planes.Count; i++)
            Assert.Equal((i, i + 1), (planes[i].Id, planes[i].PlaneType));
        var bomb = planes[3];
        Assert.Equal((1500, "plane_bomb", 600f, 560f, "plane_4", 15, 2, "PlaneName_Bomb"),
            (bomb.Cost, bomb.PrefabName, bomb.Speed, bomb.AtkRange, bomb.Icon, bomb.AtkLv, bomb.SpdLv, bomb.Name));
    }

    /// <summary>
    /// The path is resolved from this source file's directory through CallerFilePath, so the table
    /// is found whatever the working directory is.
    /// </summary>
    static string Repo(string path, [CallerFilePath] string self = "") => Path.Combine(Path.GetDirectoryName(self), "..", path);
}

/// <summary>Language files: key=value lines, read alike with LF or CRLF line ends.</summary>
public class LocalizationTests
{
    public class CrlfFile : DispatchProxy
    {
        /// <summary>
        /// Every call on the proxy returns the same text asset, so any language file the manager
        /// asks for gets these CRLF lines, including a blank one and a value containing '='.
        /// </summary>
        protected override object Invoke(MethodInfo method, object[] args) => new UnityEngine.TextAsset("Title=Hi\r\n\r\nSum=a=b\r\n");
    }

    [Fact]
    public void CrlfLinesAndBlankLinesReadAsKeyAndValue()
    {
        var loc = new LocalizationManager(DispatchProxy.Create<IAssetManager, CrlfFile>(), eUIType.UGUI);
        loc.SetLanguage(eLanguage.En);
        // The value keeps everything after the first '=', so Sum reads "a=b".
        Assert.Equal(("Hi", "a=b"), (loc.GetStr("Title"), loc.GetStr("Sum")));
    }
}

public class ColorRuleTests
{
    [Theory]
    [InlineData(eColor.All, eColor.Red, true)]
    [InlineData(eColor.Blue, eColor.Blue, true)]
    [InlineData(eColor.Red, eColor.Yellow, false)]
    [InlineData(eColor.Red, eColor.All, false)]
    public void OnlyAllOrTheSameColourCanShoot(eColor plane, eColor enemy, bool can)
    {
        // A plane of colour All shoots any enemy, but an enemy of colour All is shot only by a
        // matching plane, so Red against All is false.
        Assert.Equal(can, GameStatic.IsColorCanShoot(plane, enemy));
    }
}
