/*
 * Carries per-object progress data to processing event handlers, and converts page colors into a
 * destination color space through a native page method. ProcessingInfo holds position counters,
 * geometry, stream extent and text. Its public setters for DocNumber, PageNumber, FrameNumber and
 * StreamPosition take effect only when the source type matches, while the internal and interface
 * setters write unconditionally. RecolorOperation adds the destination color space to the page's
 * object soup, packs its settings and a callback handle into a string, and invokes RecolorPage per
 * page, keeping the callback objects alive until the calls return. GetPipe lazily builds a PipeMap
 * that hands out one Pipe wrapper per distinct native pipe, and disposing the operation detaches
 * those wrappers.
 */
namespace WebAlvetor.ABCpdf12.Operations {
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;

    /// <exclude/>
    [Category("Settings")]
    [Description("Provides generic information related to the ProcessingObject event.")]
    public class ProcessingInfo : WebAlvetor.ABCpdf14.Internal.IOperationProcessingInfo {
        /// <summary>
        /// Set only by the constructors and CloneForFrame, never by a public setter; it decides
        /// which of the public setters are allowed to store their values.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ProcessingSourceType _sourceType;

        /// <summary>
        /// The nullable fields stay null until a setter supplies a value, and null is what the
        /// getters then return for a property that does not apply to the current source.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int? _docNumber;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int? _docCount;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int? _pageNumber;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int? _pageCount;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private long? _frameNumber;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private long? _frameCount;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private double? _frameRate;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private double? _x;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private double? _y;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private double? _width;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private double? _height;

        /// <summary>
        /// Kept as a string; the BackgroundColor getter builds an XColor from it on each read.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _backgroundColor;

        /// <summary>
        /// Unlike the other fields, this one has a public setter that checks nothing, so an event
        /// handler can always mark the source as handled.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _handled;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private long? _streamPosition;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private long? _streamLength;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _text;

        /// <exclude/>
        [Category("Settings")]
        [Description("ProcessingInfo constructor.")]
        public ProcessingInfo() {
            // Starts as Unknown, so on an instance built this way the type-gated public setters
            // for DocNumber, PageNumber, FrameNumber and StreamPosition silently do nothing, while
            // Handled stays writable.
            _sourceType = ProcessingSourceType.Unknown;
        }

        /// <summary>
        /// Every field other than the source type keeps its default: the nullables are null, the
        /// strings are null and Handled is false.
        /// </summary>
        internal ProcessingInfo(ProcessingSourceType sourceType) {
            _sourceType = sourceType;
        }

        /// <summary>
        /// The copy constructor runs first and copies v's source type as well, so this assignment
        /// must come after it to make the new type win.
        /// </summary>
        internal ProcessingInfo(ProcessingSourceType sourceType, ProcessingInfo v):this(v) {
            _sourceType = sourceType;
        }

        /// <summary>
        /// Copies field by field, so v must not be null or the first line throws. Any field added
        /// to the class has to be added here too, or CloneForFrame and the other copying
        /// constructor will silently drop it.
        /// </summary>
        internal ProcessingInfo(ProcessingInfo v) {
            _sourceType = v._sourceType;
            _docNumber = v._docNumber;
            _docCount = v._docCount;

            _pageNumber = v._pageNumber;
            _pageCount = v._pageCount;

            _frameNumber = v._frameNumber;
            _frameCount = v._frameCount;

            _frameRate = v._frameRate;

            _x = v._x;
            _y = v._y;
            _width = v._width;
            _height = v._height;
            _backgroundColor = v._backgroundColor;
            _handled = v._handled;

            _streamPosition = v._streamPosition;
            _streamLength = v._streamLength;

            _text = v._text;
        }

        /// <exclude/>
        [Category("Settings")]
        [Description("The event type")]
        public ProcessingSourceType SourceType {
            get {
                return _sourceType;
            }
        }
        /// <exclude/>
        [Category("Settings")]
        [Description("The current document being processed, null if not applicable.")]
        public int? DocNumber {
            get {
                return _docNumber;
            }
            // A value is stored only for Document sources; for any other type the assignment is
            // dropped without an exception, so a read afterwards still returns the old value.
            set {
                if (_sourceType == ProcessingSourceType.Document)
                    _docNumber = value;
            }
        }
        /// <summary>
        /// The internal setters bypass the source-type gate, which lets library code fill values
        /// that event handlers may only read.
        /// </summary>
        internal void SetDocNumber(int? v) {
            _docNumber = v;
        }
        /// <exclude/>
        [Category("Settings")]
        [Description("The total number of documents, null if not applicable.")]
        public int? DocCount {
            get {
                return _docCount;
            }
        }
        internal void SetDocCount(int? v) {
            _docCount = v;
        }
        /// <exclude/>
        [Category("Settings")]
        [Description("The current page being processed, null if not applicable.")]
        public int? PageNumber {
            get {
                return _pageNumber;
            }
            // Like DocNumber, this only accepts values when the source type is Page and ignores
            // them otherwise.
            set {
                if (_sourceType == ProcessingSourceType.Page)
                    _pageNumber = value;
            }
        }
        internal void SetPageNumber(int? v) {
            _pageNumber = v;
        }
        /// <exclude/>
        [Category("Settings")]
        [Description("The total number of pages, null if not applicable.")]
        public int? PageCount {
            get {
                return _pageCount;
            }
        }
        internal void SetPageCount(int? v) {
            _pageCount = v;
        }
        /// <exclude/>
        [Category("Settings")]
        [Description("The current frame being processed, null if not applicable.")]
        public long? FrameNumber {
            get {
                return _frameNumber;
            }
            // Only MultiFrameImage sources accept a new frame number through this setter.
            set {
                if (_sourceType == ProcessingSourceType.MultiFrameImage)
                    _frameNumber = value;
            }
        }
        internal void SetFrameNumber(long? v) {
            _frameNumber = v;
        }
        /// <exclude/>
        [Category("Settings")]
        [Description("The total number of frames, null if not applicable.")]
        public long? FrameCount {
            get {
                return _frameCount;
            }
        }
        internal void SetFrameCount(long? v) {
            _frameCount = v;
        }
        /// <exclude/>
        [Category("Settings")]
        [Description("The number of frames per second, null if not applicable.")]
        public double? FrameRate {
            get {
                return _frameRate;
            }
        }
        internal void SetFrameRate(double? v) {
            _frameRate = v;
        }
        /// <exclude/>
        [Category("Settings")]
        [Description("The object's horizontal location, null if not applicable.")]
        public double? X {
            get {
                return _x;
            }
        }
        internal void SetX(double? v) {
            _x = v;
        }
        /// <exclude/>
        [Category("Settings")]
        [Description("The object's vertical location, null if not applicable.")]
        public double? Y {
            get {
                return _y;
            }
        }
        internal void SetY(double? v) {
            _y = v;
        }
        /// <exclude/>
        [Category("Settings")]
        [Description("The object's width, null if not applicable.")]
        public double? Width {
            get {
                return _width;
            }
        }
        internal void SetWidth(double? v) {
            _width = v;
        }
        /// <exclude/>
        [Category("Settings")]
        [Description("The object's height, null if not applicable.")]
        public double? Height {
            get {
                return _height;
            }
        }
        internal void SetHeight(double? v) {
            _height = v;
        }
        /// <exclude/>
        [Category("Settings")]
        [Description("The object's background color, null if not applicable.")]
        public XColor BackgroundColor {
            get {
                // Yields null when no color string has been set. Otherwise it returns a fresh
                // XColor on each call, so changing the returned object leaves the stored string
                // untouched.
                return _backgroundColor == null? null : new XColor {String = _backgroundColor};
            }
        }
        internal void SetBackgroundColor(string v) {
            _backgroundColor = v;
        }
        /// <exclude/>
        [Category("Settings")]
        [Description("Indicates whether the source has been handled by the event handler.")]
        public bool Handled {
            get {
                return _handled;
            }
            set {
                _handled = value;
            }
        }
        internal void SetHandled(bool v) {
            _handled = v;
        }
        /// <exclude/>
        [Category("Settings")]
        [Description("The stream position, null if not applicable.")]
        public long? StreamPosition {
            get {
                return _streamPosition;
            }
            // Five content source types accept a new position here: Text, Path, FormXObject,
            // Shading and Image. StreamLength has no public setter at all.
            set {
                if (_sourceType == ProcessingSourceType.Text || _sourceType == ProcessingSourceType.Path || _sourceType == ProcessingSourceType.FormXObject || _sourceType == ProcessingSourceType.Shading || _sourceType == ProcessingSourceType.Image)
                    _streamPosition = value;
            }
        }
        internal void SetStreamPosition(long? v) {
            _streamPosition = v;
        }
        /// <exclude/>
        [Category("Settings")]
        [Description("The stream length, null if not applicable.")]
        public long? StreamLength {
            get {
                return _streamLength;
            }
        }
        internal void SetStreamLength(long? v) {
            _streamLength = v;
        }
        /// <exclude/>
        [Category("Settings")]
        [Description("The object text, null if not applicable.")]
        public string Text {
            get {
                return _text;
            }
        }
        internal void SetText(string v) {
            _text = v;
        }
        
        /// <summary>
        /// The object initializer runs after the copy constructor, so only these four fields differ
        /// from the source. For example, cloning a Page info with page 2 of 5 for frame 3 of 10
        /// keeps page 2 of 5 and replaces the type, the frame fields and Handled.
        /// </summary>
        internal ProcessingInfo CloneForFrame(ProcessingSourceType sourceType, long? frameNumber, long? frameCount, bool handled) {
            return new ProcessingInfo(this) {_sourceType = sourceType, _frameNumber = frameNumber, _frameCount = frameCount, _handled = handled};
        }
        
        /// <summary>
        /// The cast maps by the underlying numeric value, so each ProcessingSourceType member
        /// becomes the OperationSourceType member with the same number.
        /// </summary>
        WebAlvetor.ABCpdf14.Internal.OperationSourceType WebAlvetor.ABCpdf14.Internal.IOperationProcessingInfo.SourceType {
            get {
                return (WebAlvetor.ABCpdf14.Internal.OperationSourceType)_sourceType;
            }
        }
        /// <summary>
        /// The explicit interface setters write unconditionally, like the internal ones, and can
        /// only be reached through an IOperationProcessingInfo reference.
        /// </summary>
        void WebAlvetor.ABCpdf14.Internal.IOperationProcessingInfo.SetPageNumber(int? a) {
            _pageNumber = a;
        }
        void WebAlvetor.ABCpdf14.Internal.IOperationProcessingInfo.SetPageCount(int? a) {
            _pageCount = a;
        }
        void WebAlvetor.ABCpdf14.Internal.IOperationProcessingInfo.SetDocNumber(int? a) {
            _docNumber = a;
        }
        void WebAlvetor.ABCpdf14.Internal.IOperationProcessingInfo.SetDocCount(int? a) {
            _docCount = a;
        }
        void WebAlvetor.ABCpdf14.Internal.IOperationProcessingInfo.SetWidth(double? a) {
            _width = a;
        }
        void WebAlvetor.ABCpdf14.Internal.IOperationProcessingInfo.SetHeight(double? a) {
            _height = a;
        }
        void WebAlvetor.ABCpdf14.Internal.IOperationProcessingInfo.SetHandled(bool a) {
            _handled = a;
        }
        void WebAlvetor.ABCpdf14.Internal.IOperationProcessingInfo.SetStreamPosition(long? a) {
            _streamPosition = a;
        }
        void WebAlvetor.ABCpdf14.Internal.IOperationProcessingInfo.SetStreamLength(long? a) {
            _streamLength = a;
        }
        void WebAlvetor.ABCpdf14.Internal.IOperationProcessingInfo.SetText(string a) {
            _text = a;
        }
    }
    /// <exclude/>
    [Category("Settings")]
    [Description("Provides data related to an Operation about to be performed on an IndirectObject.")]
    public class ProcessingObjectEventArgs : System.ComponentModel.CancelEventArgs {
        /// <summary>
        /// The object about to be processed; it is fixed at construction and only readable
        /// afterwards.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private WebAlvetor.ABCpdf12.Objects.IndirectObject _object;

        /// <summary>
        /// Reserved for the handler's own data; nothing in this class reads it.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private object _tag;

        /// <summary>
        /// Null when the single-argument constructor is used, so handlers must check it before
        /// reading any counters.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ProcessingInfo _info;

        /// <exclude/>
        [Category("Settings")]
        [Description("ProcessingObjectEventArgs constructor.")]
        public ProcessingObjectEventArgs(WebAlvetor.ABCpdf12.Objects.IndirectObject obj):this(obj, null) {
        }


        /// <exclude/>
        [Category("Settings")]
        [Description("ProcessingObjectEventArgs constructor.")]
        public ProcessingObjectEventArgs(WebAlvetor.ABCpdf12.Objects.IndirectObject obj, ProcessingInfo info) {
            _object = obj;

            _info = info;
        }

        /// <exclude/>
        [Category("Settings")]
        [Description("Gets the IndirectObject to be processed.")]
        public WebAlvetor.ABCpdf12.Objects.IndirectObject Object {
            get {
                return _object;
            }
        }
        /// <exclude/>
        [Category("Settings")]
        [Description("Gets or sets an object which can be used to save data about the event.")]
        public object Tag {
            get {
                return _tag;
            }
            set {
                _tag = value;
            }
        }
        /// <exclude/>
        [Category("Settings")]
        [Description("Gets the info relative to the operation.")]
        public ProcessingInfo Info {
            get {
                return _info;
            }
        }
    }
    /// <exclude/>
    [Category("Component")]
    [Description("Operation to recolor pages in a document.")]
    public sealed class RecolorOperation : Operation {
        /// <summary>
        /// On by default; the value is passed to the native call through EncodeParameters.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _convertAnnotations = true;

        /// <summary>
        /// Defaults to 64, the lowest value the setter's clamp allows.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _type0SampleCount = 64;

        /// <summary>
        /// Null until assigned. Both Recolor overloads throw while it is null, and GetPipe reads
        /// its Atom, so it must be set before any of these calls.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private WebAlvetor.ABCpdf12.Objects.ColorSpace _destinationColorSpace;

        /// <summary>
        /// All four ICC profile paths start from the same stored string value until they are
        /// assigned.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _iccGray = am.bkj(1512972774);
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _iccRgb = am.bkj(1512972774);
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _iccCmyk = am.bkj(1512972774);
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _iccOutput = am.bkj(1512972774);

        /// <summary>
        /// Defaults to relative colorimetric and is passed to native code as its integer value.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private WebAlvetor.ABCpdf12.Objects.RenderingIntent _renderingIntent = WebAlvetor.ABCpdf12.Objects.RenderingIntent.RelativeColorimetric;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _allowIntentChanges = true;

        /// <summary>
        /// Combined with _preserveK through CombinePreserveK into a single integer before it
        /// reaches native code.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private XRendering.BlackPreservation _preserveKOptions = XRendering.BlackPreservation.Intent;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _preserveK;

        /// <summary>
        /// No property in this class exposes it, so every call passes ComponentsAndSpace.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ColorSpaceUpdate _colorSpaceUpdate = ColorSpaceUpdate.ComponentsAndSpace;

        /// <summary>
        /// Created on the first GetPipe call and released and cleared by Dispose.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private PipeMap _pipeMap;
        
        /// <exclude/>
        [Category("Settings")]
        [Description("RecolorOperation constructor.")]
        public RecolorOperation() {
        }
        /// <exclude/>
        [Category("Settings")]
        [Description("RecolorOperation destructor.")]
        ~RecolorOperation() {
            // With disposing false, PipeMap skips detaching the Pipe wrappers but still deletes
            // the native map.
            Dispose(false);
        }
        

        /// <exclude/>
        [Category("Settings")]
        [Description("Dispose of the Operation.")]
        protected override void Dispose(bool disposing) {
            // Clearing the field after disposal makes a repeated Dispose skip the map. It also
            // makes Pipe.GetNativePipe see the operation as disposed.
            if (this._pipeMap != null) {
                _pipeMap.Dispose(disposing);
                this._pipeMap = null;
            }
            base.Dispose(disposing);
        }

        /// <exclude/>
        [Category("Settings")]
        [Description("Gets or sets a value indicating whether annotations are to be recolored.")]
        public Pipe GetPipe(WebAlvetor.ABCpdf12.Objects.Page page, WebAlvetor.ABCpdf12.Atoms.Atom source) {
            // Because Dispose clears the field, a call after Dispose creates a fresh map instead
            // of throwing.
            if (_pipeMap == null)
                _pipeMap = new PipeMap();
            // Returns null when native code yields no pipe for this page, source and destination.
            return _pipeMap.GetPipe(this, page, source, _destinationColorSpace.Atom);
        }

        /// <exclude/>
        [Category("Settings")]
        [Description("Gets or sets a value indicating whether annotations are to be recolored.")]
        public bool ConvertAnnotations {
            get {
                return _convertAnnotations;
            }
            set {
                _convertAnnotations = value;
            }
        }
        /// <exclude/>
        [Category("Settings")]
        [Description("Gets or sets the number of type0 function samples to generate (between 64 and 1000).")]
        public int Type0SampleCount {
            get {
                return _type0SampleCount;
            }
            set {
                // Clamps the value to the range 64 to 1000: for example 20 becomes 64, 5000
                // becomes 1000 and 300 stays 300.
                _type0SampleCount = Math.Max(64, Math.Min(value, 1000));
            }
        }
        /// <exclude/>
        [Category("Settings")]
        [Description("Gets or sets the destination ColorSpace.")]
        public WebAlvetor.ABCpdf12.Objects.ColorSpace DestinationColorSpace {
            get {
                return _destinationColorSpace;
            }
            set {
                _destinationColorSpace = value;
            }
        }
        /// <exclude/>
        [Category("Settings")]
        [Description("The path to the default Gray ICC color profile.")]
        public string IccGray {
            get {
                return _iccGray;
            }
            set {
                _iccGray = value;
            }
        }
        /// <exclude/>
        [Category("Settings")]
        [Description("The path to the default RGB ICC color profile.")]
        public string IccRgb {
            get {
                return _iccRgb;
            }
            set {
                _iccRgb = value;
            }
        }
        /// <exclude/>
        [Category("Settings")]
        [Description("The path to the default CMYK ICC color profile.")]
        public string IccCmyk {
            get {
                return _iccCmyk;
            }
            set {
                _iccCmyk = value;
            }
        }
        /// <exclude/>
        [Category("Settings")]
        [Description("The path to the default ICC output color profile (for destination profile).")]
        public string IccOutput {
            get {
                return _iccOutput;
            }
            set {
                _iccOutput = value;
            }
        }
        /// <exclude/>
        [Category("Settings")]
        [Description("Gets or sets the default rendering intent.")]
        public WebAlvetor.ABCpdf12.Objects.RenderingIntent RenderingIntent {
            get {
                return _renderingIntent;
            }
            set {
                _renderingIntent = value;
            }
        }
        /// <exclude/>
        [Category("Settings")]
        [Description("Gets or sets a value which determines if content in the PDF is allowed to override the default rendering intent.")]
        public bool AllowIntentChanges {
            get {
                return _allowIntentChanges;
            }
            set {
                _allowIntentChanges = value;
            }
        }
        /// <exclude/>
        [Category("Settings")]
        [Description("Indicates how to preserve black during CMYK to CMYK recoloring operations.")]
        public XRendering.BlackPreservation PreserveKOptions {
            get {
                return _preserveKOptions;
            }
            set {
                _preserveKOptions = value;
            }
        }
        /// <exclude/>
        [Category("Settings")]
        [Description("Turns on or off Black Preservation. (See PreserveKOptions.)")]
        public bool PreserveK {
            get {
                return _preserveK;
            }
            set {
                _preserveK = value;
            }
        }

        /// <exclude/>
        [Category("Operation")]
        [Description("Recolors a document.")]
        public void Recolor(WebAlvetor.ABCpdf12.Doc doc) {
            // Recolors the whole document by passing its catalog's root Pages node to the Pages
            // overload.
            this.Recolor(doc.ObjectSoup.Catalog.Pages);
        }
        /// <exclude/>
        [Category("Operation")]
        [Description("Recolors a page.")]
        public void Recolor(WebAlvetor.ABCpdf12.Objects.Page page) {
            if (_destinationColorSpace == null)
                throw WebAlvetor.ABCpdf14.PDFException.Create(am.bkj(1512987251));

            // The page must belong to an object soup, because the color space is stored there and
            // native code needs it.
            WebAlvetor.ABCpdf12.Objects.ObjectSoup soup = page.mObjects;
            if (soup == null)
                throw WebAlvetor.ABCpdf14.PDFException.Create(am.bkj(1512978040));

            // The native method takes an object ID rather than the object itself. The color space
            // is added when the soup lacks it, which gives it an ID; otherwise its existing ID is
            // reused.
            int colorSpaceID;
            if (!soup.Contains(_destinationColorSpace))
                colorSpaceID = soup.Add(_destinationColorSpace);
            else
                colorSpaceID = _destinationColorSpace.ID;
            int flags = this.GetFlags();
            // The callback data holds the operation and the soup, and the sentry wraps its
            // callback. The callback handle string is encoded together with the settings so native
            // code can report progress during RecolorPage.
            CallbackData cd = new CallbackData(this, soup);
            WebAlvetor.ABCpdf14.Internal.OperationSentry os = new WebAlvetor.ABCpdf14.Internal.OperationSentry(cd.Callback);
            string callback = this.EncodeParameters(os.GetCallbackDataString());
            page.mIndirectObject.InvokeMethod(WebAlvetor.ABCpdf14.Internal.XMethod.RecolorPage, new object[]{colorSpaceID, flags, callback});
            // These KeepAlive calls come after InvokeMethod so the sentry, the callback data and
            // the page cannot be collected while native code may still call back into them.
            os.KeepAlive();
            cd.KeepAlive();
            GC.KeepAlive(page);
        }
        /// <exclude/>
        [Category("Operation")]
        [Description("Recolors the pages referenced by a Pages IndirectObjects.")]
        public void Recolor(WebAlvetor.ABCpdf12.Objects.Pages pages) {
            if (_destinationColorSpace == null)
                throw WebAlvetor.ABCpdf14.PDFException.Create(am.bkj(1512987251));

            // An empty page tree returns quietly after the color space check and before any soup
            // check.
            List<WebAlvetor.ABCpdf12.Objects.Page> list = pages.GetDescendantPageList();
            if (list.Count <= 0)
                return;
            // Every page is checked for a soup before any page is recolored, so a page without one
            // throws before anything has been changed.
            foreach (WebAlvetor.ABCpdf12.Objects.Page e in list) {
                if (e.mObjects == null)
                    throw WebAlvetor.ABCpdf14.PDFException.Create(am.bkj(1512978040));
            }
            
            int flags = this.GetFlags();
            // Built without a soup because the soup is supplied per page through SetSoup inside
            // the loop.
            CallbackData cd = new CallbackData(this);
            WebAlvetor.ABCpdf14.Internal.OperationSentry os = new WebAlvetor.ABCpdf14.Internal.OperationSentry(cd.Callback);
            // The callback handle is fetched once and shared by every page; only the surrounding
            // settings string is re-encoded for each page.
            string basicCallback = os.GetCallbackDataString();
            // Zero means the ID has not been resolved yet. The ID resolved against the first
            // page's soup is then passed for every later page.
            int colorSpaceID = 0;
            foreach (WebAlvetor.ABCpdf12.Objects.Page page in list) {
                WebAlvetor.ABCpdf12.Objects.ObjectSoup soup = page.mObjects;
                if (colorSpaceID == 0) {
                    if (!soup.Contains(_destinationColorSpace))
                        colorSpaceID = soup.Add(_destinationColorSpace);
                    else
                        colorSpaceID = _destinationColorSpace.ID;
                }
                // Must precede InvokeMethod so callbacks made during this page's call see this
                // page's soup.
                cd.SetSoup(soup);
                string callback = this.EncodeParameters(basicCallback);
                page.mIndirectObject.InvokeMethod(WebAlvetor.ABCpdf14.Internal.XMethod.RecolorPage, new object[]{colorSpaceID, flags, callback});
                GC.KeepAlive(page);
            }
            // Kept alive until after the loop so the callback objects outlive every native call in
            // it.
            os.KeepAlive();
            cd.KeepAlive();
        }
        /// <summary>
        /// Packs the ICC paths, the intent as an integer, the combined black-preservation value,
        /// the callback string, the sample count, the color-space-update mode and both flags
        /// through the shared static encoder.
        /// </summary>
        private string EncodeParameters(string os) {
            return WebAlvetor.ABCpdf14.Operations.RecolorOperation.EncodeParameters(this._iccGray, this._iccRgb, this._iccCmyk, this._iccOutput, (int)this._renderingIntent, WebAlvetor.ABCpdf14.Operations.RecolorOperation.CombinePreserveK((int)this._preserveKOptions, this._preserveK), os, this._type0SampleCount, (int)this._colorSpaceUpdate, this._convertAnnotations, this._allowIntentChanges);
        }
        /// <summary>
        /// Delegates to the shared static GetFlags, always passing false.
        /// </summary>
        private int GetFlags() {
            return WebAlvetor.ABCpdf14.Operations.RecolorOperation.GetFlags(false);
        }

        
        /// <exclude/>
        public sealed class Pipe {

            /// <summary>
            /// Cleared by PipeMap.Dispose when the operation is disposed, which marks this wrapper
            /// as dead.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal RecolorOperation _op;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private int _index;
            /// <summary>
            /// The native pipe handle. PipeMap also compares it to decide whether a newly obtained
            /// pipe is already wrapped.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal WebAlvetor.ABCpdf14.Internal.NColorPipe _nPipe;
            
            internal Pipe(RecolorOperation op, int index, WebAlvetor.ABCpdf14.Internal.NColorPipe nPipe) {
                _op = op;
                _index = index;
                _nPipe = nPipe;
            }

            /// <summary>
            /// Checks both the cleared back-reference and the cleared map. A finalizer-driven
            /// dispose skips clearing _op, but it still nulls the operation's map.
            /// </summary>
            private WebAlvetor.ABCpdf14.Internal.NColorPipe GetNativePipe() {
                if (_op == null || _op._pipeMap == null)
                    throw new ObjectDisposedException(typeof(RecolorOperation).FullName);
                return _nPipe;
            }

            /// <exclude/>
            public void ConvertColor(double[] from, double[] to) {
                // Native code writes into the to array and returns how many components it
                // produced. GC.KeepAlive holds the operation, and so its finalizer, off until the
                // native call has finished, since that finalizer deletes the native map.
                int actual = GetNativePipe().ConvertColor(from, to);
                GC.KeepAlive(_op);
                // The check runs after native code has already written into to. For example, if
                // the destination produces 4 components but to has length 3, an ArgumentException
                // is thrown.
                if (actual != to.Length)
                    throw new ArgumentException(am.bkj(1513029318) + actual + am.bkj(1513029334) + to.Length + am.bkj(1512971238));
            }
        }
        /// <summary>
        /// Owns one native pipe map and the managed wrappers handed out for its pipes, and guards
        /// both with a lock.
        /// </summary>
        internal sealed class PipeMap {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private WebAlvetor.ABCpdf14.Internal.NColorPipeMap _nativeMap;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private List<Pipe> _pipes;

            public PipeMap() {
                _nativeMap = WebAlvetor.ABCpdf14.Internal.NColorPipeMap.New();
                _pipes = new List<Pipe>();
            }
            
            public void Dispose(bool disposing) {
                // Managed wrappers are only touched when disposing is true, because in the
                // finalizer path other managed objects may already have been finalized. Detaching
                // each wrapper makes its later use throw ObjectDisposedException.
                if (disposing && _pipes != null) {
                    foreach (Pipe pipe in _pipes) { 
                        pipe._op = null;
                    }
                    _pipes = null;
                }
                // The native map is deleted on both paths. The handle is then replaced with a
                // default value so it no longer refers to the deleted map.
                if (!_nativeMap.IsNull) {
                    _nativeMap.Delete();
                    _nativeMap = new WebAlvetor.ABCpdf14.Internal.NColorPipeMap();
                }
            }

            public Pipe GetPipe(RecolorOperation op, WebAlvetor.ABCpdf12.Objects.Page page, WebAlvetor.ABCpdf12.Atoms.Atom source, WebAlvetor.ABCpdf12.Atoms.Atom destination) {
                // The lock serializes the native lookup and the growth of the wrapper list when
                // GetPipe is called from several threads.
                lock (this) {
                    if (_nativeMap.IsNull || _pipes == null)
                        throw new ObjectDisposedException(GetType().FullName);

                    // The pipe parameters are read from the operation's current ICC, intent and
                    // black-preservation settings on every call.
                    string param = WebAlvetor.ABCpdf14.Operations.RecolorOperation.EncodePipeParameters(op._iccGray, op._iccRgb, op._iccCmyk, op._iccOutput, (int)op._renderingIntent, WebAlvetor.ABCpdf14.Operations.RecolorOperation.CombinePreserveK((int)op._preserveKOptions, op._preserveK));
                    WebAlvetor.ABCpdf14.Internal.NColorPipe nPipe = page.GetColorPipe(_nativeMap, param, source, destination);
                    if (nPipe.IsNull)
                        return null;
                    // Deduplicates by native identity, so repeated requests return the same
                    // wrapper. Because wrappers are only appended, an index is also a list
                    // position: the first pipe goes to 0, the same pipe again is found at 0, and a
                    // different pipe is added at 1.
                    int index = _pipes.FindIndex(v => nPipe.IsSame(v._nPipe));
                    if (index < 0) {
                        index = _pipes.Count;
                        _pipes.Add(new Pipe(op, index, nPipe));
                    }
                    return _pipes[index];
                }
            }
        }
    }
}
