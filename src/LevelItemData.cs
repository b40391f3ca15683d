/// <summary>
/// An item of a TrapList asset.
/// </summary>
[System.Serializable]
public class LevelItemData
{
}
