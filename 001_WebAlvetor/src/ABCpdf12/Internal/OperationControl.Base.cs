/*
 * Carries one operation event across a native boundary as a flat struct. FieldFlags records which
 * of the optional fields hold real values. SetFromInfo fills the struct from a managed info object
 * and sets the flag of each field it writes, while CopyToInfo pushes back only the flagged fields,
 * turning Text from a UTF-16 pointer into a string.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections.Concurrent;

namespace WebAlvetor.ABCpdf12.Internal {
    internal struct OperationCallbackParams {
        public int Id;
        public OperationFieldFlags FieldFlags;
        public OperationSourceType EventType;
        public int PageNumber;
        public int PageCount;
        public int DocNumber;
        public int DocCount;
        public double Width;
        public double Height;
        /// <summary>
        /// Marshalled as a single byte rather than the default four-byte BOOL, which fixes the
        /// layout the native side sees.
        /// </summary>
        [MarshalAs(UnmanagedType.U1)]
        public bool Handled;
        public long StreamPosition;
        public long StreamLength;
        public IntPtr Text;
        //
        public bool HasField(OperationFieldFlags mask) {
            return (this.FieldFlags & mask) != 0;
        }
        /// <summary>
        /// For a null value the field is reset to its default and its flag is cleared, so
        /// CopyToInfo will skip it; a value sets both the field and the flag.
        /// </summary>
        public void SetField<T>(ref T param, T? value, OperationFieldFlags mask) where T : struct {
            if (value != null) {
                param = value.Value;
                FieldFlags |= mask;
            } else {
                param = default(T);
                FieldFlags &= ~mask;
            }
        }
        /// <summary>
        /// Non-nullable overload: the value is always treated as present.
        /// </summary>
        public void SetField<T>(ref T param, T value, OperationFieldFlags mask) where T : struct {
            param = value;
            FieldFlags |= mask;
        }
        //
        public void CopyToInfo(IOperationProcessingInfo info) {
            if (HasField(OperationFieldFlags.PageNumber)) info.SetPageNumber(PageNumber);
            if (HasField(OperationFieldFlags.PageCount)) info.SetPageCount(PageCount);
            if (HasField(OperationFieldFlags.DocNumber)) info.SetDocNumber(DocNumber);
            if (HasField(OperationFieldFlags.DocCount)) info.SetDocCount(DocCount);
            if (HasField(OperationFieldFlags.Width)) info.SetWidth(Width);
            if (HasField(OperationFieldFlags.Height)) info.SetHeight(Height);
            if (HasField(OperationFieldFlags.Handled)) info.SetHandled(Handled);
            if (HasField(OperationFieldFlags.StreamPosition)) info.SetStreamPosition(StreamPosition);
            if (HasField(OperationFieldFlags.StreamLength)) info.SetStreamLength(StreamLength);
            if (HasField(OperationFieldFlags.Text)) info.SetText(SafeUtils.Marshal_PtrToStringUni(Text));
        }
        public void SetFromInfo(IOperationProcessingInfo info) {
            EventType = info.SourceType;
            SetField(ref Handled, info.Handled, OperationFieldFlags.Handled);
            // Besides the event type and Handled, each listed source type fills one more field:
            // Document gives DocNumber, Page gives PageNumber, and the content kinds give
            // StreamPosition; a type not listed sets nothing more.
            switch (info.SourceType) {
                case OperationSourceType.Document:
                    SetField(ref DocNumber, info.DocNumber, OperationFieldFlags.DocNumber);
                    break;
                case OperationSourceType.Page:
                    SetField(ref PageNumber, info.PageNumber, OperationFieldFlags.PageNumber);
                    break;
                case OperationSourceType.Image:
                case OperationSourceType.Path:
                case OperationSourceType.Text:
                case OperationSourceType.FormXObject:
                case OperationSourceType.Shading:
                    SetField(ref StreamPosition, info.StreamPosition, OperationFieldFlags.StreamPosition);
                    break;
            }
        }
    }
}
