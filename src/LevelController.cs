/*
 * Builds an endless track along +Z out of reusable tile objects. Start applies fog, the lightmap,
 * light probes and a global reflection texture, then clones every child tile into the usableTiles
 * pool and parks the whole pool far behind the start. While the game is starting or running,
 * Update takes tiles from the pool and places them end to end until the track reaches 250 units
 * past the car. It also returns tiles that have fallen behind the camera's near limit to the pool.
 * Which tile comes next follows each tile's type, its allowed next types and its repeat range.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(LightProbeGroup))]
public class LevelController : MonoBehaviour
{

    #region Static Members
    
    // Access to singleton instance.
    // ==========================================================================================
    private static LevelController _instance;
    public static LevelController instance
    {
        get {
            if (_instance == null)
                _instance = FindObjectOfType<LevelController>();
            return _instance;
        }
    }
    
    #endregion

    #region Cache Members
    
	private Transform _carTransform;
    
    #endregion

    #region Level Members

    public Texture2D lightmapTexture;
    public Texture2D skyboxTexture;
    public Cubemap reflectionTexture;

    public Color fogColor;

    public LightProbes lightprobes;
    public HSVSettings hsvSettings;

    public Transform lightZoneTransform;
    public Transform darkZoneTransform;

    public List<LevelTile> activeTiles;
    public List<LevelTile> usableTiles;
    
    /// <summary>
    /// The Z where the most recently placed tile starts, not where it ends; prepareNewTile adds
    /// that tile's length to get the next start.
    /// </summary>
    private float currentZEnd = -20;
    
    /// <summary>
    /// currentRepeatCount counts the tiles placed since the type last changed; totalRepeatCount is
    /// the run length drawn for that type.
    /// </summary>
    private int currentRepeatCount;
    private int totalRepeatCount;

    
    /// <summary>
    /// Converts to HSB, scales brightness and saturation by the level's factors and converts back,
    /// keeping the hue. For example, brightness 0.8 with bFactor 0.5 becomes 0.4.
    /// </summary>
    public Color adjustedColor(Color originalColor)
    {
        HSBColor hsv = HSBColor.FromColor(originalColor);

        hsv.b = hsv.b * hsvSettings.bFactor;
        hsv.s = hsv.s * hsvSettings.sFactor;

        return hsv.ToColor();
    }

    LevelTile getLastTile()
    {
        // Assumes at least one active tile; getNextTile checks the count before calling this.
        return activeTiles[activeTiles.Count - 1];
    }

    LevelTile getNextTile()
    {
        if (activeTiles.Count == 0)
        {
            // The first tile of an empty track is whichever tile sits at the front of the pool.
            return usableTiles[0];
        }
        else
        {
            LevelTile activeTile = getLastTile();
            
            // While the current run is shorter than its drawn length, another tile of the same
            // type is placed.
            if (currentRepeatCount < totalRepeatCount)
            {
                return getUsableTileWithType(activeTile.tileType);
            }
            else
            {
                //select next suitable random tile
                LevelTile nextTile = getNextTilewithTypes(activeTile.nextTileTypes);

                // If none of the allowed next types can be found in the pool or cloned, the run
                // continues with the current type.
                if (nextTile == null)
                {
                    nextTile = getUsableTileWithType(activeTile.tileType);
                }

                // Unity's integer Random.Range excludes the maximum, so a tile with minRepeat 2
                // and maxRepeat 4 gets a run of 2 or 3.
                totalRepeatCount = UnityEngine.Random.Range(nextTile.minRepeat, nextTile.maxRepeat);
                currentRepeatCount = 0;

                return nextTile;
            }
        }
    }

    LevelTile getNextTilewithTypes(int[] tileTypes)
    {
        //random
        for (int i = 0; i < tileTypes.Length; i++)
        {
            // Fisher–Yates shuffle done in place, so it reorders the tile's own nextTileTypes
            // array. The first type found in the pool after shuffling wins, which gives a random
            // pick among the available types.
            int tmp = tileTypes[i];
            int r = UnityEngine.Random.Range(i, tileTypes.Length);
            tileTypes[i] = tileTypes[r];
            tileTypes[r] = tmp;
        }


        //find a usable one
        foreach (int tileType in tileTypes)
        {
            foreach (LevelTile tile in usableTiles)
            {
                if (tile.tileType == tileType)
                {
                    return tile;
                }
            }
        }

        //create one
        foreach (LevelTile tile in activeTiles)
        {
            foreach (int tileType in tileTypes)
            {
                if (tile.tileType == tileType)
                {
                    //make a copy of that tile
                    GameObject tileGO = Instantiate(tile.gameObject);
                    tileGO.name = tile.name;

                    tileGO.transform.SetParent(transform, true);
                    usableTiles.Add(tileGO.GetComponent<LevelTile>());

                    return tileGO.GetComponent<LevelTile>();
                }
            }
        }

        return null;
    }

    LevelTile getUsableTileWithType(int tileType)
    {
        //find a usable one
        foreach (LevelTile tile in usableTiles)
        {
            if (tile.tileType == tileType)
            {
                return tile;
            }
        }
        
        //create one
        foreach (LevelTile tile in activeTiles)
        {
            if (tile.tileType == tileType)
            {
                //make a copy of that tile
                GameObject tileGO = Instantiate(tile.gameObject);
                tileGO.name = tile.name;
                
                tileGO.transform.SetParent(transform, true);
                usableTiles.Add(tileGO.GetComponent<LevelTile>());
                
                return tileGO.GetComponent<LevelTile>();
            }
        }

        return null;
    }

    void prepareNewTile()
    {
        //choose the tile
        LevelTile newTile = getNextTile();
        // Counted here rather than in getNextTile, so the first tile of a new run, for which
        // getNextTile resets the count to zero, counts as one.
        currentRepeatCount++;
        
        //activate tile
        usableTiles.Remove(newTile);
        
        //move to add end of current tiles
        float startZ = activeTiles.Count > 0 ? activeTiles[activeTiles.Count - 1].tileLength + currentZEnd : -20;
        currentZEnd = startZ;
        activeTiles.Add(newTile);
        
        //set position
        newTile.transform.position = new Vector3(0f, 0f, startZ);
    }
    
    public void resetLevel()
    {
        foreach (LevelTile tile in activeTiles)
        {
            usableTiles.Add(tile);
        }
        
        activeTiles.Clear();
        
        foreach (LevelTile tile in usableTiles)
        {
            // Pooled tiles are parked at z -2000, away from the visible track.
            tile.transform.position = new Vector3(0, 0f, -2000);
        }
        
        // With the track empty, the next prepareNewTile ignores this value and places the first
        // tile at -20.
        currentZEnd = 0;
    }

    #endregion

    #region MonoBehaviour Overrides

    private void Start()
    {
        RenderSettings.fogColor = fogColor;
        
        LightmapData lightmapData = new LightmapData();
        lightmapData.lightmapFar = lightmapTexture;
        
        LightmapSettings.lightProbes = lightprobes;
        LightmapSettings.lightmapsMode = LightmapsMode.NonDirectional;
        LightmapSettings.lightmaps = new LightmapData[]{ lightmapData };
        
        Shader.SetGlobalTexture("_ReflectionTex", reflectionTexture);
        
        // The car transform is cached once here; Update checks GameController.carController for
        // null but then reads this cached reference.
        _carTransform = GameController.carController.transform;



        List<LevelTile> tileCopies = new List<LevelTile>();
        
        foreach (LevelTile tile in GetComponentsInChildren<LevelTile>())
        {
            usableTiles.Add(tile);
        }
        
        foreach (LevelTile tile in usableTiles)
        {
            // Each original gets at least two clones, or maxRepeat clones when that is larger, so
            // a long run of one type can be built from the pool. Clones are collected in a
            // separate list because usableTiles is being iterated.
            for (int i = 0; i < Mathf.Max(tile.maxRepeat, 2); i++)
            {
                GameObject tileGO = Instantiate(tile.gameObject);
                tileGO.name = tile.name;
                
                tileGO.transform.SetParent(transform, true);
                tileCopies.Add(tileGO.GetComponent<LevelTile>());
            }
        }

        foreach (LevelTile tile in tileCopies)
        {
            usableTiles.Add(tile);
        }
        
        // Puts every tile, originals and clones alike, into the pool and parks it.
        resetLevel();
    }

    private void Update()
    {
        if (GameController.gameStatus == GameStatus.INGAME ||
            GameController.gameStatus == GameStatus.STARTING)
        {
            if (GameController.carController != null)
            {
                // Keeps placing tiles until the latest tile starts at least 250 units ahead of the
                // car.
                while (currentZEnd < (_carTransform.position.z + 250))
                {
                    prepareNewTile();
                }
                
                // At least one tile is always kept, so getLastTile and the next start position
                // still have a tile to work from. A tile is recycled once its far end is behind
                // the camera's near limit.
                while (activeTiles.Count > 1 && 
                       activeTiles[0].transform.position.z + activeTiles[0].tileLength < CameraController.instance.cameraNearLimit)
                {
                    usableTiles.Add(activeTiles[0]);
                    activeTiles.RemoveAt(0);
                }
            }
        }
    }

    #endregion
}
