/*
 * Maps an ID to the best score recorded for it. Team empties it on a new game and saves and
 * restores it as a list of Node pairs.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


public class TuPu 
{
	[Serializable]
	public struct Node 
	{
		public int id;
		public float score;
	}
	
	private Dictionary<int, float> _adeptMap = new Dictionary<int, float>();
	
	public TuPu()
	{
	}
	
	public void Clear()
	{
		_adeptMap.Clear();
	}
	
	public bool IsAdept(int id)
	{
		return true;
	}
	
	/// <summary>
	/// A repeat keeps the higher score: 60 then 45 leaves 60.
	/// </summary>
	public void AddAdept(int id, float score)
	{
		if(_adeptMap.ContainsKey(id))
		{
			_adeptMap[id] = Mathf.Max(_adeptMap[id], score);
		}
		else
		{
			_adeptMap.Add(id, score);
		}
	}
	
	public float QueryScore(int id)
	{
		if(_adeptMap.ContainsKey(id))
		{
			return _adeptMap[id];
		}
		
		return 0;
	}
	
	public List<TuPu.Node> GetData()
	{
		List<TuPu.Node> tns = new List<TuPu.Node>();
		foreach(KeyValuePair<int, float> kv in _adeptMap)
		{
			tns.Add(new Node(){id = kv.Key, score = kv.Value});
		}
		
		return tns;
	}
	
	/// <summary>
	/// Replaces all entries; a duplicate ID in data makes Add throw.
	/// </summary>
	public void SetData(List<TuPu.Node> data)
	{
		_adeptMap.Clear();
		data.ForEach(delegate (TuPu.Node x)
		{
			_adeptMap.Add(x.id, x.score);
		});
	}
}
