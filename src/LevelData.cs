/// <summary>
/// The current level's data.
/// </summary>
public class LevelData
{
	public GridTerrainContainer GridTerrainContainter { get; private set; }

	public LevelData(LevelSettingsData settings)
	{
		GridTerrainContainter = new GridTerrainContainer(settings.TerrainLimit);
	}
}
