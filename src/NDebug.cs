using System;

public static class NDebug
{
	/// <summary>
	/// Logs the message and throws when the condition does not hold.
	/// </summary>
	public static void Assert( bool condition, string message )
	{
		if (condition == false)
		{
			UnityEngine.Debug.LogError( message );
			throw new Exception( message );
		}
	}
}
