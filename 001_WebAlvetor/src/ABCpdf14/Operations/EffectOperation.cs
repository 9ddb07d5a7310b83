/*
 * Wraps a named NEffect so it can be configured and run against a PixMap. The constructor checks
 * the name against Names, then builds the EffectParameter dictionary from the text that
 * NEffect.Parameters returns. Apply first writes every parameter value back into the NEffect. It
 * then converts the image to 8-bit RGB, runs the effect, rebuilds the dictionary if the effect
 * changed its parameter text, and, when AutoRestore is set, converts and recompresses the result.
 * The NEffect is held until Dispose, or the finalizer, deletes it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Operations
{

    /// <summary>
    /// Operation to apply a visual effect.
    /// </summary>
    [Category("Component"), Description("Operation to apply a visual effect.")]
    public sealed class EffectOperation : Operation
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        NEffect nEffect;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        readonly string name;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        readonly string description;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        bool autoRestore;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        int autoQuality;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        Dictionary<string, EffectParameter> parameters;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        ReadOnlyDictionary<string, EffectParameter> parametersReadOnly;

        private EffectOperation()
        {
        }

        /// <summary>
        /// Effect constructor.
        /// </summary>
        [Category("Settings"), Description("Effect constructor.")]
        public EffectOperation(string name)
        {
            // Names is rebuilt from NEffect.GetNames on every access, and IndexOf compares
            // exactly, so the name must match one entry including case.
            if (Array.IndexOf(Names, name) < 0)
            {
                throw PDFException.Create(string.Format(Strings.UnexpectedName, name));
            }
            nEffect = NEffect.NewFromString(name);
            this.name = name;
            this.description = nEffect.Description;
            this.autoRestore = true;
            // Default JPEG quality that PostProcessPixMap passes to CompressJpeg; no range is
            // enforced on it here or in the setter.
            this.autoQuality = 75;
            parameters = EffectParameter.CreateArray(nEffect.Parameters);
            parametersReadOnly = new ReadOnlyDictionary<string, EffectParameter>(parameters);
            GC.KeepAlive(nEffect);
        }

        public static string[] Names
        {
            get { return NEffect.GetNames().Split(new char[] { '\t' }); }
        }

        /// <summary>
        /// Effect destructor.
        /// </summary>
        [Category("Settings"), Description("Effect destructor.")]
        ~EffectOperation()
        {
            Dispose(false);
        }

        /// <summary>
        /// Dispose of the Operation.
        /// </summary>
        [Category("Settings"), Description("Dispose of the Operation.")]
        protected override void Dispose(bool disposing)
        {
            if (!nEffect.IsNull)
            {
                // After Delete the field is replaced with a new default NEffect, so the deleted
                // instance is no longer referenced from this object.
                nEffect.Delete();
                nEffect = new NEffect();
            }
            base.Dispose(disposing);
        }

        public string Name
        {
            get { return name; }
        }

        public string Description
        {
            get { return description; }
        }

        public bool AutoRestore
        {
            get { return autoRestore; }
            set { autoRestore = value; }

        }

        public int AutoQuality
        {
            get { return autoQuality; }
            set { autoQuality = value; }
        }

        public IDictionary<string, EffectParameter> Parameters
        {
            get { return parametersReadOnly; }
        }

        /// <summary>
        /// Effect constructor.
        /// </summary>
        [Category("Settings"), Description("Effect constructor.")]
        public void Apply(PixMap pixMap)
        {
            String error = null;
            bool isRgb, isGray, isOneBit;
            // Every parameter is sent on each run as comma-joined invariant-culture text from
            // GetValueString, so edits made through Parameters take effect here; the first error
            // aborts with an exception before the image is touched.
            foreach (var kvp in parameters)
            {
                error = nEffect.ApplyParameter(kvp.Value.Name, kvp.Value.GetValueString() );
                if (!string.IsNullOrEmpty(error)) throw PDFException.Create(Strings.CouldNotApplyParameterPrefix + error);
            }
            isRgb = false;
            isGray = false;
            isOneBit = false;
            // Records the original colour kind and bit depth before the image becomes 8-bit RGB,
            // so PostProcessPixMap can restore them.
            PreProcessPixMap(pixMap, out isRgb, out isGray, out isOneBit);
            string previous = nEffect.Parameters;
            error = nEffect.Apply(pixMap.mIndirectObject);
            // An error here is thrown after the conversion above, so the pixmap is left as 8-bit
            // RGB.
            if (!string.IsNullOrEmpty(error)) throw PDFException.Create(Strings.CouldNotApplyEffect + error);
            string after = nEffect.Parameters;
            if(previous != after)
            {
                // These may have been modified by the plugin
                parameters = EffectParameter.CreateArray(after);
                // The new dictionary holds new EffectParameter objects; a dictionary or parameter
                // a caller took from Parameters earlier is not updated.
                parametersReadOnly = new ReadOnlyDictionary<string, EffectParameter>(parameters);

            }
            PostProcessPixMap(pixMap, isRgb, isGray, isOneBit);
            GC.KeepAlive(nEffect);
        }

        internal void PreProcessPixMap(PixMap pm, out bool isRgb, out bool isGray, out bool isOneBit)
        {
            pm.Realize();
            int sourceBits = pm.BitsPerComponent;
            pm.Resample(8);
            isRgb = isGray = false;
            // Depth is captured before Resample(8) overwrites it; only a 1-bit source is marked
            // for a return to 1 bit.
            isOneBit = (sourceBits == 1);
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
                // For ICC-based spaces the component count decides: 3 counts as RGB, 1 as gray,
                // and any other count, such as 4, sets neither flag.
                case ColorSpaceType.ICCBased:
                    isRgb = (pm.Components == 3);
                    isGray = (pm.Components == 1);
                    break;                
            }
            // Gray and every other non-RGB space are recolored to DeviceRGB, so the effect
            // receives RGB data.
            if (isRgb == false)
            {
                pm.Recolor(new ColorSpace(pm.Doc.ObjectSoup, ColorSpaceType.DeviceRGB));
            }
        }

        internal void PostProcessPixMap(PixMap pm, bool isRgb, bool isGray, bool isOneBit)
        {
            if (autoRestore)
            {
                // Example: a 1-bit DeviceGray source has isGray and isOneBit set, so it returns to
                // DeviceGray, then to 1 bit with Flate; a 4-component ICC image has neither flag,
                // so it stays RGB and is JPEG compressed.
                if(isGray)
                    pm.Recolor(new ColorSpace(pm.Doc.ObjectSoup, ColorSpaceType.DeviceGray));
                if (isOneBit)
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
}
