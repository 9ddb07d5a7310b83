using System;
using System.IO;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Diagnostics;

using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Exporters;

#nullable enable

namespace WebAlvetor.ABCpdf13 {

    /// <summary>
    /// XSaveOptions Class.
    /// </summary>
    [Category("Component"), Description("XSaveOptions Class.")]
    public class XSaveOptions {
        /// <summary>
        /// Specify the type of graphic paths.
        /// </summary>
        [Category("Settings"), Description("Specify the type of graphic paths.")]
        public enum EmbeddedGraphicsType {
            /// <summary>
            /// Use a sensible default type for the exporter.
            /// </summary>
            [Category("Settings"), Description("Use a sensible default type for the exporter.")]
            Automatic = 0,

            /// <summary>
            /// Do not embed graphics in the final output.
            /// </summary>
            [Category("Settings"), Description("Do not embed graphics in the final output.")]
            None = 1,

            /// <summary>
            /// Render graphics using images, valid for MS Word and HTML exporters.
            /// </summary>
            [Category("Settings"), Description("Render graphics using images, valid for MS Word and HTML exporters.")]
            Image = 2,

            /// <summary>
            /// Render graphics via VML, valid for MS Word exporter.
            /// </summary>
            [Category("Settings"), Description("Render graphics via VML, valid for MS Word exporter.")]
            Vml = 3,

            /// <summary>
            /// Render graphics via HTML 5 Canvas, valid for HTML exporter.
            /// </summary>
            [Category("Settings"), Description("Render graphics via HTML 5 Canvas, valid for HTML exporter.")]
            Html5Canvas = 4,

            /// <summary>
            /// Render graphics via HTML 5 Canvas, valid for HTML exporter.
            /// </summary>
            [Category("Settings"), Description("Render graphics via HTML 5 Canvas, valid for HTML exporter.")]
            Html5WebGL = 5,
        }

        /// <summary>
        /// Specify the font substitution type.
        /// </summary>
        [Category("Settings"), Description("The font substitution type.")]
        public enum FontSubstitutionType {
            /// <summary>
            /// Use a sensible default font substitution type.
            /// </summary>
            [Category("Settings"), Description("Use a sensible default font substitution type.")]
            Automatic = 0,

            /// <summary>
            /// Always substitute fonts with those installed on the machine.
            /// </summary>
            [Category("Settings"), Description("Always substitute fonts with those installed on the machine.")]
            Always = 1,

            /// <summary>
            /// Only substitute fonts which are missing or could not be converted to open type.
            /// </summary>
            [Category("Settings"), Description("Only substitute fonts which are missing or could not be converted to open type.")]
            Missing = 2,
        }

        /// <summary>
        /// Provides arguments for the exporters.
        /// </summary>
        [Category("Settings"), Description("The arguments passed to WritePageSeparator.")]
        public sealed class ExportArgs : NSaveOptions.IExportArgs {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal PageSeparatorMethod? WriteMethod;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal IExporter? Exporter;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private object? _writer;

            /// <summary>
            /// Caches the exporter's writer once here, so Writer stays null for any exporter that
            /// does not implement IExporterEx.
            /// </summary>
            void NSaveOptions.IExportArgs.SetExporter(IExporter a) {
                Exporter = a;
                var b = a as IExporterEx;
                if (b != null) {
                    _writer = b.Writer;
                } else {
                    _writer = null;
                }
            }

            /// <summary>
            /// Does nothing when WriteMethod has been cleared to null after this object was
            /// created. A page number above int.MaxValue wraps to a negative int in the cast.
            /// </summary>
            void NSaveOptions.IExportArgs.WritePageSeparator(uint a) {
                WriteMethod?.Invoke((int)a, this);
            }

            /// <summary>
            /// Gets the writer instance, which is typically stream or XmlWriter.
            /// </summary>
            [Category("Settings"), Description("The writer. It is an XmlWriter for HTML export.")]
            public object? Writer {
                // Holds whatever the exporter's Writer was when the exporter was set; later
                // changes on the exporter are not seen here.
                get { return _writer; }
            }

            /// <summary>
            /// Calls the built-in page separator.
            /// </summary>
            [Category("Settings"), Description("Writes the default page separator.")]
            public void WriteDefaultPageSeparator(int pageNum) {
                // Rejects negative numbers before the cast to uint, which would otherwise turn -1
                // into 4294967295.
                if (pageNum < 0) {
                    throw new ArgumentOutOfRangeException(am.bkj(1513043708), am.bkj(1513043659));
                }
                // Throws NotSupportedException both when the exporter lacks IExporterEx and when
                // it returns false, so callers see no difference between those two cases.
                if (Exporter is IExporterEx p && p.WriteDefaultPageSeparator((uint)pageNum)) {
                } else {
                    throw new NotSupportedException(am.bkj(1513043671));
                }
            }
        }

        /// <summary>
        /// The delegate called to write the page separator for export.
        /// </summary>
        [Category("Settings"), Description("The delegate called to write the page separator for export.")]
        public delegate void PageSeparatorMethod(int pageNum, ExportArgs e);

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly Doc mDoc;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal NSaveOptions mOptions;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string? _read;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private XSaveTemplateData? _data;

        /// <summary>
        /// The native options are bound to the inner document, so this object shares the lifetime
        /// of that Doc.
        /// </summary>
        internal XSaveOptions(Doc inDoc) {
            mDoc = inDoc;
            mOptions = new NSaveOptions(mDoc.mDoc);
            // Keeps the managed Doc reachable until the native options exist, so a finalizer
            // cannot free the native document partway through construction.
            GC.KeepAlive(mDoc);
        }

        /// <summary>
        /// After this call any property that goes through mOptions throws NullReferenceException,
        /// so it is only meant for teardown.
        /// </summary>
        internal void Clear() {
            mOptions = default!;
        }

        /// <summary>
        /// Resets the managed state but keeps the native object, and also drops the template path
        /// and data held on this side.
        /// </summary>
        internal void ResetManaged() {
            mOptions.ResetManaged();
            _read = null;
            _data = null;
        }

        /// <summary>
        /// Gets or sets whether to remap objects.
        /// </summary>
        [Category("Settings"), Description("Whether to reduce size by remapping objects.")]
        public virtual bool Remap {
            // Every accessor below keeps mDoc alive across the native call for the same reason as
            // the constructor; a new property that skips this can race the finalizer.
            get { return XUtils.KeepAlive(mDoc, mOptions.Remap); }
            set { mOptions.Remap = value; GC.KeepAlive(mDoc); }
        }

        /// <summary>
        /// Gets or sets whether to linearize the output for efficient delivery using HTTP.
        /// </summary>
        [Category("Settings"), Description("Whether to linearize the output for fast web viewing.")]
        public virtual bool Linearize {
            get { return XUtils.KeepAlive(mDoc, mOptions.Linearize); }
            set { mOptions.Linearize = value; GC.KeepAlive(mDoc); }
        }

        /// <summary>
        /// Gets or sets whether to use incremental update to preserve the validity of signature fields.
        /// </summary>
        [Category("Settings"), Description("Whether to use incremental update to preserve the validity of signature fields.")]
        public virtual bool Incremental {
            get { return XUtils.KeepAlive(mDoc, mOptions.Incremental); }
            set { mOptions.Incremental = value; GC.KeepAlive(mDoc); }
        }

        /// <summary>
        /// Gets or sets whether to use object stream compression to reduce the size of documents.
        /// </summary>
        [Category("Settings"), Description("Whether to use object stream compression to reduce the size of documents.")]
        public virtual bool CompressObjects {
            get { return XUtils.KeepAlive(mDoc, mOptions.CompressObjects); }
            set { mOptions.CompressObjects = value; GC.KeepAlive(mDoc); }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal virtual bool AutoTag {
            get { return XUtils.KeepAlive(mDoc, mOptions.AutoTag); }
            set { mOptions.AutoTag = value; GC.KeepAlive(mDoc); }
        }

        /// <summary>
        /// Gets or sets whether to update the file version identifier.
        /// </summary>
        [Category("Settings"), Description("Whether to update the file version identifier.")]
        public virtual bool IDUpdate {
            get { return XUtils.KeepAlive(mDoc, mOptions.IDUpdate); }
            set { mOptions.IDUpdate = value; GC.KeepAlive(mDoc); }
        }

        /// <summary>
        /// Gets or sets whether to assign a constant file version identifier.
        /// </summary>
        [Category("Settings"), Description("Whether to assign a constant file version identifier.")]
        public virtual bool IDConstant {
            get { return XUtils.KeepAlive(mDoc, mOptions.IDConstant); }
            set { mOptions.IDConstant = value; GC.KeepAlive(mDoc); }
        }

        /// <summary>
        /// Gets or sets whether to assign non-ASCII file identifiers.
        /// </summary>
        [Category("Settings"), Description("Whether to assign non-ASCII file identifiers.")]
        public virtual bool IDHexadecimal {
            get { return XUtils.KeepAlive(mDoc, mOptions.IDHexadecimal); }
            set { mOptions.IDHexadecimal = value; GC.KeepAlive(mDoc); }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal virtual bool Compact {
            get { return XUtils.KeepAlive(mDoc, mOptions.Compact); }
            set { mOptions.Compact = value; GC.KeepAlive(mDoc); }
        }

        /// <summary>
        /// Gets or sets the file extension used when a full path is not specified.
        /// </summary>
        [Category("Settings"), Description("The file extension when the target is specified not with a path or a file name.")]
        public virtual string FileExtension {
            get { return XUtils.KeepAlive(mDoc, mOptions.FileExtension); }
            set { mOptions.FileExtension = value; GC.KeepAlive(mDoc); }
        }

        /// <summary>
        /// Sets whether graphic paths are to be saved as images or discarded.
        /// </summary>
        [Category("Settings"), Description("How to implement paths, valid values depend on exporter format.")]
        public EmbeddedGraphicsType EmbeddedGraphics {
            // The two enums are cast by numeric value, so their members must keep the same numbers
            // as the ABCpdf14 enums.
            get { var a = mOptions.EmbeddedGraphics; GC.KeepAlive(mDoc); return (EmbeddedGraphicsType)a; }
            set { mOptions.EmbeddedGraphics = (WebAlvetor.ABCpdf14.XSaveOptions.EmbeddedGraphicsType)value; GC.KeepAlive(mDoc); }
        }

        /// <summary>
        /// Gets or sets how to substitute fonts during save.
        /// </summary>
        [Category("Settings"), Description("The font substitution type.")]
        public FontSubstitutionType FontSubstitution {
            // Cast by numeric value as well; the values here must match the ABCpdf14
            // FontSubstitutionType.
            get { var a = mOptions.FontSubstitution; GC.KeepAlive(mDoc); return (FontSubstitutionType)a; }
            set { mOptions.FontSubstitution = (WebAlvetor.ABCpdf14.XSaveOptions.FontSubstitutionType)value; GC.KeepAlive(mDoc); }
        }

        /// <summary>
        /// Gets or sets the path to the template file.
        /// </summary>
        [Category("Settings"), Description("The path to the template file.")]
        public virtual string? Template {
            // Held only on the managed side and not passed to mOptions, and ResetManaged clears
            // it.
            get => _read;
            set => _read = value;
        }

        /// <summary>
        /// Gets or sets the template data.
        /// </summary>
        [Category("Settings"), Description("The template data.")]
        public virtual XSaveTemplateData? TemplateData {
            get => _data;
            set => _data = value;
        }

        /// <summary>
        /// Gets or sets whether duplicate objects should be detected and factored out.
        /// </summary>
        [Category("Settings"), Description("Whether duplicate objects should be detected and factored out.")]
        public virtual bool Refactor {
            // Refactor, Preflight and CompressMetadata are stored as document info on object 0,
            // not in mOptions, so ResetManaged does not clear them.
            get { return mDoc.GetInfoBool(0, am.bkj(1513025959)); }
            set { mDoc.SetInfo(0, am.bkj(1513025959), value); }
        }

        /// <summary>
        /// Gets or sets whether to preflight objects.
        /// </summary>
        [Category("Settings"), Description("Whether to preflight objects in the document.")]
        public virtual bool Preflight {
            get { return mDoc.GetInfoBool(0, am.bkj(1513025974)); }
            set { mDoc.SetInfo(0, am.bkj(1513025974), value); }
        }

        /// <summary>
        /// Gets or sets whether to compress catalog metadata.
        /// </summary>
        [Category("Settings"), Description("Whether to compress catalog metadata in the document.")]
        public virtual bool CompressMetadata {
            get { return mDoc.GetInfoBool(0, am.bkj(1513034401)); }
            set { mDoc.SetInfo(0, am.bkj(1513034401), value); }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal virtual int? CompressionLevel {
            // Int32.MinValue is the stored marker for unset, so that level itself cannot be stored
            // and reads back as null.
            get { var a = mDoc.GetInfoInt(0, am.bkj(1513043602)); return a == Int32.MinValue ? null : a; }
            set { mDoc.SetInfo(0, am.bkj(1513043602), value ?? Int32.MinValue); }
        }

        /// <summary>
        /// Gets or sets the folder. This is where to save additional resource files: fonts, images, CSS files, and script files.
        /// When a web browser displays an HTML file, those additional resource files are referenced using relative paths. For example, when you save an HTML file to C:\1.html,
        /// and Folder is specified as "2files", all fonts are saved into C:\2files, and all images are saved into C:\2files\images; In the HTML file C:\1.html, the output font
        /// references would be URL("2files/1_1_0.ttf") and the image references would be url("2files/images/1_1_0_2.jpg").
        /// The folder must exist before save is called.
        /// </summary>
        [Category("Settings"), Description("The folder in which additional files are saved (images, fonts, etc).")]
        public string? Folder {
            get { return XUtils.KeepAlive(mDoc, mOptions.Folder); }
            set { mOptions.Folder = value; GC.KeepAlive(mDoc); }
        }

        /// <summary>
        /// Gets or sets the image save quality, from 0 to 100, where 0 is poor quality and 100 is good quality. This controls JPEG compression.
        /// </summary>
        [Category("Settings"), Description("The quality for lossy image compression (0 to 100).")]
        public int SaveQuality {
            get { return XUtils.KeepAlive(mDoc, mOptions.SaveQuality); }
            set { mOptions.SaveQuality = value; GC.KeepAlive(mDoc); }
        }

        /// <summary>
        /// Gets or sets the delegate called to write the page separator for export.
        /// </summary>
        /// <example>
        /// doc.SaveOptions.WritePageSeparator = (i, e) =>
        /// {
        ///     if (e.Writer.GetType().Name.Equals("XmlTextWriter"))
        ///     {
        ///         ((XmlTextWriter)e.Writer).WriteComment("MyPage" + i);
        ///     }
        ///     else
        ///     {
        ///         ((Stream)e.Writer).Write(Encoding.ASCII.GetBytes("MyPage" + i));
        ///     }
        /// };
        /// </example>
        [Category("Settings"), Description("The delegate called to write the page separator for export.")]
        public PageSeparatorMethod? WritePageSeparator {
            // Returns null when ExportArgs is missing or comes from another implementation.
            get => mOptions.ExportArgs is ExportArgs args ? args.WriteMethod : null;
            set {
                // Assigning null never creates an ExportArgs; when one already exists, null clears
                // its delegate but leaves the object attached.
                var args = mOptions.ExportArgs as ExportArgs;
                if (args == null && value != null) {
                    mOptions.ExportArgs = args = new();
                }
                // This is null only when ExportArgs holds a foreign implementation and value is
                // null, and then nothing is changed.
                if (args != null) {
                    args.WriteMethod = value;
                }
            }
        }
    }
}
