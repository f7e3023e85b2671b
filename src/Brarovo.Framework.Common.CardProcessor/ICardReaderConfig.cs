namespace Brarovo.Framework.Common.CardProcessor
{
	/// <summary>
	/// Card reader settings.
	/// </summary>
	public interface ICardReaderConfig
	{
	}

	/// <summary>
	/// How a HID waiter lock reports its key.
	/// </summary>
	public enum WaiterLockHidMode
	{
		KeyInitiated
	}
}
