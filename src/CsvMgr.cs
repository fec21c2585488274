/*
 * Loads fight-attribute tables from CSV files into static dictionaries keyed by level and serves
 * lookups from them. Init reads five player tables and three monster tables, each from a path
 * under the project's Resources/Csv folder. It must run before the Query methods, which otherwise
 * find empty dictionaries and return null. Player rows have four stats scaled down on load, and
 * monster rows are stored as read.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CsvMgr
{
	//路径
    private static string CSV_LS_FightAttr_Path = Application.dataPath + "/Resources/Csv/lishuo.csv";           //以字符路径的方式打包CSV
    private static string CSV_YG_FightAttr_Path = Application.dataPath + "/Resources/Csv/youguang.csv";		//路径拼接 Assets + /Resources/Csv/youguang.csv
    private static string CSV_MF_FightAttr_Path = Application.dataPath + "/Resources/Csv/mufeng.csv";
    private static string CSV_YZS_FightAttr_Path = Application.dataPath + "/Resources/Csv/yizaishui.csv";
    private static string CSV_JSY_FightAttr_Path = Application.dataPath + "/Resources/Csv/jishuye.csv";	
    private static string CSV_Monster_PT_FightAttr_Path = Application.dataPath + "/Resources/Csv/monster_normal.csv";
    private static string CSV_Monster_Elite_FightAttr_Path = Application.dataPath + "/Resources/Csv/monster_elite.csv";
    private static string CSV_Monster_Boss_FightAttr_Path = Application.dataPath + "/Resources/Csv/monster_boss.csv";
    
	//角色战斗属性容器
	private static Dictionary<int, FtAttr> lsFtAttr = new Dictionary<int, FtAttr>();				//以等级为索引
	/// <summary>
	/// Each dictionary maps the level from column 0 of its CSV to that row's attributes.
	/// </summary>
	private static Dictionary<int, FtAttr> ygFtAttr = new Dictionary<int, FtAttr>();
	private static Dictionary<int, FtAttr> mfFtAttr = new Dictionary<int, FtAttr>();
	private static Dictionary<int, FtAttr> yzsFtAttr = new Dictionary<int, FtAttr>();
	private static Dictionary<int, FtAttr> jsyFtAttr = new Dictionary<int, FtAttr>();
	private static Dictionary<int, FtAttr> monsterFtAttr = new Dictionary<int, FtAttr>();
	private static Dictionary<int, FtAttr> eliteFtAttr = new Dictionary<int, FtAttr>();
	private static Dictionary<int, FtAttr> bossFtAttr = new Dictionary<int, FtAttr>();

	//判断是否已初始化
    public static bool isInit { get; set; }
    
    //加载CSV数据到结构体中
    public static void Init()
    {
        // The flag is raised before loading starts, so it reads true even if a table load below
        // throws.
        isInit = true;
		InitPlayerFtAttr(lsFtAttr, CSV_LS_FightAttr_Path);
		InitPlayerFtAttr(ygFtAttr, CSV_YG_FightAttr_Path);
		InitPlayerFtAttr(mfFtAttr, CSV_MF_FightAttr_Path);
		InitPlayerFtAttr(yzsFtAttr, CSV_YZS_FightAttr_Path);
		InitPlayerFtAttr(jsyFtAttr, CSV_JSY_FightAttr_Path);

        //怪物数据集合 
		InitMonsterFtAttr(monsterFtAttr, CSV_Monster_PT_FightAttr_Path);
		InitMonsterFtAttr(eliteFtAttr, CSV_Monster_Elite_FightAttr_Path);
		InitMonsterFtAttr(bossFtAttr, CSV_Monster_Boss_FightAttr_Path);
	}

    #region 玩家角色
    // 获取角色战斗属性
    public static FtAttr QueryFtAttr(int actorID, int level)
    {
        // attr stays null when no case matches or the level is absent. Only the four actor IDs
        // below have a case: any other ID logs an error, while a known ID with a missing level
        // returns null without logging.
        FtAttr attr = null;

        // 为角色选择正确的战斗属性
        switch (actorID)
        {
            case ((int)ID.李朔):
                lsFtAttr.TryGetValue(level, out attr);//取值
                break;
            case ((int)ID.沐风):
                mfFtAttr.TryGetValue(level, out attr);
                break;
            case ((int)ID.幽光):
                ygFtAttr.TryGetValue(level, out attr);
                break;
            case ((int)ID.依栽水):
                yzsFtAttr.TryGetValue(level, out attr);
                break;
            default:
                Debug.LogError("获取战斗属性失败: id=" + actorID + " level=" + level);
                break;
        }
        return attr;
    }
    #endregion

    #region 怪
    // 获取怪物战斗属性
    public static FtAttr QueryMonsterAttr(MonsterData.Type monType, int level)
    {
        // Each branch checks that the level exists before indexing, so an unknown level, or a type
        // outside the three listed, returns null instead of throwing.
        if (monType == MonsterData.Type.普通 && monsterFtAttr.ContainsKey(level))
            return monsterFtAttr[level];
        else if (monType == MonsterData.Type.精英 && eliteFtAttr.ContainsKey(level))
            return eliteFtAttr[level];
        else if (monType == MonsterData.Type.Boss && bossFtAttr.ContainsKey(level))
            return bossFtAttr[level];
        return null;
    }
    #endregion

    #region 角色属性
    // 读取CSV文件的角色属性数据
    static void InitPlayerFtAttr(Dictionary<int, FtAttr> di, string csvName)
    {
        RPGBase.TableFile table = new RPGBase.TableFile(csvName);
        // Clearing first lets Init rebuild the tables without duplicate-key errors from an earlier
        // load.
        di.Clear();
        // The loop starts at row 1, so the first line of each CSV is never read as data.
        for (int row = 1; row < table.Height; ++row)
        {
            FtAttr ftAttr = new FtAttr();
            ftAttr.m_Level  = table.GetInt(row, 0, 1);
            ftAttr.m_HP     = table.GetInt(row, 1, 100);
            // These four stats are multiplied by 0.6f and truncated toward zero: a cell read as 57
            // gives (int)34.2 = 34.
            ftAttr.m_Str    = (int)(table.GetInt(row, 2, 101) * 0.6f);
            ftAttr.m_Def    = (int)(table.GetInt(row, 3, 102) * 0.6f);
            ftAttr.m_Dex    = (int)(table.GetInt(row, 4, 103) * 0.6f);
            ftAttr.m_Alg    = (int)(table.GetInt(row, 5, 104) * 0.6f);
            ftAttr.m_Exp    = table.GetInt(row, 6, 105);
            // Add throws if two rows share a level, so each level may appear only once per file.
            di.Add(ftAttr.m_Level, ftAttr);
        }
    }
    #endregion

    #region 怪属性
    // 读取CSV文件的怪物属性数据
    static void InitMonsterFtAttr(Dictionary<int, FtAttr> di, string csvName)
    {
        RPGBase.TableFile table = new RPGBase.TableFile(csvName);//通过路径名 拿到CSV列表
        di.Clear();
        for (int row = 1; row < table.Height; ++row)//从1开始遍历
        {
            FtAttr ftAttr = new FtAttr();
            ftAttr.m_Level  = table.GetInt(row, 0, 1);//前一个参数是一个行号
            ftAttr.m_HP     = table.GetInt(row, 1, 100);
            // Monster stats are kept as read, unlike the scaled player stats.
            ftAttr.m_Str    = table.GetInt(row, 2, 101);
            ftAttr.m_Def    = table.GetInt(row, 3, 102);
            ftAttr.m_Dex    = table.GetInt(row, 4, 103);
            ftAttr.m_Alg    = table.GetInt(row, 5, 104);
            ftAttr.m_Exp    = table.GetInt(row, 6, 105);
            di.Add(ftAttr.m_Level, ftAttr);
        }
    }
    #endregion
}
