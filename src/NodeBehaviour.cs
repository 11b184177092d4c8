/*
 * Asset for one tile type: its prefab, plus the types allowed in the next cell along y
 * (FrontConnections) and along x (RightConnections).
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "NodeData", menuName = "WaveFunc/NodeData", order = 1)]
public class NodeBehaviour : ScriptableObject
{
    public GameObject Prefab;

    public Connections FrontConnections;

    public Connections RightConnections;

    public string name = "";
}

[System.Serializable]
public class Connections
{
    public List<NodeBehaviour> CombatibleNodes = new List<NodeBehaviour>();
}
