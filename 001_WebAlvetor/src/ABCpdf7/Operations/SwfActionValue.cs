/*
 * Represents the typed value of an SWF action and exposes only its type code. Because the
 * constructor is private, the only instances this code can produce are the two shared singletons
 * for undefined and null, created once when the type is first used.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf7.Operations
{
	/// <summary>
	/// SWF action value.
	/// </summary>
	[Category("Settings"), Description("SWF action value.")]
	public sealed class SwfActionValue {
	
		/// <summary>
		/// The undefined value.
		/// </summary>
		[Category("Settings"), Description("The undefined value.")]
		public static SwfActionValue Undefined { get { return sUndefined; } }
	
		/// <summary>
		/// The null value.
		/// </summary>
		[Category("Settings"), Description("The null value.")]
		public static SwfActionValue Null { get { return sNull; } }
		
		/// <summary>
		/// The type code.
		/// </summary>
		[Category("Settings"), Description("The type code.")]
		public SwfActionDataTypeCode TypeCode { get { return mTypeCode; } }
		
		/// <summary>
		/// Private, so that Undefined and Null stay the sole instances and callers can compare them
		/// by reference.
		/// </summary>
		private SwfActionValue(SwfActionDataTypeCode _tc) {
			mTypeCode = _tc;
		}
	
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private static readonly SwfActionValue sUndefined = new SwfActionValue(SwfActionDataTypeCode.Undefined);
		
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private static readonly SwfActionValue sNull = new SwfActionValue(SwfActionDataTypeCode.Null);
		
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private SwfActionDataTypeCode mTypeCode;
	}
}
