/// <summary>
/// retCode values of the game server's replies: Success is the reply of a request that was done.
/// </summary>
public enum JSONErrorCheck
{
	Success			= 1,
}
