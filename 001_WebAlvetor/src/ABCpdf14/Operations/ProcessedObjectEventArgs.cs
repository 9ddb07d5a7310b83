/*
 * Carries per-object and per-source data for processing events. ProcessedObjectEventArgs holds the
 * processed IndirectObject, a success flag fixed at construction, and a Tag that handlers may set.
 * ProcessingInfo holds a source type plus optional numbers, geometry, colour, stream range and
 * text, where null means not applicable. Its public setters for DocNumber, PageNumber, FrameNumber
 * and StreamPosition store only when the source type matches. The internal Set methods and the
 * explicit IOperationProcessingInfo members write their fields with no check. New instances come
 * from the copy constructor and CloneForFrame, which copy every field and then override some.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Operations
{
    /// <summary>
    ///     <p>Provides data related to an Operation which has just been performed on an IndirectObject.</p>
    /// </summary>
    [Category("Settings")]
    [Description("Provides data related to an Operation which has just been performed on an IndirectObject.")]
    public class ProcessedObjectEventArgs : EventArgs
    {
        /// <summary>
        /// Fixed at construction; there is no setter, so the args always refer to the object they
        /// were built with.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private IndirectObject processedObject;
        /// <summary>
        /// Starts null and is not read by this class; it is left for event handlers to store their
        /// own data.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private object tag;
        /// <summary>
        /// Fixed at construction, like processedObject; handlers can read it but not change it.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private bool wasSuccessful;

        /// <summary>
        /// <p>ProcessedObjectEventArgs constructor.</p>
        /// </summary>
        /// <param name="obj">The IndirectObject just processed.</param>
        /// <param name="successful">Whether the processing completed successfully.</param>
        [Category("Settings")]
        [Description("ProcessedObjectEventArgs constructor.")]
        public ProcessedObjectEventArgs(IndirectObject obj, bool successful)
        {
            processedObject = obj;
            tag = null;
            wasSuccessful = successful;
        }

        /// <summary>
        /// <p>Gets the IndirectObject which has just been processed.</p>
        /// </summary>
        [Category("Settings")]
        [Description("Gets the IndirectObject which has just been processed.")]
        public IndirectObject Object
        {
            get
            {
                return processedObject;
            }
        }

        /// <summary>
        /// <p>Gets or sets an object which can be used to save data about the event.</p>
        /// </summary>
        [Category("Settings")]
        [Description("Gets or sets an object which can be used to save data about the event.")]
        public object Tag
        {
            get
            {
                return tag;
            }
            // Handlers may overwrite Tag freely; the class keeps no earlier value.
            set
            {
                tag = value;
            }
        }

        /// <summary>
        /// <p>Gets a value indicating whether the processing was successful.</p>
        /// </summary>
        [Category("Settings")]
        [Description("Gets a value indicating whether the processing was successful.")]
        public bool Successful
        {
            get
            {
                return wasSuccessful;
            }
        }
    }

    /// <summary>
    ///     <p>Provides generic information related to the ProcessingObject event.</p>
    /// </summary>
    [Category("Settings")]
    [Description("Provides generic information related to the ProcessingObject event.")]
    public class ProcessingInfo : IOperationProcessingInfo
    {
        /// <summary>
        /// Decides which of the gated public setters take effect. It changes only through the
        /// constructors and CloneForFrame.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private ProcessingSourceType sourceType;
        /// <summary>
        /// A null value in any of these fields means the item does not apply to the current source.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private int? docNumber;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private int? docCount;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private int? pageNumber;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private int? pageCount;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private long? frameNumber;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private long? frameCount;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private double? frameRate;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private double? x;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private double? y;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private double? width;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private double? height;
        /// <summary>
        /// Kept as a string and turned into an XColor only when BackgroundColor is read.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private string backgroundColor;
        /// <summary>
        /// Unlike the other fields it is not nullable and defaults to false.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private bool handled;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private long? streamPosition;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private long? streamLength;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private string text;

        /// <summary>
        /// <p>ProcessingInfo constructor.</p>
        /// </summary>
        [Category("Settings")]
        [Description("ProcessingInfo constructor.")]
        public ProcessingInfo()
        {
            // With the source type Unknown, none of the four gated setters match, so DocNumber,
            // PageNumber, FrameNumber and StreamPosition stay null unless set internally.
            sourceType = ProcessingSourceType.Unknown;
        }

        /// <summary>
        /// All other fields keep their defaults: null for the nullable ones and false for handled.
        /// </summary>
        internal ProcessingInfo(ProcessingSourceType sourceType)
        {
            this.sourceType = sourceType;
        }

        /// <summary>
        /// Chains to the copy constructor, so every field of v is copied first and then the source
        /// type is replaced. For example, v with Page and pageNumber 4 passed with Document yields
        /// Document with pageNumber still 4.
        /// </summary>
        internal ProcessingInfo(ProcessingSourceType sourceType, ProcessingInfo v) : this(v)
        {
            this.sourceType = sourceType;
        }

        /// <summary>
        /// Copies each of the seventeen fields one to one. The strings are shared references, which
        /// is harmless because strings cannot be modified.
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
            handled = v.handled;
            streamPosition = v.streamPosition;
            streamLength = v.streamLength;
            text = v.text;
        }

        /// <summary>
        /// <p>The event type</p>
        /// </summary>
        [Category("Settings")]
        [Description("The event type")]
        public ProcessingSourceType SourceType
        {
            get
            {
                return sourceType;
            }
        }

        /// <summary>
        /// <p>The current document being processed, null if not applicable.</p>
        /// </summary>
        [Category("Settings")]
        [Description("The current document being processed, null if not applicable.")]
        public int? DocNumber
        {
            get
            {
                return docNumber;
            }
            set
            {
                // Writes are ignored, without error, unless the source type is Document. For
                // example, on a Page source, DocNumber = 3 leaves the previous value in place.
                if (sourceType == ProcessingSourceType.Document)
                {
                    docNumber = value;
                }
            }
        }

        /// <summary>
        /// Bypasses the source-type check so internal code can set the value for any source.
        /// </summary>
        internal void SetDocNumber(int? v)
        {
            docNumber = v;
        }

        /// <summary>
        /// <p>The total number of documents, null if not applicable.</p>
        /// </summary>
        [Category("Settings")]
        [Description("The total number of documents, null if not applicable.")]
        public int? DocCount
        {
            get
            {
                return docCount;
            }
        }

        /// <summary>
        /// DocCount has no public setter, so this and the explicit interface member are the only
        /// ways to set it.
        /// </summary>
        internal void SetDocCount(int? v)
        {
            docCount = v;
        }

        /// <summary>
        /// <p>The current page being processed, null if not applicable.</p>
        /// </summary>
        [Category("Settings")]
        [Description("The current page being processed, null if not applicable.")]
        public int? PageNumber
        {
            get
            {
                return pageNumber;
            }
            set
            {
                // Only a Page source accepts the value; other source types silently keep the old
                // one.
                if (sourceType == ProcessingSourceType.Page)
                {
                    pageNumber = value;
                }
            }
        }

        /// <summary>
        /// Sets the page number regardless of source type, unlike the public setter.
        /// </summary>
        internal void SetPageNumber(int? v)
        {
            pageNumber = v;
        }

        /// <summary>
        /// <p>The total number of pages, null if not applicable.</p>
        /// </summary>
        [Category("Settings")]
        [Description("The total number of pages, null if not applicable.")]
        public int? PageCount
        {
            get
            {
                return pageCount;
            }
        }

        internal void SetPageCount(int? v)
        {
            pageCount = v;
        }

        /// <summary>
        /// <p>The current frame being processed, null if not applicable.</p>
        /// </summary>
        [Category("Settings")]
        [Description("The current frame being processed, null if not applicable.")]
        public long? FrameNumber
        {
            get
            {
                return frameNumber;
            }
            set
            {
                // Only a MultiFrameImage source accepts the value; other source types keep the old
                // one.
                if (sourceType == ProcessingSourceType.MultiFrameImage)
                {
                    frameNumber = value;
                }
            }
        }

        /// <summary>
        /// Sets the frame number regardless of source type.
        /// </summary>
        internal void SetFrameNumber(long? v)
        {
            frameNumber = v;
        }

        /// <summary>
        /// <p>The total number of frames, null if not applicable.</p>
        /// </summary>
        [Category("Settings")]
        [Description("The total number of frames, null if not applicable.")]
        public long? FrameCount
        {
            get
            {
                return frameCount;
            }
        }

        internal void SetFrameCount(long? v)
        {
            frameCount = v;
        }

        /// <summary>
        /// <p>The number of frames per second, null if not applicable.</p>
        /// </summary>
        [Category("Settings")]
        [Description("The number of frames per second, null if not applicable.")]
        public double? FrameRate
        {
            get
            {
                return frameRate;
            }
        }

        /// <summary>
        /// FrameRate is not part of the explicit interface members below, so this method is the
        /// only writer after construction.
        /// </summary>
        internal void SetFrameRate(double? v)
        {
            frameRate = v;
        }

        /// <summary>
        /// <p>The object's horizontal location, null if not applicable.</p>
        /// </summary>
        [Category("Settings")]
        [Description("The object's horizontal location, null if not applicable.")]
        public double? X
        {
            get
            {
                return x;
            }
        }

        internal void SetX(double? v)
        {
            x = v;
        }

        /// <summary>
        /// <p>The object's vertical location, null if not applicable.</p>
        /// </summary>
        [Category("Settings")]
        [Description("The object's vertical location, null if not applicable.")]
        public double? Y
        {
            get
            {
                return y;
            }
        }

        internal void SetY(double? v)
        {
            y = v;
        }

        /// <summary>
        /// <p>The object's width, null if not applicable.</p>
        /// </summary>
        [Category("Settings")]
        [Description("The object's width, null if not applicable.")]
        public double? Width
        {
            get
            {
                return width;
            }
        }

        internal void SetWidth(double? v)
        {
            width = v;
        }

        /// <summary>
        /// <p>The object's height, null if not applicable.</p>
        /// </summary>
        [Category("Settings")]
        [Description("The object's height, null if not applicable.")]
        public double? Height
        {
            get
            {
                return height;
            }
        }

        internal void SetHeight(double? v)
        {
            height = v;
        }

        /// <summary>
        /// <p>The object's background color, null if not applicable.</p>
        /// </summary>
        [Category("Settings")]
        [Description("The object's background color, null if not applicable.")]
        public XColor BackgroundColor
        {
            get
            {
                if (backgroundColor == null)
                {
                    return null;
                }
                // A new XColor is built on every read, so changing the returned object does not
                // change the stored string. Each call returns a different instance.
                return new XColor() { String = backgroundColor };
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
            get
            {
                return handled;
            }
            // Unlike the number setters this one has no source-type check, so any handler can mark
            // any source as handled.
            set
            {
                handled = value;
            }
        }

        internal void SetHandled(bool v)
        {
            handled = v;
        }

        /// <summary>
        /// <p>The stream position, null if not applicable.</p>
        /// </summary>
        [Category("Settings")]
        [Description("The stream position, null if not applicable.")]
        public long? StreamPosition
        {
            get
            {
                return streamPosition;
            }
            set
            {
                // Stored only for Text, Path, FormXObject, Shading and Image sources; for any
                // other type the assignment is ignored.
                if (sourceType == ProcessingSourceType.Text || sourceType == ProcessingSourceType.Path || sourceType == ProcessingSourceType.FormXObject || sourceType == ProcessingSourceType.Shading || sourceType == ProcessingSourceType.Image)
                {
                    streamPosition = value;
                }
            }
        }

        /// <summary>
        /// Sets the position regardless of source type, unlike the public setter.
        /// </summary>
        internal void SetStreamPosition(long? v)
        {
            streamPosition = v;
        }

        /// <summary>
        /// <p>The stream length, null if not applicable.</p>
        /// </summary>
        [Category("Settings")]
        [Description("The stream length, null if not applicable.")]
        public long? StreamLength
        {
            get
            {
                return streamLength;
            }
        }

        internal void SetStreamLength(long? v)
        {
            streamLength = v;
        }

        /// <summary>
        /// <p>The object text, null if not applicable.</p>
        /// </summary>
        [Category("Settings")]
        [Description("The object text, null if not applicable.")]
        public string Text
        {
            get
            {
                return text;
            }
        }

        internal void SetText(string v)
        {
            text = v;
        }

        /// <summary>
        /// The object initializer runs after the copy constructor, so these four fields override
        /// the copied ones while everything else is kept. For example, a Page info with pageNumber
        /// 2 cloned for frame 5 of 10 keeps pageNumber 2 and gets frameNumber 5 and frameCount 10.
        /// </summary>
        internal ProcessingInfo CloneForFrame(ProcessingSourceType sourceType, long? frameNumber, long? frameCount, bool handled)
        {
            return new ProcessingInfo(this)
            {
                sourceType = sourceType,
                frameNumber = frameNumber,
                frameCount = frameCount,
                handled = handled
            };
        }

        /// <summary>
        /// The cast keeps the numeric value of the enum, so each ProcessingSourceType member must
        /// have the same value as the matching OperationSourceType member for the names to agree.
        /// </summary>
        WebAlvetor.ABCpdf14.Internal.OperationSourceType
        WebAlvetor.ABCpdf14.Internal.IOperationProcessingInfo.SourceType
        { get { return (WebAlvetor.ABCpdf14.Internal.OperationSourceType)sourceType; } }

        /// <summary>
        /// These explicit members write their fields directly, with none of the source-type checks
        /// of the public setters. They are reachable only through an IOperationProcessingInfo
        /// reference.
        /// </summary>
        void WebAlvetor.ABCpdf14.Internal.IOperationProcessingInfo.SetPageNumber(int? value) { pageNumber = value; }
        void WebAlvetor.ABCpdf14.Internal.IOperationProcessingInfo.SetPageCount(int? value) { pageCount = value; }
        void WebAlvetor.ABCpdf14.Internal.IOperationProcessingInfo.SetDocNumber(int? value) { docNumber = value; }
        void WebAlvetor.ABCpdf14.Internal.IOperationProcessingInfo.SetDocCount(int? value) { docCount = value; }

        /// <summary>
        /// Width and height have no public setters, so these members and the internal Set methods
        /// are the only ways to change them.
        /// </summary>
        void WebAlvetor.ABCpdf14.Internal.IOperationProcessingInfo.SetWidth(double? value) { width = value;}
        void WebAlvetor.ABCpdf14.Internal.IOperationProcessingInfo.SetHeight(double? value) { height = value;}

        void WebAlvetor.ABCpdf14.Internal.IOperationProcessingInfo.SetHandled(bool value) { handled = value;}

        /// <summary>
        /// Here StreamPosition is set without the check for a Text, Path, FormXObject, Shading or
        /// Image source that the public setter applies.
        /// </summary>
        void WebAlvetor.ABCpdf14.Internal.IOperationProcessingInfo.SetStreamPosition(long? value) { streamPosition = value; }
        void WebAlvetor.ABCpdf14.Internal.IOperationProcessingInfo.SetStreamLength(long? value) { streamLength = value; }

        /// <summary>
        /// Text has no public setter, so this member and SetText are its only writers.
        /// </summary>
        void WebAlvetor.ABCpdf14.Internal.IOperationProcessingInfo.SetText(string value) { text = value; }

    }

}
