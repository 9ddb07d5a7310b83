/*
 * Holds the details of one item being processed: its source kind, document, page and frame
 * position, geometry, background color, stream range, text, and whether a handler dealt with it.
 * Every detail is nullable and stays null until something sets it. Library code fills values
 * through the internal Set methods or the IOperationProcessingInfo interface, which assign without
 * checks. The public setters of DocNumber, PageNumber, FrameNumber and StreamPosition take effect
 * only for matching source types. The copy constructor and CloneForFrame let one record seed
 * derived items with new frame values.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf10.Operations {
    [Category("Settings"), Description("Provides generic information related to the ProcessingObject event.")]
    public class ProcessingInfo : IOperationProcessingInfo {
        /// <summary>
        /// Fixed at construction or cloning, with no public setter. It decides which guarded public
        /// setters take effect.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ProcessingSourceType    sourceType;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int?                    docNumber;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int?                    docCount;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int?                    pageNumber;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int?                    pageCount;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private long?                   frameNumber;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private long?                   frameCount;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private double?                 frameRate;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private double?                 x;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private double?                 y;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private double?                 width;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private double?                 height;
        /// <summary>
        /// Kept as the color string and turned into an XColor only when BackgroundColor is read.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string                  backgroundColor;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool                    handled;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private long?                   streamPosition;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private long?                   streamLength;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string                  text;
        [Category("Settings"), Description("ProcessingInfo constructor.")]
        public ProcessingInfo() {
            this.sourceType = ProcessingSourceType.Unknown;
        }
        internal ProcessingInfo(ProcessingSourceType sourceType) {
            this.sourceType = sourceType;
        }
        /// <summary>
        /// The chained copy runs first and the source type is replaced afterwards, so every other
        /// value carries over.
        /// </summary>
        internal ProcessingInfo(ProcessingSourceType sourceType, ProcessingInfo v) : this(v) {
            this.sourceType = sourceType;
        }
        /// <summary>
        /// Copies every field, including Handled, so a copy starts with the original's handled
        /// state.
        /// </summary>
        internal ProcessingInfo(ProcessingInfo v) {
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
            handled = v.handled;
            streamPosition = v.streamPosition;
            streamLength = v.streamLength;
            text = v.text;
        }
        [Category("Settings"), Description("The event type")]
        public ProcessingSourceType SourceType {
            get { return sourceType; }
        }
        [Category("Settings"), Description("The current document being processed, null if not applicable.")]
        public int? DocNumber {
            get { return docNumber; }
            // Ignored unless the source type is Document. On a Page item, for example, setting
            // DocNumber to 2 leaves the old value in place.
            set { if (sourceType == ProcessingSourceType.Document) docNumber = value; }
        }
        /// <summary>
        /// Like the other internal Set methods, this assigns the value without the source-type
        /// check the public setter applies.
        /// </summary>
        internal void SetDocNumber(int? v) {
            docNumber = v;
        }
        [Category("Settings"), Description("The total number of documents, null if not applicable.")]
        public int? DocCount {
            get { return docCount; }
        }
        internal void SetDocCount(int? v) {
            docCount = v;
        }
        [Category("Settings"), Description("The current page being processed, null if not applicable.")]
        public int? PageNumber {
            get { return pageNumber; }
            // Takes effect only for Page items.
            set { if (sourceType == ProcessingSourceType.Page) pageNumber = value; }
        }
        internal void SetPageNumber(int? v) {
            pageNumber = v;
        }
        [Category("Settings"), Description("The total number of pages, null if not applicable.")]
        public int? PageCount {
            get { return pageCount; }
        }
        internal void SetPageCount(int? v) {
            pageCount = v;
        }
        [Category("Settings"), Description("The current frame being processed, null if not applicable.")]
        public long? FrameNumber {
            get { return frameNumber; }
            // Takes effect only for MultiFrameImage items.
            set { if (sourceType == ProcessingSourceType.MultiFrameImage) frameNumber = value; }
        }
        internal void SetFrameNumber(long? v) {
            frameNumber = v;
        }
        [Category("Settings"), Description("The total number of frames, null if not applicable.")]
        public long? FrameCount {
            get { return frameCount; }
        }
        internal void SetFrameCount(long? v) {
            frameCount = v;
        }
        [Category("Settings"), Description("The number of frames per second, null if not applicable.")]
        public double? FrameRate {
            get { return frameRate; }
        }
        internal void SetFrameRate(double? v) {
            frameRate = v;
        }
        [Category("Settings"), Description("The object's horizontal location, null if not applicable.")]
        public double? X {
            get { return x; }
        }
        internal void SetX(double? v) {
            x = v;
        }
        [Category("Settings"), Description("The object's vertical location, null if not applicable.")]
        public double? Y {
            get { return y; }
        }
        internal void SetY(double? v) {
            y = v;
        }
        [Category("Settings"), Description("The object's width, null if not applicable.")]
        public double? Width {
            get { return width; }
        }
        internal void SetWidth(double? v) {
            width = v;
        }
        [Category("Settings"), Description("The object's height, null if not applicable.")]
        public double? Height {
            get { return height; }
        }
        internal void SetHeight(double? v) {
            height = v;
        }
        [Category("Settings"), Description("The object's background color, null if not applicable.")]
        public XColor BackgroundColor {
            // Builds a new XColor on each read, so changing the returned object never alters the
            // stored string. Returns null when no color was set.
            get {
                if (backgroundColor == null)
                    return null;
                return new XColor() { String = backgroundColor };
            }
        }
        internal void SetBackgroundColor(string v) {
            backgroundColor = v;
        }
        [Category("Settings"), Description("Indicates whether the source has been handled by the event handler.")]
        public bool Handled {
            get { return handled; }
            set { handled = value; }
        }
        internal void SetHandled(bool v) {
            handled = v;
        }
        [Category("Settings"), Description("The stream position, null if not applicable.")]
        public long? StreamPosition {
            get { return streamPosition; }
            // Accepts a position only for Text, Path, FormXObject, Shading and Image items; on any
            // other kind the assignment is dropped.
            set { if (
                                sourceType == ProcessingSourceType.Text ||
                                sourceType == ProcessingSourceType.Path ||
                                sourceType == ProcessingSourceType.FormXObject ||
                                sourceType == ProcessingSourceType.Shading ||
                                sourceType == ProcessingSourceType.Image)  streamPosition = value; }
        }
        internal void SetStreamPosition(long? v) {
            streamPosition = v;
        }
        [Category("Settings"), Description("The stream length, null if not applicable.")]
        public long? StreamLength {
            get { return streamLength; }
        }
        internal void SetStreamLength(long? v) {
            streamLength = v;
        }
        [Category("Settings"), Description("The object text, null if not applicable.")]
        public string Text {
            get { return text; }
        }
        internal void SetText(string v) {
            text = v;
        }
        /// <summary>
        /// The object initializer runs after the copy constructor, so the four given values
        /// override the copied ones while page number, geometry and the rest are kept. For example,
        /// cloning a page item with frame 3 of 10 keeps its page number but reports frame 3 of 10.
        /// </summary>
        internal ProcessingInfo CloneForFrame(ProcessingSourceType sourceType, long? frameNumber, long? frameCount, bool handled) {
            return new ProcessingInfo(this) {
                sourceType = sourceType,
                frameNumber = frameNumber,
                frameCount = frameCount,
                handled = handled
            };
        }
        /// <summary>
        /// Converts by numeric cast, so the members of ProcessingSourceType and OperationSourceType
        /// must share underlying values for this mapping to hold.
        /// </summary>
        OperationSourceType IOperationProcessingInfo.SourceType {
            get { return (OperationSourceType)sourceType; }
        }
        /// <summary>
        /// The interface setters assign directly, like the internal ones, bypassing the source-type
        /// checks of the public properties.
        /// </summary>
        void IOperationProcessingInfo.SetPageNumber(int? v) { pageNumber = v; }
        void IOperationProcessingInfo.SetPageCount(int? v) { pageCount = v; }
        void IOperationProcessingInfo.SetDocNumber(int? v) { docNumber = v; }
        void IOperationProcessingInfo.SetDocCount(int? v) { docCount = v; }
        void IOperationProcessingInfo.SetWidth(double? v) { width = v; }
        void IOperationProcessingInfo.SetHeight(double? v) { height = v; }
        void IOperationProcessingInfo.SetHandled(bool v) { handled = v; }
        void IOperationProcessingInfo.SetStreamPosition(long? v) { streamPosition = v; }
        void IOperationProcessingInfo.SetStreamLength(long? v) { streamLength = v; }
        void IOperationProcessingInfo.SetText(string v) { text = v; }
    }
}
