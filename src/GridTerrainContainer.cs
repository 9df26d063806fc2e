/// <summary>
/// The level's terrain blocks: how many the level allows and how many are used, reported to the HUD.
/// </summary>
public class GridTerrainContainer
{
	public int Limit { get; private set; }
	public int Used { get; private set; }

	public GridTerrainContainer(int limit)
	{
		Limit = limit;
	}

	public void Report()
	{
		Singleton.SiEventManager.RaiseSiEvent(new GameUI.ChangeGridTerrainLimitEvent { used = Used, max = Limit });
	}
}
