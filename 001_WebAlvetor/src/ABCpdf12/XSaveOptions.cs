/*
 * Exposes the save settings of one Doc as properties. Most of them forward straight to an
 * NSaveOptions object, which is built from the Doc's inner document when the wrapper is
 * constructed. After each underlying call, the forwarding accessors touch mDoc, so the Doc stays
 * reachable for the garbage collector until the call into the options object has finished.
 * Template and TemplateData are held only in fields of this class. Refactor, Preflight and
 * CompressMetadata bypass the options object and read or write info entries on the Doc itself. The
 * two nested enums are converted to and from their counterparts in the other namespace by numeric
 * value.
 */
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;
using System;
using System.Diagnostics;
using System.Drawing;
using System.ComponentModel;
using System.Reflection;

namespace WebAlvetor.ABCpdf12 {
[Category("Component")]
[Description("XSaveOptions Class.")]
public class XSaveOptions {
	/// <summary>
	/// The owning document. It is readonly and is passed to the keep-alive calls in the forwarding
	/// accessors so that it outlives each access to mOptions.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] internal readonly Doc mDoc;
	/// <summary>
	/// Options object bound to mDoc.mDoc at construction; it is replaced only by Clear.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] internal WebAlvetor.ABCpdf14.Internal.NSaveOptions mOptions;

	/// <summary>
	/// Plain backing fields for Template and TemplateData; unlike most settings here, they are
	/// never written to mOptions by this class.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] string fTemplate_;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] XSaveTemplateData fTemplateData_;

	internal XSaveOptions(Doc inDoc) {
		mDoc = inDoc;
		// Keeps mDoc reachable until the options object has been built from its inner document, so
		// the Doc cannot be collected partway through construction.
		mOptions = new WebAlvetor.ABCpdf14.Internal.NSaveOptions(mDoc.mDoc);
		GC.KeepAlive(mDoc);
	}
	/// <summary>
	/// Resets mOptions to its default value. Forwarding members used afterwards act on that default
	/// rather than on options tied to mDoc.
	/// </summary>
	internal void Clear() {
		mOptions = default(WebAlvetor.ABCpdf14.Internal.NSaveOptions);
	}

	[Category("Settings")]
	[Description("Whether to reduce size by remapping objects.")]
	public virtual bool Remap {
		// The getter passes mDoc together with the value to XUtils.KeepAlive, mirroring the
		// GC.KeepAlive call in the setter; the same pairing repeats in the forwarding properties
		// below.
		get { return XUtils.KeepAlive(mDoc, mOptions.Remap); }
		set { mOptions.Remap = value; GC.KeepAlive(mDoc);}
	}
	[Category("Settings")]
	[Description("Whether to linearize the output for fast web viewing.")]
	public virtual bool Linearize {
		get { return XUtils.KeepAlive(mDoc, mOptions.Linearize); }
		set { mOptions.Linearize = value; GC.KeepAlive(mDoc);}
	}
	[Category("Settings")]
	[Description("Whether to use incremental update to preserve the validity of signature fields.")]
	public virtual bool Incremental {
		get { return XUtils.KeepAlive(mDoc, mOptions.Incremental); }
		set { mOptions.Incremental = value; GC.KeepAlive(mDoc);}
	}
	[Category("Settings")]
	[Description("Whether to use object stream compression to reduce the size of documents.")]
	public virtual bool CompressObjects {
		get { return XUtils.KeepAlive(mDoc, mOptions.CompressObjects); }
		set { mOptions.CompressObjects = value; GC.KeepAlive(mDoc);}
	}
	[Category("Settings")]
	[Description("Whether to update the file version identifier.")]
	public virtual bool IDUpdate {
		get { return XUtils.KeepAlive(mDoc, mOptions.IDUpdate); }
		set { mOptions.IDUpdate = value; GC.KeepAlive(mDoc);}
	}
	[Category("Settings")]
	[Description("Whether to assign a constant file version identifier.")]
	public virtual bool IDConstant {
		get { return XUtils.KeepAlive(mDoc, mOptions.IDConstant); }
		set { mOptions.IDConstant = value; GC.KeepAlive(mDoc);}
	}

	[Category("Settings")]
	[Description("Whether to assign non-ASCII file identifiers.")]
	public virtual bool IDHexadecimal {
		get { return XUtils.KeepAlive(mDoc, mOptions.IDHexadecimal); }
		set { mOptions.IDHexadecimal = value; GC.KeepAlive(mDoc);}
	}
	[Category("Settings")]
	[Description("The file extension when the target is specified not with a path or a file name.")]
	public virtual string FileExtension {
		get { return XUtils.KeepAlive(mDoc, mOptions.FileExtension); }
		set { mOptions.FileExtension = value; GC.KeepAlive(mDoc);}
	}
	[Category("Settings")]
	[Description("The path to the template file.")]
	public virtual string Template {
		get { return fTemplate_; }
		set { fTemplate_ = value; }
	}
	[Category("Settings")]
	[Description("The template data.")]
	public virtual XSaveTemplateData TemplateData {
		get { return fTemplateData_; }
		set { fTemplateData_ = value; }
	}
	[Category("Settings")]
	[Description("The folder in which additional files are saved (images, fonts, etc).")]
	public string Folder {
		get { return XUtils.KeepAlive(mDoc, mOptions.Folder); }
		set { mOptions.Folder = value; GC.KeepAlive(mDoc);}
	}
	[Category("Settings")]
	[Description("The quality for lossy image compression (0 to 100).")]
	public int SaveQuality {
		// The description gives a range of 0 to 100, but the value is handed to mOptions here
		// without any range check.
		get { return XUtils.KeepAlive(mDoc, mOptions.SaveQuality); }
		set { mOptions.SaveQuality = value; GC.KeepAlive(mDoc);}
	}
	[Category("Settings")]
	[Description("How to implement paths, valid values depend on exporter format.")]
	public EmbeddedGraphicsType EmbeddedGraphics {
		// Casts by numeric value, so member values must match those of the counterpart enum. The
		// value is read into a local first so the keep-alive call comes after the underlying
		// access.
		get { var rv = mOptions.EmbeddedGraphics; GC.KeepAlive(mDoc); return (EmbeddedGraphicsType)rv; }
		set { mOptions.EmbeddedGraphics = (WebAlvetor.ABCpdf14.XSaveOptions.EmbeddedGraphicsType)value; GC.KeepAlive(mDoc);}
	}
	[Category("Settings")]
	[Description("The font substitution type.")]
	public FontSubstitutionType FontSubstitution {
		get { var rv = mOptions.FontSubstitution; GC.KeepAlive(mDoc); return (FontSubstitutionType)rv; }
		set { mOptions.FontSubstitution = (WebAlvetor.ABCpdf14.XSaveOptions.FontSubstitutionType)value; GC.KeepAlive(mDoc);}
	}
	[Category("Settings")]
	[Description("Whether duplicate objects should be detected and factored out.")]
	public virtual bool Refactor {
		// Uses GetInfoBool and SetInfo on the Doc with a first argument of 0 and the key Refactor,
		// so this setting lives with the document rather than with mOptions; Preflight and
		// CompressMetadata follow the same pattern.
		get { return mDoc.GetInfoBool(0, "Refactor"); }
		set { mDoc.SetInfo(0, "Refactor", value); }
	}
	[Category("Settings")]
	[Description("Whether to preflight objects in the document.")]
	public virtual bool Preflight {
		get { return mDoc.GetInfoBool(0, "Preflight"); }
		set { mDoc.SetInfo(0, "Preflight", value); }
	}
	[Category("Settings")]
	[Description("Whether to compress catalog metadata in the document.")]
	public virtual bool CompressMetadata {
		get { return mDoc.GetInfoBool(0, "CompressMetadata"); }
		set { mDoc.SetInfo(0, "CompressMetadata", value); }
	}
	/// <summary>
	/// Members map to the other namespace's EmbeddedGraphicsType by numeric value, so adding or
	/// reordering members here shifts that mapping.
	/// </summary>
	[Category("Settings")]
	[Description("Specify the type of graphic paths.")]
	public enum EmbeddedGraphicsType {
		[Category("Settings")]
		[Description("Use a sensible default type for the exporter.")]
		Automatic,
		[Category("Settings")]
		[Description("Do not embed graphics in the final output.")]
		None,
		[Category("Settings")]
		[Description("Render graphics using images, valid for MS Word and HTML exporters.")]
		Image,
		[Category("Settings")]
		[Description("Render graphics via VML, valid for MS Word exporter.")]
		Vml,
		[Category("Settings")]
		[Description("Render graphics via HTML 5 Canvas, valid for HTML exporter.")]
		Html5Canvas,
		[Category("Settings")]
		[Description("Render graphics via HTML 5 Canvas, valid for HTML exporter.")]
		Html5WebGL
	}
	[Category("Settings")]
	[Description("The font substitution type.")]
	public enum FontSubstitutionType {
		[Category("Settings")]
		[Description("Use a sensible default font substitution type.")]
		Automatic,
		[Category("Settings")]
		[Description("Always substitute fonts with those installed on the machine.")]
		Always,
		[Category("Settings")]
		[Description("Only substitute fonts which are missing or could not be converted to open type.")]
		Missing
	}
}
}
