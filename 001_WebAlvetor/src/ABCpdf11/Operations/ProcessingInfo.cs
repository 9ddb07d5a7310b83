/*
 * Carries details about one item reported by a processing event: document, page or frame position
 * and counts, frame rate, geometry, background colour, stream position and length, text, and a
 * Handled flag. A null value means the detail does not apply. SourceType is fixed when the object
 * is built, and the public setters check it: a value is stored only when it fits that source type,
 * and a mismatched write is dropped without error. The internal Set methods and the explicit
 * IOperationProcessingInfo members write the fields with no check. The copy constructors and
 * CloneForFrame build new instances from an existing one, replacing the source type and, for
 * frames, the frame numbers.
 */
using System.ComponentModel;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf11.Operations
{
    /// <summary>Provides generic information related to the ProcessingObject event.</summary>

    [Category("Settings")]
    [Description("Provides generic information related to the ProcessingObject event.")]
    public class ProcessingInfo : IOperationProcessingInfo
    {
        /// <summary>
        /// There is no setter, so the source type can change only by building a new instance
        /// through a constructor or CloneForFrame.
        /// </summary>
        private ProcessingSourceType mSourceType;
        /// <summary>
        /// Nullable counters and positions; null means the detail does not apply to the current
        /// source type.
        /// </summary>
        private int? mDocNumber;
        private int? mDocCount;
        private int? mPageNumber;
        private int? mPageCount;
        private long? mFrameNumber;
        private long? mFrameCount;
        private double? mFrameRate;
        private double? mX;
        private double? mY;
        private double? mWidth;
        private double? mHeight;
        /// <summary>
        /// Stored as a string; the BackgroundColor getter builds an XColor from it each time it is
        /// read.
        /// </summary>
        private string mBackgroundColor;
        /// <summary>
        /// Unlike the other settable members, Handled can be written by the public setter for any
        /// source type.
        /// </summary>
        private bool mHandled;
        private long? mStreamPosition;
        private long? mStreamLength;
        private string mText;

        /// <summary>ProcessingInfo constructor.</summary>

        [Category("Settings")]
        [Description("ProcessingInfo constructor.")]
        public ProcessingInfo()
        {
            // With Unknown as the source type, the public setters for DocNumber, PageNumber,
            // FrameNumber and StreamPosition all ignore writes; Handled is the only value a
            // handler can change.
            mSourceType = ProcessingSourceType.Unknown;
        }

        internal ProcessingInfo(ProcessingSourceType sourceType)
        {
            mSourceType = sourceType;
        }

        /// <summary>
        /// Chains to the copy constructor first and then replaces the source type, so every other
        /// field comes from v.
        /// </summary>
        internal ProcessingInfo(ProcessingSourceType sourceType, ProcessingInfo v) : this(v)
        {
            this.mSourceType = sourceType;
        }

        /// <summary>
        /// Field-by-field copy. The two reference fields are strings, so the copy shares no state
        /// that can change with v.
        /// </summary>
        internal ProcessingInfo(ProcessingInfo v)
        {
            this.mSourceType = v.mSourceType;
            this.mDocNumber = v.mDocNumber;
            this.mDocCount = v.mDocCount;
            this.mPageNumber = v.mPageNumber;
            this.mPageCount = v.mPageCount;
            this.mFrameNumber = v.mFrameNumber;
            this.mFrameCount = v.mFrameCount;
            this.mFrameRate = v.mFrameRate;
            this.mX = v.mX;
            this.mY = v.mY;
            this.mWidth = v.mWidth;
            this.mHeight = v.mHeight;
            this.mBackgroundColor = v.mBackgroundColor;
            this.mHandled = v.mHandled;
            this.mStreamPosition = v.mStreamPosition;
            this.mStreamLength = v.mStreamLength;
            this.mText = v.mText;
        }

        /// <summary>The event type</summary>

        [Category("Settings")]
        [Description("The event type")]
        public ProcessingSourceType SourceType
        {
            get { return mSourceType; }
        }

        /// <summary>The current document being processed, null if not applicable.</summary>

        [Category("Settings")]
        [Description("The current document being processed, null if not applicable.")]
        public int? DocNumber
        {
            get { return mDocNumber; }
            set
            {
                // For example, on a Page-type instance, setting DocNumber = 3 leaves mDocNumber
                // unchanged and raises no exception.
                if (mSourceType != ProcessingSourceType.Document)
                {
                    return;
                }
                mDocNumber = value;
            }
        }

        /// <summary>
        /// Internal path that sets the document number whatever the source type is.
        /// </summary>
        internal void SetDocNumber(int? v)
        {
            this.mDocNumber = v;
        }

        /// <summary>The total number of documents, null if not applicable.</summary>

        [Category("Settings")]
        [Description("The total number of documents, null if not applicable.")]
        public int? DocCount
        {
            // Read-only to callers; only the internal or interface setters change it.
            get { return mDocCount; }
        }

        internal void SetDocCount(int? v)
        {
            this.mDocCount = v;
        }

        /// <summary>The current page being processed, null if not applicable.</summary>

        [Category("Settings")]
        [Description("The current page being processed, null if not applicable.")]
        public int? PageNumber
        {
            get { return mPageNumber; }
            set
            {
                // Writes are accepted only for the Page source type; for any other type the
                // assignment is silently dropped.
                if (mSourceType != ProcessingSourceType.Page)
                {
                    return;
                }
                mPageNumber = value;
            }
        }

        internal void SetPageNumber(int? v)
        {
            this.mPageNumber = v;
        }

        /// <summary>The total number of pages, null if not applicable.</summary>

        [Category("Settings")]
        [Description("The total number of pages, null if not applicable.")]
        public int? PageCount
        {
            get { return mPageCount; }
        }

        internal void SetPageCount(int? v)
        {
            this.mPageCount = v;
        }

        /// <summary>The current frame being processed, null if not applicable.</summary>

        [Category("Settings")]
        [Description("The current frame being processed, null if not applicable.")]
        public long? FrameNumber
        {
            get { return mFrameNumber; }
            set
            {
                // Writes are accepted only for MultiFrameImage; for still images and other types
                // the frame number stays as it was.
                if (mSourceType != ProcessingSourceType.MultiFrameImage)
                {
                    return;
                }
                mFrameNumber = value;
            }
        }

        internal void SetFrameNumber(long? v)
        {
            this.mFrameNumber = v;
        }

        /// <summary>The total number of frames, null if not applicable.</summary>

        [Category("Settings")]
        [Description("The total number of frames, null if not applicable.")]
        public long? FrameCount
        {
            get { return mFrameCount; }
        }

        internal void SetFrameCount(long? v)
        {
            this.mFrameCount = v;
        }

        /// <summary>The number of frames per second, null if not applicable.</summary>

        [Category("Settings")]
        [Description("The number of frames per second, null if not applicable.")]
        public double? FrameRate
        {
            get { return mFrameRate; }
        }

        internal void SetFrameRate(double? v)
        {
            this.mFrameRate = v;
        }

        /// <summary>The object's horizontal location, null if not applicable.</summary>

        [Category("Settings")]
        [Description("The object's horizontal location, null if not applicable.")]
        public double? X
        {
            get { return mX; }
        }

        internal void SetX(double? v)
        {
            this.mX = v;
        }

        /// <summary>The object's vertical location, null if not applicable.</summary>

        [Category("Settings")]
        [Description("The object's vertical location, null if not applicable.")]
        public double? Y
        {
            get { return mY; }
        }

        internal void SetY(double? v)
        {
            this.mY = v;
        }

        /// <summary>The object's width, null if not applicable.</summary>

        [Category("Settings")]
        [Description("The object's width, null if not applicable.")]
        public double? Width
        {
            get { return mWidth; }
        }

        internal void SetWidth(double? v)
        {
            this.mWidth = v;
        }

        /// <summary>The object's height, null if not applicable.</summary>

        [Category("Settings")]
        [Description("The object's height, null if not applicable.")]
        public double? Height
        {
            get { return mHeight; }
        }

        internal void SetHeight(double? v)
        {
            this.mHeight = v;
        }

        /// <summary>The object's background color, null if not applicable.</summary>

        [Category("Settings")]
        [Description("The object's background color, null if not applicable.")]
        public XColor BackgroundColor
        {
            // Returns a new XColor on each call, so changing the returned object does not change
            // the stored colour string.
            get { return null == mBackgroundColor ? null : new XColor() { String = this.mBackgroundColor }; }
        }

        internal void SetBackgroundColor(string v)
        {
            this.mBackgroundColor = v;
        }

        /// <summary>Indicates whether the source has been handled by the event handler.</summary>

        [Category("Settings")]
        [Description("Indicates whether the source has been handled by the event handler.")]
        public bool Handled
        {
            get { return mHandled; }
            set { mHandled = value; }
        }

        internal void SetHandled(bool v)
        {
            this.mHandled = v;
        }

        /// <summary>The stream position, null if not applicable.</summary>

        [Category("Settings")]
        [Description("The stream position, null if not applicable.")]
        public long? StreamPosition
        {
            get { return mStreamPosition; }
            set
            {
                // Writes are accepted only for the Text, Path, FormXObject, Shading and Image
                // source types; for Page, Document and others they are dropped.
                if (mSourceType != ProcessingSourceType.Text && mSourceType != ProcessingSourceType.Path && mSourceType != ProcessingSourceType.FormXObject && mSourceType != ProcessingSourceType.Shading && mSourceType != ProcessingSourceType.Image)
                {
                    return;
                }
                mStreamPosition = value;
            }
        }

        /// <summary>
        /// Internal setter with no source-type check; processing code uses it to record positions
        /// whatever the source type is.
        /// </summary>
        internal void SetStreamPosition(long? v)
        {
            this.mStreamPosition = v;
        }

        /// <summary>The stream length, null if not applicable.</summary>

        [Category("Settings")]
        [Description("The stream length, null if not applicable.")]
        public long? StreamLength
        {
            get { return mStreamLength; }
        }

        internal void SetStreamLength(long? v)
        {
            this.mStreamLength = v;
        }

        /// <summary>The object text, null if not applicable.</summary>

        [Category("Settings")]
        [Description("The object text, null if not applicable.")]
        public string Text
        {
            get { return mText; }
        }

        internal void SetText(string v)
        {
            this.mText = v;
        }

        /// <summary>
        /// Derives per-frame info from a parent instance.
        /// </summary>
        internal ProcessingInfo CloneForFrame(ProcessingSourceType sourceType, 
            long? frameNumber, long? frameCount, bool handled)
        {
            // The object initializer runs after the copy constructor, so these four fields replace
            // the copied values; everything else, such as page numbers and geometry, is kept from
            // this instance.
            return new ProcessingInfo(this) 
            { 
                mSourceType = sourceType, mFrameNumber = frameNumber, mFrameCount = frameCount, mHandled = handled 
            };
        }

        OperationSourceType IOperationProcessingInfo.SourceType
        {
            // The cast converts by underlying numeric value, so each ProcessingSourceType value
            // maps to whichever OperationSourceType member has the same number.
            get { return (OperationSourceType)mSourceType; }
        }

        /// <summary>
        /// Explicit interface members. They can only be reached through an IOperationProcessingInfo
        /// reference, and they write fields directly without the source-type checks the public
        /// setters apply.
        /// </summary>
        void IOperationProcessingInfo.SetPageNumber(int? v) { this.mPageNumber = v; }
        void IOperationProcessingInfo.SetPageCount(int? v) { this.mPageCount = v; }
        void IOperationProcessingInfo.SetDocNumber(int? v) { this.mDocNumber = v; }
        void IOperationProcessingInfo.SetDocCount(int? v) { this.mDocCount = v; }
        void IOperationProcessingInfo.SetWidth(double? v) { this.mWidth = v; }
        void IOperationProcessingInfo.SetHeight(double? v) { this.mHeight = v; }
        void IOperationProcessingInfo.SetHandled(bool v) { this.mHandled = v; }
        void IOperationProcessingInfo.SetStreamPosition(long? v) { this.mStreamPosition = v; }
        void IOperationProcessingInfo.SetStreamLength(long? v) { this.mStreamLength = v; }
        void IOperationProcessingInfo.SetText(string v) { this.mText = v; }
    }
}
