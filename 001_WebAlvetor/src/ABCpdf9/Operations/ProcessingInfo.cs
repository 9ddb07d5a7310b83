using WebAlvetor.ABCpdf14.Internal;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;

namespace WebAlvetor.ABCpdf9.Operations
{
	/// <summary>
	/// Provides info about the event.
	/// </summary>
	[Category("Settings"), Description("Provides generic information related to the ProcessingObject event.")]
	public class ProcessingInfo : IOperationProcessingInfo
	{
		/// <summary>
		/// ProcessingInfo constructor.
		/// </summary>
		[Category("Settings"), Description("ProcessingInfo constructor.")]
		public ProcessingInfo()
		{
			// With the Unknown type, the public setters of DocNumber, PageNumber, FrameNumber and
			// StreamPosition ignore every write.
			mSourceType = ProcessingSourceType.Unknown;
		}

		internal ProcessingInfo(ProcessingSourceType sourceType)
		{
			mSourceType = sourceType;
		}

		/// <summary>
		/// All fields are copied first, then the source type is replaced.
		/// </summary>
		internal ProcessingInfo(ProcessingSourceType sourceType, ProcessingInfo v)
			: this(v)
		{
			mSourceType = sourceType;
		}

		/// <summary>
		/// This copies every field. A new field must be added here, or clones and CloneForFrame
		/// will silently drop it.
		/// </summary>
		internal ProcessingInfo(ProcessingInfo v)
		{
			mSourceType = v.mSourceType;
			mDocNumber = v.mDocNumber;
			mDocCount = v.mDocCount;
			mPageNumber = v.mPageNumber;
			mPageCount = v.mPageCount;
			mFrameNumber = v.mFrameNumber;
			mFrameCount = v.mFrameCount;
			mFrameRate = v.mFrameRate;
			mX = v.mX;
			mY = v.mY;
			mWidth = v.mWidth;
			mHeight = v.mHeight;
			mBackgroundColorRGBA = v.mBackgroundColorRGBA;
			mHandled = v.mHandled;
			mStreamPosition = v.mStreamPosition;
			mStreamLength = v.mStreamLength;
			mText = v.mText;
		}

		/// <summary>
		/// The event type
		/// </summary>
		[Category("Settings"), Description("The event type")]
		public ProcessingSourceType SourceType { get { return mSourceType; } }

		/// <summary>
		/// The current document being processed, null if not applicable.
		/// </summary>
		[Category("Settings"), Description("The current document being processed, null if not applicable.")]
		public int? DocNumber { get { return mDocNumber; } set { if (mSourceType == ProcessingSourceType.Document) { mDocNumber = value; } } }
		/// <summary>
		/// Internal setters skip the source-type guard that the public setter applies.
		/// </summary>
		internal void SetDocNumber(int? v) { mDocNumber = v; }

		/// <summary>
		/// The total number of documents, null if not applicable.
		/// </summary>
		[Category("Settings"), Description("The total number of documents, null if not applicable.")]
		public int? DocCount { get { return mDocCount; } }
		internal void SetDocCount(int? v) { mDocCount = v; }

		/// <summary>
		/// The current page being processed, null if not applicable.
		/// </summary>
		[Category("Settings"), Description("The current page being processed, null if not applicable.")]
		public int? PageNumber
		{
			get { return mPageNumber; }
			set
			{
				// On any non-Page source, writes are dropped silently, with no exception.
				if (mSourceType == ProcessingSourceType.Page)
				{
					mPageNumber = value;
				}
			}
		}
		internal void SetPageNumber(int? v) { mPageNumber = v; }

		/// <summary>
		/// The total number of pages, null if not applicable.
		/// </summary>
		[Category("Settings"), Description("The total number of pages, null if not applicable.")]
		public int? PageCount { get { return mPageCount; } }
		internal void SetPageCount(int? v) { mPageCount = v; }

		/// <summary>
		/// The current frame being processed, null if not applicable.
		/// </summary>
		[Category("Settings"), Description("The current frame being processed, null if not applicable.")]
		public long? FrameNumber
		{
			get { return mFrameNumber; }
			set
			{
				// Only MultiFrameImage sources accept a frame number from handlers.
				if (mSourceType == ProcessingSourceType.MultiFrameImage)
				{
					mFrameNumber = value;
				}
			}
		}
		internal void SetFrameNumber(long? v) { mFrameNumber = v; }

		/// <summary>
		/// The total number of frames, null if not applicable.
		/// </summary>
		[Category("Settings"), Description("The total number of frames, null if not applicable.")]
		public long? FrameCount { get { return mFrameCount; } }
		internal void SetFrameCount(long? v) { mFrameCount = v; }

		/// <summary>
		/// The number of frames per second, null if not applicable.
		/// </summary>
		[Category("Settings"), Description("The number of frames per second, null if not applicable.")]
		public double? FrameRate { get { return mFrameRate; } }
		internal void SetFrameRate(double? v) { mFrameRate = v; }

		/// <summary>
		/// The object's horizontal location, null if not applicable.
		/// </summary>
		[Category("Settings"), Description("The object's horizontal location, null if not applicable.")]
		public double? X { get { return mX; } }
		internal void SetX(double? v) { mX = v; }

		/// <summary>
		/// The object's vertical location, null if not applicable.
		/// </summary>
		[Category("Settings"), Description("The object's vertical location, null if not applicable.")]
		public double? Y { get { return mY; } }
		internal void SetY(double? v) { mY = v; }

		/// <summary>
		/// The object's width, null if not applicable.
		/// </summary>
		[Category("Settings"), Description("The object's width, null if not applicable.")]
		public double? Width { get { return mWidth; } }
		internal void SetWidth(double? v) { mWidth = v; }

		/// <summary>
		/// The object's height, null if not applicable.
		/// </summary>
		[Category("Settings"), Description("The object's height, null if not applicable.")]
		public double? Height { get { return mHeight; } }
		internal void SetHeight(double? v) { mHeight = v; }

		/// <summary>
		/// The object's background color, null if not applicable.
		/// </summary>
		[Category("Settings"), Description("The object's background color, null if not applicable.")]
		public XColor BackgroundColor
		{
			get
			{
				// Each get builds a new XColor from the stored string, so changing the returned
				// color does not change this info.
				return mBackgroundColorRGBA == null ? null : new XColor { String = mBackgroundColorRGBA };
			}
		}
		internal void SetBackgroundColor(string v) { mBackgroundColorRGBA = v; }

		/// <summary>
		/// Indicates whether the source has been handled by the event handler.
		/// </summary>
		[Category("Settings"), Description("Indicates whether the source has been handled by the event handler.")]
		public bool Handled { get { return mHandled; } set { mHandled = value; } }
		/// <summary>
		/// Handled has no source-type guard; any handler can set it.
		/// </summary>
		internal void SetHandled(bool v) { mHandled = v; }

		/// <summary>
		/// The stream position, null if not applicable.
		/// </summary>
		[Category("Settings"), Description("The stream position, null if not applicable.")]
		public long? StreamPosition
		{
			get { return mStreamPosition; }
			set
			{
				// Only content-stream sources accept a position from handlers; for others the
				// write is ignored.
				if (mSourceType == ProcessingSourceType.Text ||
					mSourceType == ProcessingSourceType.Path ||
					mSourceType == ProcessingSourceType.FormXObject ||
					mSourceType == ProcessingSourceType.Shading ||
					mSourceType == ProcessingSourceType.Image)
				{
					mStreamPosition = value;
				}
			}
		}
		internal void SetStreamPosition(long? v) { mStreamPosition = v; }

		/// <summary>
		/// The stream length, null if not applicable.
		/// </summary>
		[Category("Settings"), Description("The stream length, null if not applicable.")]
		public long? StreamLength { get { return mStreamLength; } }
		internal void SetStreamLength(long? v) { mStreamLength = v; }

		/// <summary>
		/// The object text, null if not applicable.
		/// </summary>
		[Category("Settings"), Description("The object text, null if not applicable.")]
		public string Text { get { return mText; } }
		internal void SetText(string v) { mText = v; }

		/// <summary>
		/// The copy keeps the document, page, geometry and text, and replaces only the type, the
		/// frame fields and Handled.
		/// </summary>
		internal ProcessingInfo CloneForFrame(ProcessingSourceType sourceType, long? frameNumber, long? frameCount, bool handled)
		{
			return new ProcessingInfo(this) { mSourceType = sourceType, mFrameNumber = frameNumber, mFrameCount = frameCount, mHandled = handled };
		}

		/// <summary>
		/// The two enums are converted by numeric value.
		/// </summary>
		OperationSourceType IOperationProcessingInfo.SourceType { get { return (OperationSourceType)mSourceType; } }
		/// <summary>
		/// These explicit interface setters are unguarded, like the internal ones.
		/// </summary>
		void IOperationProcessingInfo.SetPageNumber(int? v) { mPageNumber = v; }
		void IOperationProcessingInfo.SetPageCount(int? v) { mPageCount = v; }
		void IOperationProcessingInfo.SetDocNumber(int? v) { mDocNumber = v; }
		void IOperationProcessingInfo.SetDocCount(int? v) { mDocCount = v; }
		void IOperationProcessingInfo.SetWidth(double? v) { mWidth = v; }
		void IOperationProcessingInfo.SetHeight(double? v) { mHeight = v; }
		void IOperationProcessingInfo.SetHandled(bool v) { mHandled = v; }
		void IOperationProcessingInfo.SetStreamPosition(long? v) { mStreamPosition = v; }
		void IOperationProcessingInfo.SetStreamLength(long? v) { mStreamLength = v; }
		void IOperationProcessingInfo.SetText(string v) { mText = v; }

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		ProcessingSourceType mSourceType;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		int? mDocNumber;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		int? mDocCount;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		int? mPageNumber;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		int? mPageCount;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		long? mFrameNumber;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		long? mFrameCount;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		double? mX;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		double? mY;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		double? mWidth;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		double? mHeight;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		double? mFrameRate;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		string mBackgroundColorRGBA;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		bool mHandled;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		long? mStreamPosition;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		long? mStreamLength;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		string mText;
	}
}
