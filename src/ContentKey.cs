/// <summary>
/// The id of a creation (a level) and the kind of creation it is.
/// </summary>
public struct ContentKey
{
	public CreationType Type;
	public string Id;

	public ContentKey(CreationType type, string id)
	{
		Type = type;
		Id = id;
	}

	public override string ToString()
	{
		return Type + "/" + Id;
	}
}
