/*
 * Carries the details of one operation event across an interop boundary in sequential layout, with
 * FieldFlags marking which fields hold valid values. CopyToInfo pushes only flagged fields into an
 * IOperationProcessingInfo, and SetFromInfo writes back the event type, Handled and the one
 * source-specific field, setting or clearing the matching flags.
 */
using System;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.Permissions;

namespace WebAlvetor.ABCpdf14.Internal
{
	[StructLayout(LayoutKind.Sequential)]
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
		/// Marshaled as a single byte rather than the default four-byte boolean.
		/// </summary>
		[MarshalAsAttribute(UnmanagedType.U1)] public bool Handled;
		public long StreamPosition;
		public long StreamLength;
		/// <summary>
		/// Pointer to a UTF-16 string, read only when the Text flag is set.
		/// </summary>
		public IntPtr Text;

		public bool HasField(OperationFieldFlags flag) {
			return (FieldFlags & flag) != 0;
		}
		public void SetField<T>(ref T field, T value, OperationFieldFlags flag) where T : struct {
			field = value;
			FieldFlags |= flag;
		}
		/// <summary>
		/// A null value zeroes the field and clears its flag, so later readers treat the field as
		/// absent.
		/// </summary>
		public void SetField<T>(ref T field, T? value, OperationFieldFlags flag) where T : struct {
			if(value.HasValue) {
				field = value.Value;
				FieldFlags |= flag;
			}
			else {
				field = default(T);
				FieldFlags &= ~flag;
			}
		}

		/// <summary>
		/// For example, with FieldFlags set to PageNumber and Handled only SetPageNumber and
		/// SetHandled are called.
		/// </summary>
		public void CopyToInfo(IOperationProcessingInfo info) {
			if(HasField(OperationFieldFlags.PageNumber)) info.SetPageNumber(PageNumber);
			if(HasField(OperationFieldFlags.PageCount)) info.SetPageCount(PageCount);
			if(HasField(OperationFieldFlags.DocNumber)) info.SetDocNumber(DocNumber);
			if(HasField(OperationFieldFlags.DocCount)) info.SetDocCount(DocCount);
			if(HasField(OperationFieldFlags.Width)) info.SetWidth(Width);
			if(HasField(OperationFieldFlags.Height)) info.SetHeight(Height);
			if(HasField(OperationFieldFlags.Handled)) info.SetHandled(Handled);
			if(HasField(OperationFieldFlags.StreamPosition)) info.SetStreamPosition(StreamPosition);
			if(HasField(OperationFieldFlags.StreamLength)) info.SetStreamLength(StreamLength);
			if(HasField(OperationFieldFlags.Text)) info.SetText(SafeUtils.Marshal_PtrToStringUni(Text));
		}
		public void SetFromInfo(IOperationProcessingInfo info) {
			EventType = info.SourceType;
			SetField(ref Handled, info.Handled, OperationFieldFlags.Handled);
			// Source types not listed here send back only Handled.
			switch (info.SourceType) {
				case OperationSourceType.Page:
					SetField(ref PageNumber, info.PageNumber, OperationFieldFlags.PageNumber);
					break;
				case OperationSourceType.Document:
					SetField(ref DocNumber, info.DocNumber, OperationFieldFlags.DocNumber);
					break;
				case OperationSourceType.Path:
				case OperationSourceType.Image:
				case OperationSourceType.Text:
				case OperationSourceType.Shading:
				case OperationSourceType.FormXObject:
					SetField(ref StreamPosition, info.StreamPosition, OperationFieldFlags.StreamPosition);
					break;
			}
		}
	}
}
