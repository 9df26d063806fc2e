/// <summary>
/// Values follow declaration order with UNDEFINED as 0. Appending keeps the existing numbers.
/// </summary>
public enum CreationType {
	UNDEFINED,		// only used on Cloud!
	COMMUNITY,
	STORY,
	EMBEDDED,
	TUTORIAL,
	USER
}

public enum ContentType {
	UNDEFINED,		// only used on Cloud!
	CREATION,
}
