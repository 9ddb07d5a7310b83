using System.Collections.Generic;
using System.ComponentModel;

using WebAlvetor.FlashEngine;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf14.Operations {
/// <summary>
/// Parameters for initializing the SWF machine.
/// </summary>
[Category("Settings")]
[Description("Parameters for initializing the SWF machine.")]
public sealed class SwfParameters {
	/// <summary>
	/// Creates a <see cref="SwfParameters"/> object.
	/// </summary>
	public SwfParameters() {
	}

	/// <summary>
	/// The stage width in twips when the scale mode is NoScale.
	/// </summary>
	[Category("Settings")]
	[Description("The stage width in twips when the scale mode is NoScale.")]
	public double? StageWidth { get; set; }

	/// <summary>
	/// The stage height in twips when the scale mode is NoScale.
	/// </summary>
	[Category("Settings")]
	[Description("The stage height in twips when the scale mode is NoScale.")]
	public double? StageHeight { get; set; }

	/// <summary>
	/// The stage alignment.
	/// </summary>
	[Category("Settings")]
	[Description("The stage alignment.")]
	public ContentAlign? StageAlign { get; set; }

	/// <summary>
	/// The stage scale mode.
	/// </summary>
	[Category("Settings")]
	[Description("The stage scale mode.")]
	public ContentScaleMode? StageScaleMode { get; set; }

	/// <summary>
	/// The Flash variables.
	/// </summary>
	[Category("Settings")]
	[Description("The Flash variables.")]
	public IEnumerable<KeyValuePair<string, object>> FlashVars { get; set; }

	/// <summary>
	/// Applies only the settings that were given. A null or unset value leaves the machine's own
	/// value in place.
	/// </summary>
	internal void ApplyTo(SwfMachine machine) {
		double value;
		// A stage size is applied only when TryGetWithinPositiveInt32 accepts it. Values it
		// rejects are skipped without error.
		if (SwfUtils.TryGetWithinPositiveInt32(this.StageWidth, out value))
			machine.SetStageNoScaleWidth(value);
		if (SwfUtils.TryGetWithinPositiveInt32(this.StageHeight, out value))
			machine.SetStageNoScaleHeight(value);

		// Casting to the engine enum assumes matching numeric values.
		if (this.StageAlign != null)
			machine.StageAlign = (SwfData.StageAlign)this.StageAlign.Value;
		if (this.StageScaleMode != null)
			machine.ScaleMode = (SwfData.ScaleMode)this.StageScaleMode.Value;

		if (this.FlashVars != null)
			SwfUtils.ApplyFlashVars(machine, this.FlashVars);
	}
}
}
