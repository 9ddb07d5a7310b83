using System;

namespace WebAlvetor.ABCpdf14.Internal.ManagedResource;

/// <summary>
/// The low nibble holds the scalar kind and bits 0x40 and 0x80 are modifiers, so VoidPtr is 0x80
/// and GDataFunc is 0xC4.
/// </summary>
[Flags]
internal enum MarshalType : int {
    IntPtr   = 0x80,
    GFunc    = 0x40,  // pointer to a managed GFunc function
    Void     = 0x00,
    Boolean  = 0x01,
    WChar    = 0x02,
    SByte    = 0x03,
    Byte     = 0x04,
    Int16    = 0x05,
    UInt16   = 0x06,
    Int32    = 0x07,
    UInt32   = 0x08,
    Int64    = 0x09,
    UInt64   = 0x0A,
    Single   = 0x0B,
    Double   = 0x0C,
    LPWStr   = 0x0D,  // unicode string, convenience only
    MarshalStr = 0x0E,
    DateTime = 0x0F,
    VoidPtr  = Void | IntPtr,
    BytePtr  = Byte | IntPtr,
    GStrFunc = GFunc | LPWStr,  // pointer to a managed GFunc function that takes a string type
    GDataFunc = GFunc | BytePtr,  // pointer to a managed GFunc function that takes a byte* data type
    PtrOrArray = IntPtr,  // the modifier bit of a pointer to one value or to an array of them
};
