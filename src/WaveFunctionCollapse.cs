/*
 * Fills a Mapscale grid with random tiles in one pass, column by column, choosing each tile from
 * the types its placed neighbours at y-1 (front list) and x-1 (right list) allow. Start must set
 * Instance before building, because each Node reads it while being created. Holding R destroys
 * every tile and rebuilds the grid.
 */
using System.Collections.Generic;
using UnityEngine;

public class WaveFunctionCollapse : MonoBehaviour
{
    public NodeBehaviour[] NodeTypes;

    public static WaveFunctionCollapse Instance { get; private set; }

    public Vector2 offset = Vector2.one;

    /// <summary>
    /// Sized from Mapscale when the component is created; the reset re-reads it.
    /// </summary>
    Node[,] nodes = new Node[WaveFunctionData.Mapscale.x, WaveFunctionData.Mapscale.y];

    void Start()
    {
        // If there is an instance, and it's not me, delete myself.
        if (Instance != null && Instance != this)
        {
            // A duplicate removes its whole GameObject and skips building.
            Destroy(this.gameObject);
            return;
        }
        else
        {
            Instance = this;
        }

        CreateNodeMap();
    }

    void CreateNodeMap()
    {
        for (int x = 0; x < WaveFunctionData.Mapscale.x; x++)
        {
            for (int y = 0; y < WaveFunctionData.Mapscale.y; y++)
            {
                // With x in the outer loop and y in the inner loop, both of these cells are
                // already filled whenever they lie inside the map.
                Vector2 FrontNodePos = new Vector2(x, y - 1);
                Vector2 RightNodePos = new Vector2(x - 1, y);

                // Cells with x = 0 and y > 0 only have a front neighbour.
                if (isInsideMap(FrontNodePos) && !isInsideMap(RightNodePos))
                {
                    NodeBehaviour[] array = nodes[x, y - 1].nodetype.FrontConnections.CombatibleNodes.ToArray();
                    // Random.Range excludes its upper bound, so the index stays within the array;
                    // each connection list must be non-empty.
                    CreateNode(new Vector2Int(x, y), array[Random.Range(0, array.Length)]);
                }
                else if (!isInsideMap(FrontNodePos) && isInsideMap(RightNodePos))
                {
                    NodeBehaviour[] array = nodes[x - 1, y].nodetype.RightConnections.CombatibleNodes.ToArray();
                    CreateNode(new Vector2Int(x, y), array[Random.Range(0, array.Length)]);
                }
                else if (isInsideMap(FrontNodePos) && isInsideMap(RightNodePos))
                {
                    // Keeps only tiles allowed by both placed neighbours, or, where there is none, those
                    // that the front neighbour allows.
                    List<NodeBehaviour> CombatibleNodesfromFront = nodes[x, y - 1].nodetype.FrontConnections.CombatibleNodes;
                    List<NodeBehaviour> Combatible = new List<NodeBehaviour>();
                    foreach (NodeBehaviour nd in CombatibleNodesfromFront)
                    {
                        if (nodes[x - 1, y].nodetype.RightConnections.CombatibleNodes.Contains(nd))
                        {
                            Combatible.Add(nd);
                        }
                    }

                    // E.g. front allows {A, B} and right allows {C}: the intersection is empty, so
                    // A or B is chosen.
                    if (Combatible.Count == 0)
                    {
                        Combatible.AddRange(CombatibleNodesfromFront);
                    }
                    CreateNode(new Vector2Int(x, y), Combatible[Random.Range(0, Combatible.Count)]);
                }
                else if(!isInsideMap(FrontNodePos) && !isInsideMap(RightNodePos))
                {
                    // The origin cell has no neighbours, so any type in NodeTypes can be chosen.
                    CreateNode(new Vector2Int(x, y), NodeTypes[Random.Range(0, NodeTypes.Length)]);
                }
            }
        }
    }

    bool isInsideMap(Vector2 pos)
    {
        return (pos.x >= 0 && pos.x <= WaveFunctionData.Mapscale.x - 1 && pos.y >= 0 && pos.y <= WaveFunctionData.Mapscale.y - 1);
    }

    void CreateNode(Vector2Int pos, NodeBehaviour nodetype)
    {
        Node node = new Node(pos, nodetype);
        // Stored so later cells can read this tile's connections.
        nodes[pos.x, pos.y] = node;
    }

    //reset Map

    private void Update()
    {
        // GetKey is true on every frame the key is held, so the map is rebuilt on each of those
        // frames.
        if (Input.GetKey(KeyCode.R))
        {
            foreach (Node node in nodes)
            {
                node?.DestroyNode();
            }

            nodes = new Node[WaveFunctionData.Mapscale.x, WaveFunctionData.Mapscale.y];
            CreateNodeMap();
        }
    }
}
