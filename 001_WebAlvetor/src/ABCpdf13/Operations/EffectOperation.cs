/*
 * Wraps a native effect, chosen by name, as an operation on a PixMap, and exposes the effect's
 * settings as EffectParameter objects parsed from a text description the effect supplies. Apply
 * sends each parameter value to the native effect and converts the pixmap to 8-bit RGB. It then
 * runs the effect and re-reads the description if the effect changed it. If AutoRestore is on, it
 * puts back gray color or one-bit depth and recompresses. The native handle is deleted in Dispose
 * or by the finalizer and then reset to its default value.
 */
using System;
using ComponentModel = System.ComponentModel;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;
using Diagnostics = System.Diagnostics;
using Generic = System.Collections.Generic;
using WebAlvetor.ABCpdf13.Objects;
#pragma warning disable 1591

namespace WebAlvetor.ABCpdf13.Operations
{
	[ComponentModel::Category("Component")]
	[ComponentModel::Description("Operation to apply a visual effect.")]
	public sealed class EffectOperation : Operation
	{
		[Diagnostics::DebuggerBrowsable(Diagnostics::DebuggerBrowsableState.Never)]
		private NEffect mEffect;
		[Diagnostics::DebuggerBrowsable(Diagnostics::DebuggerBrowsableState.Never)]
		private readonly String mName;
		[Diagnostics::DebuggerBrowsable(Diagnostics::DebuggerBrowsableState.Never)]
		private readonly String mDescription;
		[Diagnostics::DebuggerBrowsable(Diagnostics::DebuggerBrowsableState.Never)]
		private Boolean mAutoRestore;
		[Diagnostics::DebuggerBrowsable(Diagnostics::DebuggerBrowsableState.Never)]
		private Int32 mAutoQuality;
		[Diagnostics::DebuggerBrowsable(Diagnostics::DebuggerBrowsableState.Never)]
		private Generic::Dictionary<String, EffectParameter> mParameters;
		[Diagnostics::DebuggerBrowsable(Diagnostics::DebuggerBrowsableState.Never)]
		private ReadOnlyDictionary<String, EffectParameter> mReadOnlyParameters;
		private EffectOperation(){}

		[ComponentModel::Category("Settings")]
		[ComponentModel::Description("Effect constructor.")]
		public EffectOperation(String name)
		{
			// Rejects any name missing from the tab-separated list the native layer reports, so
			// NewFromString here only receives a listed effect name.
			if(Array.IndexOf(EffectOperation.Names, name) < 0)
				throw PDFException.Create(string.Format(am.bkj(1512972354), name));
			mEffect = NEffect.NewFromString(name);
			mName = name;
			mDescription = mEffect.Description;
			mAutoRestore = true;
			mAutoQuality = 75;
			mParameters = EffectParameter.CreateArray(mEffect.Parameters);
			mReadOnlyParameters = new ReadOnlyDictionary<String, EffectParameter>(mParameters);
			GC.KeepAlive(((Object)mEffect));
		}

		public static String[] Names
		{
			get
			{
				// Each read asks the native layer again and splits on tabs, so every call returns
				// a new array.
				return NEffect.GetNames().Split('\t');
			}
		}
		#region IDispose

		[ComponentModel::Category("Settings")]
		[ComponentModel::Description("Effect destructor.")]
		~EffectOperation()
		{
			Dispose(false);
		}
		[ComponentModel::Category("Settings")]
		[ComponentModel::Description("Dispose of the Operation.")]
		protected override void Dispose(Boolean disposing)
		{
			// Resetting to the default value after Delete means a repeated Dispose call skips the
			// deletion.
			if(!mEffect.IsNull)
			{
				mEffect.Delete();
				mEffect = default(NEffect);
			}
			base.Dispose(disposing);
		}

		#endregion
	
		public String Name
		{
			get
			{
				return mName;
			}
		}

		public String Description
		{
			get
			{
				return mDescription;
			}
		}

		public Boolean AutoRestore
		{
			get
			{
				return mAutoRestore;
			}
			set
			{
				mAutoRestore = value;
			}
		}

		public Int32 AutoQuality
		{
			get
			{
				return mAutoQuality;
			}
			set
			{
				mAutoQuality = value;
			}
		}

		/// <summary>
		/// Callers get a read-only view and change values through the EffectParameter objects it
		/// holds, which Apply reads. After an Apply that changes the effect's description, this
		/// returns a view over newly parsed objects, so earlier references no longer affect the
		/// effect.
		/// </summary>
		public Generic::IDictionary<String, EffectParameter> Parameters
		{
			get
			{
				return mReadOnlyParameters;
			}
		}

		[ComponentModel::Category("Settings")]
		[ComponentModel::Description("Effect constructor.")]
		public void Apply(PixMap pixMap)
		{
			String v = null;
			String od, nd;
			Boolean isRgb, isGray, isOneBit;

			// Each parameter is sent as its comma-joined value string. A non-empty return is
			// treated as error text and raised before the pixmap is touched.
			foreach(Generic::KeyValuePair<String, EffectParameter> parameter in mParameters)
			{
				v = mEffect.ApplyParameter(parameter.Value.Name, parameter.Value.GetValueString());
				if(!String.IsNullOrEmpty(v))
					throw PDFException.Create(am.bkj(1512972321) + v);
			}
			isRgb = false;
			isGray = false;
			isOneBit = false;
			// Captures the source's gray, RGB and one-bit state before conversion so
			// PostProcessPixMap can restore it.
			PreProcessPixMap(pixMap, out isRgb, out isGray, out isOneBit);
			od = mEffect.Parameters;
			v = mEffect.Apply(pixMap.mIndirectObject);
			if(!String.IsNullOrEmpty(v))
				throw PDFException.Create(am.bkj(1512972295) + v);
			nd = mEffect.Parameters;
			// The effect may rewrite its own parameter description while running. If the text
			// differs, the parameters are rebuilt from it, discarding the caller's EffectParameter
			// instances.
			if(od != nd)
			{
				mParameters = EffectParameter.CreateArray(nd);
				mReadOnlyParameters = new ReadOnlyDictionary<String, EffectParameter>(mParameters);
			}
			PostProcessPixMap(pixMap, isRgb, isGray, isOneBit);
			GC.KeepAlive(((Object)mEffect));
		}

		internal void PreProcessPixMap(PixMap pm, out Boolean isRgb, out Boolean isGray, out Boolean isOneBit)
		{
			Int32 bitsPerComponent;

			pm.Realize();
			// The depth is read before Resample(8) overwrites it, so a 1-bit image is still
			// detected afterwards.
			bitsPerComponent = pm.BitsPerComponent;
			pm.Resample(8);
			isRgb = false;
			isGray = false;
			isOneBit = bitsPerComponent == 1;
			switch(pm.ColorSpaceType)
			{
			case ColorSpaceType.DeviceGray:
			case ColorSpaceType.CalGray:
				isGray = true;
				break;
			case ColorSpaceType.DeviceRGB:
			case ColorSpaceType.CalRGB:
				isRgb = true;
				break;
			// For ICC-based spaces the kind comes from the component count: 3 counts as RGB and 1
			// as gray. Any other count, like any unlisted color space, leaves both flags false, so
			// it is converted to RGB and not restored.
			case ColorSpaceType.ICCBased:
				isRgb = pm.Components == 3;
				isGray = pm.Components == 1;
				break;
			}
			// Every non-RGB source is recolored to DeviceRGB, so the effect is given 8-bit RGB.
			if(!isRgb)
				pm.Recolor(new ColorSpace(pm.Doc.ObjectSoup, ColorSpaceType.DeviceRGB));
		}

		internal void PostProcessPixMap(PixMap pm, Boolean isRgb, Boolean isGray, Boolean isOneBit)
		{
			// With AutoRestore off, the pixmap is left as the effect produced it.
			if(mAutoRestore)
			{
				if(isGray)
					pm.Recolor(new ColorSpace(pm.Doc.ObjectSoup, ColorSpaceType.DeviceGray));
				// One-bit sources go back to 1 bit with Flate compression. Everything else,
				// including former gray, is JPEG-compressed at AutoQuality (75 unless changed).
				if(isOneBit)
				{
					pm.Resample(1);
					pm.CompressFlate();
				}
				else
				{
					pm.CompressJpeg(AutoQuality);
				}
			}
		}
	}
	/// <summary>
	/// One named effect setting with its bounds and a list of values. Value reads and writes the
	/// first entry.
	/// </summary>
	[ComponentModel::Category("Component")]
	[ComponentModel::Description("A parameter that controls the operation of the effect.")]
	[Diagnostics::DebuggerDisplay("Name = {Name} Value = {GetValueString()}")]
	public sealed class EffectParameter
	{
		[Diagnostics::DebuggerBrowsable(Diagnostics::DebuggerBrowsableState.Never)]
		private readonly String mName;
		[Diagnostics::DebuggerBrowsable(Diagnostics::DebuggerBrowsableState.Never)]
		private readonly String mDescription;
		[Diagnostics::DebuggerBrowsable(Diagnostics::DebuggerBrowsableState.Never)]
		private readonly Double mMinimum;
		[Diagnostics::DebuggerBrowsable(Diagnostics::DebuggerBrowsableState.Never)]
		private readonly Double mMaximum;
		[Diagnostics::DebuggerBrowsable(Diagnostics::DebuggerBrowsableState.Never)]
		private Double[] mValues;
		private EffectParameter(){}

		internal EffectParameter(string[] vals)
		{
			this.mName = vals[0];
			this.mDescription = vals[1];
			// A parse failure is ignored, leaving the bound at 0. Invariant culture makes the text
			// parse the same under any current culture.
			Double.TryParse(vals[2],System.Globalization.NumberStyles.Float, System.Globalization.NumberFormatInfo.InvariantInfo, out this.mMinimum);
			Double.TryParse(vals[3],System.Globalization.NumberStyles.Float, System.Globalization.NumberFormatInfo.InvariantInfo, out this.mMaximum);
			// The last field is a comma list, so "0.5,2" gives Values {0.5, 2}. Empty entries are
			// dropped, so an empty field yields an empty array and Value reads 0.
			string[] tvals = vals[4].Split(new char[]{','}, StringSplitOptions.RemoveEmptyEntries);
			this.mValues = new double[tvals.Length];
			for (int i = 0; i < tvals.Length; i++)
			{
				Double.TryParse(tvals[i], System.Globalization.NumberStyles.Float, System.Globalization.NumberFormatInfo.InvariantInfo, out this.mValues[i]);
			}
		}
		internal static Generic::Dictionary<String, EffectParameter> CreateArray(String str)
		{
			EffectParameter p;
			// Each non-empty line describes one parameter as tab-separated name, description,
			// minimum, maximum and values. A line with fewer than five fields makes the
			// constructor throw IndexOutOfRangeException, and a repeated name overwrites the
			// earlier entry.
			String[] a = str.Split(new char[]{'\r', '\n'}, StringSplitOptions.RemoveEmptyEntries);
			Generic::Dictionary<String, EffectParameter> d = new Generic::Dictionary<String, EffectParameter>();
			for(int i = 0; i < a.Length; i++)
			{
				p = new EffectParameter(a[i].Split('\t'));
				d[p.Name] = p;
			}
			return d;
		}

		public String Name
		{
			get
			{
				return mName;
			}
		}

		public String Description
		{
			get
			{
				return mDescription;
			}
		}

		public Double Minimum
		{
			get
			{
				return mMinimum;
			}
		}

		public Double Maximum
		{
			get
			{
				return mMaximum;
			}
		}

		public Double Value
		{
			get
			{
				if(mValues == null || mValues.Length == 0)
					return 0;
				return mValues[0];
			}
			set
			{
				// Setting Value on a null or empty array allocates one slot. Otherwise only index
				// 0 is replaced and later values are kept.
				if(mValues == null || mValues.Length < 1)
					mValues = new Double[1];
				mValues[0] = value;
			}
		}

		public Double[] Values
		{
			get
			{
				return mValues;
			}
			set
			{
				// A null array is accepted and is sent as an empty value string on Apply.
				mValues = value;
			}
		}

		internal String GetValueString()
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			// Joins values with commas in invariant format, matching what the constructor parses.
			// For example, {1.5, 3} gives "1.5,3".
			for(int vc = mValues != null ? mValues.Length : 0, i = 0; i < vc; i++)
			{
				if(i > 0)
					sb.Append(',');
				sb.Append(mValues[i].ToString(System.Globalization.CultureInfo.InvariantCulture));
			}
			return sb.ToString();
		}
	}

}
#pragma warning restore 1591
