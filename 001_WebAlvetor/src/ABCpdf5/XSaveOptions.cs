using System;
using System.ComponentModel;
using System.Diagnostics;

namespace WebAlvetor.ABCpdf5
{
    /// <summary>
    /// XSaveOptions Class.
    /// </summary>
	[Category("Component")]
	[Description("XSaveOptions Class.")]
    public class XSaveOptions
    {
		/// <summary>
		/// Kept so the document, and with it the native save options, stays reachable during each
		/// access.
		/// </summary>
		internal Doc mDoc;
		
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private WebAlvetor.ABCpdf14.Internal.NSaveOptions mOptions;
		
		internal XSaveOptions(Doc inDoc)
		{
			mDoc = inDoc;
			// The save options are bound to this document's native object, so the settings apply
			// to that document's saves.
			mOptions = new WebAlvetor.ABCpdf14.Internal.NSaveOptions(mDoc.mDoc);
			GC.KeepAlive(mDoc);
		}
        /// <summary>
        /// Whether to reduce size by remapping objects.
        /// </summary>
        [Category("Settings")]
		[Description("Whether to reduce size by remapping objects.")]
		public virtual Boolean Remap
		{
			get { return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(mDoc, mOptions.Remap); }
			set	{ mOptions.Remap = value; GC.KeepAlive(mDoc); }
		}
        /// <summary>
        /// Whether to linearize the output for fast web viewing.
        /// </summary>
        [Category("Settings")]
		[Description("Whether to linearize the output for fast web viewing.")]
		public virtual Boolean Linearize
		{
			get { return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(mDoc, mOptions.Linearize); }
			set	{ mOptions.Linearize = value; GC.KeepAlive(mDoc); }
		}
        /// <summary>
        /// Whether to update the file version identifier.
        /// </summary>
        [Category("Settings")]
		[Description("Whether to update the file version identifier.")]
		public virtual Boolean IDUpdate
		{
			// IDUpdate and IDConstant are independent flags here, and any interplay between them
			// is handled by the native engine.
			get { return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(mDoc, mOptions.IDUpdate); }
			set	{ mOptions.IDUpdate = value; GC.KeepAlive(mDoc); }
		}
        /// <summary>
        /// Whether to assign a constant file version identifier.
        /// </summary>
        [Category("Settings")]
		[Description("Whether to assign a constant file version identifier.")]
		public virtual Boolean IDConstant
		{
			get { return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(mDoc, mOptions.IDConstant); }
			set	{ mOptions.IDConstant = value; GC.KeepAlive(mDoc); }
		}
    }
}
