/*
 * Holds one PDF document's type, file name and temporary path, fixed at construction, plus final
 * and relative paths that callers set afterwards.
 */
namespace Basket2.Model.Utils
{
    public class PdfDocEntry
    {
        public string DocType { get; private set; }

        public string FileName { get; private set; }

        public string TempFullPath { get; private set; }

        public string FullPath { get; set; }

        public string RelativePath { get; set; }

        public PdfDocEntry(string p_docType, string p_filename, string p_tempFullPath)
        {
            DocType = p_docType;
            FileName = p_filename;
            TempFullPath = p_tempFullPath;
        }
    }
}
