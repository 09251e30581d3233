/*
 * Describes one track piece for LevelController: its type, its allowed next types and its repeat
 * range. Its length is taken from the Z size of the ground mesh bounds in Awake.
 */
using UnityEngine;

public class LevelTile : MonoBehaviour {
    public float tileLength;

    public MeshFilter tileGround;

    public int tileType;
    public int[] nextTileTypes;

    public int minRepeat;
    public int maxRepeat;

    public float lightProbeZOffset;

    void Awake()
    {
        tileLength = tileGround.sharedMesh.bounds.size.z;
    }
}
