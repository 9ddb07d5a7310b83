/*
 * Keeps one XPS package part per key for the whole document, so an image, font or color profile is
 * stored once and later pages only link to it. Each Add method first calls AddExistingResource. If
 * the key is known, that call links the existing part to the current page. Otherwise the method
 * creates the part on the page, fills its stream, commits it and records it. pageUriList holds the
 * URIs the current page already references, so BeginPage must run before any Add call for a page.
 * WriteFont later fills a font part, XOR-ing its first 32 bytes with bytes from the GUID in the
 * part's URI.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Media.Imaging;
using System.Windows.Xps.Packaging;
namespace WebAlvetor.ABCpdf12.Internal.Xps {
	[System.Security.SecuritySafeCritical]
	sealed class XpsDocumentResources {
	    /// <summary>
	    /// URIs already linked to the page being built. It is null outside BeginPage/EndPage, so
	    /// adding a resource there throws NullReferenceException.
	    /// </summary>
	    List<string> pageUriList;
	    /// <summary>
	    /// Maps caller keys to parts created once per document. The file-based overloads use the
	    /// key as the file path.
	    /// </summary>
	    Dictionary<string, XpsResource> dictionary = new Dictionary<string, XpsResource>();
		public XpsDocumentResources() {
		}
		public Dictionary<string, XpsResource> Dictionary => dictionary;
        public void BeginPage() {
            pageUriList = new List<string>();
        }
        public void EndPage() {
            pageUriList = null;
        }
        /// <summary>
        /// Returns the part URI as text for a known key, or null when the key was never added.
        /// </summary>
        public string this[string key] {
            get {
                XpsResource resource;
                if (dictionary.TryGetValue(key, out resource))
                    return resource.Uri.ToString();
                return null;
            }
        }
        // Add raster-image based resource
        public void AddImage(IXpsFixedPageWriter page, string key, XpsImageType imageType, BitmapEncoder encoder) {
            // A key seen before only links the existing part to this page, and the encoder is not
            // used.
            if (AddExistingResource(page, key))
                return;
            var image = page.AddImage(imageType);
            encoder.Save(image.GetStream());
            image.Commit();
            // The key is recorded only after the stream is written and committed, so a failing
            // encoder leaves the key unregistered.
            dictionary.Add(key, image);
            pageUriList.Add(image.Uri.ToString());
        }
        // Add an image resource from raw bytes
        public void AddImage(IXpsFixedPageWriter page, string key, XpsImageType imageType, byte[] data) {
            if (AddExistingResource(page, key))
                return;
            var image = page.AddImage(imageType);
            var stream = image.GetStream();
            stream.Write(data, 0, data.Length);
            image.Commit();
            dictionary.Add(key, image);
            pageUriList.Add(image.Uri.ToString());
        }
        // Add an image based resource derived from a file
        public void AddImage(IXpsFixedPageWriter page, string key, XpsImageType imageType) {
            if (AddExistingResource(page, key))
                return;
            var image = page.AddImage(imageType);
            // The key doubles as the path of the file copied into the part.
            CopyFile(image.GetStream(), key);
            image.Commit();
            dictionary.Add(key, image);
            pageUriList.Add(image.Uri.ToString());
        }
        // Add a font based resource
        public void AddFont(IXpsFixedPageWriter page, string key) {
            if (AddExistingResource(page, key))
                return;
            // The font part is created empty and is not committed here. Its content comes later
            // from WriteFont, and CommitAll commits it.
            var font = page.AddFont();
            dictionary.Add(key, font);
            pageUriList.Add(font.Uri.ToString());
        }
        // Write the font to a file
        public void WriteFont(string key, string fileName) {
            XpsResource resource;
            if (dictionary.TryGetValue(key, out resource)) {
                var stream = resource.GetStream();
                // Truncates first so no bytes from an earlier, longer write remain after the new
                // data.
                stream.SetLength(0);
                CopyFile(resource.Uri.ToString(), fileName, stream);
                return;
            }
            // An unknown key means the font was never registered through AddFont.
            throw new InvalidOperationException(ae.amy(-1438880390));
        }
        public void WriteFont(string key, Stream fileStream) {
            XpsResource resource;
            if (dictionary.TryGetValue(key, out resource)) {
                var stream = resource.GetStream();
                stream.SetLength(0);
                CopyFile(resource.Uri.ToString(), fileStream, stream);
                return;
            }
            throw new InvalidOperationException(ae.amy(-1438880390));
        }
        /// <summary>
        /// Commits every recorded part, including the fonts that AddFont leaves uncommitted.
        /// </summary>
        public void CommitAll() {
            foreach (var resource in dictionary.Values)
                resource.Commit();
        }
        // Create a color context resource
        public void AddColorContext(IXpsFixedPageWriter page, string key) {
            if (AddExistingResource(page, key))
                return;
            var colorCtx = page.AddColorContext();
            CopyFile(colorCtx.GetStream(), key);
            colorCtx.Commit();
            dictionary.Add(key, colorCtx);
            pageUriList.Add(colorCtx.Uri.ToString());
        }
        // Create a color context resource
        public void AddColorContext(IXpsFixedPageWriter page, string key, Stream stream) {
            if (AddExistingResource(page, key))
                return;
            var colorCtx = page.AddColorContext();
            FileUtils.StreamToStream(stream, colorCtx.GetStream());
            colorCtx.Commit();
            dictionary.Add(key, colorCtx);
            pageUriList.Add(colorCtx.Uri.ToString());
        }
        // Add an existing resource
        public void AddResource(IXpsFixedPageWriter page, string key) {
            // Unlike AddExistingResource, an unknown key throws KeyNotFoundException from the
            // dictionary indexer.
            var resource = dictionary[key];
            var uriString = resource.Uri.ToString();
            // Links each part to a page only once, even when its key is used many times on that
            // page.
            if (!pageUriList.Contains(uriString)) {
                page.AddResource(resource.GetType(), resource.Uri);
                pageUriList.Add(uriString);
            }
        }
        // Add an existing resource with key only
        public bool AddExistingResource(IXpsFixedPageWriter page, string key) {
            XpsResource resource;
            if (!dictionary.TryGetValue(key, out resource))
                return false;
            var uriString = resource.Uri.ToString();
            if (!pageUriList.Contains(uriString)) {
                page.AddResource(resource.GetType(), resource.Uri);
                pageUriList.Add(uriString);
            }
            return true;
        }
        void CopyFile(Stream target, string fileName) {
            using (var source = new FileStream(fileName, FileMode.Open, FileAccess.Read)) {
                FileUtils.StreamToStream(source, target);
            }
        }
        void CopyFile(string keyUri, string fileName, Stream target) {
            using (var source = new FileStream(fileName, FileMode.Open, FileAccess.Read)) {
                CopyFile(keyUri, source, target);
            }
        }
        // Deubfuscate OpenXPS fonts according to the specification
        void CopyFile(string keyUri, Stream source, Stream target) {
			// For a URI ending in /X.odttf, pos points just after the last slash and length stops
			// before the last dot, leaving X. X must parse as a GUID, or the Guid constructor
			// throws.
			int pos = keyUri.LastIndexOf('/') + 1;
			int length = keyUri.LastIndexOf('.') - pos;
			keyUri = keyUri.Substring(pos, length);
			var guid = new Guid(keyUri);
			var guidStr = guid.ToString(ae.amy(-1438971957));
			var guidBytes = new byte[16];
			// Reads the first 32 characters of the formatted GUID as 16 two-digit hex bytes, in
			// text order.
			for (int i = 0; i < guidBytes.Length; i++)
				guidBytes[i] = Convert.ToByte(guidStr.Substring(i * 2, 2), 16);
			var bytes = new byte[32];
			source.Read(bytes, 0, 32);
			// Key bytes are used from last to first, twice over: bytes 0 to 15 take key bytes 15
			// down to 0, and bytes 16 to 31 repeat that. For example, i=17 gives i%16=1, so
			// k=16-1-1=14.
			for (int i = 0; i < 32; i++) {
				var k = guidBytes.Length - i % guidBytes.Length - 1;
				bytes[i] ^= guidBytes[k];
			}
			// Only the 32-byte header is transformed; the rest of the source is copied unchanged.
			target.Write(bytes, 0, 32);
			FileUtils.StreamToStream(source, target);
		}
    }
}
