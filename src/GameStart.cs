/*
 * Awake runs ResMgr and CsvMgr setup, each guarded by its own isInit flag.
 */
using UnityEngine;

// 游戏启动: 挂在Login场景中UIF_Launch旁, 每次进入Login都会唤醒, 只初始化一次
public class GameStart : MonoBehaviour
{
    void Awake()
    {
        if (!ResMgr.isInit) ResMgr.Init();
        if (!CsvMgr.isInit) CsvMgr.Init();
    }
}
