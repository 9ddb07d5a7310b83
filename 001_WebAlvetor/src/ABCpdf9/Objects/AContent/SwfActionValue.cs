/*
 * Models an SWF action value by its data type code alone. The constructor is private, so within
 * this class the only instances are the two static singletons for undefined and null, which the
 * static properties hand out and callers can compare by reference.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;

namespace WebAlvetor.ABCpdf9.Objects.AContent {
	[Category("Settings")]
	[Description("SWF action value.")]
	public sealed class SwfActionValue {
		/// <summary>
		/// Set once in the constructor and never changed afterwards.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] private SwfActionDataTypeCode myTypeCode;
		
		private SwfActionValue(SwfActionDataTypeCode typeCode) {
			myTypeCode = typeCode;
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] private static readonly SwfActionValue MyUndefined = new SwfActionValue(SwfActionDataTypeCode.Undefined);
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] private static readonly SwfActionValue MyNull = new SwfActionValue(SwfActionDataTypeCode.Null);

		[Category("Settings")]
		[Description("The undefined value.")]
		public static SwfActionValue Undefined {
			get { return MyUndefined; }
		}
		[Category("Settings")]
		[Description("The null value.")]
		public static SwfActionValue Null {
			get { return MyNull; }
		}
		[Category("Settings")]
		[Description("The type code.")]
		public SwfActionDataTypeCode TypeCode {
			get { return myTypeCode; }
		}
	}
}
