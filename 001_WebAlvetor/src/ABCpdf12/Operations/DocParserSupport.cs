/*
 * Declares two small data types used by document parsing. StreamRef is a value pair of an object
 * ID and an offset. SwfActionValue holds one SWF action type code; its constructor is private, so
 * outside code gets instances only through the shared Undefined and Null singletons.
 */
using System;
using System.Diagnostics;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf12.Operations
{
    /// <summary>
    /// A mutable value type, so copies are independent and a default instance has ID 0 and Offset
    /// 0.
    /// </summary>
    internal struct StreamRef
	{
		public int ID;
		public int Offset;

		public StreamRef(int id, int offset)
		{
			this.ID = id;
			this.Offset = offset;
		}
	}

	// Represents an Swf Action value.

	/// <summary>
	/// SWF action value.
	/// </summary>
	[System.ComponentModel.Category("Settings")]
	[System.ComponentModel.Description("SWF action value.")]
	public sealed class SwfActionValue
	{

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private SwfActionDataTypeCode _typeCode;

		/// <summary>
		/// Private, so only the two static fields below can create instances and the type code of
		/// each never changes.
		/// </summary>
		private SwfActionValue(SwfActionDataTypeCode typeCode)
		{
			this._typeCode = typeCode;
		}

		/// <summary>
		/// One shared instance; callers comparing against Undefined can rely on reference equality.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private static readonly SwfActionValue _undefinedValue = new SwfActionValue(SwfActionDataTypeCode.Undefined);

		/// <summary>
		/// The undefined value.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The undefined value.")]
		public static SwfActionValue Undefined
		{
			get
			{
				return _undefinedValue;
			}
		}

		/// <summary>
		/// Also a single shared instance, carrying the Null type code.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private static readonly SwfActionValue _nullValue = new SwfActionValue(SwfActionDataTypeCode.Null);

		/// <summary>
		/// The null value.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The null value.")]
		public static SwfActionValue Null
		{
			get
			{
				return _nullValue;
			}
		}

		/// <summary>
		/// The type code.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The type code.")]
		public SwfActionDataTypeCode TypeCode { get { return this._typeCode; } }

	}
}
