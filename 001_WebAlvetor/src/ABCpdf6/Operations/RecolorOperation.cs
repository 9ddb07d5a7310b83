/*
 * Recolors PDF pages into a chosen destination color space by issuing a RecolorPage call on each
 * page's indirect object. Recolor(Doc) starts from the catalog's page tree and hands off to
 * Recolor(Pages), which checks every descendant page and then recolors them in turn. Recolor(Page)
 * does the same for a single page. Each path requires DestinationColorSpace, makes sure that color
 * space is in the page's ObjectSoup, and passes its ID, a flag word and an encoded parameter
 * string carrying ConvertAnnotations and the sentry's callback data. KeepAlive calls after the
 * native call hold the sentry, callback data and pages reachable until it returns.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using WebAlvetor.ABCpdf6.Objects;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;

#pragma warning disable 1591

namespace WebAlvetor.ABCpdf6.Operations
{
    #region RecolorOperation

    /// <summary>
    /// An Operation for recoloring documents.
    /// </summary>
    [Category("Component")]
    [Description("Operation to recolor pages in a document.")]
    public sealed class RecolorOperation : Operation
    {
        /// <summary>
        /// Null until DestinationColorSpace is set. While it is null, Recolor(Page) and
        /// Recolor(Pages) throw before doing any work.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        private ColorSpace mColorSpace;
        /// <summary>
        /// Defaults to true. It is read whenever the parameter string is built, so a change takes
        /// effect on the next Recolor call.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        private bool mConvertAnnotations = true;

        #region constructor

        /// <summary>
        /// RecolorOperation constructor
        /// </summary>
        [Category("Settings")]
        [Description("RecolorOperation constructor.")]
        public RecolorOperation()
        {
        }

        #endregion

        /// <summary>
        /// Whether to convert the colors in annotations.
        /// </summary>
        [Category("Settings")]
        [Description("Gets or sets a value indicating whether annotations are to be recolored.")]
        public bool ConvertAnnotations
        {
            get { return mConvertAnnotations; }
            set { mConvertAnnotations = value; }
        }

        /// <summary>
        /// The destination ColorSpace.
        /// </summary>
        [Category("Settings")]
        [Description("Gets or sets the destination ColorSpace.")]
        public ColorSpace DestinationColorSpace
        {
            get { return mColorSpace; }
            set { mColorSpace = value; }
        }

        #region rest

        /// <summary>
        /// Recolor a Doc.
        /// </summary>
        /// 
        [Category("Operation")]
        [Description("Recolors a document.")]
        public void Recolor(Doc doc)
        {
            // Recolors the whole document by starting at the catalog's root Pages node.
            Recolor(doc.ObjectSoup.Catalog.Pages);
        }

        /// <summary>
        /// Recolor a Page.
        /// </summary>
        /// 
        [Category("Operation")]
        [Description("Recolors a page.")]
        public void Recolor(Page page)
        {
            if( mColorSpace == null )
                throw PDFException.Create(ExceptionMessage.RecolorOperationNotSet);
            ObjectSoup mObjects = page.mObjects;
            if( mObjects == null )
                throw PDFException.Create(ExceptionMessage.IndirectObjectWithoutOwner);
            int csr;
            // The color space must be in the same soup as the page. If it is absent, it is added
            // and the returned ID is used; otherwise its existing ID is used.
            if (!mObjects.Contains(mColorSpace))
            {
                csr = mObjects.Add(mColorSpace);
            }
            else
            {
                csr = mColorSpace.ID;
            }
            int flags = GetFlag();
            CallbackData data = new CallbackData(this, mObjects);
            OperationSentry os = new OperationSentry(data.Callback);
            // The sentry's callback data string is embedded in the parameter string passed to
            // RecolorPage.
            string str = OpString(os.GetCallbackDataString());
            page.mIndirectObject.InvokeMethod(XMethod.RecolorPage, csr, flags, str);
            // These calls come after InvokeMethod, so the sentry, callback data and page cannot be
            // collected while the native recolor runs.
            os.KeepAlive();
            data.KeepAlive();
            GC.KeepAlive(page);
        }

        /// <summary>
        /// Recolor selected page tree objects.
        /// </summary>
        /// 
        /// <remarks>
        /// Recolors all descendant pages of the tree node.
        /// </remarks>
        ///
        [Category("Operation")]
        [Description("Recolors the pages referenced by a Pages IndirectObjects.")]
        public void Recolor(Pages pages)
        {
            if (mColorSpace == null)
                throw PDFException.Create(ExceptionMessage.RecolorOperationNotSet);

            List<Page> list = pages.GetDescendantPageList();
            if( list.Count > 0 ) {
                // Every page is checked for an owning soup before any page is recolored. One
                // ownerless page makes the call throw with no page changed.
                foreach (Page p in list)
                    if (p.mObjects == null)
                        throw PDFException.Create(ExceptionMessage.IndirectObjectWithoutOwner);
                // An idx of 0 marks the color space ID as not yet resolved. It is resolved against
                // the first page's soup and then reused for every later page.
                int idx = 0;
                int flags = GetFlag();
                CallbackData data = new CallbackData(this);
                OperationSentry os = new OperationSentry(data.Callback);
                string str = OpString(os.GetCallbackDataString());
                foreach (Page p in list) {
                    ObjectSoup mObjects = p.mObjects;
                    if ( idx == 0 ) {
                        if (!mObjects.Contains(mColorSpace))
                        {
                            idx = mObjects.Add(mColorSpace);
                        }
                        else
                        {
                            idx = mColorSpace.ID;
                        }
                    }
                    // Points the shared callback data at the current page's soup before each
                    // native call.
                    data.SetSoup(mObjects);
                    p.mIndirectObject.InvokeMethod(XMethod.RecolorPage, idx, flags, str);
                    GC.KeepAlive(p);
                }
                // Kept alive after the loop, so they stay reachable through every page's
                // InvokeMethod.
                os.KeepAlive();
                data.KeepAlive();
            }
        }

        private string OpString(string callback)
        {
            // Only the callback string and mConvertAnnotations vary here. Every other encoded
            // parameter is null, 0 or false.
            return WebAlvetor.ABCpdf14.Operations.RecolorOperation.EncodeParameters(null, null, null, null, 0, 0, callback, 0, 0, mConvertAnnotations, false);
        }

        private int GetFlag()
        {
            // The flags come from a fixed false argument, so they do not depend on this
            // operation's settings.
            return WebAlvetor.ABCpdf14.Operations.RecolorOperation.GetFlags(false);
        }

        #endregion
    }

    #endregion
}
