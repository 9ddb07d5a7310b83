using System;
using WebAlvetor.ABCpdf14.Internal.ManagedResource;
using WebAlvetor.ABCpdf14.Internal.MSHtml;

namespace WebAlvetor.ABCpdf14.Internal
{
    // The forms in which the HTML importers (DocAddMSHtml, DocAddGecko) call the engine, taken over
    // from the other version's NDoc onto this version's entry points.
    internal partial struct NDoc
    {
        /// <summary>
        /// The native signature takes ints for these options, so the flags become 0 or 1. All three
        /// delegates must stay reachable until this call returns.
        /// </summary>
        public int AddImageUrl(string url, string settings, bool flag1, int value, bool flag2, ManagedResourceManager.InvokeDelegate invoke, DocAddMSHtml.DownloadResourceDelegate download, OperationCallbackDelegate operation, out string error)
        {
            return AddImageUrl(url, settings, flag1 ? 1 : 0, value, flag2 ? 1 : 0, invoke, download, operation, out error);
        }

        /// <summary>
        /// A null data array is sent with length 0. The callback delegate must outlive the native
        /// call. width and height set the render area.
        /// </summary>
        public int AddImageUrlGecko(double width, double height, byte[] data, int flags, ManagedDelegate callback, IntPtr context, out string error)
        {
            return AddImageUrlGecko(width, height, data, data == null ? 0 : data.Length, flags, callback, context, out error);
        }
    }
}
