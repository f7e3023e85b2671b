namespace Brarovo.Framework.Xml
{
	/// <summary>
	/// Outcome of loading an object's state from a file.
	/// </summary>
	public enum LoadState
	{
		/// <summary>
		/// The file was read.
		/// </summary>
		Loaded,

		/// <summary>
		/// There is no file; no object is loaded.
		/// </summary>
		NotFound,

		/// <summary>
		/// The file could not be read, its backup could.
		/// </summary>
		LoadedFromBackup,

		/// <summary>
		/// Neither the file nor its backup could be read; no object is loaded.
		/// </summary>
		Corrupted
	}
}
