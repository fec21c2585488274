/*
 * Records activated portal destinations keyed by event ID and converts them to and from a Node
 * list for saving.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class Portal
{
    [Serializable]
    public struct Node
    {
        public int eventID;
        public string scenePath;
        public string rolePos;
        public string camPos;
        public string sceneName;
    }

    Dictionary<int, Node> _activedScene = new Dictionary<int, Node>();

    public void Clear()
    {
        _activedScene.Clear();
    }
    public bool IsActive(int id)
    {
        return _activedScene.ContainsKey(id);
    }
    public void Active(int id,string sPath,string rolePos,string camPos,string sName)
    {
        Node node;
        // Only the first activation of an ID is stored; later paths or positions for it are
        // ignored.
        if (IsActive(id))
        {
            return;
        }
        node.eventID = id;
        node.scenePath = sPath;
        node.rolePos = rolePos;
        node.camPos = camPos;
        node.sceneName = sName;
        _activedScene.Add(id, node);
    }

    public List<Node> GetData()
    {
        return new List<Node>(_activedScene.Values);
    }
    public void SetData(List<Node> data)
    {
        _activedScene.Clear();
        // A repeated eventID in data makes Dictionary.Add throw.
        data.ForEach(x =>
        {
            _activedScene.Add(x.eventID, x);
        });
    }
}
