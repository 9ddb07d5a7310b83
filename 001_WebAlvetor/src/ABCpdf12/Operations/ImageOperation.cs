/*
 * Finds each image XObject painted in a document and records every placement of it.
 * GetImageProperties rebuilds a map keyed by object ID. When IncludeAll is set, it first seeds
 * that map with every PixMap in the object soup. It then walks the pages, either through their
 * content-stream layers with PageImageScanner or through page XML with PageXmlImageScanner, as
 * PageContents.LoadPageXml decides. The scanners write straight into the owning ImageOperation's
 * private map, so they only work inside a GetImageProperties call, after that map has been
 * created. Results come back as a list ordered by object ID.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.Versioning;

using am = WebAlvetor.AnyMap18h.AnyMap;
using an = WebAlvetor.ABCpdf12.Atoms;
using on = WebAlvetor.ABCpdf12.Objects;
using pex = WebAlvetor.ABCpdf14.PDFException;

namespace WebAlvetor.ABCpdf12.Operations {
	/// <include file='NETLibraryDoc.xml' path='**/ClassGroup/Class[@name="ImageOperation"]/*' />
	[Category("Component"), Description("Operation to analyse the placement of images in a document.")]
	public sealed partial class ImageOperation {
		/// <include file='NETLibraryDoc.xml' path='**/ClassGroup/Class[@name="ImageOperation"]/Constructor[@name="New20:(1:(1:(4:(4:(4:Doc)))))"]/*' />
		[Category("Settings"), Description("ImageOperation constructor.")]
		public ImageOperation(Doc doc) {
			__pageContents = new PageContents(doc);
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		PageContents __pageContents;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		SortedDictionary<int, ImageProperties> __properties = null;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		bool __includeAll = false;

		/// <summary>
		/// When true, images that are present in the document but never painted are still returned,
		/// with no renditions and therefore a Dpi of zero.
		/// </summary>
		public bool IncludeAll {
			get { return __includeAll; }
			set { __includeAll = value; }
		}
		public PageContents PageContents {
			get { return __pageContents; }
			set { __pageContents = value; }
		}
		public IList<ImageProperties> GetImageProperties() {
			// check pagecontent is valid
			if (__pageContents == null) throw pex.Transcode(new NullReferenceException(am.bkj(1512972541)), false);
			// A new map is built on each call, so repeated calls do not pile up duplicate
			// renditions; the SortedDictionary keeps the returned list ordered by object ID.
			__properties = new SortedDictionary<int, ImageProperties>();
			// if include all, add any image objects in the soup straight away
			if (__includeAll) {
				foreach (WebAlvetor.ABCpdf12.Objects.IndirectObject io in __pageContents.Doc.ObjectSoup) {
					// Assigning by index rather than calling Add tolerates an ID already present,
					// and the scanners later reuse these entries through TryGetValue.
					if (io is WebAlvetor.ABCpdf12.Objects.PixMap) __properties[io.ID] = new ImageProperties(__pageContents.Doc, io.ID);
				}
			}
			if (!__pageContents.LoadPageXml) {
				PageImageScanner x = new PageImageScanner(this);
				x.contentStreamOperation.IncludeAnnotations = PageContents.IncludeAnnotations;
				foreach (KeyValuePair<int, on.Layer[]> kvp in __pageContents.PageLayers) {
					x.Page(kvp.Key, kvp.Value);
				}
			} else {
				PageXmlImageScanner x = new PageXmlImageScanner(this);
				foreach (KeyValuePair<int, PageContents.PageXmlData> kvp in __pageContents.PageXml) {
					x.Page(kvp.Value);
				}
			}
			return new List<ImageProperties>(__properties.Values);
		}

		private sealed partial class PageImageScanner : ContentStreamScanner {
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			public ImageOperation imageOperation;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private Dictionary<int, bool> seen = new Dictionary<int, bool>();
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			public ContentStreamOperation contentStreamOperation;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			public on.Page page;

			public PageImageScanner(ImageOperation imageOperation) {
				// store for later
				this.imageOperation = imageOperation;
				// which ops to process?
				List<string> ops = new List<string>(new string[] { am.bkj(1512966168) });
				ops.AddRange(OperatorCategories.SpecialGraphicsState);
				ops.AddRange(OperatorCategories.XObjects);
				Operators = new HashSet<string>(ops);
				// op processor
				contentStreamOperation = new ContentStreamOperation(imageOperation.__pageContents.Doc);
				// Offsets are needed so that GetPositionAndLength can later locate each painting
				// operator within its stream.
				contentStreamOperation.IncludeOffsets = true;
				contentStreamOperation.Preflight = imageOperation.__pageContents.Preflight;
				contentStreamOperation.IncludePatterns = false;
				// Forms are not expanded up front; ProcessItem pulls each one in only when it is
				// painted, so its contents are scanned under the transform current at that point.
				contentStreamOperation.IncludeFormXObjects = false;
			}

			public override void ProcessItem(on.IndirectObject io, an.ArrayAtom atoms, string op, int opIndex) {
				// The base call runs first so that State reflects this operator before its CTM is
				// read below.
				base.ProcessItem(io, atoms, op, opIndex);
				if (op == am.bkj(1512966638)) {
					// Do
					// get resource name being painted
					an.NameAtom resource = (an.NameAtom)an.OpAtom.GetParameter(atoms, opIndex);
					if (resource == null) throw new Exception(am.bkj(1513022803));
					// find the bound object
					AtomAndObject aao = Resources.GetResource(io, ResourceType.XObject, resource.Text);
					if (aao == null) throw new Exception(am.bkj(1513022744));
					// store rendering if this was an image
					if (aao.Object is on.PixMap) {
						ImageProperties pp;
						// get/create a property class
						if (!imageOperation.__properties.TryGetValue(aao.Object.ID, out pp)) {
							pp = new ImageProperties(imageOperation.__pageContents.Doc, aao.Object.ID);
							imageOperation.__properties.Add(aao.Object.ID, pp);
						}
						// add usage
						Tuple<int, int> offsetLengthPair = contentStreamOperation.GetPositionAndLength(io, atoms, opIndex);
						Tuple<on.StreamObject, int> streamOffsetPair = contentStreamOperation.GetStreamAndOffset(io, offsetLengthPair.Item1, offsetLengthPair.Item2);
						// The CTM is cloned so that later state changes during the scan do not
						// alter the matrix stored for this rendition.
						pp.Add(page.ID, streamOffsetPair.Item1.ID, streamOffsetPair.Item2, offsetLengthPair.Item2, State.CTM.Clone());
					}
					// if this was a form, add the inner form to the list of stuff to look through
					if (aao.Object is on.FormXObject) {
						on.FormXObject form = (on.FormXObject)aao.Object;
						contentStreamOperation.AddContentStream(form);
						// Call recurses into the form's operators through this same method, so
						// images inside nested forms are recorded too; there is no seen check
						// here, so a form painted twice is scanned twice, once under each
						// transform.
						Call(form, contentStreamOperation.ArrayAtoms[form]);
					}
				} else if (op == am.bkj(1512966168)) {
					// gs here - may render form as SMask, due to use SMasks in subtree...
					an.DictAtom gsSoftMask = State.SoftMask as an.DictAtom;
					if (gsSoftMask != null) {
						on.FormXObject form = io.ResolveObj(an.Atom.GetItem(gsSoftMask, am.bkj(1512973970))) as on.FormXObject;
						// The Seen check stops the same soft-mask form from being scanned again
						// each time this operator recurs.
						if (form != null && !contentStreamOperation.Seen(form)) {
							contentStreamOperation.AddContentStream(form);
							Call(form, contentStreamOperation.ArrayAtoms[form]);
						}
					}
				}
			}
		}
		private partial struct PageXmlImageScanner {
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private ImageOperation _operation;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private on.Page _currentPage;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private List<int> _seenForms;
			public PageXmlImageScanner(ImageOperation operation) {
				_operation = operation;
				_currentPage = null;
				_seenForms = null;
			}
		}


	}
}
