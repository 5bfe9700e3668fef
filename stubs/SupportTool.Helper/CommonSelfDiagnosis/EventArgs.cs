// Stand-in for the host's helper library (SupportTool.Helper): what a plug-in reports.
using System;

namespace SupportTool.Helper.CommonSelfDiagnosis
{
    public class StatusEventArgs : EventArgs
    {
        public StatusEventArgs(string message)
        {
            Message = message;
        }

        public string Message { get; }
    }

    public class ErrorEventArgs : EventArgs
    {
        public ErrorEventArgs(string title, string message, string details)
        {
            Title = title;
            Message = message;
            Details = details;
        }

        public string Title { get; }
        public string Message { get; }
        public string Details { get; }
    }

    /// <summary>
    /// A result file, and what the host does with it once it has taken it into its report.
    /// </summary>
    public class ResultEventArgs : EventArgs
    {
        public ResultEventArgs(string fileName, FileTypeEnum fileType, bool isDeleteFile, bool isDeleteFolder, bool isMoveFile)
        {
            FileName = fileName;
            FileType = fileType;
            IsDeleteFile = isDeleteFile;
            IsDeleteFolder = isDeleteFolder;
            IsMoveFile = isMoveFile;
        }

        public string FileName { get; }
        public FileTypeEnum FileType { get; }
        public bool IsDeleteFile { get; }
        public bool IsDeleteFolder { get; }
        public bool IsMoveFile { get; }
    }
}
