/*
 * Gives access to a change file and an info file, each through its own file manager. Each file is
 * loaded on the first property access and cached until Reload. ChangeLogLevel writes a new change
 * request with status New and arms a watcher on that file. When a rewrite of the file shows a
 * status that is done and not in progress, ChangeFileChanged fires and the watcher is switched
 * off. The Set* methods only change the cached change file, so SaveChangeFile must follow them for
 * the status to reach disk.
 */
using System.IO;
using SupportTool.Helper.Services.Xml;
using SupportTool.LogLevel.Change;
using SupportTool.LogLevel.Change.Exceptions;
using SupportTool.LogLevel.Configuration;
using SupportTool.LogLevel.Info;

namespace SupportTool.LogLevel.Service.Helpers
{
	public class Manager
	{
		public delegate void ChangeFileProgressFinished(ChangeFile cf);
		/// <summary>
		/// Raised with the re-read change file once the request armed by ChangeLogLevel reaches a
		/// done state.
		/// </summary>
		public event ChangeFileProgressFinished ChangeFileChanged;
		
		private readonly ChangeFileManager _changeFileManager;
		private ChangeFile _changeFile;
		private FileSystemWatcher _changeFileWatcher;
		private readonly InfoFileManager _infoFileManager;
		private InfoFile _infoFile;

		public Manager(string infoFile, string changeFile)
		{
			_infoFileManager = new InfoFileManager(infoFile);
			_changeFileManager = new ChangeFileManager(changeFile);
		}

		/// <summary>
		/// Loads through the manager on first access and returns the same cached object afterwards,
		/// even if the file changes on disk.
		/// </summary>
		public ChangeFile ChangeFile
		{
			get
			{
				if (_changeFile == null)
				{
					_changeFile = _changeFileManager.Load().ChangeFile;
				}

				return _changeFile;
			}
		}

		public InfoFile InfoFile
		{
			get
			{
				if (_infoFile == null)
				{
					_infoFile = _infoFileManager.Load().InfoFile;
				}

				return _infoFile;
			}
		}

		/// <summary>
		/// Watches a single file name in the folder, without subfolders. Size, last-write and
		/// last-access changes all raise Changed.
		/// </summary>
		private void _setupFileWatcher(string path, string file)
		{
			_changeFileWatcher = new FileSystemWatcher(path);
			_changeFileWatcher.BeginInit();
			_changeFileWatcher.EnableRaisingEvents = true;
			_changeFileWatcher.IncludeSubdirectories = false;
			_changeFileWatcher.Filter = file;
			_changeFileWatcher.NotifyFilter = NotifyFilters.Size | NotifyFilters.LastWrite | NotifyFilters.LastAccess;
			_changeFileWatcher.Changed += ChangeFileModified;
			_changeFileWatcher.EndInit();
		}

		/// <summary>
		/// Reads the file at the event's path with a fresh manager instead of the cache, so the
		/// status is the one the writer stored. Events while the status is running or not yet done
		/// are ignored.
		/// </summary>
		private void ChangeFileModified(object sender, FileSystemEventArgs e)
		{
			var manager = new ChangeFileManager(e.FullPath);
			manager.Load();

			if (manager.ChangeFile.InProgress()) return;
			if (!manager.ChangeFile.IsDone()) return;
			
			ChangeFileChanged?.Invoke(manager.ChangeFile);

			((FileSystemWatcher) sender).EnableRaisingEvents = false;
			// The watcher is disabled and dropped after one notification, so each ChangeLogLevel
			// call arms its own watcher.
			_changeFileWatcher = null;
		}

		/// <summary>
		/// The in-progress check uses the cached ChangeFile. Reload is needed to see a newer status
		/// on disk.
		/// </summary>
		public void ChangeLogLevel(int logLevel)
		{
			if (ChangeFile.InProgress())
				throw new ChangeFileInProgressException(ChangeFile);

			var cf = new ChangeFile(logLevel, ChangeStatus.New);

			_changeFileManager.ChangeFile = cf;

			var path = Path.GetDirectoryName(_changeFileManager.Filename);
			if (path == null) throw new ChangeFileDoesNotExists(_changeFileManager.ChangeFile);
			
			if (!Directory.Exists(path)) Directory.CreateDirectory(path);

			var file = Path.GetFileName(_changeFileManager.Filename);

			// The watcher is armed before saving. The save's own write raises events, but a New
			// status is not done, so ChangeFileModified ignores them.
			_setupFileWatcher(path, file);
			_changeFileManager.Save();
		}

		public static LogLevelConfiguration LoadConfiguration(string filename)
		{
			return ObjectSerializer<LogLevelConfiguration>.Load(filename);
		}

		public int LogLevel()
		{
			return InfoFile.LogLevel;
		}

		/// <summary>
		/// Clears both caches so the next property access loads the files again.
		/// </summary>
		public void Reload()
		{
			_changeFile = null;
			_infoFile = null;

			_changeFileManager.Load();
			_infoFileManager.Load();
		}

		public void SaveChangeFile()
		{
			// Writes back the cached object, which carries any status set by the Set* methods.
			_changeFileManager.ChangeFile = ChangeFile;
			_changeFileManager.Save();
		}

		public void SaveInfoFile()
		{
			_infoFileManager.InfoFile = InfoFile;
			_infoFileManager.Save();
		}

		public void SaveInfoFile(InfoFile infoFile)
		{
			_infoFileManager.InfoFile = infoFile;
			_infoFileManager.Save();
		}

		/// <summary>
		/// Marks the change as failed and appends a message. Repeated calls, one per failing
		/// application, accumulate messages.
		/// </summary>
		public void SetChangeFailed(string cause, string message, int code)
		{
			ChangeFile.ChangeStatus = ChangeStatus.Failed;
			ChangeFile.AddMessage(new Message
			{
				Cause = cause,
				Text = message,
				Code = code
			});
		}

		public void SetChangeIsDone()
		{
			ChangeFile.ChangeStatus = ChangeStatus.Done;
		}

		public void SetChangeIsInProgress()
		{
			ChangeFile.ChangeStatus = ChangeStatus.Running;
		}
	}
}
