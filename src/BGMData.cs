/*
 * Maps each ID value to an audio clip by using the enum's integer as the array index, so 无 reads
 * index 0.
 */
using UnityEngine;

//背景音乐
public class BGMData : ScriptableObject//背景音乐
{
    public AudioClip[] clips = new AudioClip[(int)ID.Count];

    public enum ID//音效的枚举
    {
        无 = 0,
        逗趣1, 战斗1, 哀伤1, 上清观1, 夜晚1, 结界, 登录, 紧张,
        Count
    }

    public AudioClip GetClip(ID idx)
    {
        return clips[(int)idx];
    }
}
