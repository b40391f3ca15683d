/*
 * A ScriptableObject asset, created from the Custom/Items menu, holding an array of LevelItemData.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Custom/Items")]
public class TrapList : ScriptableObject
{
    public LevelItemData[] items;
}
