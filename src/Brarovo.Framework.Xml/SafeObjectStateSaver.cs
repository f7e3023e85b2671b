using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using log4net;
using log4net.Core;
using Brarovo.Framework.Common;

namespace Brarovo.Framework.Xml
{
	/// <summary>
	/// XML persistence of an object's state: a save keeps the previous file as a backup, a load falls back to it.
	/// </summary>
	public static class SafeObjectStateSaver
	{
		private static readonly ILog Log = LogFactory.Instance.GetLogger(typeof(SafeObjectStateSaver));

		/// <summary>
		/// Writes the object to a temporary file beside the target and swaps it in, keeping the previous file as the backup.
		/// </summary>
		public static void SaveToFile<T>(string path, T obj)
		{
			Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
			var tempPath = path + ".tmp";
			using (var stream = File.Create(tempPath))
			{
				new XmlSerializer(typeof(T)).Serialize(stream, obj);
			}

			if (File.Exists(path))
			{
				File.Replace(tempPath, path, BackupPath(path));
			}
			else
			{
				File.Move(tempPath, path);
			}
		}

		/// <summary>
		/// Loads the object from the file, else from its backup; never throws, logs what happened.
		/// </summary>
		public static LoadState TryLoadFromFileSafe<T>(string path, out T obj)
		{
			return Logged(TryLoadFromFileSafeWithLogEvents(path, out obj));
		}

		/// <summary>
		/// Loads the object from the file, else from its backup; never throws, returns the messages instead of logging them.
		/// </summary>
		public static (LoadState, IEnumerable<LoggingEvent>) TryLoadFromFileSafeWithLogEvents<T>(string path, out T obj)
		{
			var loadEvents = new List<LoggingEvent>();
			var loadState = Read(path, out obj, loadEvents);
			if (loadState == LoadState.Corrupted && Read(BackupPath(path), out obj, loadEvents) == LoadState.Loaded)
			{
				loadState = LoadState.LoadedFromBackup;
				loadEvents.Add(NewEvent(Level.Warn, $"{path} is corrupted, its backup is loaded"));
			}

			return (loadState, loadEvents);
		}

		/// <summary>
		/// Loads the object from the file alone, with no backup.
		/// </summary>
		public static LoadState LoadObject<T>(string path, out T obj)
		{
			var loadEvents = new List<LoggingEvent>();
			return Logged((Read(path, out obj, loadEvents), loadEvents));
		}

		private static LoadState Read<T>(string path, out T obj, List<LoggingEvent> loadEvents)
		{
			obj = default(T);
			if (!File.Exists(path))
			{
				return LoadState.NotFound;
			}

			try
			{
				using (var stream = File.OpenRead(path))
				{
					obj = (T)new XmlSerializer(typeof(T)).Deserialize(stream);
				}

				return LoadState.Loaded;
			}
			catch (Exception e)
			{
				loadEvents.Add(NewEvent(Level.Error, $"Failed to load {path}: {e.GetBaseException().Message}"));
				return LoadState.Corrupted;
			}
		}

		private static string BackupPath(string path)
		{
			return path + ".bak";
		}

		private static LoggingEvent NewEvent(Level level, string message)
		{
			return new LoggingEvent(typeof(SafeObjectStateSaver), Log.Logger.Repository, Log.Logger.Name, level, message, null);
		}

		private static LoadState Logged((LoadState, IEnumerable<LoggingEvent>) result)
		{
			foreach (var loadEvent in result.Item2)
			{
				Log.Logger.Log(loadEvent);
			}

			return result.Item1;
		}
	}
}
