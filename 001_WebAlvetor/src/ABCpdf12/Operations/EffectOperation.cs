/*
 * Applies a named native image effect to a PixMap. The constructor checks the name against the
 * list the native layer reports, creates the effect, and parses its parameter text into
 * EffectParameter objects. Apply sends each parameter value to the effect, converts the pixmap to
 * 8-bit RGB, runs the effect, and re-reads the parameter list if the effect changed it. When
 * AutoRestore is set, it then restores gray or 1-bit form and recompresses. The native effect
 * handle is released in Dispose or in the finalizer.
 */
namespace WebAlvetor.ABCpdf12.Operations
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using WebAlvetor.ABCpdf12.Objects;
    using NEffect = WebAlvetor.ABCpdf14.Internal.NEffect;
    using PDFException = WebAlvetor.ABCpdf14.PDFException;
    using ReadOnlyDictionary = WebAlvetor.ABCpdf14.Internal.ReadOnlyDictionary<string, EffectParameter>;

    [Category("Component")]
    [Description("Operation to apply a visual effect.")]
    public sealed class EffectOperation : Operation
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private NEffect mEffect;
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
        private ReadOnlyDictionary mReadOnlyParameters;

        private EffectOperation() {}
        
        [Category("Settings")]
        [Description("Effect constructor.")]
        public EffectOperation(string name)
        {
            // An unknown name throws before any native effect is created.
            if (Array.IndexOf(Names, name) < 0) throw PDFException.Create(string.Format(am.bkj(1512972354), name));
            mEffect = NEffect.NewFromString(name);
            mName = name;
            mDescription = mEffect.Description;
            mAutoRestore = true;
            // Defaults: restore the original form after Apply, with JPEG quality 75.
            mAutoQuality = 75;
            mParameters = EffectParameter.CreateArray(mEffect.Parameters);
            mReadOnlyParameters = new ReadOnlyDictionary(mParameters);
            GC.KeepAlive(this);
        }

        public static string[] Names
        {
            get
            {
                // The native layer returns all names in one tab-separated string, which is split
                // again on every read.
                return NEffect.GetNames().Split('\t');
            }
        }

        [Category("Settings")]
        [Description("Effect destructor.")]
        ~EffectOperation()
        {
            Dispose(false);
        }

        [Category("Settings")]
        [Description("Dispose of the Operation.")]
        protected override void Dispose(bool disposing)
        {
            if (!mEffect.IsNull)
            {
                mEffect.Delete();
                mEffect = default(NEffect);
            }
            base.Dispose(disposing);
        }

        public string Name
        {
            get
            {
                return mName;
            }
        }

        public string Description
        {
            get
            {
                return mDescription;
            }
        }

        public bool AutoRestore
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

        public int AutoQuality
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

        public IDictionary<string, EffectParameter> Parameters
        {
            get
            {
                return mReadOnlyParameters;
            }
        }

        [Category("Settings")]
        [Description("Effect constructor.")]
        public void Apply(PixMap pixMap)
        {
            string result = null;
            string params2;
            bool isRgb, isGray, isOneBit;

            foreach (var kvp in mParameters)
            {
                // Each value is sent by name as a comma-separated invariant-culture string; a
                // non-empty reply is an error and stops Apply before the pixmap is touched.
                result = mEffect.ApplyParameter(kvp.Value.Name, kvp.Value.GetValueString());
                if (!string.IsNullOrEmpty(result)) throw PDFException.Create(am.bkj(1512972321) + result);
            }

            isRgb = false;
            isGray = false;
            isOneBit = false;
            PreProcessPixMap(pixMap, out isRgb, out isGray, out isOneBit);

            // Snapshot of the effect's parameter text, so any change made while applying can be
            // detected afterwards.
            string params1 = mEffect.Parameters;

            result = mEffect.Apply(pixMap.mIndirectObject);
            if (!string.IsNullOrEmpty(result)) throw PDFException.Create(am.bkj(1512972295) + result);

            params2 = mEffect.Parameters;
            if (params1 != params2)
            {
                // New EffectParameter objects replace the old ones, and a new read-only wrapper
                // replaces the one returned earlier by Parameters.
                mParameters = EffectParameter.CreateArray(params2);
                mReadOnlyParameters = new ReadOnlyDictionary(mParameters);
            }

            PostProcessPixMap(pixMap, isRgb, isGray, isOneBit);
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Bits per component are read before resampling to 8, so isOneBit reflects the original
        /// depth. DeviceGray and CalGray set isGray, DeviceRGB and CalRGB set isRgb, and ICCBased
        /// chooses by component count (3 is RGB, 1 is gray). Any other space, such as a 4-component
        /// ICCBased one, sets neither flag. Every non-RGB pixmap is recolored to DeviceRGB.
        /// </summary>
        internal void PreProcessPixMap(PixMap pm, out bool isRgb, out bool isGray, out bool isOneBit)
        {
            int bpc;
            pm.Realize();
            bpc = pm.BitsPerComponent;
            pm.Resample(8);

            isRgb = false;
            isGray = false;
            isOneBit = bpc == 1;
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
                isRgb = pm.Components == 3;
                isGray = pm.Components == 1;
                break;
            }

            if (!isRgb) pm.Recolor(new ColorSpace(pm.Doc.ObjectSoup, ColorSpaceType.DeviceRGB));
        }

        /// <summary>
        /// Does nothing when AutoRestore is off. Otherwise original gray data is recolored back to
        /// DeviceGray. Original 1-bit data is resampled to 1 bit, Flate-compressed, and returns
        /// early. Everything else, including original RGB, is JPEG-compressed at AutoQuality.
        /// </summary>
        internal void PostProcessPixMap(PixMap pm, bool isRgb, bool isGray, bool isOneBit)
        {
            if (mAutoRestore)
            {
                if (isGray) pm.Recolor(new ColorSpace(pm.Doc.ObjectSoup, ColorSpaceType.DeviceGray));
                if (isOneBit)
                {
                    pm.Resample(1);
                    pm.CompressFlate();
                    return;
                }
                pm.CompressJpeg(AutoQuality);
            }
        }
    }
}
