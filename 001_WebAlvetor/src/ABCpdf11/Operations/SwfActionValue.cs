using System;
using System.ComponentModel;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;
using WebAlvetor.ABCpdf.Crypto;
using WebAlvetor.ABCpdf14.Internal;
using System.Security.Cryptography;

namespace WebAlvetor.ABCpdf11.Operations
{
    /// <summary>
	/// Structure used to connect a part of a file with an inserted object.
	/// </summary>
	internal struct StreamRef
	{
		/// <summary>
		/// The ID of the memory stream.
		/// </summary>
		public int ID;

		/// <summary>
		/// The position within the stream of the data.
		/// </summary>
		public int Offset;

        /// <summary>
        /// Pairs a stream ID with a position inside that stream.
        /// </summary>
        public StreamRef(int id, int offset)
        {
            ID = id;
            Offset = offset;
        }
	}
}

namespace WebAlvetor.ABCpdf11.Operations {
    /// <summary>
    /// Value class for Shockwave Flash action values.
    /// </summary>
    /// <remarks>
    /// You can discriminate the precise type of value using the <see cref="SwfActionValue.TypeCode">TypeCode</see>
    /// property. Please refer to the Flash documentation for descriptions of each type.
    /// </remarks>
    [Category("Settings")]
    [Description("SWF action value.")]
    public sealed class SwfActionValue
    {
        /// <summary>
        /// The constructor is private, so the only instances are the shared static ones below.
        /// Undefined and Null can therefore be compared by reference.
        /// </summary>
        private SwfActionValue(SwfActionDataTypeCode typeCode) { this.typeCode = typeCode; }

        /// <summary>
        /// Hidden in the debugger; TypeCode exposes the same value.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        private SwfActionDataTypeCode typeCode;

        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        static readonly SwfActionValue undefined = new SwfActionValue(SwfActionDataTypeCode.Undefined);
        /// <summary>
        /// The undefined value.
        /// </summary>
        [Category("Settings")]
        [Description("The undefined value.")]
        public static SwfActionValue Undefined { get { return undefined; } }

        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        static readonly SwfActionValue null_ = new SwfActionValue(SwfActionDataTypeCode.Null);
        /// <summary>
        /// The null value.
        /// </summary>
        [Category("Settings")]
        [Description("The null value.")]
        public static SwfActionValue Null { get { return null_; } }
        /// <summary>
        /// The type code.
        /// </summary>
        [Category("Settings")]
        [Description("The type code.")]
        public SwfActionDataTypeCode TypeCode { get { return typeCode; } }
    }
}
