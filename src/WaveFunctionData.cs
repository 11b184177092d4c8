/*
 * Grid size shared with the generator, 100 by 100 cells.
 */
using JetBrains.Annotations;
using UnityEngine;

public static class WaveFunctionData
{
    public static Vector2Int Mapscale = new Vector2Int(100, 100);
}
