using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One level's objects, loaded from Resources/Level.
/// </summary>
public class AssetLevelData : ScriptableObject
{
    public List<LevelObject> objects;

    public List<LevelObject> GetAllObjects()
    {
        return objects;
    }
}
