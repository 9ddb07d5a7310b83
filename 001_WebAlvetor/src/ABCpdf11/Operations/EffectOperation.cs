/*
 * Wraps a native effect that is chosen by name and mirrors its parameters as EffectParameter
 * objects. Apply pushes every parameter value to the native effect and converts the pixmap to
 * 8-bit RGB before running the effect. If the native parameter string changed, Apply rebuilds the
 * parameter dictionaries. With AutoRestore on, it then returns gray or 1-bit images to their
 * original form and recompresses them. Dispose deletes the native effect.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Operations
{
	/// <summary>Operation to apply a visual effect.</summary>
	[Category("Component"),
	Description("Operation to apply a visual effect.")]
	public sealed class EffectOperation : Operation {
		#region Construction/Finalization

		private EffectOperation() {}

		/// <summary>Effect constructor.</summary>
		[Category("Settings"),
		Description("Effect constructor.")]
		public EffectOperation(string name) {
			// The name must match an entry of Names, which is rebuilt on every access by splitting
			// the native tab-separated list.
			if (Array.IndexOf(Names, name) < 0)
				throw WebAlvetor.ABCpdf14.PDFException.Create(string.Format("The effect name {0} is not valid.", name));
			// create a native effect exclusively for this operation
			this.mEffect = NEffect.NewFromString(name);
			mName = name;
			mDescription = this.mEffect.Description;
			mAutoRestore = true;
			// The JPEG quality that PostProcessPixMap uses when restoring an image that was not
			// 1-bit.
			mAutoQuality = 75;
			// Parameters are parsed from the native parameter string; Parameters exposes a
			// read-only wrapper over this dictionary.
			this.mParameters = EffectParameter.CreateArray(this.mEffect.Parameters);
			this.mReadOnlyParameters = new ReadOnlyDictionary<string, EffectParameter>(mParameters); 
			// Keeps the instance reachable until the native calls above finish, so the finalizer
			// cannot delete the effect during construction.
			GC.KeepAlive(this);
		}

		public static string[] Names { get { return NEffect.GetNames().Split('\t'); } }
		
		/// <summary>Effect destructor.</summary>
		[Category("Settings"), Description("Effect destructor.")]
		~EffectOperation() {
			Dispose(false);
		}

		/// <summary>Dispose of the Operation.</summary>
		[Category("Settings"), Description("Dispose of the Operation.")]
		protected override void Dispose(bool disposing) {
			// After deletion the field holds a new NEffect instead of the deleted one, so a second
			// Dispose does not reach the old handle.
			if (!this.mEffect.IsNull) {
				this.mEffect.Delete();
				this.mEffect = new NEffect();
			}
			base.Dispose(disposing);
		}
		#endregion 

		#region private fields
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] NEffect mEffect;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] readonly string mName;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] readonly string mDescription;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] bool mAutoRestore;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] int mAutoQuality;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] Dictionary<string, EffectParameter> mParameters;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] ReadOnlyDictionary<string, EffectParameter> mReadOnlyParameters;
		#endregion
		#region public properties
		public string Name { get { return this.mName;} }
		public string Description { get { return this.mDescription; } }
		public bool AutoRestore { get { return this.mAutoRestore; } set { this.mAutoRestore = value; } }
		public int AutoQuality { get { return this.mAutoQuality; } set { this.mAutoQuality = value; } }
		public IDictionary<string, EffectParameter> Parameters { get { return this.mReadOnlyParameters; } }
		#endregion
		#region public functions

		/// <summary>Applies the effect to a PixMap.</summary>
		[Category("Settings"),
		Description("Effect constructor.")]
		public void Apply(PixMap pixMap) {
			string str = null;
			// resolve any parameters - can have been changed
			foreach (var kv in mParameters) {
				// Each parameter is sent by name as a string; any non-empty reply is an error and
				// stops Apply before the pixmap is touched.
				str = this.mEffect.ApplyParameter(kv.Value.Name, kv.Value.GetValueString());
				if (!string.IsNullOrEmpty(str)) throw WebAlvetor.ABCpdf14.PDFException.Create("While setting parameter on native effect: " + str);
			}
			// convert the pixmap to something that effects understand
			bool isRgb, isGray, isOneBit;
			PreProcessPixMap(pixMap, out isRgb, out isGray, out isOneBit);
			// do the effect
			var parmString = this.mEffect.Parameters;
			str = this.mEffect.Apply(pixMap.mIndirectObject);
			if (!string.IsNullOrEmpty(str)) throw WebAlvetor.ABCpdf14.PDFException.Create("While applying native effect to pixmap: " + str);
			// the effect might have changed properties that we need to report on next time.
			string tmp;
			// New dictionaries are built, so a Parameters reference obtained before Apply still
			// points at the old set.
			if (parmString != (tmp = this.mEffect.Parameters)) {
				// yep, native effect changed stuff
				this.mParameters = EffectParameter.CreateArray(tmp);
				this.mReadOnlyParameters = new ReadOnlyDictionary<string, EffectParameter>(mParameters); 					
			}
			// convert the pixmap to something will serialize nicely
			PostProcessPixMap(pixMap, isRgb, isGray, isOneBit);
			GC.KeepAlive(this);
		}
		#endregion		
		#region Implementation

		internal void PreProcessPixMap(PixMap pm, out bool isRgb, out bool isGray, out bool isOneBit) {
			// The original depth is read before resampling to 8 bits so that 1-bit images can be
			// restored later.
			pm.Realize();
			var depth = pm.BitsPerComponent;
			pm.Resample(8);
			isRgb = false;
			isGray = false;
			isOneBit = (depth == 1);
			switch (pm.ColorSpaceType)
			{
				case ColorSpaceType.DeviceGray:
				case ColorSpaceType.CalGray:
					isGray = true;
					break;
				case ColorSpaceType.DeviceRGB:
				case ColorSpaceType.CalRGB:
					isRgb = true;
					break;
				case ColorSpaceType.ICCBased:
					// ICC-based images are classed by component count; a 4-component image is
					// neither RGB nor gray, is recoloured to RGB, and stays RGB after restore.
					isRgb = pm.Components == 3;
					isGray = pm.Components == 1;
					break;
			}
			// Every non-RGB image, gray included, is converted to DeviceRGB before the effect
			// runs.
			if (!isRgb) pm.Recolor(new ColorSpace(pm.Doc.ObjectSoup, ColorSpaceType.DeviceRGB));
		}

		internal void PostProcessPixMap(PixMap pm, bool isRgb, bool isGray, bool isOneBit)
		{
			// With AutoRestore off the pixmap stays 8-bit RGB, and this method does not recompress
			// it.
			if (this.mAutoRestore)
			{
				if (isGray)
					pm.Recolor(new ColorSpace(pm.Doc.ObjectSoup, ColorSpaceType.DeviceGray));
				// A 1-bit gray source goes back to gray, to 1 bit and Flate compression; every
				// other image is JPEG-compressed at AutoQuality.
				if (isOneBit) {
					pm.Resample(1);
					pm.CompressFlate();
				}
				else pm.CompressJpeg(this.AutoQuality);
			}
		}
		#endregion 
	}
}
