/*
 * Applies named image effects to PixMap objects through a native NEffect handle, and exposes each
 * effect's adjustable values as EffectParameter objects. The constructor builds the parameter
 * dictionary from the tab- and line-separated text the native effect reports. Apply sends every
 * parameter value back as text, converts the image to 8-bit RGB, runs the effect, and rebuilds the
 * dictionary if the native text changed. It can then convert and recompress the result.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;

using WebAlvetor.ABCpdf10.Objects;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf10.Operations {

    [Category("Component"), Description("Operation to apply a visual effect.")]
    public sealed class EffectOperation : Operation {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        NEffect mNEffect;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly string mName;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly string mDescription;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool mAutoRestore;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int mAutoQuality;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Dictionary<string, EffectParameter> mParameters;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ReadOnlyDictionary<string, EffectParameter> mReadOnlyParameters;
        
        EffectOperation() { }

        /// <summary>
        /// Rejects any name not in Names; Array.IndexOf matches exactly and is case-sensitive.
        /// Defaults are AutoRestore on and JPEG quality 75.
        /// </summary>
        [Category("Settings"), Description("Effect constructor.")]
        public EffectOperation(string name) {
            if (Array.IndexOf(Names, name) < 0) throw WebAlvetor.ABCpdf14.PDFException.Create(String.Format(Helpers.str(1512972354), name));
            
            mNEffect = NEffect.NewFromString(name);
            mName = name;
            mDescription = mNEffect.Description;
            mAutoRestore = true;
            mAutoQuality = 75;
            mParameters = EffectParameter.CreateArray(mNEffect.Parameters);
            mReadOnlyParameters = new ReadOnlyDictionary<string, EffectParameter>(mParameters);
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Asks the native side for the list on each access and splits it on tabs into a new array.
        /// </summary>
        public static string[] Names { get { return NEffect.GetNames().Split('\t'); } }

        [Category("Settings"), Description("Effect destructor.")]
        ~EffectOperation() { 
            Dispose(false);
        }

        /// <summary>
        /// Deletes the native effect once and replaces it with an empty default NEffect; this runs
        /// from both Dispose and the finalizer.
        /// </summary>
        [Category("Settings"), Description("Dispose of the Operation.")]
        protected override void Dispose(bool disposing) {
            if (!mNEffect.IsNull) {
                mNEffect.Delete();
                mNEffect = new NEffect();
            }
            base.Dispose(disposing);
        }

        public string Name { get { return mName; } }
        public string Description { get { return mDescription; } }

        public bool AutoRestore { get { return mAutoRestore; } set { mAutoRestore = value; } }

        public int AutoQuality { get { return mAutoQuality; } set { mAutoQuality = value; } }

        /// <summary>
        /// A read-only view: entries cannot be added or removed, but each EffectParameter's values
        /// can be changed, and Apply sends them. After an Apply that changes the native parameter
        /// text, this returns a new view, and older references still hold the old objects.
        /// </summary>
        public IDictionary<string, EffectParameter> Parameters {
            get {
                return mReadOnlyParameters;
            }
        }


        /// <summary>
        /// Non-empty error text from setting a parameter or running the effect becomes a
        /// PDFException. A failing parameter stops the loop, with earlier parameters already set
        /// and the image not yet touched.
        /// </summary>
        [Category("Settings"), Description("Effect constructor.")]
        public void Apply(PixMap pixMap) {
            
            string err = null;
            foreach (var parameter in mParameters) {
                err = mNEffect.ApplyParameter(parameter.Value.Name, parameter.Value.GetValueString());
                if (!String.IsNullOrEmpty(err))
                    throw WebAlvetor.ABCpdf14.PDFException.Create(Helpers.str(1512972321) + err);
            }

            bool isRgb;
            bool isGray;
            bool isOneBit;

            PreProcessPixMap(pixMap, out isRgb, out isGray, out isOneBit);

            var oldParams = mNEffect.Parameters;
            err = mNEffect.Apply(pixMap.mIndirectObject);
            if (!String.IsNullOrEmpty(err))
                throw WebAlvetor.ABCpdf14.PDFException.Create(Helpers.str(1512972295) + err);
            
            var newParams = mNEffect.Parameters;
            // Strings compare by value, so the dictionary is rebuilt only when the native text
            // actually differs.
            if (oldParams != newParams) {
                mParameters = EffectParameter.CreateArray(newParams);
                mReadOnlyParameters = new ReadOnlyDictionary<string, EffectParameter>(mParameters);
            }

            PostProcessPixMap(pixMap, isRgb, isGray, isOneBit);

            GC.KeepAlive(this);
        }


        /// <summary>
        /// Realizes the image, resamples it to 8 bits and converts anything not classed as RGB to
        /// DeviceRGB. ICC-based images are classed by component count: 3 components count as RGB
        /// and 1 as gray. Other spaces, such as CMYK, are converted and flagged as neither.
        /// </summary>
        internal void PreProcessPixMap(PixMap pm, out bool isRgb, out bool isGray, out bool isOneBit) {
            
            pm.Realize();

            // Read before Resample(8); after it the depth is 8, and a 1-bit source could no longer
            // be detected.
            int bpc = pm.BitsPerComponent;

            pm.Resample(8);

            isRgb = false;
            isGray = false;
            isOneBit = bpc == 1;

            switch (pm.ColorSpaceType) {
                case ColorSpaceType.DeviceGray:
                case ColorSpaceType.CalGray:
                    isGray = true;
                    break;
                case ColorSpaceType.DeviceRGB:
                case ColorSpaceType.CalRGB:
                    isRgb = true;
                    break;
                case ColorSpaceType.ICCBased:
                    isRgb = pm.Components == 3;
                    isGray = pm.Components == 1;
                    break;
            }

            if (!isRgb) pm.Recolor(new ColorSpace(pm.Doc.ObjectSoup, ColorSpaceType.DeviceRGB));
        }

        /// <summary>
        /// With AutoRestore off, the image is left as 8-bit RGB with no recolouring or compression.
        /// Otherwise gray sources go back to DeviceGray, 1-bit sources are resampled to 1 bit and
        /// Flate-compressed, and all other images are JPEG-compressed at AutoQuality, so an RGB or
        /// CMYK source ends up as an RGB JPEG.
        /// </summary>
        internal void PostProcessPixMap(PixMap pm, bool isRgb, bool isGray, bool isOneBit) {
            
            if (mAutoRestore) {
                if (isGray)
                    pm.Recolor(new ColorSpace(pm.Doc.ObjectSoup, ColorSpaceType.DeviceGray));

                if (isOneBit) {
                    pm.Resample(1);
                    pm.CompressFlate();
                } else
                    pm.CompressJpeg(AutoQuality);
            }
        }
    }

    /// <summary>
    /// One effect setting parsed from a tab-separated row; the minimum and maximum are kept for
    /// callers but are not enforced by the setters.
    /// </summary>
    [Category("Component"), Description("A parameter that controls the operation of the effect."), DebuggerDisplay("Name = {Name} Value = {GetValueString()}")]
    public sealed class EffectParameter {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly string mName;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly string mDescription;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly double mMinimum;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly double mMaximum;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private double[] mValue;

        EffectParameter() { }
        /// <summary>
        /// The fields are name, description, minimum, maximum and comma-separated values, so
        /// "A\tB\t0\t10\t1,2" gives minimum 0, maximum 10 and Values [1, 2]. Numbers that fail to
        /// parse become 0, and a row with fewer than five fields throws IndexOutOfRangeException.
        /// </summary>
        internal EffectParameter(string[] vals) {
            mName = vals[0];
            mDescription = vals[1];
            double.TryParse(vals[2], NumberStyles.Float, CultureInfo.InvariantCulture, out mMinimum);
            double.TryParse(vals[3], NumberStyles.Float, CultureInfo.InvariantCulture, out mMaximum);
            var valsStr = vals[4].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            mValue = new double[valsStr.Length];
            for (int i = 0; i < valsStr.Length; i++)
                double.TryParse(valsStr[i], NumberStyles.Float, CultureInfo.InvariantCulture, out mValue[i]);
        }

        /// <summary>
        /// Makes one parameter per non-empty line, splitting on CR or LF. An empty string gives an
        /// empty dictionary, and when a name repeats, the last row wins.
        /// </summary>
        internal static Dictionary<string, EffectParameter> CreateArray(string str) {
            var rows = str.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
            Dictionary<string, EffectParameter> array = new Dictionary<string, EffectParameter>();
            for (int i = 0; i < rows.Length; i++) {
                var parameter = new EffectParameter(rows[i].Split('\t'));
                array[parameter.Name] = parameter;
            } 
            return array;
        }

        public string Name { get { return mName; } }
        public string Description { get { return mDescription; } }
        public double Minimum { get { return mMinimum; } }
        public double Maximum { get { return mMaximum; } }
        /// <summary>
        /// Returns the first value, or 0 when there is none. Setting writes only the first slot,
        /// creating a one-element array if needed and keeping any later values.
        /// </summary>
        public double Value {
            get {
                if (mValue == null || mValue.Length == 0) return 0;
                else return mValue[0];
            }
            set {
                if (mValue == null || mValue.Length < 1) mValue = new double[1];
                mValue[0] = value;
            }
        }
        /// <summary>
        /// Replaces the whole array, and null is allowed; GetValueString then returns an empty
        /// string.
        /// </summary>
        public double[] Values { get { return mValue; } set { mValue = value; } }
        
        /// <summary>
        /// Joins the values with commas in the invariant culture, so [1.5, 2] gives "1.5,2", the
        /// same format the constructor parses.
        /// </summary>
        internal string GetValueString() {
            StringBuilder str = new StringBuilder();
            int count = mValue != null ? mValue.Length : 0;
            for (int i = 0; i < count; i++) {
                if (i > 0) str.Append(',');
                var val = mValue[i];
                str.Append(val.ToString(CultureInfo.InvariantCulture));
            }
            return str.ToString();
        }
    }
}
