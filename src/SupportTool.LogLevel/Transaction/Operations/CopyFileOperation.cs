/*
 * Copies a source file over a target as an undoable step. Execute first saves the target's current
 * content to a temp file, then overwrites the target. Rollback restores that saved copy, or
 * deletes the target if no earlier copy existed. Execute must run before Rollback, because
 * Rollback depends on the flag that Execute sets.
 */
using System;
using System.IO;

namespace SupportTool.LogLevel.Transaction.Operations
{
    public class CopyFileOperation : IExecutable, IRollbackable, IDisposable
    {
        private readonly string _backupFile;
        private readonly string _sourceFile;
        private readonly string _targetFile;

        private bool _deleteTargetFileOnRollback;
        private bool _disposed;

        public CopyFileOperation(string sourceFile, string targetFile)
        {
            _sourceFile = sourceFile;
            _targetFile = targetFile;
            // Path.GetTempFileName creates an empty temp file right away, so the temp file exists
            // even if Execute never runs. Dispose deletes it.
            _backupFile = Path.GetTempFileName();
        }

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion

        #region IRollbackable Members

        public void Execute()
        {
            // Checked before the backup so that a missing source leaves the target untouched.
            if (!File.Exists(_sourceFile)) throw new Exception("Source file " + _sourceFile + " does not exists");

            BackupFile(_targetFile, _backupFile);

            File.Copy(_sourceFile, _targetFile, true);
        }

        public void Rollback()
        {
            // Example: the target did not exist, so the backup raised FileNotFoundException and
            // set the flag. Rollback then deletes the newly copied target.
            if (_deleteTargetFileOnRollback)
                File.Delete(_targetFile);
            else
                BackupFile(_backupFile, _targetFile);
        }

        #endregion

        private void BackupFile(string sourceFile, string backupFile)
        {
            try
            {
                File.Copy(sourceFile, backupFile, true);
            }
            catch (FileNotFoundException)
            {
                _deleteTargetFileOnRollback = true;
            }
            // Only a failed restore is passed over; a failed backup stops Execute before the
            // target is overwritten.
            catch when (sourceFile == _backupFile)
            {
            }
        }

        protected virtual void Dispose(bool disposing)
        {
            if (_disposed) return;

            // Only an explicit Dispose deletes the temp file, and any error from the delete is
            // ignored. The finalizer path leaves the file in place.
            if (disposing)
                if (File.Exists(_backupFile))
                    try
                    {
                        File.Delete(_backupFile);
                    }
                    catch
                    {
                    }

            _disposed = true;
        }

        ~CopyFileOperation()
        {
            Dispose(false);
        }
    }
}
