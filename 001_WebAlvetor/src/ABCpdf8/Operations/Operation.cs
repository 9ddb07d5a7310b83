/*
 * Operation is the base for work done on indirect objects. It raises ProcessingObject before an
 * object is handled and ProcessedObject afterwards. The event argument types carry the object, a
 * free Tag slot, a success flag and, through CancelEventArgs, a Cancel flag. ProcessingInfo holds
 * per-item context such as document, page and frame numbers, geometry, stream position and text.
 * Internal setters fill these fields without restriction, but the public setters only accept a
 * value when SourceType matches. CallbackData bundles the operation, the current object soup and a
 * bitmask of non-cancellable source types for callbacks made during an operation.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf8.Objects;
namespace WebAlvetor.ABCpdf8.Operations {
	/// <include file='ABCpdfNET_Comments.xml' path='ABCpdfNET/Operation/class[@name="Operation"]/doc/*'/>
	[Category("Component"), Description("An Operation to be performed on an IndirectObject.")]
	public abstract partial class Operation : IDisposable {
		#region Callback

		/// <include file='ABCpdfNET_Comments.xml' path='ABCpdfNET/Operation/event[@name="ProcessingObject"]/doc/*'/>
		[Category("Settings"), Description("Occurs before an IndirectObject is operated on. The EventArgs Tag property is passed to the ObjectProcessed event.")]
		public event ProcessingObjectEventHandler ProcessingObject;
		/// <summary>
		/// True only while at least one handler is subscribed, so callers can check first and skip
		/// building event arguments when nobody is listening.
		/// </summary>
		internal bool HasProcessingObjectEvent { get { return ProcessingObject != null; } }
		/// <summary>
		/// Raises ProcessingObject. Changes that handlers make to e, such as Cancel, Tag or Info
		/// fields, stay visible to the caller once this returns.
		/// </summary>
		internal void OnProcessingObject(ProcessingObjectEventArgs e) {
			if (ProcessingObject != null) {
				// Any exception thrown by a handler is caught and discarded, so a failing handler
				// cannot stop the operation. It also means the caller gets no sign that the
				// handler failed.
				try { ProcessingObject(this, e); }
				catch { }
			}
		}

		/// <include file='ABCpdfNET_Comments.xml' path='ABCpdfNET/Operation/event[@name="ProcessedObject"]/doc/*'/>
		[Category("Settings"), Description("Occurs after an IndirectObject is operated on. The EventArgs Tag property is passed from the ObjectProcessing event.")]
		public event ProcessedObjectEventHandler ProcessedObject;
		internal bool HasProcessedObjectEvent { get { return ProcessedObject != null; } }
		/// <summary>
		/// Raises ProcessedObject the same way OnProcessingObject raises its event. Exceptions from
		/// handlers are swallowed, and edits to e.Tag remain readable by the caller.
		/// </summary>
		internal void OnProcessedObject(ProcessedObjectEventArgs e) {
			if (ProcessedObject != null) {
				try { ProcessedObject(this, e); }
				catch { }
			}
		}

		internal partial class CallbackData {
			/// <summary>
			/// The operation whose events callbacks should reach. It is set by both constructors
			/// and never replaced.
			/// </summary>
			protected Operation _processor;
			/// <summary>
			/// The object soup being worked on. It stays null when the one-argument constructor is
			/// used, until SetSoup supplies it.
			/// </summary>
			protected ObjectSoup _soup;
			/// <summary>
			/// This form suits callers whose soup changes from page to page and who call SetSoup
			/// before each page.
			/// </summary>
			public CallbackData(Operation processor) { _processor = processor; _soup = null; mKind = 0; }
			public CallbackData(Operation processor, ObjectSoup soup) { _processor = processor; _soup = soup; mKind = 0; }
			/// <summary>
			/// A bitmask with one bit per ProcessingSourceType value. It starts at 0, meaning no
			/// source type is marked non-cancellable.
			/// </summary>
			int mKind;
			/// <summary>
			/// Sets the bit for sourceType. For example, a type whose value is 3 sets bit 1
			/// &lt;&lt; 3 = 8. Repeating a call is harmless. C# masks an int shift count to 5 bits,
			/// so a value of 33 would set the same bit as 1.
			/// </summary>
			public void SetNonCancellable(ProcessingSourceType sourceType) { mKind |= 1 << (int)sourceType; }
			public void SetSoup(ObjectSoup soup) { _soup = soup; }
			/// <summary>
			/// GC.KeepAlive keeps the operation and the soup reachable until this point. Call it
			/// after the native work that may call back has finished.
			/// </summary>
			public void KeepAlive() { GC.KeepAlive(_processor); GC.KeepAlive(_soup); }

			/// <summary>
			/// Builds a ProcessingInfo whose source type comes from args.EventType, the only way
			/// that field is set. args.CopyToInfo then fills in the remaining fields. args is
			/// passed by ref and is not copied.
			/// </summary>
			static ProcessingInfo GetInfo(ref OperationCallbackParams args) {
				ProcessingInfo r = new ProcessingInfo((ProcessingSourceType)args.EventType);
				args.CopyToInfo(r); return r;
			}
		}
		/// <include file='ABCpdfNET_Comments.xml' path='ABCpdfNET/Operation/method[@name="Dispose()"]/doc/*'/>
		[Category("Settings"), Description("Dispose of the Operation.")]
		public void Dispose() { Dispose(true); }
		/// <include file='ABCpdfNET_Comments.xml' path='ABCpdfNET/Operation/method[@name="Dispose(bool)"]/doc/*'/>
		[Category("Settings"), Description("Dispose of the Operation.")]
		protected virtual void Dispose(bool disposing) { GC.KeepAlive(this); if (disposing) GC.SuppressFinalize(this); }
		#endregion
	}

	/// <include file='ABCpdfNET_Comments.xml' path='ABCpdfNET/ProcessedObjectEventArgs/class[@name="ProcessedObjectEventArgs"]/doc/*'/>
	[Category("Settings"), Description("Provides data related to an Operation which has just been performed on an IndirectObject.")]
	public class ProcessedObjectEventArgs : EventArgs {
		/// <include file='ABCpdfNET_Comments.xml' path='ABCpdfNET/ProcessedObjectEventArgs/ctor[@name="ProcessedObjectEventArgs(Object,bool)"]/doc/*'/>
		[Category("Settings"), Description("ProcessedObjectEventArgs constructor.")]
		public ProcessedObjectEventArgs(IndirectObject obj, bool successful) { mObject = obj; mTag = null; mSuccessful = successful; }

		/// <include file='ABCpdfNET_Comments.xml' path='ABCpdfNET/ProcessedObjectEventArgs/prop[@name="Object"]/doc/*'/>
		[Category("Settings"), Description("Gets the IndirectObject which has just been processed.")]
		public IndirectObject Object { get { return mObject; } }

		/// <include file='ABCpdfNET_Comments.xml' path='ABCpdfNET/ProcessedObjectEventArgs/prop[@name="Tag"]/doc/*'/>
		[Category("Settings"), Description("Gets or sets an object which can be used to save data about the event.")]
		public object Tag { get { return mTag; } set { mTag = value; } }

		/// <include file='ABCpdfNET_Comments.xml' path='ABCpdfNET/ProcessedObjectEventArgs/prop[@name="Successful"]/doc/*'/>
		[Category("Settings"), Description("Gets a value indicating whether the processing was successful.")]
		public bool Successful { get { return mSuccessful; } }

		/// <summary>
		/// All three are set once in the constructor. mTag starts null, and only Tag can be changed
		/// afterwards.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] IndirectObject mObject;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] object mTag;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] bool mSuccessful;
	}
	/// <include file='ABCpdfNET_Comments.xml' path='ABCpdfNET/ProcessingInfo/class[@name="ProcessingInfo"]/doc/*'/>
	[Category("Settings"), Description("Provides generic information related to the ProcessingObject event.")]
	public class ProcessingInfo : IOperationProcessingInfo {
		/// <include file='ABCpdfNET_Comments.xml' path='ABCpdfNET/ProcessingInfo/ctor[@name="ProcessingInfo()"]/doc/*'/>
		[Category("Settings"), Description("ProcessingInfo constructor.")]
		public ProcessingInfo() { mSourceType = ProcessingSourceType.Unknown; }

		/// <summary>
		/// Sets only the source type. Every nullable field starts null and Handled starts false.
		/// </summary>
		internal ProcessingInfo(ProcessingSourceType sourceType) { mSourceType = sourceType; }
		/// <summary>
		/// The copy constructor runs first through this(v), so the sourceType assigned afterwards
		/// replaces the copied one.
		/// </summary>
		internal ProcessingInfo(ProcessingSourceType sourceType, ProcessingInfo v) : this(v) { mSourceType = sourceType; }
		/// <summary>
		/// Copies every field one by one. The string fields end up sharing the same immutable
		/// instances, so the copy and the original cannot affect each other.
		/// </summary>
		internal ProcessingInfo(ProcessingInfo v) {
			mSourceType = v.mSourceType; mDocNumber = v.mDocNumber; mDocCount = v.mDocCount;
			mPageNumber = v.mPageNumber; mPageCount = v.mPageCount; mFrameNumber = v.mFrameNumber;
			mFrameCount = v.mFrameCount; mFrameRate = v.mFrameRate; mX = v.mX;
			mY = v.mY; mWidth = v.mWidth; mHeight = v.mHeight;
			mBackgroundColor = v.mBackgroundColor; mHandled = v.mHandled; mStreamPosition = v.mStreamPosition;
			mStreamLength = v.mStreamLength; mText = v.mText;
		}

		/// <include file='ABCpdfNET_Comments.xml' path='ABCpdfNET/ProcessingInfo/prop[@name="SourceType"]/doc/*'/>
		[Category("Settings"), Description("The event type")]
		public ProcessingSourceType SourceType { get { return mSourceType; } }

		/// <include file='ABCpdfNET_Comments.xml' path='ABCpdfNET/ProcessingInfo/prop[@name="DocNumber"]/doc/*'/>
		[Category("Settings"), Description("The current document being processed, null if not applicable.")]
		public int? DocNumber { get { return mDocNumber; } set { if (mSourceType == ProcessingSourceType.Document) mDocNumber = value; } }
		/// <summary>
		/// Unlike the public DocNumber setter, which ignores values unless SourceType is Document,
		/// this sets the field for any source type.
		/// </summary>
		internal void SetDocNumber(int? v) { mDocNumber = v; }

		/// <include file='ABCpdfNET_Comments.xml' path='ABCpdfNET/ProcessingInfo/prop[@name="DocCount"]/doc/*'/>
		[Category("Settings"), Description("The total number of documents, null if not applicable.")]
		public int? DocCount { get { return mDocCount; } }
		/// <summary>
		/// DocCount has no public setter, so only internal code or the interface setters can fill
		/// it. PageCount, FrameCount, FrameRate, X, Y, Width, Height, StreamLength and Text follow
		/// the same pattern.
		/// </summary>
		internal void SetDocCount(int? v) { mDocCount = v; }

		/// <include file='ABCpdfNET_Comments.xml' path='ABCpdfNET/ProcessingInfo/prop[@name="PageNumber"]/doc/*'/>
		[Category("Settings"), Description("The current page being processed, null if not applicable.")]
		public int? PageNumber { get { return mPageNumber; } set { if (mSourceType == ProcessingSourceType.Page) mPageNumber = value; } }
		/// <summary>
		/// Skips the public setter's rule that PageNumber is writable only for the Page source
		/// type.
		/// </summary>
		internal void SetPageNumber(int? v) { mPageNumber = v; }

		/// <include file='ABCpdfNET_Comments.xml' path='ABCpdfNET/ProcessingInfo/prop[@name="PageCount"]/doc/*'/>
		[Category("Settings"), Description("The total number of pages, null if not applicable.")]
		public int? PageCount { get { return mPageCount; } }
		internal void SetPageCount(int? v) { mPageCount = v; }

		/// <include file='ABCpdfNET_Comments.xml' path='ABCpdfNET/ProcessingInfo/prop[@name="FrameNumber"]/doc/*'/>
		[Category("Settings"), Description("The current frame being processed, null if not applicable.")]
		public long? FrameNumber { get { return mFrameNumber; } set { if (mSourceType == ProcessingSourceType.MultiFrameImage) mFrameNumber = value; } }
		/// <summary>
		/// Skips the public setter's rule that FrameNumber is writable only for the MultiFrameImage
		/// source type.
		/// </summary>
		internal void SetFrameNumber(long? v) { mFrameNumber = v; }

		/// <include file='ABCpdfNET_Comments.xml' path='ABCpdfNET/ProcessingInfo/prop[@name="FrameCount"]/doc/*'/>
		[Category("Settings"), Description("The total number of frames, null if not applicable.")]
		public long? FrameCount { get { return mFrameCount; } }
		internal void SetFrameCount(long? v) { mFrameCount = v; }

		/// <include file='ABCpdfNET_Comments.xml' path='ABCpdfNET/ProcessingInfo/prop[@name="FrameRate"]/doc/*'/>
		[Category("Settings"), Description("The number of frames per second, null if not applicable.")]
		public double? FrameRate { get { return mFrameRate; } }
		/// <summary>
		/// FrameRate, X and Y are not in IOperationProcessingInfo, so only these internal setters
		/// or the copy constructor can fill them.
		/// </summary>
		internal void SetFrameRate(double? v) { mFrameRate = v; }

		/// <include file='ABCpdfNET_Comments.xml' path='ABCpdfNET/ProcessingInfo/prop[@name="X"]/doc/*'/>
		[Category("Settings"), Description("The object's horizontal location, null if not applicable.")]
		public double? X { get { return mX; } }
		internal void SetX(double? v) { mX = v; }

		/// <include file='ABCpdfNET_Comments.xml' path='ABCpdfNET/ProcessingInfo/prop[@name="Y"]/doc/*'/>
		[Category("Settings"), Description("The object's vertical location, null if not applicable.")]
		public double? Y { get { return mY; } }
		internal void SetY(double? v) { mY = v; }

		/// <include file='ABCpdfNET_Comments.xml' path='ABCpdfNET/ProcessingInfo/prop[@name="Width"]/doc/*'/>
		[Category("Settings"), Description("The object's width, null if not applicable.")]
		public double? Width { get { return mWidth; } }
		internal void SetWidth(double? v) { mWidth = v; }

		/// <include file='ABCpdfNET_Comments.xml' path='ABCpdfNET/ProcessingInfo/prop[@name="Height"]/doc/*'/>
		[Category("Settings"), Description("The object's height, null if not applicable.")]
		public double? Height { get { return mHeight; } }
		internal void SetHeight(double? v) { mHeight = v; }

		/// <include file='ABCpdfNET_Comments.xml' path='ABCpdfNET/ProcessingInfo/prop[@name="BackgroundColor"]/doc/*'/>
		[Category("Settings"), Description("The object's background color, null if not applicable.")]
		public XColor BackgroundColor { get { return mBackgroundColor == null ? null : new XColor() {
			String = mBackgroundColor
		}; } }
		/// <summary>
		/// The color is stored as a string. The BackgroundColor getter builds a new XColor from it
		/// on every read, so changing a returned XColor never changes the stored value. A null
		/// string produces a null property.
		/// </summary>
		internal void SetBackgroundColor(string v) { mBackgroundColor = v; }

		/// <include file='ABCpdfNET_Comments.xml' path='ABCpdfNET/ProcessingInfo/prop[@name="Handled"]/doc/*'/>
		[Category("Settings"), Description("Indicates whether the source has been handled by the event handler.")]
		public bool Handled { get { return mHandled; } set { mHandled = value; } }
		/// <summary>
		/// Handled is the only field with an unrestricted public setter, so any handler can mark
		/// any source type as handled. This internal setter has the same effect.
		/// </summary>
		internal void SetHandled(bool v) { mHandled = v; }

		/// <include file='ABCpdfNET_Comments.xml' path='ABCpdfNET/ProcessingInfo/prop[@name="StreamPosition"]/doc/*'/>
		[Category("Settings"), Description("The stream position, null if not applicable.")]
		public long? StreamPosition { get { return mStreamPosition; } set {
			// Handlers may move the stream position only for Text, Path, FormXObject, Shading and
			// Image sources. Assignments for any other source type are silently dropped.
			if (mSourceType == ProcessingSourceType.Text || mSourceType == ProcessingSourceType.Path || mSourceType == ProcessingSourceType.FormXObject || mSourceType == ProcessingSourceType.Shading || mSourceType == ProcessingSourceType.Image)
				mStreamPosition = value;
		} }
		internal void SetStreamPosition(long? v) { mStreamPosition = v; }

		/// <include file='ABCpdfNET_Comments.xml' path='ABCpdfNET/ProcessingInfo/prop[@name="StreamLength"]/doc/*'/>
		[Category("Settings"), Description("The stream length, null if not applicable.")]
		public long? StreamLength { get { return mStreamLength; } }
		internal void SetStreamLength(long? v) { mStreamLength = v; }

		/// <include file='ABCpdfNET_Comments.xml' path='ABCpdfNET/ProcessingInfo/prop[@name="Text"]/doc/*'/>
		[Category("Settings"), Description("The object text, null if not applicable.")]
		public string Text { get { return mText; } }
		internal void SetText(string v) { mText = v; }

		/// <summary>
		/// Copies every field, then the object initializer replaces the source type, frame number,
		/// frame count and Handled. The initializer runs after the copy constructor, so its values
		/// win. For example, cloning an info with PageNumber 2 for frame 5 of 10 gives PageNumber
		/// 2, FrameNumber 5, FrameCount 10.
		/// </summary>
		internal ProcessingInfo CloneForFrame(ProcessingSourceType sourceType, long? frameNumber, long? frameCount, bool handled) {
			return new ProcessingInfo(this) {
				mSourceType = sourceType, mFrameNumber = frameNumber, mFrameCount = frameCount, mHandled = handled
			};
		}
	#pragma warning disable 1591
	/// <summary>
	/// The cast keeps the underlying numeric value, so ProcessingSourceType and OperationSourceType
	/// must give the same number to the same meaning.
	/// </summary>
	OperationSourceType IOperationProcessingInfo.SourceType { get { return (OperationSourceType)mSourceType; } }
	/// <summary>
	/// Like the internal setters, these interface setters write their fields directly and skip the
	/// source-type rules of the public setters. Frame, position, frame rate and background color
	/// fields cannot be set through the interface.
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
	#pragma warning restore 1591

		/// <summary>
		/// Fixed at construction, except in the new instance produced by CloneForFrame. All public
		/// setters that check it read this field.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] ProcessingSourceType mSourceType;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] int? mDocNumber;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] int? mDocCount;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] int? mPageNumber;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] int? mPageCount;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] long? mFrameNumber;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] long? mFrameCount;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] double? mFrameRate;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] double? mX;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] double? mY;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] double? mWidth;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] double? mHeight;
		/// <summary>
		/// Null means not applicable. Any other value is passed unchanged to XColor.String when the
		/// property is read.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] string mBackgroundColor;
		/// <summary>
		/// Defaults to false. It is the one field a handler can always change through the public
		/// setter.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] bool mHandled;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] long? mStreamPosition;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] long? mStreamLength;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] string mText;
	}
	/// <include file='ABCpdfNET_Comments.xml' path='ABCpdfNET/ProcessingObjectEventArgs/class[@name="ProcessingObjectEventArgs"]/doc/*'/>
	[Category("Settings"), Description("Provides data related to an Operation about to be performed on an IndirectObject.")]
	public class ProcessingObjectEventArgs : CancelEventArgs {
		/// <include file='ABCpdfNET_Comments.xml' path='ABCpdfNET/ProcessingObjectEventArgs/ctor[@name="ProcessingObjectEventArgs(Object)"]/doc/*'/>
		[Category("Settings"), Description("ProcessingObjectEventArgs constructor.")]
		public ProcessingObjectEventArgs(IndirectObject obj) : this(obj, null) { }
		/// <include file='ABCpdfNET_Comments.xml' path='ABCpdfNET/ProcessingObjectEventArgs/ctor[@name="ProcessingObjectEventArgs(Object,ProcessingInfo)"]/doc/*'/>
		[Category("Settings"), Description("ProcessingObjectEventArgs constructor.")]
		public ProcessingObjectEventArgs(IndirectObject obj, ProcessingInfo info) { mObject = obj; mInfo = info; }

		/// <include file='ABCpdfNET_Comments.xml' path='ABCpdfNET/ProcessingObjectEventArgs/prop[@name="Object"]/doc/*'/>
		[Category("Settings"), Description("Gets the IndirectObject to be processed.")]
		public IndirectObject Object { get { return mObject; } }

		/// <include file='ABCpdfNET_Comments.xml' path='ABCpdfNET/ProcessingObjectEventArgs/prop[@name="Tag"]/doc/*'/>
		[Category("Settings"), Description("Gets or sets an object which can be used to save data about the event.")]
		public object Tag { get { return mTag; } set { mTag = value; } }

		/// <include file='ABCpdfNET_Comments.xml' path='ABCpdfNET/ProcessingObjectEventArgs/prop[@name="Info"]/doc/*'/>
		[Category("Settings"), Description("Gets the info relative to the operation.")]
		public ProcessingInfo Info { get { return mInfo; } }

		/// <summary>
		/// These are set once in the constructor. mInfo is null when the one-argument constructor
		/// was used, so handlers must check Info before using it.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] IndirectObject mObject;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] object mTag;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] ProcessingInfo mInfo;
	}
}
