/*
 * Carries the details of one item reported through the ProcessingObject event: source type,
 * document, page and frame counters, geometry, colour, stream range, text and a Handled flag.
 * Every field is nullable or defaults to false, and null means not applicable. The public setters
 * on DocNumber, PageNumber, FrameNumber and StreamPosition store a value only when the source type
 * matches, and silently ignore it otherwise. The internal Set… methods and the explicit
 * IOperationProcessingInfo members write the fields without any check. The copy constructor and
 * CloneForFrame duplicate every field so that one info can be reused for later frames.
 */
namespace WebAlvetor.ABCpdf7.Operations
{
    using System;
    using WebAlvetor.ABCpdf14.Internal;

    /// <summary>
    ///  <para>
    /// 		Provides generic information related to
    /// 		the ProcessingObject event. 
    /// 
    ///  </para>
    /// </summary>
    [global::System.ComponentModel.Category("Settings")]
    [global::System.ComponentModel.Description("Provides generic information related to the ProcessingObject event.")]
    public class ProcessingInfo : IOperationProcessingInfo
    {
        /// <summary>
        ///  <para>
        /// 		The event type
        ///  </para>
        /// </summary>
        [global::System.ComponentModel.Category("Settings")]
        [global::System.ComponentModel.Description("The event type")]
        public ProcessingSourceType SourceType { get { return _eventType; } }

        /// <summary>
        ///  <para>
        /// 		The current document being processed, null if not applicable. 
        /// 
        ///  </para>
        /// </summary>
        [global::System.ComponentModel.Category("Settings")]
        [global::System.ComponentModel.Description("The current document being processed, null if not applicable.")]
        public Int32? DocNumber
        {
            // Returns null until a document number has been set by any route.
            get { return _docNumber; }
            // Only a Document-type info accepts the value. With a Page-type info, for example,
            // setting DocNumber = 2 leaves it null.
            set { if (_eventType == ProcessingSourceType.Document) _docNumber = value; }
        }

        /// <summary>
        /// Unchecked internal setter, used where the type restriction on the public setter must not
        /// apply.
        /// </summary>
        internal void SetDocNumber(Int32? value) { _docNumber = value; }

        /// <summary>
        ///  <para>
        /// 		The total number of documents, null if not applicable. 
        /// 
        ///  </para>
        /// </summary>
        [global::System.ComponentModel.Category("Settings")]
        [global::System.ComponentModel.Description("The total number of documents, null if not applicable.")]
        public Int32? DocCount { get { return _docCount; } }

        /// <summary>
        /// DocCount has no public setter, so only internal code can change it.
        /// </summary>
        internal void SetDocCount(Int32? value) { _docCount = value; }

        /// <summary>
        ///  <para>
        /// 		The current page being processed, null if not applicable. 
        /// 
        ///  </para>
        /// </summary>
        [global::System.ComponentModel.Category("Settings")]
        [global::System.ComponentModel.Description("The current page being processed, null if not applicable.")]
        public Int32? PageNumber
        {
            get { return _pageNumber; }
            // Accepted only for Page sources. On a Document-type info, PageNumber = 4 is ignored
            // and the property keeps its previous value.
            set { if (_eventType == ProcessingSourceType.Page) _pageNumber = value; }
        }

        /// <summary>
        /// Writes the page number whatever the source type.
        /// </summary>
        internal void SetPageNumber(Int32? value) { _pageNumber = value; }

        /// <summary>
        ///  <para>
        /// 		The total number of pages, null if not applicable. 
        /// 
        ///  </para>
        /// </summary>
        [global::System.ComponentModel.Category("Settings")]
        [global::System.ComponentModel.Description("The total number of pages, null if not applicable.")]
        public Int32? PageCount { get { return _pageCount; } }

        internal void SetPageCount(Int32? value) { _pageCount = value; }

        /// <summary>
        ///  <para>
        /// 		The current frame being processed, null if not applicable. 
        /// 
        ///  </para>
        /// </summary>
        [global::System.ComponentModel.Category("Settings")]
        [global::System.ComponentModel.Description("The current frame being processed, null if not applicable.")]
        public Int64? FrameNumber
        {
            get { return _frameNumber; }
            // Accepted only for MultiFrameImage sources. It is Int64, unlike the Int32 page and
            // document numbers.
            set { if (_eventType == ProcessingSourceType.MultiFrameImage) _frameNumber = value; }
        }

        /// <summary>
        /// Unchecked setter for the frame number. CloneForFrame also sets the frame number
        /// directly.
        /// </summary>
        internal void SetFrameNumber(Int64? value) { _frameNumber = value; }

        /// <summary>
        ///  <para>
        /// 		The total number of frames, null if not applicable. 
        /// 
        ///  </para>
        /// </summary>
        [global::System.ComponentModel.Category("Settings")]
        [global::System.ComponentModel.Description("The total number of frames, null if not applicable.")]
        public Int64? FrameCount { get { return _frameCount; } }

        internal void SetFrameCount(Int64? value) { _frameCount = value; }

        /// <summary>
        ///  <para>
        /// 		The number of frames per second, null if not applicable. 
        /// 
        ///  </para>
        /// </summary>
        [global::System.ComponentModel.Category("Settings")]
        [global::System.ComponentModel.Description("The number of frames per second, null if not applicable.")]
        public Double? FrameRate { get { return _frameRate; } }

        /// <summary>
        /// Frame rate is only ever set internally and is null when not supplied.
        /// </summary>
        internal void SetFrameRate(Double? value) { _frameRate = value; }

        /// <summary>
        ///  <para>
        /// 		The object's horizontal location, null if not applicable. 
        /// 
        ///  </para>
        /// </summary>
        [global::System.ComponentModel.Category("Settings")]
        [global::System.ComponentModel.Description("The object's horizontal location, null if not applicable.")]
        public Double? X { get { return _X; } }

        /// <summary>
        /// The position and size setters store values unchanged, with no range or sign check.
        /// </summary>
        internal void SetX(Double? value) { _X = value; }

        /// <summary>
        ///  <para>
        /// 		The object's vertical location, null if not applicable. 
        /// 
        ///  </para>
        /// </summary>
        [global::System.ComponentModel.Category("Settings")]
        [global::System.ComponentModel.Description("The object's vertical location, null if not applicable.")]
        public Double? Y { get { return _Y; } }

        internal void SetY(Double? value) { _Y = value; }

        /// <summary>
        ///  <para>
        /// 		The object's width, null if not applicable. 
        /// 
        ///  </para>
        /// </summary>
        [global::System.ComponentModel.Category("Settings")]
        [global::System.ComponentModel.Description("The object's width, null if not applicable.")]
        public Double? Width { get { return _width; } }

        internal void SetWidth(Double? value) { _width = value; }

        /// <summary>
        ///  <para>
        /// 		The object's height, null if not applicable. 
        /// 
        ///  </para>
        /// </summary>
        [global::System.ComponentModel.Category("Settings")]
        [global::System.ComponentModel.Description("The object's height, null if not applicable.")]
        public Double? Height { get { return _height; } }

        internal void SetHeight(Double? value) { _height = value; }

        /// <summary>
        ///  <para>
        /// 		The object's background color, null if not applicable. 
        /// 
        ///  </para>
        /// </summary>
        [global::System.ComponentModel.Category("Settings")]
        [global::System.ComponentModel.Description("The object's background color, null if not applicable.")]
        public XColor BackgroundColor { get { if (_backgroundColor == null) return null; XColor c = new XColor(); c.String = _backgroundColor; return c; } }

        /// <summary>
        /// Kept as a raw string. The BackgroundColor getter builds a fresh XColor from it on every
        /// read, so changing a returned XColor does not change this info. A null string gives a
        /// null colour.
        /// </summary>
        internal void SetBackgroundColor(String value) { _backgroundColor = value; }

        /// <summary>
        ///  <para>
        /// 		Indicates whether the source has been handled by the event handler. 
        /// 
        ///  </para>
        /// </summary>
        [global::System.ComponentModel.Category("Settings")]
        [global::System.ComponentModel.Description("Indicates whether the source has been handled by the event handler.")]
        public Boolean Handled
        {
            // Handled is the only public setter with no source-type restriction, so any event
            // handler can mark any source as handled.
            get { return _handled; }
            set { _handled = value; }
        }

        /// <summary>
        /// Same effect as the public setter, kept for internal callers.
        /// </summary>
        internal void SetHandled(Boolean value) { _handled = value; }

        /// <summary>
        ///  <para>
        /// 		The stream position, null if not applicable. 
        /// 
        ///  </para>
        /// </summary>
        [global::System.ComponentModel.Category("Settings")]
        [global::System.ComponentModel.Description("The stream position, null if not applicable.")]
        public Int64? StreamPosition
        {
            get { return _streamPosition; }
            set
            {
                // Only the five content-stream source types listed below accept a stream position.
                // Any other type, including Unknown, silently ignores the value.
                switch (_eventType)
                {
                    case ProcessingSourceType.Text:
                    case ProcessingSourceType.Path:
                    case ProcessingSourceType.FormXObject:
                    case ProcessingSourceType.Shading:
                    case ProcessingSourceType.Image:
                        _streamPosition = value;
                        break;
                }
            }
        }

        /// <summary>
        /// Unchecked setter for the stream position.
        /// </summary>
        internal void SetStreamPosition(Int64? value) { _streamPosition = value; }

        /// <summary>
        ///  <para>
        /// 		The stream length, null if not applicable. 
        /// 
        ///  </para>
        /// </summary>
        [global::System.ComponentModel.Category("Settings")]
        [global::System.ComponentModel.Description("The stream length, null if not applicable.")]
        public Int64? StreamLength { get { return _streamLength; } }

        /// <summary>
        /// StreamLength is read-only publicly and set only through this method or the interface.
        /// </summary>
        internal void SetStreamLength(Int64? value) { _streamLength = value; }

        /// <summary>
        ///  <para>
        /// 		The object text, null if not applicable. 
        /// 
        ///  </para>
        /// </summary>
        [global::System.ComponentModel.Category("Settings")]
        [global::System.ComponentModel.Description("The object text, null if not applicable.")]
        public String Text { get { return _text; } }

        /// <summary>
        /// The text has no public setter, so handlers can read it but not replace it.
        /// </summary>
        internal void SetText(String value) { _text = value; }

        /// <summary>
        /// Copies every field, then overrides the source type, frame number, frame count and
        /// Handled. Document, page, geometry and stream values carry over. For example, cloning a
        /// Page info with PageNumber 3 as MultiFrameImage frame 0 of 5 keeps PageNumber 3.
        /// </summary>
        internal ProcessingInfo CloneForFrame(ProcessingSourceType sourceType,
                                                                  Int64? frameNumber, Int64? frameCount, Boolean handled)
        {
            ProcessingInfo ret = new ProcessingInfo(this);
            ret._eventType = sourceType;
            ret._frameNumber = frameNumber;
            ret._frameCount = frameCount;
            ret._handled = handled;
            return ret;
        }

        /// <summary>
        ///  <para>
        /// 		ProcessingInfo constructor. 
        /// 
        ///  </para>
        /// </summary>
        [global::System.ComponentModel.Category("Settings")]
        [global::System.ComponentModel.Description("ProcessingInfo constructor.")]
        public ProcessingInfo()
        {
            // The public constructor starts as Unknown. Under that type, all four type-checked
            // public setters ignore assignments.
            this._eventType = ProcessingSourceType.Unknown;
        }

        /// <summary>
        /// Leaves every other field null or false.
        /// </summary>
        internal ProcessingInfo(ProcessingSourceType sourceType) { this._eventType = sourceType; }

        /// <summary>
        /// Copies all fields from v, then replaces only the source type.
        /// </summary>
        internal ProcessingInfo(ProcessingSourceType sourceType, ProcessingInfo v)
            : this(v) { this._eventType = sourceType; }

        /// <summary>
        /// Shallow field-by-field copy. Strings are shared, but they are immutable, so the copy is
        /// independent of the original.
        /// </summary>
        internal ProcessingInfo(ProcessingInfo v)
        {
            this._eventType = v._eventType;
            this._docNumber = v._docNumber;
            this._docCount = v._docCount;
            this._pageNumber = v._pageNumber;
            this._pageCount = v._pageCount;
            this._frameNumber = v._frameNumber;
            this._frameCount = v._frameCount;
            this._frameRate = v._frameRate;
            this._X = v._X;
            this._Y = v._Y;
            this._width = v._width;
            this._height = v._height;
            this._backgroundColor = v._backgroundColor;
            this._handled = v._handled;
            this._streamPosition = v._streamPosition;
            this._streamLength = v._streamLength;
            this._text = v._text;
        }

        /// <summary>
        /// Converts by underlying numeric value, so each ProcessingSourceType maps to the
        /// OperationSourceType with the same number.
        /// </summary>
        WebAlvetor.ABCpdf14.Internal.OperationSourceType WebAlvetor.ABCpdf14.Internal.IOperationProcessingInfo.SourceType { get { return (WebAlvetor.ABCpdf14.Internal.OperationSourceType)_eventType; } }

        /// <summary>
        /// The interface setters bypass the source-type checks of the public properties, just like
        /// the internal Set… methods.
        /// </summary>
        void WebAlvetor.ABCpdf14.Internal.IOperationProcessingInfo.SetPageNumber(Int32? value) { _pageNumber = value; }

        void WebAlvetor.ABCpdf14.Internal.IOperationProcessingInfo.SetPageCount(Int32? value) { _pageCount = value; }

        void WebAlvetor.ABCpdf14.Internal.IOperationProcessingInfo.SetDocNumber(Int32? value) { _docNumber = value; }

        void WebAlvetor.ABCpdf14.Internal.IOperationProcessingInfo.SetDocCount(Int32? value) { _docCount = value; }

        void WebAlvetor.ABCpdf14.Internal.IOperationProcessingInfo.SetWidth(Double? value) { _width = value; }

        void WebAlvetor.ABCpdf14.Internal.IOperationProcessingInfo.SetHeight(Double? value) { _height = value; }

        void WebAlvetor.ABCpdf14.Internal.IOperationProcessingInfo.SetHandled(Boolean value) { _handled = value; }

        void WebAlvetor.ABCpdf14.Internal.IOperationProcessingInfo.SetStreamPosition(Int64? value) { _streamPosition = value; }

        void WebAlvetor.ABCpdf14.Internal.IOperationProcessingInfo.SetStreamLength(Int64? value) { _streamLength = value; }

        void WebAlvetor.ABCpdf14.Internal.IOperationProcessingInfo.SetText(String value) { _text = value; }

        /// <summary>
        /// Fixed at construction or by CloneForFrame. It decides which public setters take effect.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        private ProcessingSourceType _eventType;

        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        private Int32? _docNumber;

        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        private Int32? _docCount;

        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        private Int32? _pageNumber;

        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        private Int32? _pageCount;

        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        private Int64? _frameNumber;

        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        private Int64? _frameCount;

        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        private Double? _frameRate;

        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        private Double? _X;

        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        private Double? _Y;

        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        private Double? _width;

        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        private Double? _height;

        /// <summary>
        /// Kept as a string so a colour object is only built when BackgroundColor is read.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        private String _backgroundColor;

        /// <summary>
        /// Defaults to false, and CloneForFrame resets it from its argument rather than copying it.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        private Boolean _handled;

        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        private Int64? _streamPosition;

        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        private Int64? _streamLength;

        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        private String _text;
    }
}
