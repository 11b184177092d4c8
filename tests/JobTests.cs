/*
 * Runs xunit checks of the map generator and the player against the engine stub. Each test builds
 * its objects through Started, which records the GameObject, lets the test set fields and then
 * sends Start. Dispose destroys every recorded object and clears the static input, so the next
 * test begins from an empty frame. The constructor resets Mapscale to 8 by 6, so each map is
 * expected to have 48 nodes.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// One class, so that the tests, which share the scripts' static state, run one at a time.
public class JobTests : System.IDisposable
{
    /// <summary>
    /// Holds every GameObject built through Started, plus the tile prefabs. A generator left alive
    /// by one test would make the next Generator come out null, as the second test shows.
    /// </summary>
    readonly List<GameObject> built = new List<GameObject>();

    public JobTests() => WaveFunctionData.Mapscale = new Vector2Int(8, 6);

    public void Dispose()
    {
        built.ForEach(Object.Destroy);
        Input.axes.Clear();
        Input.heldKeys.Clear();
    }

    /// <summary>
    /// setUp runs before Start is sent, so the fields it sets are already in place at that point.
    /// </summary>
    T Started<T>(System.Action<T> setUp) where T : MonoBehaviour, new()
    {
        var go = new GameObject(typeof(T).Name);
        built.Add(go);
        var component = go.AddComponent<T>();
        setUp(component);
        go.SendMessage("Start");
        return component;
    }

    WaveFunctionCollapse Generator() => Started<WaveFunctionCollapse>(g =>
    {
        g.NodeTypes = Example.Tiles();
        // The prefabs are separate GameObjects, so they are recorded for Dispose too.
        built.AddRange(g.NodeTypes.Select(t => t.Prefab));
        // This is the spacing per cell: the first test expects node (x, y) at (2x, 0, 3y).
        g.offset = new Vector2(2, 3);
    });

    Player Player() => Started<Player>(p =>
    {
        p.cam = new GameObject("Camera");
        p.cam.transform.SetParent(p.transform);
    });

    static List<Transform> Children(Component c) => Enumerable.Range(0, c.transform.childCount).Select(c.transform.GetChild).ToList();

    [Fact]
    public void StartFillsEveryCellWithATileItsNeighboursAllow()
    {
        var map = Generator();
        var nodes = Children(map).ToDictionary(node => node.gameObject.name);
        // Finds the tile type a node holds by matching its single child's name to a prefab name
        // with "(Clone)" added.
        NodeBehaviour Tile(int x, int y) =>
            map.NodeTypes.Single(t => t.Prefab.name + "(Clone)" == nodes[$"Node ({x}, {y})"].GetChild(0).gameObject.name);
        Assert.Equal(48, nodes.Count);
        for (int x = 0; x < 8; x++)
            for (int y = 0; y < 6; y++)
            {
                var node = nodes[$"Node ({x}, {y})"];
                Assert.Equal((x * 2f, 0f, y * 3f, 1), (node.position.x, node.position.y, node.position.z, node.childCount));
                // Front is the +y neighbour and right is the +x neighbour. Checking each cell
                // against the two cells before it covers every adjacent pair once.
                if (y > 0) Assert.Contains(Tile(x, y), Tile(x, y - 1).FrontConnections.CombatibleNodes);
                if (x > 0) Assert.Contains(Tile(x, y), Tile(x - 1, y).RightConnections.CombatibleNodes);
            }
    }

    [Fact]
    public void ASecondGeneratorLeavesTheFirstMapAndALaterOneTakesOver()
    {
        var first = Generator();
        var cells = Children(first);
        // Started always returns the component it added, so this holds only if the second
        // generator was destroyed. The stub's == counts that as null, which Assert.Null would not.
        Assert.True(Generator() == null);
        Assert.Same(first, WaveFunctionCollapse.Instance);
        Assert.Equal(cells, Children(first));

        Object.Destroy(first.gameObject);
        var next = Generator();
        Assert.Same(next, WaveFunctionCollapse.Instance);
        Assert.Equal(48, next.transform.childCount);
    }

    [Fact]
    public void OnlyAFrameWithRHeldBuildsAFreshMap()
    {
        var map = Generator();
        var old = Children(map);
        map.gameObject.SendMessage("Update");
        Assert.Equal(old, Children(map));

        Input.heldKeys.Add(KeyCode.R);
        map.gameObject.SendMessage("Update");
        Assert.All(old, node => Assert.True(node == null));
        Assert.Equal(48, map.transform.childCount);
        Assert.All(Children(map), node => Assert.Equal(1, node.childCount));

        // No tile is allowed both in front of one and right of another.
        var front = new Connections { CombatibleNodes = { map.NodeTypes[0] } };
        foreach (var tile in map.NodeTypes)
            (tile.FrontConnections, tile.RightConnections) = (front, new Connections { CombatibleNodes = { map.NodeTypes[1] } });
        // All tiles now share one front list, so clearing it below empties every tile's front
        // connections at once.
        map.gameObject.SendMessage("Update");
        Assert.Equal(48, map.transform.childCount);

        front.CombatibleNodes.Clear();
        // Reflection's Invoke inside SendMessage wraps whatever Update throws in a
        // TargetInvocationException.
        Assert.Throws<System.Reflection.TargetInvocationException>(() => map.gameObject.SendMessage("Update"));
        // After the shared list is restored, the test expects the next R frame to build a full map
        // again after the failed one.
        front.CombatibleNodes.Add(map.NodeTypes[0]);
        map.gameObject.SendMessage("Update");
        Assert.Equal(48, map.transform.childCount);
    }

    [Fact]
    public void StartLocksAndHidesTheCursor()
    {
        Cursor.lockState = CursorLockMode.None;
        Cursor.visible = true;
        Player();
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        Assert.False(Cursor.visible);
    }

    [Fact]
    public void ADiagonalMovesNoFasterAlongTheBodysFacing()
    {
        var player = Player();
        Input.axes["Horizontal"] = 1;
        Input.axes["Vertical"] = 1;
        Input.axes["Mouse X"] = 9; // 90 degrees to the right
        player.gameObject.SendMessage("Update");
        player.gameObject.SendMessage("FixedUpdate");
        Assert.Equal("(0.03, 0.00, -0.03)", $"{player.transform.position}"); // 0.04 / sqrt(2) each way
    }

    [Fact]
    public void MouseTurnsTheBodyAndPitchesOnlyTheCameraUpTo90Degrees()
    {
        var player = Player();
        Input.axes["Mouse X"] = 3;
        Input.axes["Mouse Y"] = 10;
        player.gameObject.SendMessage("Update"); // a frame with no physics step
        // Mouse X 3 is expected to turn the body 30 degrees, giving forward (sin 30°, 0, cos 30°)
        // = (0.50, 0, 0.87), which matches the 9-for-90 of the test above. Mouse Y 10 would pitch
        // 100 degrees but is expected to stop at 90, so the camera's own forward points straight
        // up.
        Assert.Equal("(0.50, 0.00, 0.87)", $"{player.transform.rotation * Vector3.forward}");
        Assert.Equal("(0.00, 1.00, 0.00)", $"{player.cam.transform.localRotation * Vector3.forward}");
    }
}
