namespace Brarovo.Framework
{
	/// <summary>
	/// Logging of the application that is being started.
	/// </summary>
	public class LogWrapper
	{
	}
}
