// Stand-in for the host's helper library (SupportTool.Helper): the kinds of result file.
namespace SupportTool.Helper.CommonSelfDiagnosis
{
    public enum FileTypeEnum
    {
        Text,
        TxtFile,
        Html,
        FILE_TYPE_XML
    }
}
