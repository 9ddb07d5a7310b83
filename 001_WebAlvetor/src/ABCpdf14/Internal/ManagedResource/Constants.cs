namespace WebAlvetor.ABCpdf14.Internal.ManagedResource;

/// <summary>
/// The codes the engine and the managed resources exchange through Invoke: the result codes, and
/// the method ids read from the start of the parameter list, each group numbered from 1 (the
/// validator's 15 is its object-fix form with a number, PdfValidatorResource.ReportObjectFixNumber). The
/// numbering is this code base's own; the engine stand-in calls none of the resources back.
/// </summary>
internal static class Constants {
    public const int ABC_XR_OK = 0;
    public const int ABC_E_BAD_PARAMETERS = -1;
    public const int ABC_E_RESOURCE_NOT_FOUND = -2;

    public const int ABC_STREAM_CAN_READ = 1;
    public const int ABC_STREAM_CAN_SEEK = 2;
    public const int ABC_STREAM_CAN_WRITE = 3;
    public const int ABC_STREAM_CAN_TIMEOUT = 4;
    public const int ABC_STREAM_CAN_READ_TIMEOUT = 5;
    public const int ABC_STREAM_CAN_WRITE_TIMEOUT = 6;
    public const int ABC_STREAM_GET_LENGTH = 7;
    public const int ABC_STREAM_GET_POSITION = 8;
    public const int ABC_STREAM_SEEK = 9;
    public const int ABC_STREAM_READ = 10;
    public const int ABC_STREAM_READ_BYTE = 11;
    public const int ABC_STREAM_WRITE = 12;
    public const int ABC_STREAM_WRITE_BYTE = 13;
    public const int ABC_STREAM_FLUSH = 14;
    public const int ABC_STREAM_CLOSE = 15;

    public const int ABC_PDFVALIDATOR_GET_FLAGS = 1;
    public const int ABC_PDFVALIDATOR_GET_TARGET_CONTAINER = 2;
    public const int ABC_PDFVALIDATOR_REPORT_FILE_HEADER = 3;
    public const int ABC_PDFVALIDATOR_REPORT_FILE_HEADER_SECOND_LINE = 4;
    public const int ABC_PDFVALIDATOR_REPORT_FIRST_OBJECT = 5;
    public const int ABC_PDFVALIDATOR_REPORT_OBJECT_BOUNDARY = 6;
    public const int ABC_PDFVALIDATOR_REPORT_OBJECT_FIX = 7;
    public const int ABC_PDFVALIDATOR_REPORT_OBJECT_FIX2 = 8;
    public const int ABC_PDFVALIDATOR_REPORT_OBJECT_FIX_REF = 9;
    public const int ABC_PDFVALIDATOR_REPORT_OBJECT_FIX_REF_DIR = 10;
    public const int ABC_PDFVALIDATOR_REPORT_STREAM_BOUNDARY = 11;
    public const int ABC_PDFVALIDATOR_REPORT_XREF_SECTION = 12;
    public const int ABC_PDFVALIDATOR_REPORT_XREF_SUBSECTION = 13;
    public const int ABC_PDFVALIDATOR_REPORT_XREF_STREAM = 14;
    public const int ABC_PDFVALIDATOR_REPORT_START_XREF = 16;
    public const int ABC_PDFVALIDATOR_REPORT_FILE_TRAILER_DICT = 17;
    public const int ABC_PDFVALIDATOR_REPORT_EOF = 18;
    public const int ABC_PDFVALIDATOR_REPORT_ATOM_ERROR = 19;

    public const int ABC_PDFCONFORMER_GET_FLAGS = 1;
    public const int ABC_PDFCONFORMER_GET_IDENTIFICATION = 2;
    public const int ABC_PDFCONFORMER_REPORT_MESSAGE = 3;
    public const int ABC_PDFCONFORMER_REPORT_ERROR = 4;

    public const int ABC_PDFCONFORMER_IDENTIFICATION_SCHEME_TYPE = 1;
    public const int ABC_PDFCONFORMER_IDENTIFICATION_SCHEME_PART = 2;
    public const int ABC_PDFCONFORMER_IDENTIFICATION_SCHEME_AMD = 3;
    public const int ABC_PDFCONFORMER_IDENTIFICATION_SCHEME_CORR = 4;
    public const int ABC_PDFCONFORMER_IDENTIFICATION_SCHEME_CONFORMANCE = 5;
}
