using System.IO;
using RPGBase;
using UnityEngine;
using Xunit;

public class DataTests
{
    [Fact]
    public void ResLoaderTrimsThePathToTheResourceName()
    {
        EngineLoop.Reset();
        // The path is cut after "Resources/" and at the first dot, as ResPath builds it.
        Assert.NotNull(ResLoader.Load<CfgMgr>(ResPath.Mgr_ItemPath));
        Assert.NotNull(ResLoader.Load<GameObject>(ResPath.UI_PanelPath_Login));
        // Without "Resources/" nothing is loaded.
        Assert.Null(ResLoader.Load<TextAsset>(Application.dataPath + "/Csv/lishuo.csv"));
    }

    [Fact]
    public void CsvMgrReadsTheLevelTablesThroughResources()
    {
        EngineLoop.Reset();
        CsvMgr.Init();
        FtAttr hero = CsvMgr.QueryFtAttr((int)ID.李朔, 1);
        TableFile table = new TableFile(Application.dataPath + "/Resources/Csv/lishuo.csv");
        // Row 0 is the header; hero attack is scaled to 60%.
        Assert.Equal(table.GetInt(1, 1, 0), hero.m_HP);
        Assert.Equal((int)(table.GetInt(1, 2, 0) * 0.6f), hero.m_Str);
        Assert.NotNull(CsvMgr.QueryMonsterAttr(MonsterData.Type.普通, 1));
        Assert.Null(CsvMgr.QueryFtAttr((int)ID.李朔, 9999));
    }

    [Fact]
    public void TableFileCountsShortRowsAndFallsBackOnBadCells()
    {
        EngineLoop.Reset();
        string dir = Path.Combine(Application.dataPath, "Resources", "TestCsv");
        Directory.CreateDirectory(dir);
        File.WriteAllText(Path.Combine(dir, "t.csv"), "level,HP,Str\r\n1,x,\r\n2\r\n3,30,2.5\r\n");
        TableFile t = new TableFile(Application.dataPath + "/Resources/TestCsv/t.csv");
        // Five lines, of which "2" and the trailing empty one are short.
        Assert.Equal(3, t.Height);
        Assert.Equal(7, t.GetInt(1, 1, 7));
        Assert.Equal(9, t.GetInt(1, 2, 9));
        Assert.Equal(2.5f, t.GetFloat(3, 2, 0f));
        Assert.Equal(4f, t.GetFloat(1, 1, 4f));
        Assert.False(t.GetBool(3, 0, true));
    }
}
