/// <summary>
/// A news entry with more than a title and a text; no such entry is made by this version.
/// </summary>
public class ComplexNewsFeedData : SimpleNewsFeedData
{
}
