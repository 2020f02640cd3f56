/*
 * Holds the grid's shared 0.8-unit cell size and origin; firstXMesh and firstYMesh are never
 * assigned, so both stay 0.
 */
using UnityEngine;

public class MeshManager
{

    public static readonly float meshYLength = 0.8f;
    public static readonly float meshXLength = 0.8f;
    private static int[][] meshManager;
    public static readonly float firstXMesh;
    public static readonly float firstYMesh;
    public static readonly float lastXMesh = 13.6f;
    public static readonly float lastYMesh = 13.6f;


}
