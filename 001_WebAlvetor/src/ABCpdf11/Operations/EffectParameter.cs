using System;
using System.Diagnostics;
using System.ComponentModel;
using System.Collections.Generic;
using System.Text;
using System.Globalization;
using WebAlvetor.ABCpdf14;

namespace WebAlvetor.ABCpdf11.Operations {
	/// <summary>
	/// A parameter that controls the operation of the effect.
	/// </summary>
	[Category("Component")]
	[Description("A parameter that controls the operation of the effect.")]
	[DebuggerDisplay("Name = {Name} Value = {GetValueString()}")]
	public sealed class EffectParameter {
		private EffectParameter() {}

		/// <summary>
		/// Expects at least five tab-separated fields: name, description, minimum, maximum and a
		/// comma-separated value list. Fewer fields throw IndexOutOfRangeException.
		/// </summary>
		internal EffectParameter(string[] vals) {
			_name = vals[0];
			_description = vals[1];
			// Parsing uses the invariant culture, so "1.5" reads the same on every machine; a
			// field that fails to parse leaves the bound at 0 rather than throwing.
			double.TryParse(vals[2], NumberStyles.Float, NumberFormatInfo.InvariantInfo, out _minimum);
			double.TryParse(vals[3], NumberStyles.Float, NumberFormatInfo.InvariantInfo, out _maximum);
            // Empty entries are dropped, so "1,,2" yields two values and an empty field yields an
            // empty array.
            string[] array = vals[4].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            _values = new double[array.Length];
            for (int i = 0; i < array.Length; i++) {
	            double.TryParse(array[i], NumberStyles.Float, NumberFormatInfo.InvariantInfo, out _values[i]);
            }
		}

		internal static Dictionary<string, EffectParameter> CreateArray(string str) {
			// Blank lines and both CR and LF separators are skipped. A later line with the same
			// name replaces the earlier one instead of throwing.
			string[] array = str.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
			Dictionary<string, EffectParameter> ret = new Dictionary<string, EffectParameter>();
			for (int i = 0; i < array.Length; i++) {
				EffectParameter parameter = new EffectParameter(array[i].Split('\t'));
				ret[parameter.Name] = parameter;
			}
			return ret;
		}

        /// <summary>
        /// Name of the parameter. This is the programmatic name of the parameter which is invariant between versions.
        /// </summary>  
        public string Name {
            get { return _name; }
        }

        /// <summary>
        /// A description of the parameter.
        /// </summary>
		public string Description {
            get { return _description; }
        }

        /// <summary>
        /// The numeric minimum specifiable value for the parameter.
        /// </summary>
		public double Minimum {
            get { return _minimum; }
        }

        /// <summary>
        /// The numeric maximum specifiable value for the parameter.
        /// </summary>
		public double Maximum {
            get { return _maximum; }
        }

        /// <summary>
        /// The current value of the parameter.
        /// </summary>
		public double Value {
            // An empty or null value list reads as 0 rather than throwing.
            get { if (_values == null || _values.Length == 0) return 0; else return _values[0]; }
            // Setting Value keeps any further values and replaces only the first; a null or empty
            // list is grown to one element.
            set { if (_values == null || _values.Length < 1) _values = new double[1]; _values[0] = value; }
        }

        /// <summary>
        /// The current value of the parameter.
        /// </summary>
		public double[] Values {
            get { return _values; }
            set { _values = value; }
        }

        internal string GetValueString() {
			StringBuilder ret = new StringBuilder();
			int l = _values != null ? _values.Length : 0;
			for (int i = 0; i < l; i++) {
				if (i > 0) ret.Append(',');
                // Values are joined with commas in the invariant culture, matching the format the
                // constructor parses.
                ret.Append(_values[i].ToString(CultureInfo.InvariantCulture));
			}
			return ret.ToString();
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly string _name;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly string _description;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly double _minimum, _maximum;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private double[] _values;
	}
}
