/*
 * Binds one path to an InfoFile, reading through InfoFileReader and writing through
 * InfoFileWriter; the parameterless Load and Save use the constructor's path. Saving a null
 * InfoFile writes nothing, because the writer returns early.
 */
namespace SupportTool.LogLevel.Info
{
    public class InfoFileManager
    {
        private readonly string _filename;

        public InfoFileManager(string filename)
        {
            _filename = filename;
        }

        public string Filename
        {
            get { return _filename; }
        }

        public InfoFile InfoFile { get; set; }

        public InfoFileManager Load()
        {
            Load(_filename);
            return this;
        }

        public void Load(string filename)
        {
            InfoFile = InfoFileReader.Read(filename);
        }

        public void Save()
        {
            Save(_filename);
        }

        public void Save(string filename)
        {
            InfoFileWriter.Write(InfoFile, filename);
        }
    }
}
