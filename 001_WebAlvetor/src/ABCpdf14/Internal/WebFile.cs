/*
 * Holds one fetched web resource: its local path, content type and download attempt count
 * (starting at 1), with response bytes and detected encoding null until they are set.
 */
using System.Text;

namespace WebAlvetor.ABCpdf14.Internal
{
    internal sealed class WebFile
    {
        public string LocalPath = string.Empty;
        public string ContentType = string.Empty;
        public short DownloadAttempts = 1;
        public byte[]? ResponseBytes;
        public Encoding? DetectedEncoding;

        public WebFile(string path)
        {
            LocalPath = path;
        }
        public WebFile() : this(string.Empty)
        {
        }
    }
}
