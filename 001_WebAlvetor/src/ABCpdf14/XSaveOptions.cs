using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.InteropServices;

using WebAlvetor.ABCpdf14.Exporters;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf14
{
	/// <summary>
	/// XSaveOptions Class.
	/// </summary>
	[ComVisible(true), ClassInterface(ClassInterfaceType.None), ComDefaultInterface(typeof(IXSaveOptions))]
	[Guid("0130C401-7B28-4141-9E41-ECBF149EACAE"), ProgId("ABCpdf14.XSaveOptions")]
	[Category("Component"), Description("XSaveOptions Class.")]
	public class XSaveOptions : IXSaveOptions
	{
		/// <summary>
		/// Keeps the owning document reachable. Each accessor below calls GC.KeepAlive on it after
		/// touching mOptions, so the document cannot be collected while mOptions is in use, because
		/// mOptions was built from mDoc.mDoc.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal readonly Doc mDoc;

		/// <summary>
		/// Native-side option state created from the document. Clear replaces it with its default
		/// value, and ResetManaged resets only its managed parts.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal NSaveOptions mOptions;

		/// <summary>
		/// Template and template data are held only here, never passed into mOptions, so
		/// ResetManaged has to null them itself.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		string mTemplate;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		XSaveTemplateData mTemplateData;

		internal XSaveOptions(Doc inDoc)
		{
			this.mDoc = inDoc;
			// mOptions is bound to the document's inner object. The KeepAlive after it keeps the
			// document alive until construction has finished.
			this.mOptions = new NSaveOptions(this.mDoc.mDoc);
			GC.KeepAlive(this.mDoc);
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		IComFactory IXSaveOptions.ComFactory
		{
			get { return ComFactory.Instance; }
		}

		internal void Clear()
		{
			// Drops the options by replacing them with the default value. Accessors called
			// afterwards act on that default, not on the document's options.
			this.mOptions = default(NSaveOptions);
		}

		internal void ResetManaged()
		{
			// Only managed state is reset here. Refactor, Preflight, CompressMetadata and
			// CompressionLevel are stored as document info, so they keep their values.
			this.mOptions.ResetManaged();
			this.mTemplate = null;
			this.mTemplateData = null;
		}

		/// <summary>
		/// Whether to reduce size by remapping objects.
		/// </summary>
		[Category("Settings"), Description("Whether to reduce size by remapping objects.")]
		public virtual bool Remap
		{
			// The value is read before KeepAlive runs, so the document stays reachable for the
			// whole read.
			get { return XUtils.KeepAlive(this.mDoc, this.mOptions.Remap); }
			set { this.mOptions.Remap = value; GC.KeepAlive(this.mDoc); }
		}

		/// <summary>
		/// Whether to linearize the output for fast web viewing.
		/// </summary>
		[Category("Settings"), Description("Whether to linearize the output for fast web viewing.")]
		public virtual bool Linearize
		{
			get { return XUtils.KeepAlive(this.mDoc, this.mOptions.Linearize); }
			set { this.mOptions.Linearize = value; GC.KeepAlive(this.mDoc); }
		}

		/// <summary>
		/// Whether to use incremental update to preserve the validity of signature fields.
		/// </summary>
		[Category("Settings"), Description("Whether to use incremental update to preserve the validity of signature fields.")]
		public virtual bool Incremental
		{
			get { return XUtils.KeepAlive(this.mDoc, this.mOptions.Incremental); }
			set { this.mOptions.Incremental = value; GC.KeepAlive(this.mDoc); }
		}

		/// <summary>
		/// Whether to use object stream compression to reduce the size of documents.
		/// </summary>
		[Category("Settings"), Description("Whether to use object stream compression to reduce the size of documents.")]
		public virtual bool CompressObjects
		{
			get { return XUtils.KeepAlive(this.mDoc, this.mOptions.CompressObjects); }
			set { this.mOptions.CompressObjects = value; GC.KeepAlive(this.mDoc); }
		}

		/// <summary>
		/// Whether to update the file version identifier.
		/// </summary>
		[Category("Settings"), Description("Whether to update the file version identifier.")]
		public virtual bool IDUpdate
		{
			get { return XUtils.KeepAlive(this.mDoc, this.mOptions.IDUpdate); }
			set { this.mOptions.IDUpdate = value; GC.KeepAlive(this.mDoc); }
		}

		/// <summary>
		/// Whether to assign a constant file version identifier.
		/// </summary>
		[Category("Settings"), Description("Whether to assign a constant file version identifier.")]
		public virtual bool IDConstant
		{
			get { return XUtils.KeepAlive(this.mDoc, this.mOptions.IDConstant); }
			set { this.mOptions.IDConstant = value; GC.KeepAlive(this.mDoc); }
		}

		/// <summary>
		/// Whether to assign non-ASCII file identifiers.
		/// </summary>
		[Category("Settings"), Description("Whether to assign non-ASCII file identifiers.")]
		public virtual bool IDHexadecimal
		{
			get { return XUtils.KeepAlive(this.mDoc, this.mOptions.IDHexadecimal); }
			set { this.mOptions.IDHexadecimal = value; GC.KeepAlive(this.mDoc); }
		}

		/// <summary>
		///  The file extension when the target is specified not with a path or a file name.
		/// </summary>
		[Category("Settings"), Description("The file extension when the target is specified not with a path or a file name.")]
		public virtual string FileExtension
		{
			get { return XUtils.KeepAlive(this.mDoc, this.mOptions.FileExtension); }
			set { this.mOptions.FileExtension = value; GC.KeepAlive(this.mDoc); }
		}

		/// <summary>
		/// The path to the template file.
		/// </summary>
		[Category("Settings"), Description("The path to the template file.")]
		public virtual string Template
		{
			get { return this.mTemplate; }
			set { this.mTemplate = value; }
		}

		/// <summary>
		/// The template data.
		/// </summary>
		[Category("Settings"), Description("The template data.")]
		public virtual XSaveTemplateData TemplateData
		{
			get { return this.mTemplateData; }
			set { this.mTemplateData = value; }
		}

		/// <summary>
		/// The folder in which additional files are saved (images, fonts, etc).
		/// </summary>
		[Category("Settings"), Description("The folder in which additional files are saved (images, fonts, etc).")]
		public string Folder
		{
			get { return XUtils.KeepAlive(this.mDoc, this.mOptions.Folder); }
			set { this.mOptions.Folder = value; GC.KeepAlive(this.mDoc); }
		}

		/// <summary>
		/// The quality for lossy image compression (0 to 100).
		/// </summary>
		[Category("Settings"), Description("The quality for lossy image compression (0 to 100).")]
		public int SaveQuality
		{
			get { return XUtils.KeepAlive(this.mDoc, this.mOptions.SaveQuality); }
			set { this.mOptions.SaveQuality = value; GC.KeepAlive(this.mDoc); }
		}

		/// <summary>
		/// Determines whether an attempt is made to automatically tag tables.
		/// </summary>
		public virtual bool AutoTag
		{
			get { return XUtils.KeepAlive(this.mDoc, this.mOptions.AutoTag); }
			set { this.mOptions.AutoTag = value; GC.KeepAlive(this.mDoc); }
		}

		/// <summary>
		/// Specifies which tags to remove from the output.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal AutoTagOperation.DetagOption Detag
		{
			// Read into a local first so KeepAlive runs after the read and before the return.
			get { var a = this.mOptions.Detag; GC.KeepAlive(this.mDoc); return a; }
			set { this.mOptions.Detag = value; GC.KeepAlive(this.mDoc); }
		}

		/// <summary>
		/// Determines whether unneeded features like bookmarks or thumbails are removed to reduce size.
		/// </summary>
		public virtual bool Compact
		{
			get { return XUtils.KeepAlive(this.mDoc, this.mOptions.Compact); }
			set { this.mOptions.Compact = value; GC.KeepAlive(this.mDoc); }
		}

		/// <summary>
		/// How to implement paths, valid values depend on exporter format.
		/// </summary>
		[Category("Settings"), Description("How to implement paths, valid values depend on exporter format.")]
		public EmbeddedGraphicsType EmbeddedGraphics
		{
			get { var a = this.mOptions.EmbeddedGraphics; GC.KeepAlive(this.mDoc); return a; }
			set { this.mOptions.EmbeddedGraphics = value; GC.KeepAlive(this.mDoc); }
		}

		/// <summary>
		/// The font substitution type.
		/// </summary>
		[Category("Settings"), Description("The font substitution type.")]
		public FontSubstitutionType FontSubstitution
		{
			get { var a = this.mOptions.FontSubstitution; GC.KeepAlive(this.mDoc); return a; }
			set { this.mOptions.FontSubstitution = value; GC.KeepAlive(this.mDoc); }
		}

		/// <summary>
		/// Whether duplicate objects should be detected and factored out.
		/// </summary>
		[Category("Settings"), Description("Whether duplicate objects should be detected and factored out.")]
		public virtual bool Refactor
		{
			// Stored on the document under info id 0, not in mOptions. This means it is shared
			// with anything else reading the same key and survives ResetManaged.
			get { return this.mDoc.GetInfoBool(0, "Refactor"); }
			set { this.mDoc.SetInfo(0, "Refactor", value); }
		}

		/// <summary>
		/// Whether to preflight objects in the document.
		/// </summary>
		[Category("Settings"), Description("Whether to preflight objects in the document.")]
		public virtual bool Preflight
		{
			get { return this.mDoc.GetInfoBool(0, "Preflight"); }
			set { this.mDoc.SetInfo(0, "Preflight", value); }
		}

		/// <summary>
		/// Whether to compress catalog metadata in the document.
		/// </summary>
		[Category("Settings"), Description("Whether to compress catalog metadata in the document.")]
		public virtual bool CompressMetadata
		{
			get { return this.mDoc.GetInfoBool(0, "CompressMetadata"); }
			set { this.mDoc.SetInfo(0, "CompressMetadata", value); }
		}

		/// <summary>
		/// The compression level to apply when performing lossless compression.
		/// </summary>
		[Category("Settings"), Description("The compression level to apply when performing lossless compression.")]
		public virtual int? CompressionLevel
		{
			// Int32.MinValue marks "not set" and is returned as null. An explicit int.MinValue
			// therefore reads back as null.
			get { var a = this.mDoc.GetInfoInt(0, "CompressionLevel"); return a == Int32.MinValue ? (int?)null : a; }
			// Null is stored as the Int32.MinValue marker, so clearing the value and storing that
			// number cannot be told apart.
			set { this.mDoc.SetInfo(0, "CompressionLevel", value.GetValueOrDefault(Int32.MinValue)); }
		}

		/// <summary>
		/// Argument object handed to the native export, which calls back through
		/// NSaveOptions.IExportArgs to set the exporter and to write each page separator.
		/// </summary>
		[Category("Settings"), Description("The arguments passed to WritePageSeparator.")]
		public sealed class ExportArgs : NSaveOptions.IExportArgs
		{
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			internal PageSeparatorMethod WriteMethod;

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			internal IExporter Exporter;

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			object mWriter;

			public ExportArgs()
			{
			}

			/// <summary>
			/// Writer is taken from the exporter at this point. It is null when the exporter does
			/// not implement IExporterEx.
			/// </summary>
			void NSaveOptions.IExportArgs.SetExporter(IExporter exporter)
			{
				this.Exporter = exporter;
				var a = exporter as IExporterEx;
				this.mWriter = a != null ? a.Writer : null;
			}

			void NSaveOptions.IExportArgs.WritePageSeparator(uint pageNum)
			{
				// With no method set, the exporter writes its default separator if it can.
				if (this.WriteMethod == null) {
					var ex = this.Exporter as IExporterEx;
					if (ex != null)
						ex.WriteDefaultPageSeparator(pageNum);
					return;
				}
				// The native page number is unsigned and is cast to int for the public delegate. A
				// delegate cleared to null after this object was created is not called.
				this.WriteMethod?.Invoke((int)pageNum, this);
			}

			/// <summary>
			/// The writer. It is an XmlWriter for HTML export.
			/// </summary>
			[Category("Settings"), Description("The writer. It is an XmlWriter for HTML export.")]
			public object Writer
			{
				get { return this.mWriter; }
			}

			/// <summary>
			/// Writes the default page separator.
			/// </summary>
			[Category("Settings"), Description("Writes the default page separator.")]
			public void WriteDefaultPageSeparator(int pageNum)
			{
				// Rejected here because the uint cast below would turn a negative value such as -1
				// into 4294967295.
				if (pageNum < 0)
					throw new ArgumentOutOfRangeException("pageNum");
				var a = this.Exporter as IExporterEx;
				// Thrown both when the exporter lacks the extended interface and when it reports
				// that it wrote nothing.
				if (a == null || !a.WriteDefaultPageSeparator((uint)pageNum))
					throw new NotSupportedException();
			}
		}

		/// <summary>
		/// The delegate called to write the page separator for export.
		/// </summary>
		[Category("Settings"), Description("The delegate called to write the page separator for export.")]
		public delegate void PageSeparatorMethod(int pageNum, ExportArgs e);

		/// <summary>
		/// The delegate called to write the page separator for export.
		/// </summary>
		[Category("Settings"), Description("The delegate called to write the page separator for export.")]
		public PageSeparatorMethod WritePageSeparator
		{
			// Null when no ExportArgs has been installed, or when something other than this class
			// was installed.
			get { var a = this.mOptions.ExportArgs as ExportArgs; return a != null ? a.WriteMethod : null; }
			set
			{
				var a = this.mOptions.ExportArgs as ExportArgs;
				// An ExportArgs is created only for a non-null delegate, so assigning null before
				// any delegate leaves the options unchanged.
				if (a == null && value != null)
					this.mOptions.ExportArgs = a = new ExportArgs();
				// Assigning null to an existing ExportArgs keeps the object but clears its method.
				if (a != null)
					a.WriteMethod = value;
			}
		}

		/// <summary>
		/// Specify the type of graphic paths.
		/// </summary>
		[Category("Settings"), Description("Specify the type of graphic paths.")]
		public enum EmbeddedGraphicsType
		{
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
		/// The font substitution type.
		/// </summary>
		[Category("Settings"), Description("The font substitution type.")]
		public enum FontSubstitutionType
		{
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
	}
}
