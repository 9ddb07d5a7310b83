using System;
using System.Diagnostics;
using System.ComponentModel;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf7 {
	/// <summary>
	/// XSaveOptions Class.
	/// </summary>
	[Category("Component")]
	[Description("XSaveOptions Class.")]
	public class XSaveOptions
	{
        /// <summary>
        /// Whether to reduce size by remapping objects.
        /// </summary>
        [Category("Settings")]
        [Description("Whether to reduce size by remapping objects.")]
        public virtual bool Remap {
            get {
                return XUtils.KeepAlive(mDoc,mOptions.Remap);
            }
            set {
                mOptions.Remap = value;
                GC.KeepAlive(mDoc);
            }
        }
        /// <summary>
        /// Whether to linearize the output for fast web viewing.
        /// </summary>
        [Category("Settings")]
        [Description("Whether to linearize the output for fast web viewing.")]
        public virtual bool Linearize {
            get {
                return XUtils.KeepAlive(mDoc,mOptions.Linearize);
            }
            set {
                mOptions.Linearize = value;
                GC.KeepAlive(mDoc);
            }
        }
        /// <summary>
        /// Whether to use incremental update to preserve the validity of signature fields.
        /// </summary>
        [Category("Settings")]
        [Description("Whether to use incremental update to preserve the validity of signature fields.")]
        public virtual bool Incremental {
            get {
                return XUtils.KeepAlive(mDoc,mOptions.Incremental);
            }
            set {
                mOptions.Incremental = value;
                GC.KeepAlive(mDoc);
            }
        }
        /// <summary>
        /// Whether to update the file version identifier.
        /// </summary>
        [Category("Settings")]
        [Description("Whether to update the file version identifier.")]
        public virtual bool IDUpdate {
            get {
                return XUtils.KeepAlive(mDoc,mOptions.IDUpdate);
            }
            set {
                mOptions.IDUpdate = value;
                GC.KeepAlive(mDoc);
            }
        }
        /// <summary>
        /// Whether to assign a constant file version identifier.
        /// </summary>
        [Category("Settings")]
        [Description("Whether to assign a constant file version identifier.")]
        public virtual bool IDConstant {
            get {
                return XUtils.KeepAlive(mDoc,mOptions.IDConstant);
            }
            set {
                mOptions.IDConstant = value;
                GC.KeepAlive(mDoc);
            }
        }
        /// <summary>
        /// Whether to assign non-ASCII file identifiers.
        /// </summary>
        [Category("Settings")]
        [Description("Whether to assign non-ASCII file identifiers.")]
        public virtual bool IDHexadecimal {
            get {
                return XUtils.KeepAlive(mDoc,mOptions.IDHexadecimal);
            }
            set {
                mOptions.IDHexadecimal = value;
                GC.KeepAlive(mDoc);
            }
        }

        /// <summary>
        /// The file extension when the target is specified not with a path or a file name.
        /// </summary>
        [Category("Settings")]
        [Description("The file extension when the target is specified not with a path or a file name.")]
        public virtual string FileExtension {
            get {
                return XUtils.KeepAlive(mDoc,mOptions.FileExtension);
            }
            set {
                mOptions.FileExtension = value;
                GC.KeepAlive(mDoc);
            }
        }

        /// <summary>
        /// The path to the template file.
		/// </summary>
        [Category("Settings")]
        [Description("The path to the template file.")]
        public virtual string Template {
            get {
                // Template and TemplateData are kept only in managed fields. They are not pushed
                // into mOptions here, so they reach the native side only through code that reads
                // them.
                return mTemplate;
            }
            set {
                mTemplate = value;
            }
        }

        /// <summary>
        /// The template data.
		/// </summary>
        [Category("Settings")]
        [Description("The template data.")]
        public virtual XSaveTemplateData TemplateData {
            get {
                return mTemplateData;
            }
            set {
                mTemplateData = value;
            }
        }

		internal XSaveOptions(Doc inDoc) {
			mDoc = inDoc;
			// Each XSaveOptions builds its own native options bound to the document, so separate
			// instances do not share settings.
			mOptions = new NSaveOptions(mDoc.mDoc);
			GC.KeepAlive(mDoc);
		}

		/// <summary>
		/// This is readonly so the native options always belong to the same document they were
		/// created for.
		/// </summary>
		internal readonly Doc mDoc;
		internal NSaveOptions mOptions;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] private string mTemplate;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] private XSaveTemplateData mTemplateData;
	}
}
