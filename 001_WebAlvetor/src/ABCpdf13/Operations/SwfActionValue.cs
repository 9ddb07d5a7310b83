using System;
using System.Diagnostics;
using System.ComponentModel;

namespace WebAlvetor.ABCpdf13.Operations
{
	/// <summary>
	/// Encapsulates a value used by the SWF action class. Since SWF actions can be passed a variety
	/// of types, this class is used whenever specifying anything but a simple string.
	/// </summary>
	[Category("Settings"), Description("SWF action value.")]
	public sealed class SwfActionValue
	{
		#region Constructors

		/// <summary>
		/// The constructor is private, so the only instances are the static Undefined and Null
		/// values.
		/// </summary>
		private SwfActionValue(SwfActionDataTypeCode typeCode)
		{
			_typeCode = typeCode;
		}

		#endregion

		#region Static fields

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private static readonly SwfActionValue _undefined = new SwfActionValue(SwfActionDataTypeCode.Undefined);

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private static readonly SwfActionValue _null = new SwfActionValue(SwfActionDataTypeCode.Null);

		#endregion

		#region Static accessors

		/// <summary>
		/// Gets the undefined value.
		/// </summary>
		[Category("Settings"), Description("The undefined value.")]
		public static SwfActionValue Undefined
		{
			get { return _undefined; }
		}

		/// <summary>
		/// Gets the null value.
		/// </summary>
		[Category("Settings"), Description("The null value.")]
		public static SwfActionValue Null
		{
			get { return _null; }
		}
		#endregion

		#region Properties

		/// <summary>
		/// Gets the value type code.
		/// </summary>
		[Category("Settings"), Description("The type code.")]
		public SwfActionDataTypeCode TypeCode
		{
			get { return _typeCode; }
		}

		#endregion

		#region Private instance fields

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private SwfActionDataTypeCode _typeCode;

		#endregion
	}
}
