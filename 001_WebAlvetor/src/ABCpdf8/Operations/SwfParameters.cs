/*
 * Holds optional stage settings and Flash variables and copies them onto a SwfMachine.
 * SwfImportOperation calls ApplyTo once, before its first uncancelled frame. Each setting left
 * null is skipped, so the machine keeps its own value.
 */
namespace WebAlvetor.ABCpdf8.Operations {
	using System;
	using System.ComponentModel;
	using System.Collections.Generic;
	using System.Diagnostics;
	using WebAlvetor.ABCpdf14.Internal;
	using WebAlvetor.FlashEngine;

	/// <summary>
	/// Parameters for initializing the SWF machine.
	/// </summary>
	[
	Category("Settings"),
	Description("Parameters for initializing the SWF machine."),
	]
	public sealed class SwfParameters {
		/// <summary>
		/// SwfParameters constructor.
		/// </summary>
		public SwfParameters() { }
		/// <summary>
		/// The stage width in twips when the scale mode is NoScale.
		/// </summary>
		[
		Category("Settings"),
		Description("The stage width in twips when the scale mode is NoScale."),
		]
		public Nullable<double> StageWidth {
			get { return this.mStageWidth; }
			set { this.mStageWidth = value; } 
		}
		/// <summary>
		/// The stage height in twips when the scale mode is NoScale.
		/// </summary>
		[
		Category("Settings"),
		Description("The stage height in twips when the scale mode is NoScale."),
		]
		public Nullable<double> StageHeight {
			get { return this.mStageHeight; }
			set { this.mStageHeight = value; } 
		}
		/// <summary>
		/// The stage alignment.
		/// </summary>
		[
		Category("Settings"),
		Description("The stage alignment."),
		]
		public Nullable<ContentAlign> StageAlign {
			get { return this.mStageAlign; }
			set { this.mStageAlign = value; } 
		}
		/// <summary>
		/// The stage scale mode.
		/// </summary>
		[
		Category("Settings"),
		Description("The stage scale mode."),
		]
		public Nullable<ContentScaleMode> StageScaleMode {
			get { return this.mStageScaleMode; }
			set { this.mStageScaleMode = value; } 
		}
		/// <summary>
		/// The Flash variables.
		/// </summary>
		[
		Category("Settings"),
		Description("The Flash variables."),
		]
		public IEnumerable<KeyValuePair<string, object>> FlashVars {
			get { return this.mFlashVars; }
			set { this.mFlashVars = value; } 
		}
	
		/// <summary>
		/// Width and height are applied only when SwfUtils.TryGetWithinPositiveInt32 accepts them,
		/// so null and rejected values leave the machine's no-scale size unchanged.
		/// </summary>
		internal void ApplyTo(SwfMachine machine) {
			double value;
			if (SwfUtils.TryGetWithinPositiveInt32(this.mStageWidth, out value)) {
				machine.SetStageNoScaleWidth(value);
			}
			if (SwfUtils.TryGetWithinPositiveInt32(this.mStageHeight, out value)) {
				machine.SetStageNoScaleHeight(value);
			}
			if (this.mStageAlign != null) {
				// The cast relies on ContentAlign and SwfData.StageAlign sharing numeric values,
				// as does the scale mode cast below.
				machine.StageAlign = (SwfData.StageAlign)this.mStageAlign.Value;
			}
			if (this.mStageScaleMode != null) {
				machine.ScaleMode = (SwfData.ScaleMode)this.mStageScaleMode.Value;
			}
			// Flash variables are passed on as given. A null sequence skips this step, while an
			// empty one is still passed through.
			if (this.mFlashVars != null) {
				SwfUtils.ApplyFlashVars(machine, this.mFlashVars);
			}
		}

		/// <summary>
		/// Nullable fields, so an unset value means that the machine's current setting is left
		/// alone.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private double? mStageWidth;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private double? mStageHeight;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private ContentAlign? mStageAlign;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private ContentScaleMode? mStageScaleMode;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private IEnumerable<KeyValuePair<string, object>> mFlashVars;
	}
}
