using System;
using System.ComponentModel;
using System.Collections.Generic;
using WebAlvetor.FlashEngine;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf10.Objects;

namespace WebAlvetor.ABCpdf10.Operations
{
	/// <summary>
	/// Parameters for initializing the SWF machine.
	/// </summary>
	[Category("Settings")]
	[Description("Parameters for initializing the SWF machine.")]
	public sealed class SwfParameters
	{
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		double? mStageWidth;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		double? mStageHeight;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		ContentAlign? mStageAlign;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		ContentScaleMode? mStageScaleMode;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		IEnumerable<KeyValuePair<String, Object>> mFlashVars;

		/// <summary>
		/// Creates a new instance of the SwfParameters class.
		/// </summary>
		public SwfParameters()
		{
		}

		/// <summary>
		/// The stage width in twips when the scale mode is NoScale.
		/// </summary>
		[Category("Settings")]
		[Description("The stage width in twips when the scale mode is NoScale.")]
		public double? StageWidth
		{
			get
			{
				return mStageWidth;
			}
			set
			{
				mStageWidth = value;
			}
		}

		/// <summary>
		/// The stage height in twips when the scale mode is NoScale.
		/// </summary>
		[Category("Settings")]
		[Description("The stage height in twips when the scale mode is NoScale.")]
		public double? StageHeight
		{
			get
			{
				return mStageHeight;
			}
			set
			{
				mStageHeight = value;
			}
		}

		/// <summary>
		/// The stage alignment.
		/// </summary>
		[Category("Settings")]
		[Description("The stage alignment.")]
		public ContentAlign? StageAlign
		{
			get
			{
				return mStageAlign;
			}
			set
			{
				mStageAlign = value;
			}
		}

		/// <summary>
		/// The stage scale mode.
		/// </summary>
		[Category("Settings")]
		[Description("The stage scale mode.")]
		public ContentScaleMode? StageScaleMode
		{
			get
			{
				return mStageScaleMode;
			}
			set
			{
				mStageScaleMode = value;
			}
		}

		/// <summary>
		/// The Flash variables.
		/// </summary>
		[Category("Settings")]
		[Description("The Flash variables.")]
		public IEnumerable<KeyValuePair<String, Object>> FlashVars
		{
			get
			{
				return mFlashVars;
			}
			set
			{
				mFlashVars = value;
			}
		}

		/// <summary>
		/// Only values that are set are applied, so anything left null keeps the machine's own
		/// defaults.
		/// </summary>
		internal void ApplyTo(SwfMachine machine)
		{
			double d;
			// A width is applied only if the check passes; an unset or failing value is skipped
			// without notice.
			if (SwfUtils.TryGetWithinPositiveInt32(mStageWidth, out d))
			{
				machine.SetStageNoScaleWidth(d);
			}
			if (SwfUtils.TryGetWithinPositiveInt32(mStageHeight, out d))
			{
				machine.SetStageNoScaleHeight(d);
			}
			if (mStageAlign != null)
			{
				// The cast relies on ContentAlign having the same numeric values as StageAlign.
				machine.StageAlign = (SwfData.StageAlign) mStageAlign.Value;
			}
			if (mStageScaleMode != null)
			{
				machine.ScaleMode = (SwfData.ScaleMode) mStageScaleMode.Value;
			}
			// The variables are passed on whole; an empty sequence just adds none.
			if (mFlashVars != null)
			{
				SwfUtils.ApplyFlashVars(machine, mFlashVars);
			}
		}
	}
}
