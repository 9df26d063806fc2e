/// <summary>
/// The level's terrain blocks: how many the level allows and how many are used; every change is
/// reported to the HUD.
/// </summary>
public class GridTerrainContainer
{
	public int Limit { get; private set; }
	public int Used { get; private set; }

	public GridTerrainContainer(int limit)
	{
		Limit = limit;
	}

	/// <summary>Blocks drawn (a positive count) or erased (a negative one).</summary>
	public void ChangeUsed(int count)
	{
		Used += count;
		Report();
	}

	public void Report()
	{
		Singleton.SiEventManager.RaiseSiEvent(new GameUI.ChangeGridTerrainLimitEvent { used = Used, max = Limit });
	}
}
