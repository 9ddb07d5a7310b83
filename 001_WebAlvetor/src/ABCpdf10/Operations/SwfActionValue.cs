/*
 * Represents a SWF action value by its data type code alone. Instances come from the shared
 * Undefined and Null values, so a value can be checked against them by reference.
 */
using System.ComponentModel;
using System.Diagnostics;

namespace WebAlvetor.ABCpdf10.Operations
{
	/// <summary>
	/// SWF action value.
	/// </summary>
	[Category("Settings")]
	[Description("SWF action value.")]
	public sealed class SwfActionValue
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		SwfActionDataTypeCode typeCode;

		/// <summary>
		/// Private, so the class itself controls creation; in this class only the two static fields
		/// below call it, each with its own type code.
		/// </summary>
		SwfActionValue(SwfActionDataTypeCode typeCode)
		{
			this.typeCode = typeCode;
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		static readonly SwfActionValue undefined = new SwfActionValue(SwfActionDataTypeCode.Undefined);
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		static readonly SwfActionValue nullValue = new SwfActionValue(SwfActionDataTypeCode.Null);

		/// <summary>
		/// The undefined value.
		/// </summary>
		[Category("Settings")]
		[Description("The undefined value.")]
		public static SwfActionValue Undefined
		{
			get
			{
				return undefined;
			}
		}

		/// <summary>
		/// The null value.
		/// </summary>
		[Category("Settings")]
		[Description("The null value.")]
		public static SwfActionValue Null
		{
			get
			{
				return nullValue;
			}
		}

		/// <summary>
		/// The type code.
		/// </summary>
		[Category("Settings")]
		[Description("The type code.")]
		public SwfActionDataTypeCode TypeCode
		{
			get
			{
				return typeCode;
			}
		}
	}
}
