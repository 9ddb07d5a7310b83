using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Elements;
using WebAlvetor.ABCpdf14.Internal.WebKit;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Operations;
using WebAlvetor.ABCpdf14.Operations.Accessibility;
#if !LITE
#endif

#pragma warning disable 1591

namespace WebAlvetor.ABCpdf14.Internal.Chrome
{
	internal sealed class WebPageImports: IDisposable
	{
		private Doc mDoc;
		private bool mOwnsDoc;
		private List<WebPageImport> mImports;
		private Dictionary<int, WebPageImport> mDocIDImports;
		private Dictionary<int, WebPageImport> mElementIDImports;
		private Dictionary<string, URLInfo> mExternalLinks;
		public bool AdoptWholeDocument;

		public WebPageImports(Doc doc, bool ownsDoc)
		{
			mDoc = doc;
			mOwnsDoc = ownsDoc;
			mImports = new List<WebPageImport>();
			mDocIDImports = new Dictionary<int, WebPageImport>();
			mElementIDImports = new Dictionary<int, WebPageImport>();
			mExternalLinks = new Dictionary<string, URLInfo>();
		}

		public void Dispose()
		{
			if (mDocIDImports != null && mDocIDImports.Count > 0)
			{
				foreach (KeyValuePair<int, WebPageImport> a in mDocIDImports)
					if (a.Value != null) a.Value.Dispose();
				mDocIDImports.Clear();
			}
			{
				if (mOwnsDoc && mDoc != null)
				{
					mDoc.Dispose();
					mDoc = null;
				}
			}
		}

		public int AddHtml(string html, int browserWidth)
		{
			if (mDoc.HtmlOptions.Engine == EngineType.None || mDoc.HtmlOptions.Engine == EngineType.Gecko) throw new Exception(DocInfo.Bits1);
			if (mDoc.HtmlOptions.Engine == EngineType.WebKit)
			{
				string tempFile = WebKitWorker.SaveHtmlToTempFile(html);
				try
				{
					int result = AddImageUrl(DocInfo.Bits2 + tempFile, browserWidth);
					return result;
				}
				finally
				{
					TempFile.DeleteFile(tempFile);
				}
			}
			else
			{
				string base64 = System.Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(html));
				int result = AddImageUrl(DocInfo.Bits3 + base64, browserWidth);
				return result;
			}
		}

		public int AddImageUrl(string url, int browserWidth)
		{
			WebPageImport newImport = null;
			XHtmlOptions options = null;
			WebPageResponse response = null;
			try
			{
				options = mDoc.HtmlOptions;
				if (!url.StartsWith(DocInfo.Bits4))
					url = new UriBuilder(url).Uri.AbsoluteUri;
				double defaultScale = 1.0;
				double underlyingWidth = mDoc.Rect.Width;
				double pageScale = browserWidth != 0 ? browserWidth / underlyingWidth : defaultScale;
				if (double.IsInfinity(pageScale) || double.IsNaN(pageScale)) throw new ArgumentOutOfRangeException("Page Scale");
				double diagonalScale = AdoptWholeDocument ? 352.778 : pageScale * 264.5835;
				double renderWidth = mDoc.Rect.Width * diagonalScale;
				double renderHeight = mDoc.Rect.Height * diagonalScale;
				if (!(renderWidth > 0.0) || !(renderWidth <= int.MaxValue)) throw new ArgumentOutOfRangeException("Render Width");
				if (!(renderHeight > 0.0) || !(renderHeight <= int.MaxValue)) throw new ArgumentOutOfRangeException("Render Height");
				ABCChromeWorker.WebPageResult webPageResult = default(ABCChromeWorker.WebPageResult);
				string accessLogPath;
				ABCChromeWorkerReference workerReference;
				WebKitWorker webKitWorker;
				int numRetries = options.RetryCount;
				for (int i = 0; i < numRetries + 1; i++)
				{
					accessLogPath = null;
					webKitWorker = null;
					workerReference = null;
					try
					{
						if (options.Engine == EngineType.None || options.Engine == EngineType.Gecko) throw new Exception(DocInfo.Bits1);
						else if (options.Engine == EngineType.WebKit)
						{
							webKitWorker = WebKitPool.Instance.GetWorker(options.mOptions, browserWidth, options.Managed);
							response = webKitWorker.AddImageURL(url, renderWidth, renderHeight);
						}
						else
						{
							workerReference = ABCChromePool.Instance.GetWorker(options.mOptions, options.Managed);
							accessLogPath = workerReference.Worker.AccessLogPath;
							webPageResult = workerReference.Worker.AddImageURL(url, options.mOptions, browserWidth, options.Managed,
								renderWidth, renderHeight, AdoptWholeDocument, diagonalScale);
							if (webPageResult.ErrorIsDeterministic) break;
							response = webPageResult.Response;
						}
						GC.KeepAlive(options);
						break;
					}
					catch
					{
						if (workerReference != null) ABCChromePool.Instance.MarkBadWorker(workerReference);
						if (i == numRetries)
						{
							throw;
						}
						else
						{
							System.Threading.Thread.Sleep(50);
						}
					}
					finally
					{
						if (webKitWorker != null)
						{
							webKitWorker.Dispose();
							webKitWorker = null;
						}
						if (workerReference != null)
						{
							workerReference.Dispose();
							workerReference = null;
						}
						options.FShield.Log = string.Empty;
						options.FShield.Results = null;
						if (response != null && response.Results != null)
						{
							options.FShield.Log = response.Results.Log;
							options.FShield.Results = response.Results;
						}
						else if (accessLogPath != null && System.IO.File.Exists(accessLogPath))
						{
							options.FireShield.Log = File.ReadAllText(accessLogPath);
							TempFile.DeleteFile(accessLogPath);
						}
					}
				}
				if (webPageResult.ErrorIsDeterministic) throw new Exception(webPageResult.Error);
				if (options.Engine == EngineType.WebKit && options.FireShield.Policy == XHtmlFireShield.Enforcement.Deny && !string.IsNullOrWhiteSpace(options.FireShield.Log)) throw new Exception(DocInfo.Bits5 + options.FireShield.Log);
				newImport = AdoptWholeDocument ? new WebPageImport(mImports.Count, mDoc, false) : new WebPageImport(mImports.Count);
				newImport.RequestedURL = url;
				if (response.PDFPath == null) throw new Exception(DocInfo.Bits6);
				newImport.Response = response;
				{
					bool oldAddLinks = newImport.Doc.HtmlOptions.AddLinks;
					newImport.Read(response.PDFPath, 3000);
					newImport.Doc.HtmlOptions.AddLinks = oldAddLinks;
				}
				newImport.Doc.GetFileKeeper().AddPath(response.PDFPath);
				response.PDFPath = null;
				FixupFonts(newImport.Doc);
				this.FixupTrailingBlankPages(newImport.Doc);
				this.FixupAnnotations(newImport.Doc);
				Page sourcePage, destinationPage;
				int destinationPageStart;
				int destinationID;
				if (AdoptWholeDocument)
				{
					for (int i = 1; i <= mDoc.PageCount; i++)
					{
						mDoc.PageNumber = i;
						Page page = (Page)mDoc.ObjectSoup[mDoc.Page];
						this.AdoptFilteredPage(newImport, page, page, mDoc.Page, 0);
						mImports.Add(newImport);
						mDocIDImports[mDoc.Page] = newImport;
						newImport.Destinations.Add(page);
					}
					FixupStructTree(mDoc);
					mDoc.PageNumber = 1;
					destinationID = mDoc.Root;
				}
				else
				{
					if (mDoc.PageCount == 0) mDoc.Page = mDoc.AddPage();
					newImport.DrawPages = new DrawPagesOperation(newImport.Doc, mDoc);
					newImport.DrawPages.CopyAnnotations = true;
					newImport.DrawPages.Source.PageNumber = 1;
					sourcePage = newImport.DrawPages.SourcePage;
					destinationPage = newImport.DrawPages.DestinationPage;
					if (sourcePage == null) throw new Exception(DocInfo.Bits7);
					if (destinationPage == null) throw new Exception(DocInfo.Bits8);
					destinationPageStart = destinationPage.GetAnnotations().Length;
					destinationID = newImport.DrawPages.DrawPage();
					if (destinationID != 0)
					{
						this.AdoptFilteredPage(newImport, sourcePage, destinationPage,
							destinationID, destinationPageStart);
						mImports.Add(newImport);
						mDocIDImports[destinationID] = newImport;
						newImport.Destinations.Add(destinationPage);
					}
				}
				return destinationID;
			}
			catch (Exception)
			{
				if (response != null && !string.IsNullOrEmpty(response.PDFPath))
				{
					TempFile.DeleteFile(response.PDFPath);
				}
				throw;
			}
		}

		public bool Valid(int id)
		{
			return GetPage(id) != null;
		}

		public WebPageImport GetPage(int id)
		{
			WebPageImport result = null;
			mDocIDImports.TryGetValue(id, out result);
			return result;
		}

		public bool Chainable(int id)
		{
			WebPageImport prevImport = GetPage(id);
			return prevImport != null && prevImport.Doc.PageNumber < mDocIDImports[id].Doc.PageCount;
		}

		public int AddImageToChain(int prevID)
		{
			int newID = 0;
			WebPageImport prevImport = GetPage(prevID);
			if (prevImport != null)
			{
				if (prevImport.Doc.PageNumber >= prevImport.Doc.PageCount) return 0;
				prevImport.Doc.PageNumber++;
				Page sourcePage = prevImport.DrawPages.SourcePage;
				Page destinationPage = prevImport.DrawPages.DestinationPage;
				int destinationPageStart = destinationPage.GetAnnotations().Length;
				newID = prevImport.DrawPages.DrawPage();
				if (newID != 0)
				{
					this.AdoptFilteredPage(prevImport, sourcePage, destinationPage, newID, destinationPageStart);
					mDocIDImports[newID] = prevImport;
					prevImport.Destinations.Add(destinationPage);
				}
			}
			return newID;
		}

		public void LinkPages(bool inPageNavigation)
		{
			List<Annotation> annotations = new List<Annotation>();
			Dictionary<string, URLInfo> specificLinks = new Dictionary<string, URLInfo>();
			foreach (WebPageImport a in mImports)
			{
				foreach (Annotation b in a.Annotations)
					annotations.Add(b);
				specificLinks[a.RequestedURL.ToLowerInvariant()] = new URLInfo(a.Destinations[0], null);
				Catalog newImportCatalog = a.Doc.ObjectSoup.Catalog;
				DictAtom namesAtom = newImportCatalog.Resolve(Atom.GetItem(newImportCatalog.Atom, DocInfo.Bits9)) as DictAtom;
				if (namesAtom != null && namesAtom.Count > 0)
				{
					Dictionary<int, int> idsToPageNums = new Dictionary<int, int>();
					for (int i = 0; i < a.Doc.PageCount; i++)
					{
						a.Doc.PageNumber = i + 1;
						idsToPageNums[a.Doc.Page] = i + 1;
					}
					foreach (KeyValuePair<string, Atom> b in namesAtom)
					{
						Atom shortcutAtom = newImportCatalog.Resolve(b.Value);
						IndirectObject destinationPageRef = newImportCatalog.ResolveObj(Atom.GetItem(shortcutAtom, 0));
						if (destinationPageRef != null)
						{
							int pageNumber = 0;
							if (idsToPageNums.TryGetValue(destinationPageRef.ID, out pageNumber) && pageNumber > 0 && pageNumber - 1 < a.Destinations.Count)
							{
								specificLinks[a.Uid + b.Key] = new URLInfo(a.Destinations[pageNumber - 1], shortcutAtom);
							}
						}
					}
				}
			}
			foreach (Annotation a in annotations)
			{
				if (Atom.GetName(a.Resolve(Atom.GetItem(a.Atom, DocInfo.Bits10))) != DocInfo.Bits11) continue;
				Atom actionAtom = a.Resolve(Atom.GetItem(a.Atom, DocInfo.Bits12));
				URLInfo urlInfo = null;
				if (actionAtom != null)
				{
					string url = Atom.GetText(a.Resolve(Atom.GetItem(actionAtom, DocInfo.Bits13)) as StringAtom);
					if (string.IsNullOrEmpty(url)) continue;
					specificLinks.TryGetValue(url.ToLowerInvariant(), out urlInfo);
					if (urlInfo == null)
						mExternalLinks.TryGetValue(url.ToLowerInvariant(), out urlInfo);
				}
				else
				{
					NameAtom action = a.Resolve(Atom.GetItem(a.Atom, DocInfo.Bits14)) as NameAtom;
					if (action != null)
					{
						WebPageImport anImg = null;
						mElementIDImports.TryGetValue(a.ID, out anImg);
						if (anImg != null)
						{
							string url = anImg.Uid + action.Text;
							specificLinks.TryGetValue(url, out urlInfo);
							if (urlInfo == null)
								mExternalLinks.TryGetValue(url.ToLowerInvariant(), out urlInfo);
						}
					}
				}
				if (urlInfo != null)
				{
					ArrayAtom dest = new ArrayAtom();
					dest.Add(new RefAtom(urlInfo.Destination));
					dest.Add(new NameAtom(DocInfo.Bits15));
					if (inPageNavigation && Atom.GetName(a.Resolve(Atom.GetItem(urlInfo.DestinationView, 1))) ==
						DocInfo.Bits15 && urlInfo.DestinationView.Count >= 5)
					{
						dest.Add(urlInfo.DestinationView[2].Clone());
						dest.Add(urlInfo.DestinationView[3].Clone());
						dest.Add(urlInfo.DestinationView[4].Clone());
					}
					else
					{
						dest.Add(new NullAtom());
						dest.Add(new NullAtom());
						dest.Add(new NullAtom());
					}
					Atom.RemoveItem(a.Atom, DocInfo.Bits12);
					Atom.SetItem(a.Atom, DocInfo.Bits14, dest);
				}
			}
		}

		private void AdoptFilteredPage(WebPageImport wpi, Page input, Page output,
			int destinationID, int destinationPageStart)
		{
			try
			{
				XTransform destination = new XTransform();
				if (wpi.DrawPages != null)
                {
					destination = new XTransform(new XRect(wpi.DrawPages.Source.MediaBox.String), wpi.DrawPages.Destination.Rect);
				}

				List<XRect> annotationRects = new List<XRect>();
				foreach (var annot in input.GetAnnotations())
                {
					annotationRects.Add(XRect.FromPoints(destination.TransformPoints(annot.Rect.GetCorners())));
				}
				List<ImageAltTag> imgs;
				List<TaggedRect> tagged;
				XTransform activeTransform;
				if (wpi.DrawPages == null) activeTransform = new XTransform();
				else activeTransform = wpi.DrawPages.Destination.Transform.Clone();
				{
					wpi.ImgAltTags[destinationID] = (imgs =
						new List<ImageAltTag>());
					wpi.TaggedRects[destinationID] = (tagged =
						new List<TaggedRect>());
					mDoc.GetInfo(mDoc.Page, DocInfo.Bits18);
					ArrayAtom annotsArray = output.Resolve(Atom.GetItem(
						output.Atom, DocInfo.Bits19)) as ArrayAtom;
                    if (annotsArray != null)
					{
						for (int i = annotsArray.Count - 1; i >= destinationPageStart; i--)
						{
							Annotation annot = output.ResolveObj(annotsArray[i]) as Annotation;
							string tag = ExtractAnnotationTag(annot);
							if (tag != null)
							{
								if (tag.StartsWith(DocInfo.Bits20))
								{
									ImageAltTag imageAlt = new ImageAltTag();
									imageAlt.AltTag = HttpUtils.UrlDecode(tag.Substring(DocInfo.Bits20.Length));
									imageAlt.Rect = annot.Rect;
									imageAlt.UntransformedRect = annotationRects[i - destinationPageStart];
									imageAlt.Transform = activeTransform;
									imageAlt.PageID = output.ID;
									imgs.Add(imageAlt);
									annotsArray.RemoveAt(i);
								}
								else if (tag.StartsWith(DocInfo.Bits21))
								{
									TaggedRect tt = new TaggedRect();
									tt.ID = tag.Substring(9);
									tt.Rect = annot.Rect;
									tt.UntransformedRect = annotationRects[i - destinationPageStart];
									tt.Transform = activeTransform;
									tt.PageID = output.ID;
									tagged.Add(tt);
									annotsArray.RemoveAt(i);
								}
								else if (tag.StartsWith(DocInfo.Bits22) || tag.StartsWith(DocInfo.Bits23))
								{
									TaggedRect tt = new TaggedRect();
									tt.ID = tag.Substring(tag.IndexOf('/') + 2);
									tt.Rect = annot.Rect;
									tt.UntransformedRect = annotationRects[i - destinationPageStart];
									tt.Transform = activeTransform;
									tt.PageID = output.ID;
									string lcID = (wpi.RequestedURL + DocInfo.Bits24 + tt.ID).ToLowerInvariant();
									if (!mExternalLinks.ContainsKey(lcID))
									{
										Page targetPage = (Page)mDoc.ObjectSoup[tt.PageID];
										mExternalLinks[lcID] = new URLInfo(targetPage, null);
									}
									annotsArray.RemoveAt(i);
								}
								else if (!mDoc.HtmlOptions.AddLinks)
								{
									annotsArray.RemoveAt(i);
								}
							}
						}
					}
					if (mDoc.HtmlOptions.AddLinks)
					{
						Annotation[] outputAnnotations = output.GetAnnotations();
						for (int i = destinationPageStart; i < outputAnnotations.Length; i++)
						{
							Annotation annot = outputAnnotations[i];
							wpi.Annotations.Add(annot);
							mElementIDImports[annot.ID] = wpi;
						}
					}
				}
			}
			catch (Exception)
			{
			}
		}

		private static string ExtractAnnotationTag(Annotation annot)
		{
			if (annot == null)
				return null;
			// is it a link?
			if (Atom.GetName(annot.Resolve(Atom.GetItem(annot.Atom, DocInfo.Bits10))) != DocInfo.Bits11)
				return null;
			Atom actionAtom = annot.Resolve(Atom.GetItem(annot.Atom, DocInfo.Bits12));
			if (actionAtom != null)
			{
				// it is a URI link?
				string text = Atom.GetText(annot.Resolve(Atom.GetItem(actionAtom, DocInfo.Bits13)));
				if (string.IsNullOrEmpty(text))
					return null;
				return text;
			}
			return null;
		}

		private static void FixupStructTree(Doc doc)
		{
			int i;
			Structure structVar = new Structure(doc);
			if (structVar.Root == null)
				return;
			// scan pages for annotation references
			HashSet<int> hashSet = new HashSet<int>();
			foreach (Page page in doc.ObjectSoup.Catalog.Pages.GetPageArrayAll())
			{
				foreach (Annotation annot in page.GetAnnotations())
				{
					hashSet.Add(annot.ID);
				}
			}
			// scan all elements in struct tree
			List<StructureElementElement> elements = new List<StructureElementElement>();
			structVar.Root.ScanKids(delegate (Element it)
			{
				StructureElementElement ele = it as StructureElementElement;
				if (ele != null) elements.Add(ele);
				return false;
			}, null);
			foreach (StructureElementElement struel in elements)
			{
				// remove references to missing annotations
				if (struel.EntryK != null)
				{
					bool hasAKids = false;
					for (i = struel.EntryK.Count - 1; i >= 0; i--)
					{
						ObjectReferenceElement objReference = struel.EntryK[i] as ObjectReferenceElement;
						if (objReference != null)
						{
							int objID = objReference.EntryObj != null && objReference.EntryObj.Object != null ? objReference.EntryObj.Object.ID : 0;
							if (!hashSet.Contains(objID))
							{
								struel.EntryK.RemoveAt(i);
								continue;
							}
						}
						if (!(struel.EntryK[i] is StructureElementElement)) hasAKids = true;
					}
					// remove unreferenced elements
					if (!hasAKids)
					{
						StructureElementElement parent = (StructureElementElement)struel.EntryP;
						if (parent != null)
						{
							int index = parent.EntryK.IndexOf(struel);
							for (int j = struel.EntryK.Count - 1; j >= 0; j--)
								((StructureElementElement)struel.EntryK[j]).SetParent(parent, index);
							struel.SetParent((StructureElementElement)null);
						}
					}
				}
			}
		}

		private void FixupFonts(Doc doc)
		{
			try
			{
				List<IndirectObject> fontDescriptors = new List<IndirectObject>();
				List<FontObject> fonts = new List<FontObject>();
				HashSet<int> ids = new HashSet<int>();
				foreach (Page page in doc.ObjectSoup.Catalog.Pages.GetPageArrayAll())
				{
					foreach (Atom fontAtom in page.GetResourcesByType(DocInfo.Bits25, true, true, true, true, ids))
					{
						IndirectObject fontObject = page.ResolveObj(fontAtom);
						if (fontObject != null)
						{
							ids.Add(fontObject.ID);
							if (Atom.GetName(fontObject.Resolve(Atom.GetItem(fontObject.Atom, DocInfo.Bits10))) == DocInfo.Bits26)
								fontDescriptors.Add(fontObject);
							if (fontObject is FontObject) fonts.Add((FontObject)fontObject);
						}
					}
				}
				foreach (IndirectObject o in fontDescriptors)
				{
					DictAtom fontFile = o.Resolve(Atom.GetItem(o.Atom, DocInfo.Bits27)) as DictAtom;
					if (fontFile != null)
					{
						foreach (KeyValuePair<string, Atom> kvp in fontFile)
						{
							StreamObject stm = o.ResolveObj(kvp.Value) as StreamObject;
							if (stm != null && stm.Length <= 0) stm.SetText(DocInfo.Bits28);
						}
					}
				}
				lock (mFontStatusCache)
				{
					if (mFontStatusCache.Count == 0)
					{
						mFontStatusCache.Add(DocInfo.Bits29, FontStatus.Nonsymbolic);
						mFontStatusCache.Add(DocInfo.Bits30, FontStatus.Nonsymbolic);
						mFontStatusCache.Add(DocInfo.Bits31, FontStatus.Nonsymbolic);
						mFontStatusCache.Add(DocInfo.Bits32, FontStatus.Nonsymbolic);
						mFontStatusCache.Add(DocInfo.Bits33, FontStatus.Nonsymbolic);
						mFontStatusCache.Add(DocInfo.Bits34, FontStatus.Nonsymbolic);
						mFontStatusCache.Add(DocInfo.Bits35, FontStatus.Nonsymbolic);
						mFontStatusCache.Add(DocInfo.Bits36, FontStatus.Nonsymbolic);
						mFontStatusCache.Add(DocInfo.Bits37, FontStatus.Nonsymbolic);
						mFontStatusCache.Add(DocInfo.Bits38, FontStatus.Nonsymbolic);
						mFontStatusCache.Add(DocInfo.Bits39, FontStatus.Nonsymbolic);
						mFontStatusCache.Add(DocInfo.Bits40, FontStatus.Nonsymbolic);
						mFontStatusCache.Add(DocInfo.Bits41, FontStatus.Symbolic);
						mFontStatusCache.Add(DocInfo.Bits42, FontStatus.Symbolic);
					}
					foreach (FontObject f in fonts)
					{
						FontObject desc = f;
						if (desc.IsComposite) desc = doc.ObjectSoup[desc.Descendent] as FontObject;
						if (desc != null && desc.FontDescriptor != 0)
						{
							if (f.IsComposite) f.RegenerateNames();
							string name = desc.BaseFont;
							if (name != null)
							{
								FontStatus succinct = FontStatus.Unknown;
								if (!mFontStatusCache.TryGetValue(name, out succinct))
								{
									XFont[] matches = XFont.FindByName(name);
									int symbolics = 0;
									foreach (XFont fnt in matches)
									{
										if (fnt.Symbolic) symbolics++;
									}
									if (matches.Length != 0 && symbolics == matches.Length) succinct = FontStatus.Symbolic;
									else if (matches.Length != 0 && symbolics == 0) succinct = FontStatus.Nonsymbolic;
									mFontStatusCache.Add(name, succinct);
								}
								if (succinct == FontStatus.Nonsymbolic)
								{
									desc.Flags &= ~FontObject.FontFlags.Symbolic;
									desc.Flags |= FontObject.FontFlags.Nonsymbolic;
								}
								else if (succinct == FontStatus.Symbolic)
								{
									desc.Flags &= ~FontObject.FontFlags.Nonsymbolic;
									desc.Flags |= FontObject.FontFlags.Symbolic;
								}
							}
						}
					}
				}
			}
			catch (Exception)
			{
			}
		}

		private void FixupTrailingBlankPages(Doc doc)
		{
			try
			{
				while (doc.PageCount > 1)
				{
					doc.PageNumber = doc.PageCount;
					byte[] data = ((Page)doc.ObjectSoup[doc.Page]).GetContentData();
					if (data.Length > 1000) return;
					var numOps = OpAtom.Find(ArrayAtom.FromContentStream(data),
						DocInfo.Bits44, DocInfo.Bits45, DocInfo.Bits46,
						DocInfo.Bits47, DocInfo.Bits48, DocInfo.Bits49,
						DocInfo.Bits50, DocInfo.Bits51, DocInfo.Bits52,
						DocInfo.Bits53);
					if (numOps.Count > 0) return;
					TextOperation textOperation = new TextOperation(doc);
					textOperation.PageContents.AddPages(doc.PageNumber);
					if (!string.IsNullOrWhiteSpace(textOperation.GetText())) return;
					int[] newRange = new int[doc.PageCount - 1];
					for (int i = 0; i < newRange.Length; i++) newRange[i] = i + 1;
					doc.RemapPages(newRange);
				}
			}
			catch (Exception)
			{
			}
			finally
			{
				if (doc.PageCount > 0) doc.PageNumber = 1;
			}
		}

		private void FixupAnnotations(Doc doc)
		{
			try
			{
				for (int i = 0; i < doc.PageCount; i++)
				{
					doc.PageNumber = i + 1;
					Page p = (Page)doc.ObjectSoup[doc.Page];
					Dictionary<string, List<Linked>> links = new Dictionary<string, List<Linked>>();
					Annotation[] pageAnnotations = p.GetAnnotations();
					for (int index = 0; index < pageAnnotations.Length; index++)
					{
						LinkAnnotation link = pageAnnotations[index] as LinkAnnotation;
						if (link != null)
						{
							ActionElement action = link.LinkElement.EntryA;
							if (action != null && action.EntryS == DocInfo.Bits13)
							{
								string uri = new UriActionElement(action.Atom, link).EntryURI;
								if (!string.IsNullOrEmpty(uri))
								{
									if (!uri.StartsWith(DocInfo.Bits54) && !uri.StartsWith(DocInfo.Bits20) && !uri.StartsWith(DocInfo.Bits21) && !uri.StartsWith(DocInfo.Bits22) && !uri.StartsWith(DocInfo.Bits23))
									{
										Atom cloneAtom = link.Atom.Clone();
										try
										{
											AnnotationElement ae = new AnnotationElement(cloneAtom, link);
											bool newBorderDetected = false;
											if (ae.EntryBorder != null && ae.EntryBorder.Count > 2)
											{
												NumAtom borderWidth = ae.EntryBorder[0].NumAtom;
												if (borderWidth == null || !borderWidth.IsInt || borderWidth.Num != 0) newBorderDetected = true;
											}
											if (newBorderDetected) continue;
											ae.EntryType = null;
											ae.EntrySubtype = null;
											ae.EntryRect = null;
											ae.EntryBorder = null;
											uri = cloneAtom.ToString();
										}
										finally
										{
											if (cloneAtom != null) ((IDisposable)cloneAtom).Dispose();
										}
									}
									List<Linked> dupes;
									links.TryGetValue(uri, out dupes);
									if (dupes == null)
									{
										dupes = new List<Linked>();
										links[uri] = dupes;
									}
									dupes.Add(new Linked() { Index = index, Annotation = link });
								}
							}
						}
					}
					HashSet<int> discards = new HashSet<int>();
					foreach (var kv in links)
					{
						bool expandAll = kv.Key.StartsWith(DocInfo.Bits54);
						List<Linked> list = kv.Value;
						for (int j = 0; j < list.Count; j++)
						{
							Linked l1 = list[j];
							XRect r1 = l1.Annotation.Rect;
							for (int k = j + 1; k < list.Count; k++)
							{
								Linked l2 = list[k];
								if (discards.Contains(l2.Index)) continue;
								XRect r2 = l2.Annotation.Rect;
								if (expandAll || XRect.IsPerfectUnion(r1, r2, PDFLimits.Epsilon))
								{
									XRect union = r2.Clone();
									union.Union(r1);
									l1.Annotation.Rect = union;
									discards.Add(l2.Index);
								}
							}
						}
					}
					if (discards.Count > 0)
					{
						List<int> drop = new List<int>(discards);
						drop.Sort();
						ArrayAtom annotsAtom = p.Resolve(Atom.GetItem(p.Atom, DocInfo.Bits19)) as ArrayAtom;
						for (int j = drop.Count - 1; j >= 0; j--)
						{
							annotsAtom.RemoveAt(drop[j]);
						}
					}
				}
			}
			catch (Exception)
			{
			}
			finally
			{
				if (doc.PageCount > 0) doc.PageNumber = 1;
			}
		}

		class Linked
		{
			public int Index;
			public LinkAnnotation Annotation;
		}

		class URLInfo
		{
			public Page Destination;
			public ArrayAtom DestinationView;
			public URLInfo(Page destination, Atom destinationView)
			{
				Destination = destination;
				DestinationView = destinationView as ArrayAtom;
			}
		}

		public int GetHttpStatusCode(int id)
		{
			var impt = GetPage(id);
			if (impt == null) return 0;
			return impt.Response.HTTPStatusCode;
		}

		public string GetScriptReturn(int id)
		{
			var impt = GetPage(id);
			if (impt == null) return null;
			return impt.Response.ScriptReturnValue;
		}

		public string[] GetTagIDs(int id)
		{
			WebPageImport page = GetPage(id);
			if (page != null)
			{
				List<string> ret = new List<string>();
				List<TaggedRect> tagRects = null;
				page.TaggedRects.TryGetValue(id, out tagRects);
				if (tagRects != null)
				{
					foreach (var rect in tagRects)
					{
						ret.Add(rect.ID);
					}
				}
				return ret.ToArray();
			}
			return null;
		}

		public string[] GetTagRects(int id)
		{
			WebPageImport page = GetPage(id);
			if (page != null)
			{
				List<string> ret = new List<string>();
				List<TaggedRect> tagRects = null;
				page.TaggedRects.TryGetValue(id, out tagRects);
				if (tagRects != null)
				{
					foreach (var rect in tagRects)
					{
						ret.Add(rect.Rect.String);
					}
				}
				return ret.ToArray();
			}
			return null;
		}

		public string[] GetTagUntransformedRects(int id)
		{
			WebPageImport page = GetPage(id);
			if (page != null)
			{
				List<string> ret = new List<string>();
				List<TaggedRect> tagRects = null;
				page.TaggedRects.TryGetValue(id, out tagRects);
				if (tagRects != null)
				{
					foreach (var rect in tagRects)
					{
						ret.Add(rect.UntransformedRect.String);
					}
				}
				return ret.ToArray();
			}
			return null;
		}

		internal sealed class ImageAltTag
		{
			public string AltTag;
			public XRect Rect;
			public XRect UntransformedRect;
			public XTransform Transform;
			public int PageID;
		}

		internal sealed class TaggedRect
		{
			public string ID;
			public XRect Rect;
			public XRect UntransformedRect;
			public XTransform Transform;
			public int PageID;
		}

		public List<ImageAltTag> GetAltTags()
		{
			List<ImageAltTag> alts = new List<ImageAltTag>();
			foreach (WebPageImport wpi in mImports)
			{
				foreach (List<ImageAltTag> l in wpi.ImgAltTags.Values)
				{
					foreach (ImageAltTag ia in l)
					{
						alts.Add(ia);
					}
				}
			}
			return alts;
		}

		enum FontStatus
		{
			Unknown = 0,
			Nonsymbolic = 2,
			Symbolic = 1,
		}

		static Dictionary<string, FontStatus> mFontStatusCache = new Dictionary<string, FontStatus>();

		internal sealed class WebPageImport: IDisposable
		{
			public string Uid;
			public Doc Doc;
			private bool mOwnsDoc;
			public string RequestedURL;
			public WebPageResponse Response;
			public List<Annotation> Annotations;
			public List<Page> Destinations;
			public DrawPagesOperation DrawPages;
			public Dictionary<int, List<ImageAltTag>> ImgAltTags;
			public Dictionary<int, List<TaggedRect>> TaggedRects;
			public WebPageImport(int uid)
			  : this(uid, new Doc(), true)
			{
			}
			public WebPageImport(int uid, Doc doc, bool ownsDoc)
			{
				Uid = uid.ToString() + DocInfo.Bits55;
				Doc = doc;
				mOwnsDoc = ownsDoc;
				RequestedURL = null;
				Response = new WebPageResponse();
				Annotations = new List<Annotation>();
				Destinations = new List<Page>();
				ImgAltTags = new Dictionary<int, List<ImageAltTag>>();
				TaggedRects = new Dictionary<int, List<TaggedRect>>();
				DrawPages = null;
			}
			public void Dispose()
			{
				{
					if (Doc != null && mOwnsDoc)
					{
						Doc.Dispose();
					}

					Doc = null;
				}
				if (DrawPages != null)
				{
					DrawPages.Dispose();
					DrawPages = null;
				}
			}

			public void Read(string path, int timeoutMs, int sleepMs = 20)
			{
				int time = 0;
				while (true)
				{
					try
					{
						Doc.Read(path);
						break;
					}
					catch
					{
						if (time > timeoutMs) throw;
					}
					System.Threading.Thread.Sleep(sleepMs);
					time += sleepMs;
				}
			}
		}
	}
}
