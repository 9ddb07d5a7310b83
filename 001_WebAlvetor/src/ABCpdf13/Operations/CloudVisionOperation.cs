using System;
using System.Diagnostics;
using System.Net.Http;
using System.Threading.Tasks;
using WebAlvetor.ABCpdf14.Atoms;
using System.Collections.Generic;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Operations
{
    /// <summary>
    /// Provides optical character recognition (OCR) facilities through Google's
    /// Cloud Vision API.
    /// </summary>
    public class CloudVisionOperation
    {
        #region Private fields
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal Doc _doc;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        List<int> _pages = new List<int>();
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private CloudOp _op;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _addWords = true;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private XColor _wordColor;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private XColor _paraColor;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private XColor _blockColor;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private XColor _confidenceColor;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Func<string, Task<string>> _fn;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _flatten = true;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _key = string.Empty;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _retryCount = 3;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private double _dpi = 72;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _rotationRound = 10;//nearest 10 degrees
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _minSize = 20;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _maxSize = 1200;
        #endregion Private fields


        private CloudVisionOperation()
        {
        }



        /// <summary>
        /// Initializes a new instance of the CloudVisionOperation class.
        /// </summary>
        /// <param name="doc">The document.</param>
        public CloudVisionOperation(Doc doc)
        {
            // Construction requires a document; null is rejected here.
            if (doc == null)
                throw new NullReferenceException("Doc");
            _doc = doc;
        }

        #region Public Properties


        /// <summary>
        /// Gets or sets HttpClient used by the operation.
        /// </summary>
        /// <value>The HttpClient.</value>
        /// <remarks>
        /// This property is static so shared by all instances of the operation.
        /// </remarks>
        public static HttpClient Client
        {
            get { return CloudVisionRequest.Client; }
            set { CloudVisionRequest.Client = value; }
        }


        /// <summary>
        /// Specifies to add detected words or only plain scanned page.
        /// </summary>
        /// <value>
        /// Boolean value indicating to add detected words or only plain scanned page.
        /// </value>
        public bool AddWords
        {
            get { return _addWords; }
            set { _addWords = value; }
        }


        /// <summary>
        /// Get or set the color of word outline in the generated text.
        /// </summary>
        /// <value>
        /// Edging color.
        /// </value>
        public XColor WordColor
        {
            get { return _wordColor; }
            set { _wordColor = value; }
        }


        /// <summary>
        /// Get or set the color of paragraph outline in the generated text.
        /// </summary>
        /// <value>
        /// Edging color.
        /// </value>
        public XColor ParaColor
        {
            get { return _paraColor; }
            set { _paraColor = value; }
        }


        /// <summary>
        /// Get or set the color of block outline in the generated text.
        /// </summary>
        /// <value>
        /// Edging color.
        /// </value>
        public XColor BlockColor
        {
            get { return _blockColor; }
            set { _blockColor = value; }
        }


        /// <summary>
        /// Get or set the color of confidence blocking in the generated text.
        /// </summary>
        /// <value>
        /// Blocking color.
        /// </value>
        public XColor ConfidenceColor
        {
            get { return _confidenceColor; }
            set { _confidenceColor = value; }
        }


        /// <summary>
        /// Specifies whether to flatten annotations on the document.
        /// </summary>
        /// <value>
        /// Specifies whether to flatten annotations on the document.
        /// </value>
        public bool Flatten
        {
            get { return _flatten; }
            set { _flatten = value; }
        }


        /// <summary>
        /// Gets or sets api key for Google Cloud Vision.
        /// </summary>
        /// <value>The API key.</value>
        public string ApiKey
        {
            get { return _key; }
            set { _key = value; }
        }


        /// <summary>
        /// Gets or sets the retry count for unsuccessful requests.
        /// </summary>
        /// <value>The retry count.</value>
        public int RetryCount
        {
            get { return _retryCount; }
            set { _retryCount = value; }
        }


        /// <summary>
        /// Gets or sets the dots-per-inch resolution for image scanning.
        /// </summary>
        /// <value>The DPI.</value>
        public double Dpi
        {
            get { return _dpi; }
            set { _dpi = value; }
        }


        /// <summary>
        /// Gets or sets the rounding in degress for image flips.
        /// </summary>
        /// <value>The degrees.</value>
        public int AngleRounding
        {
            get { return _rotationRound; }
            set { _rotationRound = value; }
        }


        /// <summary>
        /// Gets or sets the minimum size for scanned images.
        /// </summary>
        /// <value>The minimum size.</value>
        public int MinimumSize
        {
            get { return _minSize; }
            set { _minSize = value; }
        }


        /// <summary>
        /// Gets or sets the maximum size for scanned images.
        /// </summary>
        /// <value>The maximum size.</value>
        public int MaximumSize
        {
            get { return _maxSize; }
            set { _maxSize = value; }
        }


        /// <summary>
        /// Gets or sets the callback for Google Cloud Vision operations.
        /// </summary>
        /// <value>The callback.</value>
        public Func<string, Task<string>> CloudVisionTask
        {
            get { return _fn; }
            set { _fn = value; }
        }
        #endregion Public Properties


        /// <summary>
        /// Adds all pages in the document to the scan jobs.
        /// </summary>
        public void AddPages()
        {
            var count = _doc.PageCount;
            for (int i = 1; i <= count; i++)
                AddPage(i);
        }


        /// <summary>
        /// Adds a specified page of the document to the scan jobs.
        /// </summary>
        /// <param name="page">The 1 based page number.</param>
        public void AddPage(int page)
        {
            _pages.Add(page);
        }


        /// <summary>
        /// Starts Cloud Vision OCR after setting the correct pages.
        /// </summary>
        public void StartOcr()
        {
            // Duplicate page numbers are removed and pages are sorted so that each page is sent
            // once, in order.
            var hash = new HashSet<int>(_pages.ToArray());
            var pages = new List<int>(hash);
            pages.Sort();
            var o = new OcrOp(this);
            // Replaces any earlier run; only the latest operation is tracked for progress and
            // waiting.
            _op = o;
            for (int i = 0; i < pages.Count; i++)
                o.AddPage(pages[i]);
        }


        /// <summary>
        /// Tags the sourcing images in the PDF content with metadata.
        /// </summary>
        public void TagImages()
        {
            // Images are filtered by pixel area, so MinimumSize acts as the side of an equivalent
            // square; for example 20 gives 400 pixels.
            long minimum = MinimumSize * MinimumSize;
            // Shared across pages so that an image resource used on several pages is labelled only
            // once.
            var seen = new HashSet<int>();
            var list = new List<PixMap>();
            for (int p = 0; p < _pages.Count; p++)
            {
                // Changes the document's current page as a side effect.
                _doc.PageNumber = _pages[p];
                var page = (Page)_doc.ObjectSoup[_doc.Page];
                foreach (var a in page.GetResourcesByType(KnownNames.XObject, true, true, false, true, seen))
                {
                    var o = page.ResolveObj(a) as PixMap;
                    if (o != null && (o.Width * o.Height) >= minimum)
                        list.Add(o);
                }
            }
            var op = new LabelOp(this);
            _op = op;
            for (int i = 0; i < list.Count; i++)
                op.AddImage(list[i]);
        }


        /// <summary>
        /// The number of pages processed.
        /// </summary>
        public int ProgressNow
        {
            // These throw if no OCR or tagging run has been started, because _op is still null.
            get { return _op.GetTaskCompletions(); }
        }


        /// <summary>
        /// The total number of pages to process.
        /// </summary>
        public int ProgressMax
        {
            get { return _op.GetTaskCount(); }
        }


        /// <summary>
        /// Waits for all pages to complete scanning by the service or errors out.
        /// </summary>
        public void WaitAll()
        {
            // Does nothing if no run has been started or the previous run has already been
            // collected.
            if (_op == null)
                return;
            _op.Retry(RetryCount);
            for (int t = 0; t < _op._tasks.Count; t++)
            {
                var task = _op._tasks[t];
                // Results are added only after all requests have finished or the retries have run
                // out.
                task.AddContent();
                var ocrTask = task as OcrTask;
                if (ocrTask != null &&
                    ocrTask.wordCount > 0 &&
                    Flatten)
                {
                    // Flattens the whole document each time an OCR task with words is found, so it
                    // may run more than once.
                    _doc.Flatten();
                }
            }
            // Clears the run, so the progress properties cannot be read until another run starts.
            _op = null;
        }
    }
}
