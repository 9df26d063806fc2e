/// <summary>
/// A block of the level's terrain grid.
/// </summary>
public static class GridTerrainBlockData
{
	public enum TerrainType
	{
		GROUND,
		SAND,
		STONE
	}
}
