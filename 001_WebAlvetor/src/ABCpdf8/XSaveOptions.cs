using System;
using System.ComponentModel;
using WebAlvetor.ABCpdf14.Internal;
namespace WebAlvetor.ABCpdf8
{
	/// <summary>
	/// Class which represents file saving options.
	/// </summary>
	/// <remarks>XSaveOptions can be used to specify options when saving or exporting to certain formats.</remarks>
	/// <seealso cref="XSaveTemplateData" />
	/// <seealso cref="Doc.Save(string,WebAlvetor.ABCpdf8.XSaveOptions)" />
	/// <seealso cref="Doc.Export(string,WebAlvetor.ABCpdf8.XSaveOptions)" />
	[Category("Component"), Description("XSaveOptions Class.")]
	public class XSaveOptions {
		/// <summary>
		/// The owning document is held so it stays reachable while the native options built from
		/// its handle are in use.
		/// </summary>
		internal readonly Doc mDoc;
		/// <summary>
		/// Native options object bound to the document handle; every forwarding accessor below
		/// reads or writes through it.
		/// </summary>
		internal ABCpdf14.Internal.NSaveOptions mOptions;

		/// <summary>
		/// Only the library creates options, always against an existing document, so the native
		/// options never outlive a missing owner.
		/// </summary>
		internal XSaveOptions(Doc inDoc) {
			mDoc=inDoc;
			mOptions=new ABCpdf14.Internal.NSaveOptions(mDoc.mDoc);
			// Keeps the document reachable until the native options have been constructed from its
			// handle.
			GC.KeepAlive(mDoc);
		}

		/// <summary>
		/// Whether to reduce size by remapping objects.
		/// </summary>
		/// <remarks>Remap controls whether objects are to be repositioned. The default is true.</remarks>
		[Category("Settings"),Description("Whether to reduce size by remapping objects.")]
		public virtual bool Remap {
			// Reading through XUtils.KeepAlive keeps the document reachable until the native read
			// has returned.
			get { return XUtils.KeepAlive(mDoc,mOptions.Remap); }
			// Setters call GC.KeepAlive after the write so the document cannot be collected while
			// the native setter runs; every forwarding property below follows the same pattern.
			set { mOptions.Remap=value; GC.KeepAlive(mDoc); }
		}

		/// <summary>
		/// Whether to linearize the output for fast web viewing.
		/// </summary>
		/// <remarks>Linearize controls whether a linear version of the file is generated. This consists of duplicating objects which are shared by multiple pages so that only those objects needed to render a particular page need to be downloaded before first viewing. The default is false.</remarks>
		[Category("Settings"),Description("Whether to linearize the output for fast web viewing.")]
		public virtual bool Linearize {
			get { return XUtils.KeepAlive(mDoc,mOptions.Linearize); }
			set { mOptions.Linearize=value; GC.KeepAlive(mDoc); }
		}
		/// <summary>
		/// Whether to use incremental update to preserve the validity of signature fields.
		/// </summary>
		[Category("Settings"),Description("Whether to use incremental update to preserve the validity of signature fields.")]
		public virtual bool Incremental {
			get { return XUtils.KeepAlive(mDoc,mOptions.Incremental); }
			set { mOptions.Incremental=value; GC.KeepAlive(mDoc); }
		}

		/// <summary>
		/// Whether to update the file version identifier.
		/// </summary>
		/// <remarks>IDUpdate controls whether the version identifier, which changes whenever a document changes, is updated or not. The default is true. This value will be ignored when Incremental is true.</remarks>
		[Category("Settings"),Description("Whether to update the file version identifier.")]
		public virtual bool IDUpdate {
			// Per its remarks, this is ignored when Incremental is true.
			get { return XUtils.KeepAlive(mDoc,mOptions.IDUpdate); }
			set { mOptions.IDUpdate=value; GC.KeepAlive(mDoc); }
		}

		/// <summary>
		/// Whether to assign a constant file version identifier.
		/// </summary>
		/// <remarks>IDConstant controls whether the version identifier, which is designed to uniquely identify a PDF, is reused if one exists already. The default is false. This value will be ignored when Incremental is true.</remarks>
		[Category("Settings"),Description("Whether to assign a constant file version identifier.")]
		public virtual bool IDConstant {
			// Per its remarks, this is also ignored when Incremental is true.
			get { return XUtils.KeepAlive(mDoc,mOptions.IDConstant); }
			set { mOptions.IDConstant=value; GC.KeepAlive(mDoc); }
		}

		/// <summary>
		/// Whether to assign non-ASCII file identifiers.
		/// </summary>
		[Category("Settings"),Description("Whether to assign non-ASCII file identifiers.")]
		public virtual bool IDHexadecimal {
			get { return XUtils.KeepAlive(mDoc,mOptions.IDHexadecimal); }
			set { mOptions.IDHexadecimal=value; GC.KeepAlive(mDoc); }
		}

		/// <summary>
		/// The file extension when the target is specified not with a path or a file name.
		/// </summary>
		[Category("Settings"),Description("The file extension when the target is specified not with a path or a file name.")]
		public virtual string FileExtension {
			get { return XUtils.KeepAlive(mDoc,mOptions.FileExtension); }
			set { mOptions.FileExtension=value; GC.KeepAlive(mDoc); }
		}

		/// <summary>
		/// The path to the template file.
		/// </summary>
		/// <remarks>If you are exporting to a structured format using one of ABCpdf's builtin templates, for instance using <see cref="XSaveOptions.EmbeddedGraphicsType.Html5Canvas">HTML 5 Canvas of the HTML exporter</see>, you will normally not need to set this property. However, if you wish to use a custom template then you can set this to the path to the custom template file. Template files are practically the same as web pages in appearance, but allow customization and automation of exported output, normally via Javascript. Please see the web pages for information about how to author templates.</remarks>
		[Category("Settings"),Description("The path to the template file.")]
		public virtual string Template {
			// Template and TemplateData live only in this wrapper, not in the native options, so
			// they need no keep-alive and start out null.
			get { return mTemplate; }
			set { mTemplate = value; }
		}
		string mTemplate;

		/// <summary>
		/// The template data.
		/// </summary>
		/// <remarks>The template data is used by certain export types to supplement the export state. If an export type does not require any template data then setting this property has no effect.</remarks>
		[Category("Settings"),Description("The template data.")]
		public virtual XSaveTemplateData TemplateData {
			// The same instance is kept by reference, so later changes to it are seen by this
			// options object.
			get { return mTemplateData; }
			set { mTemplateData = value; }
		}
		XSaveTemplateData mTemplateData;
		
		/// <summary>
		/// The folder in which additional files are saved (images, fonts, etc).
		/// </summary>
		/// <remarks>When exporting to certain formats, the exported output may consist of multiple files, for instance if images are exported as separate image files. In this case, the additional files will be saved in the folder specified.</remarks>
		[Category("Settings"),Description("The folder in which additional files are saved (images, fonts, etc).")]
		public string Folder {
			get { return XUtils.KeepAlive(mDoc,mOptions.Folder); }
			set { mOptions.Folder=value; GC.KeepAlive(mDoc); }
		}
		/// <summary>
		/// Specify the type of graphic paths.
		/// </summary>
		[Category("Settings"),Description("Specify the type of graphic paths.")]
		public enum EmbeddedGraphicsType {
			/// <summary>
			/// Use a sensible default type for the exporter.
			/// </summary>
			[Category("Settings"),Description("Use a sensible default type for the exporter.")]
			Automatic,
			/// <summary>
			/// Do not embed graphics in the final output.
			/// </summary>
			[Category("Settings"),Description("Do not embed graphics in the final output.")]
			None,
			/// <summary>
			/// Render graphics using images, valid for MS Word and HTML exporters.
			/// </summary>
			[Category("Settings"),Description("Render graphics using images, valid for MS Word and HTML exporters.")]
			Image,
			/// <summary>
			/// Render graphics via VML, valid for MS Word exporter.
			/// </summary>
			[Category("Settings"),Description("Render graphics via VML, valid for MS Word exporter.")]
			Vml,
			/// <summary>
			/// Render graphics via HTML 5 Canvas, valid for HTML exporter.
			/// </summary>
			[Category("Settings"),Description("Render graphics via HTML 5 Canvas, valid for HTML exporter.")]
			Html5Canvas
		}

		/// <summary>
		/// How to implement paths, valid values depend on exporter format.
		/// </summary>
		/// <remarks>When exporting to certain formats, paths can be represented as graphics or as as shapes in the host format. For instance, when exporting as HTML5, the most appropriate type is EmbeddedGraphicsType.Html5Canvas, while when exporting as MS Word format, the most appropriate type is EmbeddedGraphicsType.Vml.</remarks>
		[Category("Settings"),Description("How to implement paths, valid values depend on exporter format.")]
		public EmbeddedGraphicsType EmbeddedGraphics {
			// The native value is read first and the document kept alive before the cast, so the
			// cast runs after the native call has finished.
			get { ABCpdf14.XSaveOptions.EmbeddedGraphicsType embeddedGraphicsTypeTemp = mOptions.EmbeddedGraphics; GC.KeepAlive(mDoc); return (EmbeddedGraphicsType)embeddedGraphicsTypeTemp; }
			// The cast between the two enum types relies on both declaring the same members in the
			// same order; reordering either one silently changes the meaning.
			set { mOptions.EmbeddedGraphics=(ABCpdf14.XSaveOptions.EmbeddedGraphicsType) value; GC.KeepAlive(mDoc); }
		}

		/// <summary>
		/// The font substitution type.
		/// </summary>
		[Category("Settings"),Description("The font substitution type.")]
		public FontSubstitutionType FontSubstitution {
			get { ABCpdf14.XSaveOptions.FontSubstitutionType fontSubstitutionTypeTemp = mOptions.FontSubstitution; GC.KeepAlive(mDoc); return (FontSubstitutionType)fontSubstitutionTypeTemp; }
			// Same cast rule as EmbeddedGraphics: FontSubstitutionType must keep the member order
			// of its native counterpart.
			set { mOptions.FontSubstitution=(ABCpdf14.XSaveOptions.FontSubstitutionType) value; GC.KeepAlive(mDoc); }
		}
		
		/// <summary>
		/// The font substitution type.
		/// </summary>
		[Category("Settings"),Description("The font substitution type.")]
		public enum FontSubstitutionType {
			/// <summary>
			/// Use a sensible default font substituion type.
			/// </summary>
			[Category("Settings"),Description("Use a sensible default font substituion type.")]
			Automatic,
			/// <summary>
			/// Always substitute fonts with those installed on the machine.
			/// </summary>
			[Category("Settings"),Description("Always substitute fonts with those installed on the machine.")]
			Always,
			/// <summary>
			/// Only substitute fonts which are missing or could not be converted to open type.
			/// </summary>
			[Category("Settings"),Description("Only substitute fonts which are missing or could not be converted to open type.")]
			Missing
		}
	}
}
