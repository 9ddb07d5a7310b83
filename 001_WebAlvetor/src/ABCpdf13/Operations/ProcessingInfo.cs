using System;
using System.ComponentModel;
using System.Diagnostics;

using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf13.Operations
{
	/// <summary>
	/// Summary description for ProcessingInfo.
	/// </summary>
	[Category("Settings")]
	[Description("Provides generic information related to the ProcessingObject event.")]
	public class ProcessingInfo : WebAlvetor.ABCpdf14.Internal.IOperationProcessingInfo
	{
		/// <summary>
		/// Every field except sourceType and _handled is nullable, and null means "not applicable
		/// to this source". The fields are hidden from the debugger so that it shows the public
		/// properties instead.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private ProcessingSourceType sourceType;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int? docNumber;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int? docCount;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int? pageNumber;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int? pageCount;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private long? frameNumber;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private long? frameCount;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private double? frameRate;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private double? x;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private double? y;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private double? width;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private double? height;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string backgroundColor;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool _handled;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private long? streamPosition;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private long? streamLength;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string text;

		/// <summary>
		/// ProcessingInfo constructor.
		/// </summary>
		[Category("Settings")]
		[Description("ProcessingInfo constructor.")]
		public ProcessingInfo()
		{
			// With an Unknown source type, none of the guarded public setters (DocNumber,
			// PageNumber, FrameNumber, StreamPosition) will store a value. Handled is the only
			// member a caller can change.
			sourceType = ProcessingSourceType.Unknown;
		}
		internal ProcessingInfo(ProcessingSourceType sourceType)
		{
			this.sourceType = sourceType;
		}
		/// <summary>
		/// The chained copy constructor runs first, so the source type assigned here replaces the
		/// copied one.
		/// </summary>
		internal ProcessingInfo(ProcessingSourceType sourceType, ProcessingInfo v) : this(v)
		{
			this.sourceType = sourceType;
		}
		/// <summary>
		/// This is a field-by-field copy. Any new field must be added here, or copies and
		/// CloneForFrame will silently drop it.
		/// </summary>
		internal ProcessingInfo(ProcessingInfo v)
		{
			sourceType = v.sourceType;
			docNumber = v.docNumber;
			docCount = v.docCount;
			pageNumber = v.pageNumber;
			pageCount = v.pageCount;
			frameNumber = v.frameNumber;
			frameCount = v.frameCount;
			frameRate = v.frameRate;
			x = v.x;
			y = v.y;
			width = v.width;
			height = v.height;
			backgroundColor = v.backgroundColor;
			_handled = v._handled;
			streamPosition = v.streamPosition;
			streamLength = v.streamLength;
			text = v.text;
		}
		/// <summary>
		/// The event type
		/// </summary>
		[Category("Settings")]
		[Description("The event type")]
		public ProcessingSourceType SourceType { get { return sourceType; } }
		/// <summary>
		/// The current document being processed, null if not applicable.
		/// </summary>
		[Category("Settings")]
		[Description("The current document being processed, null if not applicable.")]
		public int? DocNumber
		{
			get { return docNumber; }
			// The public setter silently ignores the value unless the source is a Document.
			// SetDocNumber and the interface setter write it unconditionally.
			set
			{
				if (sourceType == ProcessingSourceType.Document) {
					docNumber = value;
				}
			}
		}
		internal void SetDocNumber(int? v)
		{
			docNumber = v;
		}
		/// <summary>
		/// The total number of documents, null if not applicable.
		/// </summary>
		[Category("Settings")]
		[Description("The total number of documents, null if not applicable.")]
		public int? DocCount { get { return docCount; } }
		internal void SetDocCount(int? v)
		{
			docCount = v;
		}
		/// <summary>
		/// The current page being processed, null if not applicable.
		/// </summary>
		[Category("Settings")]
		[Description("The current page being processed, null if not applicable.")]
		public int? PageNumber
		{
			get { return pageNumber; }
			// A value is stored only when the source is a Page. Otherwise it is silently ignored.
			set
			{
				if (sourceType == ProcessingSourceType.Page) {
					pageNumber = value;
				}
			}
		}
		internal void SetPageNumber(int? v)
		{
			pageNumber = v;
		}
		/// <summary>
		/// The total number of pages, null if not applicable.
		/// </summary>
		[Category("Settings")]
		[Description("The total number of pages, null if not applicable.")]
		public int? PageCount { get { return pageCount; } }
		internal void SetPageCount(int? v)
		{
			pageCount = v;
		}
		/// <summary>
		/// The current frame being processed, null if not applicable.
		/// </summary>
		[Category("Settings")]
		[Description("The current frame being processed, null if not applicable.")]
		public long? FrameNumber
		{
			get { return frameNumber; }
			// A value is stored only when the source is a MultiFrameImage. Otherwise it is
			// silently ignored.
			set
			{
				if (sourceType == ProcessingSourceType.MultiFrameImage) {
					frameNumber = value;
				}
			}
		}
		internal void SetFrameNumber(long? v)
		{
			frameNumber = v;
		}
		/// <summary>
		/// The total number of frames, null if not applicable.
		/// </summary>
		[Category("Settings")]
		[Description("The total number of frames, null if not applicable.")]
		public long? FrameCount { get { return frameCount; } }
		internal void SetFrameCount(long? v)
		{
			frameCount = v;
		}
		/// <summary>
		/// The number of frames per second, null if not applicable.
		/// </summary>
		[Category("Settings")]
		[Description("The number of frames per second, null if not applicable.")]
		public double? FrameRate { get { return frameRate; } }
		internal void SetFrameRate(double? v)
		{
			frameRate = v;
		}
		/// <summary>
		/// The object's horizontal location, null if not applicable.
		/// </summary>
		[Category("Settings")]
		[Description("The object's horizontal location, null if not applicable.")]
		public double? X { get { return x; } }
		internal void SetX(double? v)
		{
			x = v;
		}
		/// <summary>
		/// The object's vertical location, null if not applicable.
		/// </summary>
		[Category("Settings")]
		[Description("The object's vertical location, null if not applicable.")]
		public double? Y { get { return y; } }
		internal void SetY(double? v)
		{
			y = v;
		}
		/// <summary>
		/// The object's width, null if not applicable.
		/// </summary>
		[Category("Settings")]
		[Description("The object's width, null if not applicable.")]
		public double? Width { get { return width; } }
		internal void SetWidth(double? v)
		{
			width = v;
		}
		/// <summary>
		/// The object's height, null if not applicable.
		/// </summary>
		[Category("Settings")]
		[Description("The object's height, null if not applicable.")]
		public double? Height { get { return height; } }
		internal void SetHeight(double? v)
		{
			height = v;
		}
		/// <summary>
		/// The object's background color, null if not applicable.
		/// </summary>
		[Category("Settings")]
		[Description("The object's background color, null if not applicable.")]
		public XColor BackgroundColor
		{
			get
			{
				// Each call builds a new XColor from the stored string. Changing the returned
				// object never changes this instance.
				if (backgroundColor == null) { return null; }
				return new XColor { String = backgroundColor };
			}
		}
		internal void SetBackgroundColor(string v)
		{
			backgroundColor = v;
		}
		/// <summary>
		/// Indicates whether the source has been handled by the event handler.
		/// </summary>
		[Category("Settings")]
		[Description("Indicates whether the source has been handled by the event handler.")]
		public bool Handled
		{
			// Unlike the other public setters, this one is not restricted by source type.
			get { return _handled; }
			set { _handled = value; }
		}
		internal void SetHandled(bool v)
		{
			_handled = v;
		}
		/// <summary>
		/// The stream position, null if not applicable.
		/// </summary>
		[Category("Settings")]
		[Description("The stream position, null if not applicable.")]
		public long? StreamPosition
		{
			get { return streamPosition; }
			set
			{
				// Only content-stream object sources accept a position. For any other source type
				// the assignment is dropped.
				if (sourceType == ProcessingSourceType.Text || sourceType == ProcessingSourceType.Path || sourceType == ProcessingSourceType.FormXObject || sourceType == ProcessingSourceType.Shading || sourceType == ProcessingSourceType.Image) {
					streamPosition = value;
				}
			}
		}
		internal void SetStreamPosition(long? v)
		{
			streamPosition = v;
		}
		/// <summary>
		/// The stream length, null if not applicable.
		/// </summary>
		[Category("Settings")]
		[Description("The stream length, null if not applicable.")]
		public long? StreamLength { get { return streamLength; } }
		internal void SetStreamLength(long? v)
		{
			streamLength = v;
		}
		/// <summary>
		/// The object text, null if not applicable.
		/// </summary>
		[Category("Settings")]
		[Description("The object text, null if not applicable.")]
		public string Text { get { return text; } }
		internal void SetText(string v)
		{
			text = v;
		}
		/// <summary>
		/// This returns a copy with the source type, frame number, frame count and handled flag
		/// replaced. The object initializer runs after the copy constructor, so these four win.
		/// Frame rate, geometry and text are carried over unchanged.
		/// </summary>
		internal ProcessingInfo CloneForFrame(ProcessingSourceType sourceType,long? frameNumber,long? frameCount,bool handled)
		{
			return new ProcessingInfo(this)
			{
				sourceType = sourceType,
				frameNumber = frameNumber,
				frameCount = frameCount,
				_handled = handled
			};
		}
		/// <summary>
		/// The cast maps by underlying numeric value, so the two enums must keep matching values.
		/// </summary>
		OperationSourceType IOperationProcessingInfo.SourceType { get { return (OperationSourceType)sourceType; } }
		/// <summary>
		/// Explicit interface setters write fields directly and bypass the source-type guards of
		/// the public setters.
		/// </summary>
		void IOperationProcessingInfo.SetPageNumber(int? v) { pageNumber = v; }
		void IOperationProcessingInfo.SetPageCount(int? v) { pageCount = v; }
		void IOperationProcessingInfo.SetDocNumber(int? v) { docNumber = v; }
		void IOperationProcessingInfo.SetDocCount(int? v) { docCount = v; }
		void IOperationProcessingInfo.SetWidth(double? v) { width = v; }
		void IOperationProcessingInfo.SetHeight(double? v) { height = v; }
		void IOperationProcessingInfo.SetHandled(bool v) { _handled = v; }
		void IOperationProcessingInfo.SetStreamPosition(long? v) { streamPosition = v; }
		void IOperationProcessingInfo.SetStreamLength(long? v) { streamLength = v; }
		void IOperationProcessingInfo.SetText(string v) { text = v; }
	}
}
