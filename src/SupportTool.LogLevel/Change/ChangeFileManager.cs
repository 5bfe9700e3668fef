/*
 * Binds one file path to a ChangeFile, reading it through ChangeFileReader and writing it through
 * ChangeFileWriter. The parameterless Load and Save use the constructor's path, the overloads
 * another one. ChangeFile stays null until Load runs or a caller sets it, so it must be set before
 * Save.
 */
using System.IO;

namespace SupportTool.LogLevel.Change
{
    /// <summary>
    /// Defines the execution of a transaction, from start to stop.
    /// </summary>
    public class ChangeFileManager
    {
        private readonly string _filename;

        public ChangeFileManager(string filename)
        {
            _filename = filename;
        }

        public string Filename
        {
            get { return _filename; }
        }

        /// <summary>
        ///   Get or sets the content of the change file.
        /// </summary>
        public ChangeFile ChangeFile { get; set; }

        public void Delete()
        {
            if (!File.Exists(_filename))
            {
                return;
            }

            // Any error from the delete is caught and ignored, so a file that cannot be removed
            // stays in place.
            try
            {
                File.Delete(_filename);
            }
            catch { }
        }

        /// <summary>
        /// Returns this so calls can chain, as in new ChangeFileManager(path).Load().ChangeFile.
        /// </summary>
        public ChangeFileManager Load()
        {
            Load(_filename);
            return this;
        }

        public void Load(string filename)
        {
            ChangeFile = ChangeFileReader.Read(filename);
        }

        public void Save()
        {
            Save(_filename);
        }

        public void Save(string filename)
        {
            ChangeFileWriter.Write(ChangeFile, filename);
        }
    }
}
