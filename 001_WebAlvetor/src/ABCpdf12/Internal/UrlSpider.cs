/*
 * Fetches one web address, records the downloaded body in the owner's shared Visited table and,
 * for a matching content type, hands the page to an HtmlParser to find more links. Download builds
 * a request through CreateRequest, reads the body with ReadAll and files the result under the
 * response's final URI while holding a lock on Visited. Both success and HTTP failures are
 * reported back to the owner with the status code.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.IO;
using System.Threading;

namespace WebAlvetor.ABCpdf12.Internal {
	internal sealed class UrlSpider {

		/// <summary>
		/// Address to fetch; set before calling Download, which replaces it with the response URI,
		/// so after a redirect later reports use the final address.
		/// </summary>
		public Uri WebPage;
		private HtmlParser parser;

		private UrlExplorer owner; // the owner

		public UrlSpider(UrlExplorer explorer) {
			owner = explorer;
			parser = new HtmlParser(owner);
		}

		// Download the file pointed to by the URI, and look for more leads in it
		public void Download() {
			Download(string.Empty);
		}

		/// <summary>
		/// localPath is kept on the stored WebFile; the parameterless overload passes an empty
		/// string.
		/// </summary>
		public void Download(string localPath) {
			HttpWebResponse httpWebResponse = null;
			try {
				DateTime now1 = DateTime.Now;
				string absoluteUri1 = ae.amy(-1438740423) + WebPage.AbsoluteUri + ae.amy(-1438740393) + now1.ToString();
				Trace.WriteLine(absoluteUri1);
				HttpWebRequest request = CreateRequest(ae.amy(-1438942157));
				// HTTP error statuses raise WebException here and are handled in the catch block.
				httpWebResponse = (HttpWebResponse)request.GetResponse();
				DateTime now2 = DateTime.Now;
				string absoluteUri2 = ae.amy(-1438740413) + WebPage.AbsoluteUri + ae.amy(-1438740365) + now2.ToString();
				Trace.WriteLine(absoluteUri2);
				TimeSpan timeSpan = now2.Subtract(now1);
				// Milliseconds is only the 0–999 component of the interval, so a 1.5 s fetch logs
				// 500.
				Trace.WriteLine(ae.amy(-1438740383) + timeSpan.Milliseconds.ToString());
				if (httpWebResponse.StatusCode == HttpStatusCode.OK) {
					byte[] buffer = ReadAll(httpWebResponse.GetResponseStream(), httpWebResponse.ContentLength);
					WebFile webFile = new WebFile(localPath);
					webFile.ResponseBytes = buffer;
					webFile.ContentType = httpWebResponse.ContentType;
					WebPage = httpWebResponse.ResponseUri;
					// Visited is owner state, so the read of StartPage and the write into Visited
					// happen under its SyncRoot lock.
					object syncRoot = ((ICollection)owner.Visited).SyncRoot;
					bool lockTaken = false;
					try {
						Monitor.Enter(syncRoot, ref lockTaken);
						if (owner.StartPage == null)
							owner.StartPage = WebPage.AbsoluteUri;
						// A page already present under its final URI is replaced by this download.
						owner.Visited[WebPage.AbsoluteUri] = webFile;
					} finally { 
						if (lockTaken)
							Monitor.Exit(syncRoot);
					}
					// The parser reads CurrentURI and ContentEncoding, so both are set before
					// Parse.
					if (httpWebResponse.ContentType.IndexOf(ae.amy(-1438965544), StringComparison.Ordinal) != -1) {
						parser.CurrentURI = WebPage;
						parser.ContentEncoding = httpWebResponse.ContentEncoding;
						parser.Parse();
					}
				}
				owner.ReportStatusCode(WebPage.AbsoluteUri, httpWebResponse.StatusCode);
			} catch (WebException ex) {
				if (ex.Response != null) {
					HttpStatusCode statusCode = ((HttpWebResponse)ex.Response).StatusCode;
					owner.ReportStatusCode(WebPage.AbsoluteUri, statusCode);
					owner.ReportError(this, WebPage.AbsoluteUri, ex);
					// On 403, a page already listed in Visited is passed back to the owner with
					// its stored local path and attempt count.
					if (statusCode == HttpStatusCode.Forbidden) {
						object syncRoot = ((ICollection)owner.Visited).SyncRoot;
						bool lockTaken = false;
						try {
							Monitor.Enter(syncRoot, ref lockTaken);
							WebFile webFile;
							if (owner.Visited.TryGetValue(WebPage.AbsoluteUri, out webFile))
								owner.GotAHREF(WebPage, webFile.LocalPath, webFile.DownloadAttempts);
						} finally { 
							if (lockTaken)
								Monitor.Exit(syncRoot);
						}
					}
					ex.Response.Close();
				} else 
					owner.ReportError(this, WebPage.AbsoluteUri, ex);
			} finally {
				if (httpWebResponse != null)
					httpWebResponse.Close();
			}
		}

		private HttpWebRequest CreateRequest(string method) {
			HttpWebRequest request = (HttpWebRequest)WebRequest.Create(WebPage);
			request.CookieContainer = new CookieContainer();
			// A proxy is set only when ProxyUrl is non-empty; explicit credentials need both user
			// and password, otherwise default credentials are used.
			if (owner.ProxyUrl != string.Empty) {
				WebProxy webProxy = new WebProxy(owner.ProxyUrl);
				if (owner.ProxyUser != string.Empty && owner.ProxyPassword != string.Empty)
					webProxy.Credentials = new NetworkCredential(owner.ProxyUser, owner.ProxyPassword);
				else
					webProxy.Credentials = CredentialCache.DefaultCredentials;
				request.Proxy = webProxy;
			}

			if (owner.AuthenticationUser != string.Empty && owner.AuthenticationPassword != string.Empty)
				request.Credentials = new NetworkCredential(owner.AuthenticationUser, owner.AuthenticationPassword);
			else
				request.Credentials = CredentialCache.DefaultCredentials;

			request.Method = method;
			request.Timeout = owner.RequestTimeout;
			request.UserAgent = owner.UserAgent;
			return request;
		}

		private static byte[] ReadAll(Stream stream, long length) {
			if (stream == null)
				return null;

			// An unknown or zero Content-Length starts the buffer at 32768 bytes.
			if (length < 1L)
				length = 32768L;

			byte[] bufferArray = new byte[length];
			int destinationIndex = 0;
			int num;
			while ((num = stream.Read(bufferArray, destinationIndex, bufferArray.Length - destinationIndex)) > 0) {
				destinationIndex += num;
				// When the buffer is full, one extra byte is probed. With length 10 and a 15-byte
				// body, the 11th byte forces a 20-byte buffer, and reading continues to index 15.
				if (destinationIndex == bufferArray.Length) {
					int byte1 = stream.ReadByte();
					if (byte1 == -1) {
						return bufferArray;
					}
					byte[] destinationArray = new byte[bufferArray.Length * 2];
					Array.Copy(bufferArray, destinationArray, bufferArray.Length);
					destinationArray[destinationIndex] = (byte)byte1;
					bufferArray = destinationArray;
					++destinationIndex;
				}
			}
			// The result is trimmed to the bytes actually read; an exact fit returns the buffer
			// itself from inside the loop.
			byte[] dest = new byte[destinationIndex];
			Array.Copy(bufferArray, dest, destinationIndex); 
			return dest;
		}
	}
}
