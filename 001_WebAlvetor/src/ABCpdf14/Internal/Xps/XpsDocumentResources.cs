/*
 * Tracks the images, fonts and color profiles written into an XPS package so that each named
 * resource becomes one package part shared across pages. Callers bracket each page with BeginPage
 * and EndPage. The Add methods need that bracket because they record, in a per-page URI list,
 * which parts the current page already references; a known name only links the stored part to the
 * page instead of writing it again. Images and color profiles are filled and committed when added,
 * while fonts are created empty, filled later through WriteFont, and committed by CommitAll.
 */
using System;
using System.IO;
using System.Windows.Media.Imaging;
using System.Windows.Xps.Packaging;
using System.Collections.Generic;
using System.Security;

namespace WebAlvetor.ABCpdf14.Internal.Xps {
	[SecuritySafeCritical()]
	internal sealed class XpsDocumentResources {
		/// <summary>
		/// Keyed by the caller's name or file path, and holds every part created for the document
		/// across all pages.
		/// </summary>
		private Dictionary<string,XpsResource> resources = new Dictionary<string,XpsResource>();
		/// <summary>
		/// URIs the current page already references; null outside BeginPage/EndPage, so any Add
		/// call made there throws NullReferenceException.
		/// </summary>
		private List<string> pageResourceUris;

		public XpsDocumentResources() {
		}
		public Dictionary<string,XpsResource> Dictionary { get { return resources; } }
		public void BeginPage() { pageResourceUris = new List<string>(); }
		public void EndPage() { pageResourceUris = null; }
		/// <summary>
		/// Returns the part URI as a string for a known key, or null for an unknown one.
		/// </summary>
		public string this[string key] {
			get {
				XpsResource resource;
				if (resources.TryGetValue(key, out resource)) {
					return resource.Uri.ToString();
				} else {
					return null;
				}
			}
		}
		public void AddImage(IXpsFixedPageWriter fixedPageWriter, string name, XpsImageType type, BitmapEncoder encoder) {
			// A repeated name reuses the stored part, so the encoder is not run a second time.
			if (!AddExistingResource(fixedPageWriter,name)) {
				XpsImage image = fixedPageWriter.AddImage(type);
				encoder.Save(image.GetStream());
				image.Commit();
				resources.Add(name, image);
				pageResourceUris.Add(image.Uri.ToString());
			}
		}
		public void AddImage(IXpsFixedPageWriter fixedPageWriter, string name, XpsImageType type, byte[] data) {
			if (!AddExistingResource(fixedPageWriter,name)) {
				XpsImage image = fixedPageWriter.AddImage(type);
				Stream stream = image.GetStream();
				stream.Write(data,0,data.Length);
				image.Commit();
				resources.Add(name, image);
				pageResourceUris.Add(image.Uri.ToString());
			}
		}
		public void AddImage(IXpsFixedPageWriter fixedPageWriter, string path, XpsImageType type) {
			if (!AddExistingResource(fixedPageWriter,path)) {
				XpsImage image = fixedPageWriter.AddImage(type);
				CopyFileToStream(image.GetStream(),path);
				image.Commit();
				resources.Add(path, image);
				pageResourceUris.Add(image.Uri.ToString());
			}
		}
		/// <summary>
		/// Creates the font part without content; WriteFont must fill it by the same name before
		/// the package is finished.
		/// </summary>
		public void AddFont(IXpsFixedPageWriter fixedPageWriter, string name) {
			if (!AddExistingResource(fixedPageWriter,name)) {
				XpsFont font = fixedPageWriter.AddFont();
				resources.Add(name, font);
				pageResourceUris.Add(font.Uri.ToString());
			}
		}
		/// <summary>
		/// The stream is truncated to zero first so that a shorter rewrite leaves no trailing bytes
		/// from an earlier write. An unknown name throws InvalidOperationException, so AddFont must
		/// come first.
		/// </summary>
		public void WriteFont(string name, string path) {
			XpsResource font;
			if (resources.TryGetValue(name, out font)) {
				Stream stream = font.GetStream();
				stream.SetLength(0);
				ObfuscateFont(font.Uri.ToString(),path,stream);
			} else {
				throw new InvalidOperationException(am.bkj(1512676185));
			}
		}
		public void WriteFont(string name, Stream inStream) {
			XpsResource font;
			if (resources.TryGetValue(name, out font)) {
				Stream stream = font.GetStream();
				stream.SetLength(0);
				ObfuscateFont(font.Uri.ToString(), inStream, stream);
			} else {
				throw new InvalidOperationException(am.bkj(1512676185));
			}
		}
		/// <summary>
		/// Commits every stored part, including the images and color profiles that were already
		/// committed when added.
		/// </summary>
		public void CommitAll() {
			foreach (XpsResource resource in resources.Values) {
				resource.Commit();
			}
		}
		public void AddColorContext(IXpsFixedPageWriter fixedPageWriter, string path) {
			if (!AddExistingResource(fixedPageWriter,path)) {
				XpsColorContext colorContext = fixedPageWriter.AddColorContext();
				CopyFileToStream(colorContext.GetStream(),path);
				colorContext.Commit();
				resources.Add(path, colorContext);
				pageResourceUris.Add(colorContext.Uri.ToString());
			}
		}

		public void AddColorContext(IXpsFixedPageWriter fixedPageWriter, string name, Stream inStream) {
			if (!AddExistingResource(fixedPageWriter,name)) {
				XpsColorContext colorContext = fixedPageWriter.AddColorContext();
				FileUtils.StreamToStream(inStream, colorContext.GetStream());
				colorContext.Commit();
				resources.Add(name, colorContext);
				pageResourceUris.Add(colorContext.Uri.ToString());
			}
		}

		/// <summary>
		/// Works like AddExistingResource but uses the Dictionary indexer, so an unknown name
		/// throws KeyNotFoundException instead of returning false.
		/// </summary>
		public void AddResource(IXpsFixedPageWriter fixedPageWriter, string name) {
			XpsResource resource = resources[name];
			string uri = resource.Uri.ToString();
			if (!pageResourceUris.Contains(uri)) {
				fixedPageWriter.AddResource(resource.GetType(), resource.Uri);
				pageResourceUris.Add(uri);
			}
		}
		/// <summary>
		/// Returns false for an unknown name so the caller creates the part. Otherwise it adds a
		/// page-level reference to the stored part at most once per page, because the URI list
		/// blocks a second reference, and returns true.
		/// </summary>
		public bool AddExistingResource(IXpsFixedPageWriter fixedPageWriter, string name) {
			XpsResource resource;
			if (!resources.TryGetValue(name, out resource)) return false;
			string uri = resource.Uri.ToString();
			if (!pageResourceUris.Contains(uri)) {
				fixedPageWriter.AddResource(resource.GetType(), resource.Uri);
				pageResourceUris.Add(uri);
			}
			return true;
		}

		private void CopyFileToStream(Stream target, string path) {
			using (FileStream fileStream = new FileStream(path, FileMode.Open, FileAccess.Read)) {
				FileUtils.StreamToStream(fileStream, target);
			}
		}
		private void ObfuscateFont(string uri, string path, Stream output) {
			using (FileStream fileStream = new FileStream(path, FileMode.Open, FileAccess.Read)) {
				ObfuscateFont(uri,fileStream,output);
			}
		}
		/// <summary>
		/// Copies input to output with the first 32 bytes XORed against a 16-byte key taken from
		/// the GUID in the part's file name.
		/// </summary>
		private void ObfuscateFont(string uri, Stream input, Stream output) {
			byte[] array = new byte[32];
			byte[] array2 = new byte[16];
			// The text between the last '/' and the last '.' of the URI must parse as a Guid, or
			// the Guid constructor throws.
			int num2 = uri.LastIndexOf('/') + 1;
			int num3 = uri.LastIndexOf('.') - num2;
			uri = uri.Substring(num2, num3);
			Guid guid = new Guid(uri);
			string text = guid.ToString(am.bkj(1512993842));
			// Reads the formatted GUID text two hex digits at a time, so the text must start with
			// at least 32 hex characters.
			for (int i = 0; i < array2.Length; i++) {
				array2[i] = Convert.ToByte(text.Substring(i * 2, 2), 16);
			}
			// If the first Read call yields fewer than 32 bytes, the input is rejected with
			// IOException.
			if (input.Read(array, 0, 32) != 32) {
				throw new IOException(am.bkj(1512676145));
			}
			// Key bytes are applied in reverse order and the key wraps after 16 bytes: byte 0 uses
			// key[15], byte 15 uses key[0], and byte 16 uses key[15] again.
			for (int j = 0; j < 32; j++) {
				int num4 = array2.Length - j % array2.Length - 1;
				array[j] ^= array2[num4];
			}
			output.Write(array, 0, 32);
			// The rest of the font is copied unchanged.
			FileUtils.StreamToStream(input, output);
		}
	}
}
