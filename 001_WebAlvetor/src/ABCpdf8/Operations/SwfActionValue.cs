/*
 * Provides two shared marker values, undefined and null, each carrying only a type code. The class
 * is not partial and its single constructor is private, so these two static instances are the only
 * ones it creates. Callers can tell them apart by reference or by TypeCode.
 */
namespace WebAlvetor.ABCpdf8.Operations {
	using System;
	using System.ComponentModel;
	using System.Diagnostics;

	/// <summary>
	/// SWF action value.
	/// </summary>
	[
	Category("Settings"),
	Description("SWF action value."),
	]
	public sealed class SwfActionValue {
		/// <summary>
		/// The undefined value.
		/// </summary>
		[
		Category("Settings"),
		Description("The undefined value."),
		]
		public static SwfActionValue Undefined {
			get { return sUndefined; }
		}

		/// <summary>
		/// The null value.
		/// </summary>
		[
		Category("Settings"),
		Description("The null value."),
		]
		public static SwfActionValue Null {
			get { return sNull; }
		}

		/// <summary>
		/// The type code.
		/// </summary>
		[
		Category("Settings"),
		Description("The type code."),
		]
		public SwfActionDataTypeCode TypeCode {
			get { return this.mTypeCode; }
		}
		
		/// <summary>
		/// Private, so instances come only from the static fields below.
		/// </summary>
		private SwfActionValue(SwfActionDataTypeCode typeCode) {
			this.mTypeCode = typeCode;
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private static readonly SwfActionValue sUndefined = new SwfActionValue(SwfActionDataTypeCode.Undefined);
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private static readonly SwfActionValue sNull = new SwfActionValue(SwfActionDataTypeCode.Null);
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private SwfActionDataTypeCode mTypeCode;
	}
}
