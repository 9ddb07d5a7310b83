/*
 * Fetches one URI for UrlExplorer and records the result in the explorer's shared state. WebPage
 * must be set before Download is called. Download sends the request from CreateWebRequest and
 * reads a 200 response's body with ReadFully. It stores the body in Visited under the
 * post-redirect address and hands HTML responses to an HtmlParser bound to the same explorer. On a
 * 403 the URI is offered back to the explorer for a retry.
 */
using System;
using System.IO;
using System.Net;
using System.Threading;
using System.Diagnostics;
using System.Collections;
using WebAlvetor.ABCpdf14.Html;

namespace WebAlvetor.ABCpdf14.Internal
{
	internal sealed class UrlSpider
	{
		/// <summary>
		/// Replaced by the response's final URI after a successful request, so later keys and
		/// reports use the redirected address.
		/// </summary>
		public Uri WebPage;
		
		private HtmlParser parser;
		private UrlExplorer explorer;

		public UrlSpider(UrlExplorer explorer)
		{
			this.explorer = explorer;
			this.parser = new HtmlParser(this.explorer);
		}

		#region downloading methods
		public void Download()
		{
			Download(string.Empty);
		}
		public void Download(string localPath)
		{
			HttpWebResponse httpWebResponse = null;
			try
			{
                DateTime startTime = DateTime.Now;
                Trace.WriteLine(am.bkj(1512592533) + this.WebPage.AbsoluteUri + am.bkj(1512592507) + startTime.ToString());

                // GetResponse throws WebException for error statuses such as 404 or 403, and these
                // end in the catch block.
                httpWebResponse = (HttpWebResponse)CreateWebRequest(am.bkj(1512969039)).GetResponse();

                DateTime stopTime = DateTime.Now;
                Trace.WriteLine(am.bkj(1512592463) + this.WebPage.AbsoluteUri + am.bkj(1512592479) + stopTime.ToString());

                TimeSpan totalTime = stopTime.Subtract(startTime);
                Trace.WriteLine(am.bkj(1512592429) + totalTime.Milliseconds.ToString());
				
                // Other success statuses are only reported; nothing is stored for them.
                if (httpWebResponse.StatusCode == HttpStatusCode.OK)
				{
					// ContentLength is -1 when the server sends none, and ReadFully then starts
					// with 32768 bytes.
					byte[] bytes = ReadFully(httpWebResponse.GetResponseStream(), httpWebResponse.ContentLength);
					
					WebFile webFile = new WebFile(localPath);
					webFile.ResponseBytes = bytes;
					webFile.ContentType = httpWebResponse.ContentType;

					//update web page with redirected url
					this.WebPage = httpWebResponse.ResponseUri;
					lock (((ICollection)this.explorer.Visited).SyncRoot)
                    {
                        // Set under the Visited lock, so only the first download to be stored
                        // becomes StartPage.
                        if (this.explorer.StartPage == null)
                        {
                            this.explorer.StartPage = this.WebPage.AbsoluteUri;
                        }
						// Another thread may already have stored this URI, when two links redirect
						// to the same place; the entry is then replaced by this download.
						this.explorer.Visited[this.WebPage.AbsoluteUri] = webFile;
					}


					//only parse web pages with html
					if (httpWebResponse.ContentType.IndexOf(am.bkj(1512982837), StringComparison.Ordinal) != -1)
					{
						// The content type is matched as an ordinal, case-sensitive substring. The
						// parser receives the post-redirect address and the response's content
						// encoding before Parse runs.
						this.parser.CurrentURI = this.WebPage;
						this.parser.ContentEncoding = httpWebResponse.ContentEncoding;

						this.parser.Parse();
					}
				}
				//record status in trace file
				this.explorer.ReportStatusCode(this.WebPage.AbsoluteUri, httpWebResponse.StatusCode);
			}
			catch (WebException e)
			{
				// Protocol errors carry a response; failures without one, such as timeouts, are
				// only traced.
				if (e.Response != null)
				{
					HttpStatusCode httpStausCode = ((HttpWebResponse)e.Response).StatusCode;
				
					this.explorer.ReportStatusCode(this.WebPage.AbsoluteUri, httpStausCode);
					this.explorer.ReportError(this, this.WebPage.AbsoluteUri, e);
				
					// Only a URI already in Visited is retried. UrlExplorer requeues it only while
					// the passed count is at least 1 and the incremented count stays within its
					// limit.
					if (httpStausCode == HttpStatusCode.Forbidden)
					{
                        // if this happens, retry:
						lock (((ICollection)this.explorer.Visited).SyncRoot)
						{
							if (this.explorer.Visited.TryGetValue(this.WebPage.AbsoluteUri, out WebFile webFile))
                            {
                                this.explorer.GotAHREF(this.WebPage, webFile.LocalPath, webFile.DownloadAttempts);
							}
						}
					}
					// Closed here because httpWebResponse is still null on this path, so the
					// finally block does not close it.
					e.Response.Close();
				}
				else
				{
					this.explorer.ReportError(this, this.WebPage.AbsoluteUri, e);
				}
			}
			finally
			{
				if (httpWebResponse != null)
				{
					httpWebResponse.Close();
				}
			}
		}
		#endregion
		
		#region HttpWebRequest helper methods
		/// <summary>
		/// Each request gets its own CookieContainer, so no cookies carry over between requests.
		/// Proxy and server credentials are set explicitly only when both user and password are
		/// non-empty; otherwise the default credentials are used.
		/// </summary>
		private HttpWebRequest CreateWebRequest(string method)
		{
			HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(WebPage);
			
			httpWebRequest.CookieContainer = new CookieContainer();
			
			if (this.explorer.ProxyUrl != string.Empty)
			{
				WebProxy webProxy = new WebProxy(this.explorer.ProxyUrl);
				
				if (this.explorer.ProxyUser != string.Empty && this.explorer.ProxyPassword != string.Empty)
				{
					webProxy.Credentials = new NetworkCredential(this.explorer.ProxyUser, this.explorer.ProxyPassword);
				}
				else
				{
					webProxy.Credentials = CredentialCache.DefaultCredentials;
				}
				
				httpWebRequest.Proxy = webProxy; 
			}
			
			if (this.explorer.AuthenticationUser != string.Empty && this.explorer.AuthenticationPassword != string.Empty)
			{
				httpWebRequest.Credentials = new NetworkCredential(this.explorer.AuthenticationUser, this.explorer.AuthenticationPassword);
			}
			else
			{
				httpWebRequest.Credentials = CredentialCache.DefaultCredentials;
			}
			
			httpWebRequest.Method = method;
			httpWebRequest.Timeout = this.explorer.RequestTimeout;
			httpWebRequest.UserAgent = this.explorer.UserAgent;

			return httpWebRequest;
		}
		private static byte[] ReadFully(Stream stream, long initialLength)
		{
			if (stream == null)
			{
				return null;
			}

			// The declared length is only a hint for the first buffer; the buffer
			// grows as data actually arrives.
			if (initialLength < 1 || initialLength > 32768)
			{
				// A ContentLength of -1 or of 1,000,000 both start with a 32768-byte buffer.
				initialLength = 32768;
			}

			byte[] buffer = new byte[initialLength];
			int read = 0;

			int chunk;
			while ((chunk = stream.Read(buffer, read, buffer.Length - read)) > 0)
			{
				read += chunk;
				
				// If we've reached the end of our buffer, check to see if there's
				// any more information
				if (read == buffer.Length)
				{
					int nextByte = stream.ReadByte();
					
					// End of stream? If so, we're done
					if (nextByte == -1)
					{
						return buffer;
					}
					
					// Nope. Resize the buffer, place the byte in
					// and continue
					byte[] temp = new byte[buffer.Length * 2];
					Array.Copy(buffer, temp, buffer.Length);
					temp[read] = (byte)nextByte;
					buffer = temp;
					read++;
				}
			}
			// Trims the buffer to the bytes read. For example, with a 32768-byte start and 40000
			// bytes arriving, the buffer doubles to 65536 and 40000 bytes are returned.
			byte[] bytes = new byte[read];
			Array.Copy(buffer, bytes, read);
			return bytes;
		}
		#endregion
	}
}
