/*
 * Presents the save settings of one NDoc as a value type. Some settings are stored in the document
 * through GetInfoBool/SetInfoBool and GetInfoInt/SetInfoInt at index 0 under XMarkedContent keys.
 * The rest live in a nested Managed object on the managed side only. Identity comes from the
 * wrapped document, and IExportArgs is the contract for the object kept in ExportArgs.
 */
using System.Runtime.InteropServices;
using System.Diagnostics;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Exporters;

namespace WebAlvetor.ABCpdf14.Internal;

[StructLayout(LayoutKind.Auto)]
internal struct NSaveOptions : INPtr {
    /// <summary>
    /// Every document-backed property reads and writes through this document at object index 0.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    readonly NDoc doc;
    /// <summary>
    /// A null document gets no Managed object, so the managed-only properties need a non-null
    /// document.
    /// </summary>
    internal NSaveOptions(NDoc doc) {
        this.doc = doc;
        managed = this.doc.IsNull ? null : new Managed();
    }
    public bool IsNull { get { return doc.IsNull; } }
    /// <summary>
    /// Equality and hashing use only the document, so two instances over the same document are
    /// equal even when their managed settings differ.
    /// </summary>
    public override bool Equals(object obj) { return obj is NSaveOptions && this == (NSaveOptions)obj; }
    public override int GetHashCode() { return doc.GetHashCode(); }
    public static bool operator ==(NSaveOptions v0, NSaveOptions v1) { return v0.doc == v1.doc; }
    public static bool operator !=(NSaveOptions v0, NSaveOptions v1) { return v0.doc != v1.doc; }
    /// <summary>
    /// Replaces the managed settings with defaults. Because the struct is copied by value, only the
    /// copy this is called on gets the new object; other copies keep the old one.
    /// </summary>
    internal void ResetManaged() { managed = doc.IsNull ? null : new Managed(); }
    public bool Remap {
        get { return doc.GetInfoBool(0, XMarkedContent.Remap); }
        set { doc.SetInfoBool(0, XMarkedContent.Remap, value); }
    }
    public bool Linearize {
        get { return doc.GetInfoBool(0, XMarkedContent.Linearize); }
        set { doc.SetInfoBool(0, XMarkedContent.Linearize, value); }
    }
    public bool Incremental {
        get { return doc.GetInfoBool(0, XMarkedContent.Incremental); }
        set { doc.SetInfoBool(0, XMarkedContent.Incremental, value); }
    }
    public bool CompressObjects {
        get { return doc.GetInfoBool(0, XMarkedContent.CompressObjects); }
        set { doc.SetInfoBool(0, XMarkedContent.CompressObjects, value); }
    }
    public bool CompressObjectsThreshold {
        get { return doc.GetInfoBool(0, XMarkedContent.CompressObjectsThreshold); }
        set { doc.SetInfoBool(0, XMarkedContent.CompressObjectsThreshold, value); }
    }
    public bool IDUpdate {
        get { return doc.GetInfoBool(0, XMarkedContent.IDUpdate); }
        set { doc.SetInfoBool(0, XMarkedContent.IDUpdate, value); }
    }
    public bool IDConstant {
        get { return doc.GetInfoBool(0, XMarkedContent.IDConstant); }
        set { doc.SetInfoBool(0, XMarkedContent.IDConstant, value); }
    }
    public bool IDHexadecimal {
        get { return doc.GetInfoBool(0, XMarkedContent.IDHexadecimal); }
        set { doc.SetInfoBool(0, XMarkedContent.IDHexadecimal, value); }
    }
    /// <summary>
    /// Kept only in Managed, not in the document, and shared by every copy of the struct holding
    /// the same Managed instance.
    /// </summary>
    public string FileExtension { get { return managed.fileExtension; } set { managed.fileExtension = value; } }
    public string Folder { get { return managed.folder; } set { managed.folder = value; } }
    public XSaveOptions.EmbeddedGraphicsType EmbeddedGraphics { get { return managed.embeddedGraphics; } set { managed.embeddedGraphics = value; } }
    public XSaveOptions.FontSubstitutionType FontSubstitution { get { return managed.fontSubstitution; } set { managed.fontSubstitution = value; } }
    /// <summary>
    /// Stored in the document as an integer rather than a boolean.
    /// </summary>
    public int SaveQuality {
        get { return doc.GetInfoInt(0, XMarkedContent.SaveQuality, null); }
        set { doc.SetInfoInt(0, XMarkedContent.SaveQuality, value); }
    }
    public IExportArgs ExportArgs { get { return managed.exportArgs; } set { managed.exportArgs = value; } }
    public bool AutoTag { get { return managed.autoTag; } set { managed.autoTag = value; } }
    public bool Compact { get { return managed.compact; } set { managed.compact = value; } }
    public AutoTagOperation.DetagOption Detag { get { return managed.detag; } set { managed.detag = value; } }
    /// <summary>
    /// Fields start at false, null or the zero enum value until they are set.
    /// </summary>
    sealed class Managed {
        public string fileExtension, folder;
        public XSaveOptions.EmbeddedGraphicsType embeddedGraphics;
        public XSaveOptions.FontSubstitutionType fontSubstitution;
        public IExportArgs exportArgs;
        public bool autoTag;
        public bool compact;
        public AutoTagOperation.DetagOption detag;
    }
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Managed managed;
    /// <summary>
    /// Implemented by the object placed in ExportArgs; this struct only stores that object and
    /// calls neither member.
    /// </summary>
    public interface IExportArgs {
        void SetExporter(IExporter exporter);
        void WritePageSeparator(uint pageNum);
    }
}
