/*
 * Drives the scripts without the engine. It builds three tile types with their allowed neighbours,
 * starts a map generator and prints it, then regenerates the map with R held for one frame. It
 * then runs a player through ten frames of movement and mouse input and prints its pose and the
 * cursor state. Each engine callback is sent by name through SendMessage, and input goes into the
 * static Input tables before the frame that reads it.
 */
using System;
using System.Linq;
using UnityEngine;

// Plays the engine's part for the scripts.
public static class Example
{
    // Water, sand and grass with blank placeholder prefabs; all allow sand, so neighbours always share one.
    public static NodeBehaviour[] Tiles()
    {
        var tiles = "~:.".Select(c => new NodeBehaviour { name = c.ToString(), Prefab = new GameObject(c.ToString()) }).ToArray();
        Connections Allowed(string names) => new Connections { CombatibleNodes = tiles.Where(t => names.Contains(t.name)).ToList() };
        // These arrays are indexed like tiles: front[i] lists the tiles allowed at y+1 of tiles[i]
        // and right[i] those allowed at x+1, as the tests check. For example, "~" accepts only "~"
        // and ":" either way, while "." accepts ":" and "." to its right.
        string[] front = { "~:", ":.", "~:." }, right = { "~:", "~:.", ":." };
        for (int i = 0; i < tiles.Length; i++)
        {
            tiles[i].FrontConnections = Allowed(front[i]);
            tiles[i].RightConnections = Allowed(right[i]);
        }
        return tiles;
    }

    /// <summary>
    /// Each printed row is one y, and character x is the first letter of the node's first child, so
    /// a clone named "~(Clone)" prints "~". With Mapscale (24, 8), cell (3, 2) is child 3*8+2 = 26.
    /// </summary>
    static void PrintMap(Transform map)
    {
        // Nodes are children in the order they are built: x outer, y inner.
        for (int y = 0; y < WaveFunctionData.Mapscale.y; y++)
            Console.WriteLine(string.Concat(Enumerable.Range(0, WaveFunctionData.Mapscale.x)
                .Select(x => map.GetChild(x * WaveFunctionData.Mapscale.y + y).GetChild(0).gameObject.name[0])));
    }

    static void Main()
    {
        WaveFunctionData.Mapscale = new Vector2Int(24, 8);
        var generator = new GameObject("Map").AddComponent<WaveFunctionCollapse>();
        generator.NodeTypes = Tiles();
        generator.gameObject.SendMessage("Start");
        Console.WriteLine("Map at start (rows y, columns x):");
        PrintMap(generator.transform);

        // R is held for exactly one Update and cleared right after, so the player's frames below
        // do not see it.
        Input.heldKeys.Add(KeyCode.R);
        generator.gameObject.SendMessage("Update");
        Input.heldKeys.Clear();
        Console.WriteLine("After a frame with R held:");
        PrintMap(generator.transform);

        var player = new GameObject("Player").AddComponent<Player>();
        player.cam = new GameObject("Camera");
        player.cam.transform.SetParent(player.transform);
        player.gameObject.SendMessage("Start");
        Input.axes["Horizontal"] = 1;
        Input.axes["Vertical"] = 1;
        Input.axes["Mouse X"] = 0.9f;
        Input.axes["Mouse Y"] = 1;
        // Each frame sends Update and then FixedUpdate, in that order, to the player's components.
        for (int frame = 0; frame < 10; frame++)
        {
            player.gameObject.SendMessage("Update");
            player.gameObject.SendMessage("FixedUpdate");
        }
        Console.WriteLine($"Player after 10 frames: position {player.transform.position}, facing {player.transform.rotation * Vector3.forward}");
        Console.WriteLine($"Cursor {Cursor.lockState}, visible {Cursor.visible}");
    }
}
