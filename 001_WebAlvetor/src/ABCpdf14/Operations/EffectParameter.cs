/*
 * Holds one effect parameter parsed from a tab-separated line: name, description, minimum, maximum
 * and a comma-separated list of values. CreateArray turns multi-line parameter text into a
 * dictionary keyed by name, and GetValueString writes the values back in the same comma-separated
 * invariant-culture form.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Text;

namespace WebAlvetor.ABCpdf14.Operations
{
	/// <summary>
	/// A parameter that controls the operation of the effect.
	/// </summary>
	[Category("Component"), Description("A parameter that controls the operation of the effect.")]
    [DebuggerDisplay("Name = {Name} Value = {GetValueString()}")]
	public sealed class EffectParameter
	{
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly string name;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly string description;
        
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly double minimum;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly double maximum;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private double[] values;
		private EffectParameter()
		{
		}

        /// <summary>
        /// Needs at least five fields or indexing throws; a number that fails to parse is left as
        /// 0, because TryParse sets its out value to zero on failure.
        /// </summary>
        internal EffectParameter( string[] vals)
        {
            name = vals[0];
            description = vals[1];
            double.TryParse(vals[2], System.Globalization.NumberStyles.Float, System.Globalization.NumberFormatInfo.InvariantInfo, out minimum);
            double.TryParse(vals[3], System.Globalization.NumberStyles.Float, System.Globalization.NumberFormatInfo.InvariantInfo, out maximum);
            // Empty entries are dropped, so "1,,2" yields two values and an empty field yields a
            // zero-length array.
            string[] sa = vals[4].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            values = new double[sa.Length];
            for(int i=0; i<sa.Length; i++)
            {
                double.TryParse(sa[i], System.Globalization.NumberStyles.Float, System.Globalization.NumberFormatInfo.InvariantInfo, out values[i]);
            }
        }

        internal static Dictionary<string,EffectParameter> CreateArray(string str)
        {
            // Splitting on both CR and LF with empty entries removed treats CRLF and LF line ends
            // alike.
            string[] sa = str.Split( new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries );
            Dictionary<string,EffectParameter> rv = new Dictionary<string,EffectParameter>();
            for(int i=0; i<sa.Length; i++)
            {
                EffectParameter ep = new EffectParameter( sa[i].Split( new char[] { '\t' } ) );
                // The indexer assignment means a later line with the same name replaces an earlier
                // one instead of throwing.
                rv[ep.Name] = ep;
            }
            return rv;
        }

        public string Name
        {
            get { return this.name; }
        }
        public string Description
        {
            get { return this.description; }
        }
        public double Minimum
        {
            get { return this.minimum; }
        }
        public double Maximum
        {
            get { return this.maximum; }
        }

		/// <summary>
		/// Reads 0 when there are no values; setting creates a one-element array if needed,
		/// otherwise changes only the first element. Minimum and Maximum are not enforced.
		/// </summary>
		public double Value 
        { 
            get 
			{ 
				if( values == null || values.Length == 0 )
				{
					return 0; 
				}
				return values[0];
			}
            set
			{
				if( values == null || values.Length < 1)
				{
					values = new double[1];
				}
				values[0] = value;
			}
        }

		public double[] Values 
        { 
            get 
            {
                // Returns the live array, so element changes made by a caller are what
                // GetValueString sends next.
                return values;
            }
            set
            {
                values = value;
            }
        }

        /// <summary>
        /// Example: values {0.5, 2} give "0.5,2"; a null or empty array gives an empty string.
        /// </summary>
        internal string GetValueString()
        {
            StringBuilder sb = new StringBuilder();
            int n = ( values != null ) ? values.Length : 0;
            for ( int i = 0; i < n; i++ )
            {
                if( i > 0 ) sb.Append( ',' );
                sb.Append( values[i].ToString( System.Globalization.CultureInfo.InvariantCulture ) );
            }
            return sb.ToString();
        }
	}
}
