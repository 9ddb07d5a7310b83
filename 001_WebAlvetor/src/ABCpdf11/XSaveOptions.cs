/*
 * Exposes save settings, template data, process-wide license and preference settings, and
 * text-style attributes as managed properties over native-side objects (NSaveOptions,
 * MSaveTemplateData, NSettings, NTextStyle). XSaveOptions is built from a Doc and forwards most
 * properties to an NSaveOptions made from that document's inner object. Template and TemplateData
 * stay in managed fields, and Refactor and Preflight go through the Doc's info keys. XSettings is
 * static: it passes calls through to NSettings and lazily parses a decoder preference string into
 * a cached Codec list. XTextStyle either owns a newly created NTextStyle or wraps one held by an
 * owner, and deletes the native style on dispose only when it owns it.
 */
namespace WebAlvetor.ABCpdf11 {
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Reflection;
    using WebAlvetor.ABCpdf14.Internal;

    // Component
    // -----------
    [Category("Component"), Description("XSaveOptions Class.")]
    public class XSaveOptions {
        /// <summary>
        /// The document these options belong to; every wrapped getter and setter below references
        /// it after the native access so the Doc stays reachable until that access has finished.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly Doc                 mDoc;
        /// <summary>
        /// Native options object built from the document's inner mDoc, so its settings are tied to
        /// that one document rather than shared between documents.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal NSaveOptions                 mOptions;
        /// <summary>
        /// Held only in this managed field; nothing in this class forwards it to mOptions.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string                                mTemplateFile = null;
        /// <summary>
        /// Like mTemplateFile, stored only on the managed side and null until a caller assigns it.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        XSaveTemplateData                     mTemplateData = null;

        /// <summary>
        /// Only code inside the assembly can create save options, and only for an existing Doc
        /// whose inner mDoc is used to build the native options.
        /// </summary>
        internal XSaveOptions(Doc inDoc) {
            mDoc = inDoc;
            mOptions = new NSaveOptions(mDoc.mDoc);
            // Keeps the Doc reachable until after the NSaveOptions constructor has consumed
            // mDoc.mDoc, so the document cannot be finalized while the native options are being
            // created from it.
            System.GC.KeepAlive(mDoc);
        }
        // Properties
        // ------------
        /// Options to control how the save operation actually works.
        [Category("Settings"), Description("Whether to reduce size by remapping objects.")]
        public virtual bool Remap {
            // Getter pattern used by most properties here: the native value is read from mOptions
            // and passed through XUtils.KeepAlive together with mDoc, so the document is still
            // referenced when the value is returned.
            get {return XUtils.KeepAlive(mDoc, mOptions.Remap);}
            // Setter pattern: write to the native options first, then call GC.KeepAlive on mDoc so
            // the document cannot be collected before the write completes.
            set {mOptions.Remap = value; System.GC.KeepAlive(mDoc);}
        }
        [Category("Settings"), Description("Whether to linearize the output for fast web viewing.")]
        public virtual bool Linearize {
            get {return XUtils.KeepAlive(mDoc, mOptions.Linearize);}
            set {mOptions.Linearize = value; System.GC.KeepAlive(mDoc);}
        }
        [Category("Settings"), Description("Whether to use incremental update to preserve the validity of signature fields.")]
        public virtual bool Incremental {
            get {return XUtils.KeepAlive(mDoc, mOptions.Incremental);}
            set {mOptions.Incremental = value; System.GC.KeepAlive(mDoc);}
        }
        [Category("Settings"), Description("Whether to use object stream compression to reduce the size of documents.")]
        public virtual bool CompressObjects {
            get {return XUtils.KeepAlive(mDoc, mOptions.CompressObjects);}
            set {mOptions.CompressObjects = value; System.GC.KeepAlive(mDoc);}
        }
        [Category("Settings"), Description("Whether to update the file version identifier.")]
        public virtual bool IDUpdate {
            get {return XUtils.KeepAlive(mDoc, mOptions.IDUpdate);}
            set {mOptions.IDUpdate = value; System.GC.KeepAlive(mDoc);}
        }
        [Category("Settings"), Description("Whether to assign a constant file version identifier.")]
        public virtual bool IDConstant {
            get {return XUtils.KeepAlive(mDoc, mOptions.IDConstant);}
            set {mOptions.IDConstant = value; System.GC.KeepAlive(mDoc);}
        }
        [Category("Settings"), Description("Whether to assign non-ASCII file identifiers.")]
        public virtual bool IDHexadecimal {
            get {return XUtils.KeepAlive(mDoc, mOptions.IDHexadecimal);}
            set {mOptions.IDHexadecimal = value; System.GC.KeepAlive(mDoc);}
        }
        /// <summary>
        /// The value is forwarded unchanged to the native options; no leading dot or other
        /// normalisation is added at this level.
        /// </summary>
        [Category("Settings"), Description("The file extension when the target is specified not with a path or a file name.")]
        public virtual string FileExtension {
            get {return XUtils.KeepAlive(mDoc, mOptions.FileExtension);}
            set {mOptions.FileExtension = value; System.GC.KeepAlive(mDoc);}
        }
        /// <summary>
        /// Plain managed property with no checks; null, an empty string or any path are stored as
        /// given.
        /// </summary>
        [Category("Settings"), Description("The path to the template file.")]
        public virtual string Template { get { return mTemplateFile; } set { mTemplateFile = value; } }
        [Category("Settings"), Description("The template data.")]
        public virtual XSaveTemplateData TemplateData { get { return mTemplateData; } set { mTemplateData = value; } }
        /// <summary>
        /// Forwarded to the native options as given; no check is made here that the folder exists.
        /// </summary>
        [Category("Settings"), Description("The folder in which additional files are saved (images, fonts, etc).")]
        public string Folder {
            get { return XUtils.KeepAlive(mDoc, mOptions.Folder); ; }
            set { mOptions.Folder = value; System.GC.KeepAlive(mDoc); }
        }
        /// <summary>
        /// The setter passes the integer straight through with no range check here, so values
        /// outside 0 to 100 are left to the native side.
        /// </summary>
        [Category("Settings"), Description("The quality for lossy image compression (0 to 100).")]
        public int SaveQuality {
            get { return XUtils.KeepAlive(mDoc, mOptions.SaveQuality); ; }
            set { mOptions.SaveQuality = value; System.GC.KeepAlive(mDoc); }
        }
        /// <summary>
        /// The getter reads the native value, casts it, and only then calls GC.KeepAlive, so the
        /// document stays referenced across the conversion.
        /// </summary>
        [Category("Settings"), Description("How to implement paths, valid values depend on exporter format.")]
        public EmbeddedGraphicsType EmbeddedGraphics {
            // The cast converts by underlying integer value, so each member of this enum
            // corresponds to the member with the same number in the other assembly's
            // EmbeddedGraphicsType.
            get { EmbeddedGraphicsType o = (EmbeddedGraphicsType)mOptions.EmbeddedGraphics; System.GC.KeepAlive(mDoc); return o; }
            set { mOptions.EmbeddedGraphics = (WebAlvetor.ABCpdf14.XSaveOptions.EmbeddedGraphicsType)value; System.GC.KeepAlive(mDoc); }
        }
        [Category("Settings"), Description("The font substitution type.")]
        public FontSubstitutionType FontSubstitution {
            // As with EmbeddedGraphics, the cast in each direction maps members purely by their
            // numeric value.
            get { FontSubstitutionType o = (FontSubstitutionType)mOptions.FontSubstitution; System.GC.KeepAlive(mDoc); return o; }
            set { mOptions.FontSubstitution = (WebAlvetor.ABCpdf14.XSaveOptions.FontSubstitutionType)value; System.GC.KeepAlive(mDoc); }
        }
        /// <summary>
        /// Unlike the mOptions-backed properties, this reads and writes the Doc's info store for
        /// object 0 under the key "Save:Refactor" and makes no keep-alive call.
        /// </summary>
        [Category("Settings"), Description("Whether duplicate objects should be detected and factored out.")]
        public virtual bool Refactor {get {return mDoc.GetInfoBool(0, "Save:Refactor");} set { mDoc.SetInfo(0, "Save:Refactor", value);}}
        /// <summary>
        /// Stored the same way as Refactor, under the "Save:Preflight" key on object 0 of the Doc.
        /// </summary>
        [Category("Settings"), Description("Whether to preflight objects in the document.")]
        public virtual bool Preflight { get { return mDoc.GetInfoBool(0, "Save:Preflight"); } set { mDoc.SetInfo(0, "Save:Preflight", value); } }

        /// <summary>
        /// Values are written explicitly because the property casts them to and from another enum
        /// by number; renumbering a member would change which value the other side receives.
        /// </summary>
        [Category("Settings"), Description("Specify the type of graphic paths.")]
        public enum EmbeddedGraphicsType {
            /// <summary>
            /// Zero is the default value of the enum, so an unset value reads as Automatic.
            /// </summary>
            [Category("Settings"), Description("Use a sensible default type for the exporter.")]
            Automatic = 0,
            [Category("Settings"), Description("Do not embed graphics in the final output.")]
            None = 1,
            [Category("Settings"), Description("Render graphics using images, valid for MS Word and HTML exporters.")]
            Image = 2,
            [Category("Settings"), Description("Render graphics via VML, valid for MS Word exporter.")]
            Vml = 3,
            [Category("Settings"), Description("Render graphics via HTML 5 Canvas, valid for HTML exporter.")]
            Html5Canvas = 4,
            [Category("Settings"), Description("Render graphics via HTML 5 Canvas, valid for HTML exporter.")]
            Html5WebGL = 5,
        }
        /// <summary>
        /// Numbers are explicit for the same reason as EmbeddedGraphicsType: the FontSubstitution
        /// property casts by value.
        /// </summary>
        [Category("Settings"), Description("The font substitution type.")]
        public enum FontSubstitutionType {
            /// <summary>
            /// Zero is the enum default, so an unset FontSubstitutionType is Automatic.
            /// </summary>
            [Category("Settings"), Description("Use a sensible default font substituion type.")]
            Automatic = 0,
            [Category("Settings"), Description("Always substitute fonts with those installed on the machine.")]
            Always = 1,
            [Category("Settings"), Description("Only substitute fonts which are missing or could not be converted to open type.")]
            Missing = 2,
        }
    }
}
namespace  WebAlvetor.ABCpdf11{
    using System.ComponentModel;
    using System.Diagnostics;
    using WebAlvetor.ABCpdf14.Internal;

   
    /// <summary>
    /// Public wrapper whose properties and methods all delegate to a single MSaveTemplateData
    /// instance created with the object.
    /// </summary>
    [Category("Component"), Description("XSaveTemplateData Class.")]
    public sealed class XSaveTemplateData {
        /// <summary>
        /// The constant contains an embedded NUL character separating its two parts, so it is
        /// distinct from any text an ordinary file path could hold.
        /// </summary>
        [Category("Settings"), Description("The template that specifies one page per frame.")]
        public const string Template_OnePagePerFrame = "OnePagePerFrame\0ABCpdf";
        /// <summary>
        /// Created in the field initializer, so every instance has its own data object and _data is
        /// never null after construction.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal MSaveTemplateData _data = new MSaveTemplateData();

        [Category("Settings"), Description("XSaveTemplateData constructor.")]
        public XSaveTemplateData() { }

        /// <summary>
        /// Read-only; the only way to change it through this class is SetMeasureResolution.
        /// </summary>
        [Category("Settings"), Description("The measurement horizontal resolution.")]
        public double MeasureDpiX { get { return _data.MeasureDpiX; } }
        [Category("Settings"), Description("The vertical measurement resolution.")]
        public double MeasureDpiY { get { return _data.MeasureDpiY; } }
        /// <summary>
        /// Converts by numeric value between this assembly's RasterSmoothing and the other
        /// assembly's enum in both directions.
        /// </summary>
        [Category("Settings"), Description("The smoothing for displaying images.")]
        public RasterSmoothing ImageDisplaySmoothing { get { return (RasterSmoothing)_data.ImageDisplaySmoothing; } set { _data.ImageDisplaySmoothing = (WebAlvetor.ABCpdf14.RasterSmoothing)value; } }
        /// <summary>
        /// Passed through unchanged; any range limits are applied by MSaveTemplateData, not here.
        /// </summary>
        [Category("Settings"), Description("The JPEG quality level.")]
        public int JpegQuality { get { return _data.JpegQuality; } set { _data.JpegQuality = value; } }
        [Category("Settings"), Description("Whether JPEG images are re-encoded in JPEG.")]
        public bool ReencodeJpeg { get { return _data.ReencodeJpeg; } set { _data.ReencodeJpeg = value; } }
        /// <summary>
        /// Single-value overload forwards dpi to the matching one-argument call on _data; no
        /// validation happens here.
        /// </summary>
        [Category("Settings"), Description("Sets the measurement resolutions.")] 
        public void SetMeasureResolution(double dpi) { _data.SetMeasureResolution(dpi); }
        /// <summary>
        /// Two-value overload forwards the horizontal and vertical resolutions separately, allowing
        /// different X and Y values.
        /// </summary>
        [Category("Settings"), Description("Sets the measurement resolutions.")] 
        public void SetMeasureResolution(double dpiX, double dpiY) { _data.SetMeasureResolution(dpiX, dpiY); }
    }
}
namespace WebAlvetor.ABCpdf11 {
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq.Expressions;
    using System.Reflection;
    using System.Security.Cryptography.X509Certificates;
    using WebAlvetor.ABCpdf14.Internal;

    // Component
    // -----------
    /// The component packaging free cryptographically signed licenses.
    [Category("Component"), Description("XSettings Class.")]
    public static partial class XSettings {
        /// <summary>
        /// Cache filled on first access to WicDecoders; an empty list is treated as not yet loaded.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        static List<Codec> mWicDecoders = new List<Codec>();   

        // Properties
        // ------------
        /// A license key.
        [Obsolete("Use LicenseDescription and InstallRedistributionLicense instead."), Category("Settings"), Description("The current license for the software.")] 
        public static string License { get {return NSettings.get_License(); } set { NSettings.put_License(value); } }
        /// The type of license in effect.
        [Category("Settings"), Description("The current feature level for the software.")] 
        public static LicenseType LicenseType { get { return (LicenseType)NSettings.LicenseType; } }
        /// A text description of a license key.
        [Category("Settings"), Description("The current license for the software.")] 
        public static string LicenseDescription { get {  return NSettings.get_License(); } }
        /// The conpany licensed to use the software.
        [Category("Settings"), Description("The current licensee for the software.")] 
        public static string Licensee { get { return NSettings.get_Licensee(); } }
        /// Whether to write error information to the Windows Application Event Log for this process.
        [Category("Settings"), Description("Whether to log errors in the Application Event Log.")]
        public static bool LogErrors { get { return NSettings.LogErrors; } set { NSettings.LogErrors = value; } }
        /// The instance of the current DLL assembly.
        [Category("Settings"), Description("The current assembly.")]
        public static Assembly Assembly { get { return Assembly.GetExecutingAssembly(); } }
        /// The version reported by the component.
        [Category("Settings"), Description("The software version.")]
        public static int Version { get { try { return NSettings.Version; } catch (EntryPointNotFoundException) { return 0; } } }

        // Methods
        // ---------
        /// Activate a trial license to obtain an evaluation version.
        [Category("Settings"), Description("Register and install trial license.")] 
        public static void Register() { NSettings.Register(); }
        /// A license key for remote deployment.
        [Category("Settings"), Description("A trial license key used for remote deployment.")] 
        public static string Key { get {  return NSettings.get_Key(); } }
        /// Install a license key.
        [Category("Settings"), Description("Install a license. Return true if license is valid.")] 
        public static bool InstallLicense(string license) { return NSettings.InstallLicense(license, false) && NSettings.get_LicenseValid(); }
        /// Install a license key.
        [Category("Settings"), Description("Install a redistribution license. Return true if license is valid.")]
        public static bool InstallRedistributionLicense(string license) { return NSettings.InstallLicense(license, false) && NSettings.get_LicenseValid(); }
        /// Install a trial license key.
        [Category("Settings"), Description("Install a trial license.")]
        public static bool InstallTrialLicense(string license) { return NSettings.InstallTrialLicense(license) && NSettings.get_LicenseValid(); }
        /// Install a license key to be used only on the current machine.
        [Category("Settings"), Description("Install a system license. Return true if license is installed.")]
        public static bool InstallSystemLicense(string license) { return NSettings.InstallLicense(license, true); }
        /// <summary>
        /// Forwards the section to the ConfigSettings singleton, so it affects configuration for
        /// the whole process rather than a single document.
        /// </summary>
        [Category("Settings"), Description("Set the application configuration section.")]
        public static void SetConfigSection(WebAlvetor.ABCpdf14.ConfigSection section) {ConfigSettings.Instance.SetSection(section);}

        // Auxiliary
        // -----------
        /// Gets a value that is indicates whether license is valid for the current process.
        [Category("Settings"), Description("Whether the current license is valid in this particular process.")]
        public static bool LicenseValid { get { return NSettings.get_LicenseValid();  } }
        /// <summary>
        /// Only stores the path as a preference string under ColorPbkKey; no files are opened or
        /// checked by this method.
        /// </summary>
        [Category("Settings"), Description("Load color books for use when rendering spot color images.")]
        public static void LoadColorBooks(string path) { NSettings.SetPrefString(ColorPbkKey, path); }

        // Internal
        // ----------
        internal static byte[] GetEmbeddedFile(string name, string type) {
            // Two-call size query: the first call passes a null buffer of length 0 and gets back
            // the size, with a negative result meaning the file was not found and null is
            // returned.
            int c = NSettings.GetEmbeddedFile(name, type, null, 0);
            if (c < 0) return null;
            // A size of 0 is not negative, so an existing empty file yields an empty array rather
            // than null.
            byte[] p = new byte[c];
            // Second call fills the buffer; its return value is ignored, so the result relies on
            // the size not changing between the two calls.
            NSettings.GetEmbeddedFile(name, type, p, p.Length);
            return p;
        }
        /// <summary>
        /// The digit count is checked only by the native SetPrecision; a false result becomes an
        /// ArgumentOutOfRangeException carrying ssp.
        /// </summary>
        internal static void SetPrecision(int digits) {
            if (!NSettings.SetPrecision(digits)) throw new ArgumentOutOfRangeException(ssp);
        }

        /// <summary>
        /// Lazily parses the decoder preference string into Codec entries and returns the shared
        /// cached list itself, so callers see the same instance on every access.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static List<Codec> WicDecoders {
            get {
                // An empty list triggers parsing, so if the preference yields no valid entries it
                // is parsed again on each access.
                if (mWicDecoders.Count == 0) {
                    string s = NSettings.GetPrefString(WicDecode);
                    // Each entry has the form "name (extensions)"; empty entries are dropped by
                    // RemoveEmptyEntries.
                    foreach (string str in s.Split(SemiColon, StringSplitOptions.RemoveEmptyEntries)) {
                        // The last '(' is used, so a name that itself contains parentheses keeps
                        // them; an entry with no '(' is skipped entirely.
                        int pos = str.LastIndexOf('(');
                        if (pos < 0) continue;
                        var codec = new Codec();
                        // Everything before the last '(' is trimmed to form the name.
                        codec.Name = str.Substring(0, pos).Trim();
                        // The text after '(' is trimmed of RBracket characters and split on Comma;
                        // for example, with RBracket as ')' and Comma as ',', "Tiff Decoder (.tif,
                        // .tiff)" gives Name "Tiff Decoder" and extensions ".tif" and ".tiff".
                        foreach (string str2 in str.Substring(pos + 1).Trim(RBracket).Split(Comma, StringSplitOptions.RemoveEmptyEntries)) {
                            // Each extension is trimmed before being added; because the set
                            // ignores case, ".JPG" and ".jpg" count as one entry.
                            codec.Extensions.Add(str2.Trim());
                        }
                        // The codec is added even when no extensions were parsed, so an entry such
                        // as "Name()" produces a Codec with an empty extension set.
                        mWicDecoders.Add(codec);
                    }
                }
                return mWicDecoders;
            }
        }

        /// <summary>
        /// One parsed decoder entry: a display name plus the file extensions it handles.
        /// </summary>
        internal class Codec {
            public string Name;
            /// <summary>
            /// Uses ordinal, case-insensitive comparison, so extension lookups do not depend on
            /// culture or letter case.
            /// </summary>
            public HashSet<string> Extensions = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        }
    }
}
namespace WebAlvetor.ABCpdf11 {
    using System.ComponentModel;
    using System.Diagnostics;
    using WebAlvetor.ABCpdf14.Internal;

    // Component
    // -----------
    /// A text style.
    [Category("Component"), Description("XTextStyle class.")]
    public partial class XTextStyle : System.IDisposable {
        // Vars
        // ------
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal NTextStyle         mStyle;
        /// <summary>
        /// Null means this wrapper created the native style and must delete it; a non-null owner
        /// means the style is released by that owner instead.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        object                      mOwner;

        /// <summary>
        /// Wraps an existing native style without copying it; passing a null owner hands deletion
        /// of ts over to this wrapper's Dispose.
        /// </summary>
        internal XTextStyle(NTextStyle ts, object inOwner) {
            mStyle = ts;
            mOwner = inOwner;
        }
        // Constructors
        // --------------
        /// Constructor for new Styles.
        [Category("Settings"), Description("XTextStyle constructor.")]
        public XTextStyle() {
            // Creates a fresh native style that this wrapper owns, so mOwner is null and Dispose
            // will delete it.
            mStyle = NTextStyle.New();
            // A null handle from NTextStyle.New is treated as a creation failure and reported as a
            // PDFException built from sstyle.
            if (mStyle.IsNull) throw WebAlvetor.ABCpdf14.PDFException.Create(sstyle);
            mOwner = null;
        }
        /// Destructor for new Styles.
        [Category("Settings"), Description("XTextStyle destructor.")]
        ~XTextStyle() { Dispose(false); }
        // Dispose
        // ----------
        [Category("Settings"), Description("Dispose of the XTextStyle.")]
        public void Dispose(){
            // Runs the same cleanup the finalizer uses, then suppresses finalization so the native
            // style is not processed a second time.
            this.Dispose(true);
            System.GC.SuppressFinalize(this);
        }
        /// <summary>
        /// The disposing flag is not consulted, so the finalizer and an explicit Dispose follow the
        /// same path.
        /// </summary>
        [Category("Settings"), Description("Dispose of the XTextStyle.")]
        protected virtual void Dispose(bool disposing) {
            // The native style is deleted only when this wrapper owns it; in either case the
            // handle is then replaced by a default NTextStyle, so a later call tests IsNull on
            // that replacement rather than on the released handle.
            if(!mStyle.IsNull) {
                if (mOwner == null) mStyle.Delete();            
                mStyle = new NTextStyle();
            }
            // Clearing the owner drops this wrapper's reference to the owning object.
            mOwner = null; 
            // Keeps this wrapper reachable until cleanup has finished, so the finalizer cannot run
            // on it while Dispose is still in progress.
            System.GC.KeepAlive(this);
        }
        // ToString
        // ----------
        [Category("Settings"), Description("A string representation of the style.")]
        public override string ToString() { return String; }
        // Properties
        // ------------
        /// The text style as a string.
        [Category("Settings"), Description("A string representation of the style.")]
        public virtual string String {get {return XUtils.KeepAlive(this, mStyle.String);} set {mStyle.String = value; System.GC.KeepAlive(this); } }
        /// The font size in points.
        [Category("Settings"), Description("The text size (points).")]
        public virtual double Size {get { return XUtils.KeepAlive(this, mStyle.Size); } set {mStyle.Size = value; System.GC.KeepAlive(this); } }
        /// The first line of paragraph indent in points.
        [Category("Settings"), Description("The first line of paragraph indent (points).")]
        public virtual double     Indent {get {return XUtils.KeepAlive(this, mStyle.Indent);} set {mStyle.Indent = value; System.GC.KeepAlive(this); } }
        /// The inter character spacing in points.
        [Category("Settings"), Description("The inter-character spacing (points).")]
        public virtual double CharSpacing {get {return XUtils.KeepAlive(this, mStyle.CharSpacing);} set {mStyle.CharSpacing = value; System.GC.KeepAlive(this); } }
        /// The inter word spacing in points.
        [Category("Settings"), Description("The inter-word spacing (points).")]
        public virtual double WordSpacing {get {return XUtils.KeepAlive(this, mStyle.WordSpacing);} set {mStyle.WordSpacing = value; System.GC.KeepAlive(this); } }
        /// The inter line spacing in points.
        [Category("Settings"), Description("The inter-line spacing (points).")]
        public virtual double LineSpacing {get {return XUtils.KeepAlive(this, mStyle.LineSpacing);} set {mStyle.LineSpacing = value; System.GC.KeepAlive(this); } }
        /// The inter-para spacing in points.
        [Category("Settings"), Description("The inter-paragraph spacing (points).")]
        public virtual double ParaSpacing {get {return XUtils.KeepAlive(this, mStyle.ParaSpacing);} set {mStyle.ParaSpacing = value; System.GC.KeepAlive(this); } }
        /// The distance between the line spacing below the top of the text frame and the first baseline, as a factor of the font size (typically just over 1000].
        [Category("Settings"), Description("The distance between the line spacing below the top of the text frame and the first baseline (1000ths of em).")]
        public virtual int Ascender {get {return XUtils.KeepAlive(this, mStyle.Ascender);} set {mStyle.Ascender = value; System.GC.KeepAlive(this); } }
        /// The horizontal justification factor (0..1) - 0=left, 0.5=center, 1=right.
        [Category("Settings"), Description("The horizontal justification factor (0 to 1).")]
        public virtual double Justification {get {return XUtils.KeepAlive(this, mStyle.Justification);} set {mStyle.Justification = value; System.GC.KeepAlive(this); } }
        /// Whether to apply an underline to the text.
        [Category("Settings"), Description("Whether to apply an underline.")]
        public virtual bool Underline {get {return XUtils.KeepAlive(this, mStyle.Underline);} set {mStyle.Underline = value; System.GC.KeepAlive(this); } }
        /// Whether to apply a stike through the text.
        [Category("Settings"), Description("Whether to apply a strikethrough.")]
        public virtual bool Strike {get {return XUtils.KeepAlive(this, mStyle.Strike);} set {mStyle.Strike = value; System.GC.KeepAlive(this); } }
        /// Whether to apply a double stike through the text.
        [Category("Settings"), Description("Whether to apply a double strikethrough.")]
        public virtual bool Strike2 { get { return XUtils.KeepAlive(this, mStyle.Strike2); } set { mStyle.Strike2 = value; System.GC.KeepAlive(this); } }
        /// The width of outline to use when drawing the text.
        [Category("Settings"), Description("The width of outline to use.")]
        public virtual double Outline {get {return XUtils.KeepAlive(this, mStyle.Outline);} set {mStyle.Outline = value; System.GC.KeepAlive(this); } }
        /// Whether to synthesize an italic style.
        [Category("Settings"), Description("Whether to synthesize and apply an italic style.")]
        public virtual bool Italic {get {return XUtils.KeepAlive(this, mStyle.Italic);} set {mStyle.Italic = value; System.GC.KeepAlive(this); } }
        /// Whether to synthesize an bold style.
        [Category("Settings"), Description("Whether to synthesize and apply a bold style.")]
        public virtual bool Bold { get { return XUtils.KeepAlive(this, mStyle.Bold); } set { mStyle.Bold = value; System.GC.KeepAlive(this); } }
        /// Whether to preserve white space characters for plain text.
        [Category("Settings"), Description("Whether to preserve white space characters for plain text.")]
        public virtual bool PreserveSpace { get { return XUtils.KeepAlive(this, mStyle.PreserveSpace); } set { mStyle.PreserveSpace = value; System.GC.KeepAlive(this); } }
        /// Whether to apply kerning to text.
        [Category("Settings"), Description("The kerning of type.")]
        public virtual KerningType Kerning { get { return (KerningType)XUtils.KeepAlive(this, mStyle.Kerning); } set { mStyle.Kerning = (int)value; System.GC.KeepAlive(this); } }
        /// Whether to use character ranges, glyph IDs, or Unicode strings for text.
        [Category("Settings"), Description("The usage of characters.")]
        public virtual CharUsageType CharUsage { get { return (CharUsageType)XUtils.KeepAlive(this, mStyle.CharUsage); } set { mStyle.CharUsage = (int)value; System.GC.KeepAlive(this); } }
        /// The paragraph indent in points.
        [Category("Settings"), Description("The paragraph indent (points).")]
        public virtual double LeftMargin { get {return XUtils.KeepAlive(this, mStyle.LeftMargin);} set {mStyle.LeftMargin = value; System.GC.KeepAlive(this); }}
        /// The default text direction.
        [Category("Settings"), Description("The default text direction.")]
        public virtual DirectionType Direction { get {return (DirectionType)XUtils.KeepAlive(this, mStyle.Direction);} set {mStyle.Direction = (int)value; System.GC.KeepAlive(this); }}
        /// The ID of the current font.
        [Category("Settings"), Description("The ID of the current font.")]
        public virtual int Font { get {return XUtils.KeepAlive(this, mStyle.Font);} set {mStyle.Font = value; System.GC.KeepAlive(this); } }
        /// The horizontal positioning factory.
        [Category("Settings"), Description("The horizontal positioning factor (0 to 1).")]
        public virtual double HPos { get { return XUtils.KeepAlive(this, mStyle.HPos); } set { mStyle.HPos = value; System.GC.KeepAlive(this); } }
        /// The vertical positioning factory.
        [Category("Settings"), Description("The vertical positioning factor (0 to 1).")]
        public virtual double VPos { get { return XUtils.KeepAlive(this, mStyle.VPos); } set { mStyle.VPos = value; System.GC.KeepAlive(this); } }

        /// <summary>
        /// Marked as flags, although LeftToRight is 1 and RightToLeft is 2, so a combined value of
        /// 3 can also be cast to this type and passed through the Direction setter.
        /// </summary>
        [Category("Settings"), Description("DirectionType Enumeration.")]
        [System.Flags]
        public enum DirectionType {
            /// <summary>
            /// Zero is the enum default, so a style with no direction set reads as Default.
            /// </summary>
            [Category("Settings"), Description("No preferred reading direction.")]
            Default = 0,
            [Category("Settings"), Description("Prefer left to right reading direction (eg English).")]
            LeftToRight = 1,
            [Category("Settings"), Description("Prefer right to left reading direction (eg Hebrew).")]
            RightToLeft = 2,
        }
        /// <summary>
        /// Marked as flags with only None (0) and Default (1); the Kerning property converts to and
        /// from int by value.
        /// </summary>
        [Category("Settings"), Description("KerningType Enumeration.")]
        [System.Flags]
        public enum KerningType {
            /// <summary>
            /// Zero is the enum default, so an unset KerningType reads as no kerning.
            /// </summary>
            [Category("Settings"), Description("No kerning.")]
            None = 0,
            [Category("Settings"), Description("Use the default kerning.")]
            Default = 1,
        }
    }
}
