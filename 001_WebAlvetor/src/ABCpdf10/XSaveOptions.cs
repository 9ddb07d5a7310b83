using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;

namespace WebAlvetor.ABCpdf10 {
	/// <summary>
	/// XSaveOptions Class.
	/// </summary>
	/// <remarks>
	/// <para>
	/// <see cref="XSaveOptions"/> controls saving and document preservation.
	/// </para>
	/// <para>
	/// To control how a <see cref="Doc"/> will be saved set its <see cref="Doc.SaveOptions">SaveOptions</see> property to an instance of an <see cref="XSaveOptions"/>. Once you are done, simply call <see cref="Doc.Save(string)">Save</see>.
	/// </para>
	/// </remarks>
	[Category("Component"), Description("XSaveOptions Class.")]
	public class XSaveOptions
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal readonly Doc mDoc;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal WebAlvetor.ABCpdf14.Internal.NSaveOptions mOptions;

		/// <summary>
		/// Each instance makes its own native save options bound to this document's native object.
		/// </summary>
		internal XSaveOptions(Doc inDoc) {
			mDoc = inDoc;
			// The native options are created from mDoc.mDoc, so mDoc must be non-null.
			mOptions = new WebAlvetor.ABCpdf14.Internal.NSaveOptions(mDoc.mDoc);
			GC.KeepAlive(mDoc);
		}

    /// <summary>
    /// The type of graphic paths to produce in exported files.
    /// </summary>
    [Category("Settings"),Description("Specify the type of graphic paths.")]
    public enum EmbeddedGraphicsType
    {
      /// <summary>
			/// Use the exporter's default path type, which will prefer to be simple, compatible and editable.
      /// </summary>
      [Category("Settings"),Description("Use a sensible default type for the exporter.")]
      Automatic = 0,
      /// <summary>
      /// Do not export path information at all.
      /// </summary>
      [Category("Settings"),Description("Do not embed graphics in the final output.")]
      None = 1,
      /// <summary>
      /// Render paths using fixed-resolution images.
      /// </summary>
      [Category("Settings"),Description("Render graphics using images, valid for MS Word and HTML exporters.")]
      Image = 2,
      /// <summary>
      /// Paths are emitted as VML, which are viewable in browsers and in MS Word.
      /// </summary>
      [Category("Settings"),Description("Render graphics via VML, valid for MS Word exporter.")]
      Vml = 3,
			/// <summary>
			/// Paths are emitted as HTML5 Canvas elements, for the HTML exporter.
			/// </summary>
			[Category("Settings"),Description("Render graphics via HTML 5 Canvas, valid for HTML exporter.")]
			Html5Canvas = 4
    }

    /// <summary>
    /// The font substitution type.
    /// </summary>
    [Category("Settings"),Description("The font substitution type.")]
    public enum FontSubstitutionType
    {
      /// <summary>
      /// If the font is available and it doesn't meet the converts to open type test, then
      /// the document will contain glyph geometry rather than font glyphs. In all other
      /// cases, the font is used.
      /// </summary>
      [Category("Settings"),Description("Use a sensible default font substituion type.")]
      Automatic = 0,
      /// <summary>
      /// The font is always substited with a system font except when unicode is not available.
      /// </summary>
      [Category("Settings"),Description("Always substitute fonts with those installed on the machine.")]
      Always = 1,
      /// <summary>
      /// The font is used when available, otherwise if it doesn't meet the convert to opentype requirement it is substituted
      /// for a system font.
      /// </summary>
      [Category("Settings"),Description("Only substitute fonts which are missing or could not be converted to open type.")]
      Missing = 2
    }
    /// <summary>
		/// Whether to reduce document size by remapping objects.
    /// </summary>
    [Category("Settings"),Description("Whether to reduce size by remapping objects.")]
    public virtual bool Remap
    {
      // Getters and setters keep mDoc alive across the native options access.
      get { return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(mDoc, mOptions.Remap);}
      set { mOptions.Remap = value; GC.KeepAlive(mDoc);}
    }
    /// <summary>
    /// Whether to optimize document for internet viewing (i.e. "linearize" a document).
    /// </summary>
    [Category("Settings"),Description("Whether to linearize the output for fast web viewing.")]
    public virtual bool Linearize
    {
      get { return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(mDoc, mOptions.Linearize);}
      set { mOptions.Linearize = value; GC.KeepAlive(mDoc);}
    }
    /// <summary>
    /// Whether to use incremental update to preserve the validity of signature fields.
    /// </summary>
    [Category("Settings"),Description("Whether to use incremental update to preserve the validity of signature fields.")]
    public virtual bool Incremental
    {
      get { return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(mDoc, mOptions.Incremental);}
      set { mOptions.Incremental = value; GC.KeepAlive(mDoc);}
    }
    /// <summary>
    /// Whether to group objects together into compressed object streams (PDF 1.5 and above only).
    /// </summary>
    [Category("Settings"),Description("Whether to use object stream compression to reduce the size of documents.")]
    public virtual bool CompressObjects
    {
      get { return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(mDoc, mOptions.CompressObjects);}
      set { mOptions.CompressObjects = value; GC.KeepAlive(mDoc);}
    }
    /// <summary>
    /// Whether to update the file version identifier when saving. Updating the file 
    /// identifier indicates that documents are different.
    /// </summary>
    [Category("Settings"),Description("Whether to update the file version identifier.")]
    public virtual bool IDUpdate
    {
      get { return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(mDoc, mOptions.IDUpdate);}
      set { mOptions.IDUpdate = value; GC.KeepAlive(mDoc);}
    }
    /// <summary>
    /// Whether to assign a constant file version identifier when saving. This setting is 
    /// used in conjunction with <see cref="IDUpdate"/> to force a document's file version 
    /// identifier to remain the same under conditions which would normally cause it to update.
    /// </summary>
    [Category("Settings"),Description("Whether to assign a constant file version identifier.")]
		public virtual bool IDConstant
    {
      // This works together with IDUpdate to keep a document's file identifier the same across
      // saves.
      get { return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(mDoc, mOptions.IDConstant);}
      set { mOptions.IDConstant = value; GC.KeepAlive(mDoc);}
    }
    /// <summary>
    /// Whether to assign non-ASCII file identifiers when saving.
    /// </summary>
    [Category("Settings"),Description("Whether to assign non-ASCII file identifiers.")]
    public virtual bool IDHexadecimal
    {
      get { return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(mDoc, mOptions.IDHexadecimal);}
      set { mOptions.IDHexadecimal = value; GC.KeepAlive(mDoc);}
    }
    /// <summary>
		/// The file extension when the target is specified not with a path or a file name.
    /// </summary>
    [Category("Settings"),Description("The file extension when the target is specified not with a path or a file name.")]
    public virtual string FileExtension { 
      get { return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(mDoc, mOptions.FileExtension);} 
      set { mOptions.FileExtension = value; GC.KeepAlive(mDoc);}
    }

    /// <summary>
    /// Template and TemplateData are plain managed fields. They are not passed to the native
    /// options by any code here.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    string template;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    XSaveTemplateData templateData;

    /// <summary>
    /// The path to a template file to use whilst building the export.
    /// </summary>
    [Category("Settings"),Description("The path to the template file.")]
    public virtual string Template { 
      get { return template; } 
      set { template = value; }
    }
    /// <summary>
    /// Template data to be used whilst building the export.
    /// </summary>
    [Category("Settings"),Description("The template data.")]
    public virtual XSaveTemplateData TemplateData {
      get { return templateData; }
      set { templateData = value; }
    }
    /// <summary>
    /// The folder in which additional files are saved, such as fonts, images, etc.
    /// </summary>
    [Category("Settings"),Description("The folder in which additional files are saved (images, fonts, etc).")]
    public String Folder {
      get { return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(mDoc, mOptions.Folder); }
      set { mOptions.Folder = value; GC.KeepAlive(mDoc);}
    }
    /// <summary>
    /// A number from 0 to 100, where 100 indicates a high quality recompression and 0 a low quality recompression.
    /// </summary>
    [Category("Settings"),Description("The quality for lossy image compression (0 to 100).")]
    public int SaveQuality {
      get { return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(mDoc, mOptions.SaveQuality); }
      set { mOptions.SaveQuality = value; GC.KeepAlive(mDoc);}
    }
    /// <summary>
    /// Select how paths should be represented in the exported document.
    /// Valid types depend upon the export format. Not all formats support all types.
    /// </summary>
    [Category("Settings"),Description("How to implement paths, valid values depend on exporter format.")]
    public EmbeddedGraphicsType EmbeddedGraphics {
      // This enum is converted by casting to and from the ABCpdf14 type. The two enums' members
      // must keep the same numeric values.
      get { WebAlvetor.ABCpdf14.XSaveOptions.EmbeddedGraphicsType type = mOptions.EmbeddedGraphics; GC.KeepAlive(mDoc); return (EmbeddedGraphicsType)type; }
      set { mOptions.EmbeddedGraphics = (WebAlvetor.ABCpdf14.XSaveOptions.EmbeddedGraphicsType)value; GC.KeepAlive(mDoc);}
    }
    /// <summary>
    /// Select the font substitution type. Default is <see cref="FontSubstitutionType.Automatic"/>.
    /// </summary>
    [Category("Settings"),Description("The font substitution type.")]
    public FontSubstitutionType FontSubstitution {
      // The same numeric cast is used here, so Automatic, Always and Missing must stay aligned
      // with the ABCpdf14 enum.
      get { WebAlvetor.ABCpdf14.XSaveOptions.FontSubstitutionType type = mOptions.FontSubstitution; GC.KeepAlive(mDoc); return (FontSubstitutionType)type; }
      set { mOptions.FontSubstitution = (WebAlvetor.ABCpdf14.XSaveOptions.FontSubstitutionType)value; GC.KeepAlive(mDoc);}
    }
  }
}
