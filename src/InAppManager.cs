/// <summary>
/// The store's in-app purchases.
/// </summary>
public class InAppManager
{
	/// <summary>True while the store replays purchases made earlier (a restore).</summary>
	public bool Restoring { get; set; }
}
