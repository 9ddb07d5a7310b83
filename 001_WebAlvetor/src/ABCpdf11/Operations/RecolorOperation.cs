/*
 * Recolors PDF pages into a chosen destination color space and hands out per-page pipes that
 * convert single colors. Each Recolor overload checks that a destination color space is set, makes
 * sure it exists in the page's object soup to get its ID, and then calls the native RecolorPage
 * method with that ID, the flags and an encoded options string. The options string carries the
 * rendering intent, the PreserveK setting, the sample count, the annotation and intent switches,
 * and a callback string from an OperationSentry. GetPipe creates a PipeMap on first use; the map
 * caches Pipe wrappers and is released in Dispose, after which any Pipe it handed out refuses to
 * convert.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf11.Operations
{
    /// <summary>
    /// An operation to recolor parts of a PDF.
    /// </summary>
    [Category("Component")]
    [Description("Operation to recolor pages in a document.")]
    public sealed class RecolorOperation : Operation
    {
        #region Constructors

        /// <summary>
        /// RecolorOperation constructor.
        /// </summary>
        [Category("Settings")]
        [Description("RecolorOperation constructor.")]
        public RecolorOperation()
        {
        }

		/// <summary>
		/// RecolorOperation destructor.
		/// </summary>
		[Category("Settings")]
		[Description("RecolorOperation destructor.")]
		~RecolorOperation()
        {
            // The finalizer passes false, so PipeMap.Dispose deletes only the native map and
            // leaves the managed Pipe list alone.
            Dispose(false);
        }

        #endregion

        #region Exposed Functions
        #region Dispose
        /// <summary>
        /// Dispose of the Operation.
        /// </summary>
        [Category("Settings")]
        [Description("Dispose of the Operation.")]
        protected override void Dispose(bool disposing)
        {
            if (mMap != null)
            {
                // Disposing the map clears each outstanding Pipe's back reference, so later
                // ConvertColor calls throw ObjectDisposedException.
                mMap.Dispose(disposing);
                // Setting this to null makes a second Dispose skip the map, and makes
                // Pipe.BanDispose treat the operation as disposed.
                mMap = null;
            }
            base.Dispose(disposing);
        }
        #endregion
        #region GetPipe
        /// <summary>
        /// Gets a pipe capable of converting individual colors.  The same pipe should only be used with the same page.
        /// </summary>
        [Category("Settings")]
        [Description("Gets or sets a value indicating whether annotations are to be recolored.")]
        public Pipe GetPipe(Page page, Atom source)
        {
            // The map is created lazily, so a GetPipe call after Dispose builds a fresh map.
            if (mMap == null)
            {
                mMap = new PipeMap();
            }
            // DestinationColorSpace must be set before this call, because its Atom is read here
            // without a null check.
            return mMap.GetPipe(this, page, source, mDestinationColorSpace.Atom);
        }
        #endregion
        #region ConvertAnnotations
        /// <summary>
        /// Gets or sets a value indicating whether annotations are to be recolored.
        /// </summary>
        [Category("Settings")]
        [Description("Gets or sets a value indicating whether annotations are to be recolored.")]
        public bool ConvertAnnotations
        {
            get { return mConvertAnnotations; }
            set { mConvertAnnotations = value; }
        }
        #endregion
        #region DestinationColorSpace
        /// <summary>
        /// Gets or sets a value indicating the destination ColorSpace.
        /// </summary>
        [Category("Settings")]
        [Description("Gets or sets the destination ColorSpace.")]
        public ColorSpace DestinationColorSpace
        {
            get { return mDestinationColorSpace; }
            set { mDestinationColorSpace = value; }
        }
        #endregion
        #region RenderingIntent
        /// <summary>
        /// Gets or sets a value indicating the default rendering intent.
        /// </summary>
        [Category("Settings")]
        [Description("Gets or sets the default rendering intent.")]
        public RenderingIntent RenderingIntent
        {
            get { return mRenderingIntent; }
            set { mRenderingIntent = value; }
        }
        #endregion
        #region AllowIntentChanges
        /// <summary>
        /// Gets or sets a value which determines 
        /// if content in the PDF is allowed to override the default rendering intent.
        /// </summary>
        [Category("Settings")]
        [Description("Gets or sets a value which determines if content in the PDF is allowed to override the default rendering intent.")]
        public bool AllowIntentChanges
        {
            get { return mAllowIntentChanges; }
            set { mAllowIntentChanges = value; }
        }
        #endregion
        #region PreserveK
        /// <summary>
        /// Gets or sets a value which determines if the current rendering intent should preserve black during conversions in CMYK.
        /// </summary>
        [Category("Settings")]
        [Description("Gets or sets a value which determines if the current rendering intent should preserve black during conversions in CMYK.")]
        public bool PreserveK
        {
            get { return mPreserveK; }
            set { mPreserveK = value; }
        }
        #endregion
        /// <summary>
        /// Gets or sets the number of type0 function samples to generate.
        /// Must be between 64 and 1000.
        /// </summary>
        [Category("Settings")]
        [Description("Gets or sets the number of type0 function samples to generate (between 64 and 1000).")]
        public int Type0SampleCount
        {
            get { return mType0SampleCount; }
            // The value is clamped rather than rejected: 20 becomes 64, 5000 becomes 1000, and 300
            // is kept.
            set { mType0SampleCount = Math.Max(64, Math.Min(value, 1000)); }
        }
        #region Recolor
        /// <summary>
        /// Recolors a document.
        /// </summary>
        [Category("Operation")]
        [Description("Recolors a document.")]
        public void Recolor(Doc doc)
        {
            // A whole document is recolored by handing its root Pages node to the Pages overload.
            Recolor(doc.ObjectSoup.Catalog.Pages);
        }
        /// <summary>
        /// Recolors a page.
        /// </summary>
        [Category("Operation")]
        [Description("Recolors a page.")]
        public void Recolor(Page page)
        {
            // The color space is checked before the page's soup is touched, so a missing setting
            // fails before anything is added.
            if (mDestinationColorSpace == null) throw WebAlvetor.ABCpdf14.PDFException.Create("OP_DestinationColorSpaceIsNull");
            ObjectSoup pageObjects = page.mObjects;
            if (pageObjects == null)
            {
                throw WebAlvetor.ABCpdf14.PDFException.Create("OB_NoSoup");
            }
            int csId;
            // The color space must be in the page's soup so that the ID passed to the native call
            // refers to an object in that soup.
            if (!pageObjects.Contains(mDestinationColorSpace))
            {
                csId = pageObjects.Add(mDestinationColorSpace);
            }
            else
            {
                csId = mDestinationColorSpace.ID;
            }
            int flags = GetTextFlags();
            // The callback data is tied to this page's soup so the native side can reach it
            // through the sentry's callback.
            CallbackData cd = new CallbackData(this, pageObjects);
            OperationSentry s = new OperationSentry(new OperationCallbackDelegate(cd.Callback));
            // The sentry's callback string is embedded in the options text, which is how the
            // native call finds the callback.
            string opData = GetTextOptions(s.GetCallbackDataString());
            page.mIndirectObject.InvokeMethod(XMethod.RecolorPage, csId, flags, opData);
            // These KeepAlive calls keep the sentry, the callback data and the page reachable
            // until the native call has returned.
            s.KeepAlive();
			cd.KeepAlive();
			GC.KeepAlive(page);
		}
        /// <summary>
        /// Recolors the pages referenced by a Pages IndirectObjects.
        /// </summary>
        [Category("Operation")]
        [Description("Recolors the pages referenced by a Pages IndirectObjects.")]
        public void Recolor(Pages pages)
        {
            // This check runs before the page list is read, so a missing color space throws even
            // when there are no pages.
            if (mDestinationColorSpace == null) throw WebAlvetor.ABCpdf14.PDFException.Create("OP_DestinationColorSpaceIsNull");
            List<Page> l = pages.GetDescendantPageList();
            if (l.Count <= 0)
            {
                return;
            }
            // All pages are checked first, so a page without a soup throws before any page has
            // been recolored.
            foreach (Page page in l)
            {
                if (page.mObjects == null)
                {
                    throw WebAlvetor.ABCpdf14.PDFException.Create("OB_NoSoup");
                }
            }
            int flags = GetTextFlags();
            ObjectSoup? pageObjects;
            CallbackData cd = new CallbackData(this);
            OperationSentry s = new OperationSentry(new OperationCallbackDelegate(cd.Callback));
            string cbString = s.GetCallbackDataString();
            // Zero means the ID has not been resolved yet. It is resolved once, from the first
            // page's soup, and reused for every later page.
            int csId = 0;
            foreach (Page page in l)
            {
                pageObjects = page.mObjects;
                if (csId == 0)
                {
                    if (!pageObjects.Contains(mDestinationColorSpace))
                    {
                        csId = pageObjects.Add(mDestinationColorSpace);
                    }
                    else
                    {
                        csId = mDestinationColorSpace.ID;
                    }
                }
                // The single callback object is pointed at the current page's soup before each
                // native call.
                cd.SetSoup(pageObjects);
                // The options are rebuilt for each page but always carry the same callback string.
                string opData = GetTextOptions(cbString);
                page.mIndirectObject.InvokeMethod(XMethod.RecolorPage, csId, flags, opData);
                GC.KeepAlive(page);
            }
            // The sentry and callback data are kept alive across the whole loop, because every
            // page's call uses the same callback string.
            s.KeepAlive();
            cd.KeepAlive();
        }
        #endregion
        #endregion

        #region Internal Functions
        #region GetTextOptions
        private string GetTextOptions(string callbackData)
        {
            // PreserveK is merged into a base value of 0, and the remaining arguments are passed
            // as null or 0.
            return WebAlvetor.ABCpdf14.Operations.RecolorOperation.EncodeParameters(
                null, null, null, null,
                (int)mRenderingIntent, WebAlvetor.ABCpdf14.Operations.RecolorOperation.CombinePreserveK(0, mPreserveK),
                callbackData,
                mType0SampleCount,
                0,
                mConvertAnnotations,
                mAllowIntentChanges);
        }
        #endregion
        #region GetTextFlags
        private int GetTextFlags()
        {
            // Both Recolor overloads use the same flags, built here from a false argument.
            return WebAlvetor.ABCpdf14.Operations.RecolorOperation.GetFlags(false);
        }
        #endregion
        #endregion

        #region Nested types
        #region PipeMap
        /// <summary>
        /// Pairs a native pipe map with a list of managed Pipe wrappers, so the same native pipe
        /// always comes back as the same Pipe object.
        /// </summary>
        internal sealed class PipeMap
        {
            public PipeMap()
            {
                mPipeMap = NColorPipeMap.New();
                mPipeCollection = new List<Pipe>();
            }
            public void Dispose(bool disposing)
            {
                // Clearing each Pipe's back reference only happens when disposing is true, because
                // the finalizer path must not walk managed objects.
                if (disposing && mPipeCollection != null)
                {
                    foreach (Pipe pipe in mPipeCollection)
                    {
                        pipe._op = null;
                    }
                    mPipeCollection = null;
                }
                if (!mPipeMap.IsNull)
                {
                    // The native map is deleted and the field is reset to its default value.
                    mPipeMap.Delete();
                    mPipeMap = default(NColorPipeMap);
                }
            }
            public Pipe GetPipe(RecolorOperation op, Page page, Atom source, Atom destination)
            {
                // The lock serializes the lookup and any addition to the list, so two threads
                // cannot add wrappers for the same native pipe.
                lock (this)
                {
                    // Once Dispose has run, further requests throw ObjectDisposedException.
                    if (mPipeMap.IsNull || mPipeCollection == null)
                    {
                        throw new ObjectDisposedException(GetType().FullName);
                    }
                    // The cache key is built only from the rendering intent and PreserveK, so
                    // changing either setting gives a different native pipe for the same page and
                    // source.
                    string pipeKey = WebAlvetor.ABCpdf14.Operations.RecolorOperation.EncodePipeParameters
                    (
                        null, null, null, null,
                        (int)op.mRenderingIntent,
                        WebAlvetor.ABCpdf14.Operations.RecolorOperation.CombinePreserveK(0, op.mPreserveK)
                    );
                    NColorPipe nPipe = page.GetColorPipe(mPipeMap, pipeKey, source, destination);
                    // When the page yields no native pipe for this source, null is returned to the
                    // caller instead of a Pipe.
                    if (nPipe.IsNull)
                    {
                        return null;
                    }
                    // An existing wrapper for the same native pipe is reused. Otherwise a new one
                    // is appended with its index equal to its list position; for example, the
                    // first two distinct pipes get indices 0 and 1.
                    int nIndex = mPipeCollection.FindIndex(p => nPipe.IsPipe(p._nPipe));
                    if (nIndex < 0)
                    {
                        nIndex = mPipeCollection.Count;
                        mPipeCollection.Add(new Pipe(op, nIndex, nPipe));
                    }
                    return mPipeCollection[nIndex];
                }
            }
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            NColorPipeMap mPipeMap;
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            List<Pipe>? mPipeCollection;
        }
        #endregion
        #region Pipe
        /// <summary>
        /// A pipe to convert individual colors.
        /// </summary>
        public sealed class Pipe
        {
            #region Constructors

            internal Pipe(RecolorOperation op, int index, NColorPipe nPipe)
            {
                _op = op;
                mIndex = index;
                _nPipe = nPipe;
            }
            /// <summary>
            /// Every native access goes through this check, which throws if the map has cleared the
            /// back reference or the owning operation's map is gone.
            /// </summary>
            private NColorPipe BanDispose()
            {
                if (_op == null || _op.mMap == null)
                {
                    throw new ObjectDisposedException(typeof(RecolorOperation).FullName);
                }
                return _nPipe;
            }
            #endregion

            #region Exposed Functions
            /// <summary>
            /// Converts a color in the source colorspace to the color in the destination colorspace.
            /// </summary>
            public void ConvertColor(double[] from, double[] to)
            {
                // The native conversion returns a count that must equal the length of the output
                // array.
                int ret = BanDispose().ConvertColor(from, to);
                // The operation is kept alive until the native conversion has finished, so its
                // finalizer cannot delete the native map while it is in use.
                GC.KeepAlive(_op);
                // For example, if the conversion returns 4 and the output array has 3 elements,
                // this throws "Expected 4 colors, got 3."
                if (ret != to.Length)
                {
                    throw new ArgumentException($"Expected {ret} colors, got {to.Length}.");
                }
            }
            #endregion

            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            int mIndex;
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            internal RecolorOperation? _op;
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            internal NColorPipe _nPipe;
        }
        #endregion
        #endregion

        /// <summary>
        /// Null until the first GetPipe call, and null again after Dispose.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        private PipeMap? mMap;
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        private ColorSpace mDestinationColorSpace;
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        private bool mConvertAnnotations = true;
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        private int mType0SampleCount = 64;
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        private RenderingIntent mRenderingIntent = RenderingIntent.RelativeColorimetric;
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        private bool mAllowIntentChanges = true;
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        private bool mPreserveK;

    }
}
