/// <summary>
/// A push notification read by an IncomingPushReaderInterface.
/// </summary>
public class IncomingPushData
{
}
