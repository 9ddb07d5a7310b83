/*
 * Holds exporter option flags on the managed side and pushes them to native code on request. The
 * boolean properties only set or clear one ExporterFlags bit in the local field. Nothing reaches
 * the native exporter until Update is called, so callers change properties first and call Update
 * afterwards.
 */
using System.Diagnostics;
namespace WebAlvetor.ABCpdf14.Internal
{
	internal sealed class ExporterRenderOptions
	{
		/// <summary>
		/// The raw int is cast straight to ExporterFlags, so bits outside the named flags are kept
		/// and sent back unchanged by Update.
		/// </summary>
		public ExporterRenderOptions(ManagedCallback cb, int flags)
		{
			_cb = cb;
			_flags = (WebAlvetor.ABCpdf14.Exporters.ExporterFlags)flags;
		}

		/// <summary>
		/// Writes the flags into the callback's memory pool and then runs the native update.
		/// Holding SyncRoot across both steps stops another caller from overwriting the pool before
		/// the native call runs.
		/// </summary>
		public void Update()
		{
			lock (_cb.SyncRoot)
			{
				SafeUtils.Marshal_WriteInt32(_cb.MemoryPoolPtr, (int)_flags);
				_cb.ExecuteNativeFunc(NFuncType.ExporterUpdateOptions);
			}
		}

		public bool TransferPageData
		{
			get { return (_flags & WebAlvetor.ABCpdf14.Exporters.ExporterFlags.TransferPageData) != 0; }
			set { _flags = value ? (_flags | WebAlvetor.ABCpdf14.Exporters.ExporterFlags.TransferPageData) : (_flags & (~WebAlvetor.ABCpdf14.Exporters.ExporterFlags.TransferPageData)); }
		}

		public bool RequiresTextLayout
		{
			get { return (_flags & WebAlvetor.ABCpdf14.Exporters.ExporterFlags.RequiresPageLayout) != 0; }
			set { _flags = value ? (_flags | WebAlvetor.ABCpdf14.Exporters.ExporterFlags.RequiresPageLayout) : (_flags & (~WebAlvetor.ABCpdf14.Exporters.ExporterFlags.RequiresPageLayout)); }
		}

		public bool AllowVerticalTextRuns
		{
			get { return (_flags & WebAlvetor.ABCpdf14.Exporters.ExporterFlags.AllowVerticalTextRuns) != 0; }
			set { _flags = value ? (_flags | WebAlvetor.ABCpdf14.Exporters.ExporterFlags.AllowVerticalTextRuns) : (_flags & (~WebAlvetor.ABCpdf14.Exporters.ExporterFlags.AllowVerticalTextRuns)); }
		}

		public bool UseTextAscentDescent
		{
			get { return (_flags & WebAlvetor.ABCpdf14.Exporters.ExporterFlags.UseTextAscentDescent) != 0; }
			set { _flags = value ? (_flags | WebAlvetor.ABCpdf14.Exporters.ExporterFlags.UseTextAscentDescent) : (_flags & (~WebAlvetor.ABCpdf14.Exporters.ExporterFlags.UseTextAscentDescent)); }
		}

		public bool IgnorePatternAlpha
		{
			get { return (_flags & WebAlvetor.ABCpdf14.Exporters.ExporterFlags.IgnorePatternAlpha) != 0; }
			set { _flags = value ? (_flags | WebAlvetor.ABCpdf14.Exporters.ExporterFlags.IgnorePatternAlpha) : (_flags & (~WebAlvetor.ABCpdf14.Exporters.ExporterFlags.IgnorePatternAlpha)); }
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private WebAlvetor.ABCpdf14.Exporters.ExporterFlags _flags;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private ManagedCallback _cb;
	}
}
