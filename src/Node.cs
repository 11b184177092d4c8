/*
 * Wraps one placed tile: a holder object for its grid cell under the generator, with the tile
 * type's prefab spawned as its child, so destroying the holder removes both.
 */
using UnityEngine;

public class Node
{
    public GameObject NodeObject;

    public NodeBehaviour nodetype;

    public Node(Vector2 pos, NodeBehaviour nodetype)
    {
        NodeObject = new GameObject("Node (" + pos.x + ", " + pos.y + ")");
        // Grid y maps to world z, e.g. cell (3, 2) with offset (2, 2) sits at (6, 0, 4).
        NodeObject.transform.position = new Vector3(pos.x * WaveFunctionCollapse.Instance.offset.x, 0, pos.y * WaveFunctionCollapse.Instance.offset.y);
        NodeObject.transform.SetParent(WaveFunctionCollapse.Instance.transform);
        this.nodetype = nodetype;
        GameObject.Instantiate(nodetype.Prefab, NodeObject.transform);
    }

    public void DestroyNode()
    {
        GameObject.Destroy(NodeObject);
    }
}
