namespace WebAlvetor.ABCpdf14.Internal.Office
{
    /// <summary>
    /// Base classes with predefined namespaces for Word XML Exporters.
    /// </summary>
    ///<remarks>
    ///This allows us to run the exporter without having to know anything about it,
    ///it also allows us to share a MonoExporter version for those cases that need it (linux, debug, MS issue).
    ///</remarks>
    abstract class WordExporterBase
    {
        /// <summary>
        /// "http://www.w3.org/XML/1998/namespace"
        /// </summary>
        public const string MainXmlNS               = "http://www.w3.org/XML/1998/namespace";
        /// <summary>
        /// "http://schemas.openxmlformats.org/markup-compatibility/2006"
        /// </summary>
        public const string CompatibilityNS         = "http://schemas.openxmlformats.org/markup-compatibility/2006";
        /// <summary>
        /// "urn:schemas-microsoft-com:office:office"
        /// </summary>
        public const string OfficeNS                = "urn:schemas-microsoft-com:office:office";
        /// <summary>
        /// "http://schemas.openxmlformats.org/officeDocument/2006/relationships"
        /// </summary>
        public const string RelationshipsNS         = "http://schemas.openxmlformats.org/officeDocument/2006/relationships";
        /// <summary>
        /// "http://schemas.openxmlformats.org/officeDocument/2006/math"
        /// </summary>
        public const string MathNS                  = "http://schemas.openxmlformats.org/officeDocument/2006/math";
        /// <summary>
        /// "urn:schemas-microsoft-com:vml"
        /// </summary>
        public const string VmlNS                   = "urn:schemas-microsoft-com:vml";
        /// <summary>
        /// "http://schemas.openxmlformats.org/drawingml/2006/wordprocessingDrawing"
        /// </summary>
        public const string WordDrawingNS           = "http://schemas.openxmlformats.org/drawingml/2006/wordprocessingDrawing";
        /// <summary>
        /// "urn:schemas-microsoft-com:office:word"
        /// </summary>
        public const string WordNS                  = "urn:schemas-microsoft-com:office:word";
        /// <summary>
        /// "http://schemas.openxmlformats.org/wordprocessingml/2006/main"
        /// </summary>
        public const string WordprocessingNS        = "http://schemas.openxmlformats.org/wordprocessingml/2006/main";
        /// <summary>
        /// "http://schemas.microsoft.com/office/word/2006/wordml"
        /// </summary>
        public const string WordmlNamespace         = "http://schemas.microsoft.com/office/word/2006/wordml";
    }
}
