/*
 * Describes one adjustable parameter of an effect: name, description, minimum, maximum and one or
 * more numeric values. CreateArray builds a dictionary of them from the effect's parameter text,
 * one tab-separated line per parameter. EffectOperation.Apply sends each parameter back to the
 * effect through GetValueString.
 */
namespace WebAlvetor.ABCpdf12.Operations
{
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Text;

    [Category("Component")]
    [Description("A parameter that controls the operation of the effect.")]
    [DebuggerDisplay("Name = " + "{" + "Name" + "}" + " Value = " + "{" + "GetValueString()" + "}")]
    public sealed class EffectParameter
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly string mName;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly string mDescription;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly double mMinimum;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly double mMaximum;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private double[] mValues;

        private EffectParameter() { }

        /// <summary>
        /// Expects at least five fields: name, description, minimum, maximum and comma-separated
        /// values, all parsed with the invariant culture. A number that does not parse becomes 0.
        /// For example "Radius\tBlur\t0\t100\t2.5,3" gives minimum 0, maximum 100 and values [2.5,
        /// 3].
        /// </summary>
        internal EffectParameter(string[] vals)
        {
            mName = vals[0];
            mDescription = vals[1];
            double.TryParse(vals[2], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out mMinimum);
            double.TryParse(vals[3], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out mMaximum);
            var vs = vals[4].Split(new char[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries);
            mValues = new System.Double[vs.Length];
            for (int i = 0; i < vs.Length; i++)
            {
                double.TryParse(vs[i], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out mValues[i]);
            }
        }


        internal static Dictionary<string, EffectParameter> CreateArray(string str)
        {
            var results = new Dictionary<string, EffectParameter>();
            // Splitting on both CR and LF and dropping empty entries handles either line ending.
            // If two lines share a name, the later one replaces the earlier.
            var lines = str.Split(new char[] { '\r', '\n' }, System.StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < lines.Length; i++)
            {
                var parm = new EffectParameter(lines[i].Split('\t'));
                results[parm.Name] = parm;
            }
            return results;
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

        public double Minimum
        {
            get
            {
                return mMinimum;
            }
        }

        public double Maximum
        {
            get
            {
                return mMaximum;
            }
        }

        /// <summary>
        /// Reads the first value, or 0 when there are none. Setting it creates a one-element array
        /// only when the array is null or empty; otherwise only the first entry is overwritten and
        /// the rest are kept.
        /// </summary>
        public double Value
        {
            get
            {
                return (mValues == null || mValues.Length == 0) ? 0 : mValues[0];
            }
            set
            {
                if (mValues == null || mValues.Length < 1) mValues = new double[1];
                mValues[0] = value;
            }
        }

        /// <summary>
        /// Gives and takes the array itself, so later changes to it are seen by GetValueString.
        /// Minimum and Maximum are not enforced here.
        /// </summary>
        public double[] Values
        {
            get
            {
                return mValues;
            }
            set
            {
                mValues = value;
            }
        }

        /// <summary>
        /// Joins the values with commas in the invariant culture, e.g. [2.5, 3] gives "2.5,3"; a
        /// null or empty array gives an empty string.
        /// </summary>
        internal string GetValueString()
        {
            var sb = new StringBuilder();
            int vs = mValues != null ? mValues.Length : 0;
            for (int i = 0; i < vs; ++i)
            {
                if (i > 0) sb.Append(',');
                sb.Append(mValues[i].ToString(System.Globalization.CultureInfo.InvariantCulture));
            }
            return sb.ToString();
        }
    }
}
