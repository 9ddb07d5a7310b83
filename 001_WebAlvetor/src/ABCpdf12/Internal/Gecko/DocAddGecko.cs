/*
 * Adds a web page or an HTML string to an NDoc as a Gecko-rendered image item. AddHtml saves the
 * markup to a UTF-8 temp file and hands that file's URI to AddUrl. AddUrl picks a layout width,
 * may download the page to a local temp file first, and makes a sizing pass through
 * AddImageUrlGecko with a PageInfo callback. It then renders through a GeckoRpc progress object,
 * retrying on failure. Most failures are stored in Exception rather than thrown, so callers should
 * check it after each call.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using WebAlvetor.ABCpdf12.Internal.BinaryFilter;

namespace WebAlvetor.ABCpdf12.Internal.Gecko
{
    internal sealed partial class DocAddGecko
    {
        NDoc _doc;
        NHtmlOptions _docOpts;
        HtmlManagedOptions _options;
        /// <summary>
        /// A width in pixels that overrides the media-based width when it is nonzero.
        /// </summary>
        int _forceWidth;
        Exception _exception;

        public DocAddGecko(NDoc doc, HtmlManagedOptions options, int forceWidth)
        {
            _doc = doc;
            _docOpts = new NHtmlOptions(_doc);
            _options = options;
            _forceWidth = forceWidth;
        }

        public Exception Exception
        {
            get { return _exception; }
        }

        /// <summary>
        /// The writer is disposed first so its text is flushed before Gecko opens the file. The
        /// temp file itself lives until AddUrl has returned.
        /// </summary>
        public int AddHtml(String sHTML)
        {
            using TempFile tempFile = new(StringTable.Get(-1439096337));
            StreamWriter writer = new(tempFile.GetFileStream(), Encoding.UTF8);
            try
            {
                writer.Write(sHTML);
            }
            finally
            {
                writer.Dispose();
            }

            return this.AddUrl(new Uri(tempFile.Path).AbsoluteUri);
        }


        public int AddUrl(string url)
        {
            // A null or empty URL records an exception and returns 0 without contacting Gecko.
            if (String.IsNullOrEmpty(url))
            {
                _exception = PDFException.Create(StringTable.Get(-1439096557));
                return 0;
            }

            double width;
            int forceWidth = _forceWidth;
            // Pixel widths are scaled by 72/96, so an InitialWidth or forceWidth of 1024 becomes
            // 768. Print media uses the document rectangle width unchanged. Any other media type
            // records an exception and returns 0.
            if (forceWidth == 0)
            {
                MediaType mediaType = (MediaType)_docOpts.Media;
                switch (mediaType)
                {
                    case MediaType.Print:
                        width = new NRect.D(_doc.Rect).Width;
                        break;
                    case MediaType.Screen:
                        width = _docOpts.InitialWidth * 72.0 / 96.0;
                        break;
                    default:
                        _exception = PDFException.Create(StringTable.Get(-1439096566));
                        return 0;
                }
            }
            else
            {
                width = forceWidth * 72.0 / 96.0;
            }

            // Request the page from Gecko
            GeckoRpc.AddUrlProgress progress = null;
            GeckoRpc geckoRpc = null;
            int imageID = 0;
            TempFile tmpFile = null;
            try
            {
                string error;

                // Determine paging
                ManagedDelegate dataCallback;
                PageInfo page = new PageInfo();

                dataCallback = new ManagedDelegate(page.Receive);
                HttpStatusCode statusCode2;
                statusCode2 = 0;
                string headers = _docOpts.HttpAdditionalHeaders;
                MediaType mediaType2;
                mediaType2 = (MediaType)_docOpts.Media;

                // The page is downloaded here for screen media, request method 1, or extra
                // headers. Screen pages also pass through SheetPoisonFilter. url is then replaced
                // by the temp file's URI, and statusCode2 stays 0 unless the response is an
                // HttpWebResponse.
                if (mediaType2 == MediaType.Screen || _docOpts.RequestMethod == 1 || ABCWebClient.HasHeaders(headers))
                {
                    // Cache the whole page in a temp file
                    tmpFile = new TempFile(StringTable.Get(-1439096337));
                    using ABCWebClient wc = new(_docOpts, StringTable.Get(-1439096531), headers);
                    IBinaryFilter[] filters = (mediaType2 == MediaType.Screen) ? new IBinaryFilter[1] { new SheetPoisonFilter() } : null;
                    using (FileStream fileStream = new FileStream(tmpFile.Path, FileMode.OpenOrCreate))
                    {
                        wc.DownloadHtmlToFile(url, fileStream, filters);
                    }
                    if (wc.Response is HttpWebResponse resp)
                    {
                        statusCode2 = resp.StatusCode;
                    }

                    url = new Uri(tmpFile.Path).AbsoluteUri;
                }

                page.Options = null;
                page.ActualWidth = 0;
                page.ActualHeight = 0;
                // This is the sizing pass, with height 0, no options and page.Receive as the
                // callback. Its return value is ignored, and the size and options read afterwards
                // come from page.
                error = null; _doc.AddImageUrlGecko(width, 0, null, -201504, dataCallback, System.IntPtr.Zero, out error);

                double viewportWidth = 0;
                double viewportHeight = 0;
                if (error == null)
                {
                    // The measured size is scaled by 127/360 and raised by 0.001, so an
                    // ActualWidth of 720 gives a viewport width of 254.001.
                    viewportWidth = page.ActualWidth * 127.0 / 360.0 + 0.001;
                    viewportHeight = page.ActualHeight * 127.0 / 360.0 + 0.001;

                    bool doFramesets = _doc.GetInfoBool(0, StringTable.Get(-1439096676));

                    geckoRpc = new GeckoRpc(_docOpts, _options);

                    // Download and render the page
                    progress = new GeckoRpc.AddUrlProgress(geckoRpc, url, page.Options, viewportWidth, viewportHeight);
                    progress.Start(doFramesets);

                    // Perform add-url
                    int AIO_DOC_COUNT = _options == null ? 3 : _options.PoolRetryCount;
                    while (true)
                    {
                        // If GeckoRpc already holds an exception, the add is skipped and that
                        // exception becomes _exception. Otherwise the item from the previous
                        // attempt is deleted first, so only one image remains.
                        if ((_exception = geckoRpc.Exception) == null)
                        {
                            error = null;
                            // Clean the created imageID if necessary
                            if (imageID != 0)
                            {
                                _doc.DeleteItem(imageID);
                            }
                            try
                            {
                                imageID = _doc.AddImageUrlGecko(page.ActualWidth, page.ActualHeight, page.Options, (Int32)statusCode2, new ManagedDelegate(progress.ReadData), System.IntPtr.Zero, out error);
                            }
                            catch (Exception ex)
                            {
                                _exception = ex;
                            }
                        }
                        if (error == null && _exception == null)
                        {
                            break;
                        }
                        if (AIO_DOC_COUNT <= 0)
                        {
                            break;
                        }
                        // When progress cannot retry on its own, only one specific error text
                        // restarts the render with a fresh progress object. Any other error ends
                        // the loop.
                        if (progress.Retry())
                        {
                            // Retry
                        }
                        else if (geckoRpc.Exception == null)
                        {
                            if (error != StringTable.Get(-1439096650))
                            {
                                break;
                            }
                            progress.Complete(false);
                            progress.Dispose();
                            progress = new GeckoRpc.AddUrlProgress(geckoRpc, url, page.Options, viewportWidth, viewportHeight);
                            progress.Start(doFramesets);
                        }

                        AIO_DOC_COUNT -= 1;
                    }

                    // Completion is signaled with true even when the loop ended on a failure.
                    progress.Complete(true);
                    progress.Dispose();
                    progress = null;
                }

                // Error text becomes a PDFException that carries the GeckoRpc exception, except
                // when the RPC failed and the text equals one particular string. In that case, or
                // when there is no text but a stored failure, the RPC exception itself is
                // reported.
                if ((error != null && (geckoRpc == null || geckoRpc.Exception == null || error != StringTable.Get(-1439096664))))
                {
                    _exception = PDFException.Create(error, geckoRpc == null ? null : geckoRpc.Exception);
                }
                else if (geckoRpc.Exception != null && (error != null || _exception != null))
                {
                    _exception = geckoRpc.Exception;
                }

                return imageID;
            }
            finally
            {
                // Both objects are cleaned up even when an exception escapes. progress is already
                // null after a normal finish, so it is not disposed twice.
                if (tmpFile != null) tmpFile.Dispose();
                if (progress != null) progress.Dispose();
            }
        }

        private sealed partial class PageInfo
        {
            /// <summary>
            /// Read after the sizing pass. Options then goes to both AddUrlProgress and the render
            /// call.
            /// </summary>
            public byte[] Options;
            public double ActualWidth;
            public double ActualHeight;
        }
    }
}
