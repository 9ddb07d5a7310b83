/*
 * Parses the content streams of a document's pages, annotation appearances, form XObjects and
 * pattern streams into ArrayAtom arrays. Results go into ArrayAtoms, keyed by their object.
 * AddPages checks the page range, runs preflight at most once per instance, and selects each page
 * through Doc.PageNumber. It then hands each page to DoDocRect, which parses the page content and
 * walks its annotations. DoStreamObj scans each parsed array for Do and scn/SCN operands and
 * recurses through DoXStreamObj. The walkers record every visited ID in the shared mDoneLut, and
 * read failures are appended to Log rather than thrown.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.ComponentModel;
using System.Diagnostics;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf11.Objects;
using WebAlvetor.ABCpdf11.Atoms;

namespace WebAlvetor.ABCpdf11.Operations
{	
	/// <summary>Object to extract content stream arrays from one or more pages and related objects.</summary>
	[Category("Component"),
	Description("Object to extract content stream arrays from one or more pages and related objects.")]
	public sealed class ContentStreamOperation 
	{
		#region Construction/Finalization
		
		/// <summary>
		/// The parameterless constructor is private, so an instance always has a Doc.
		/// </summary>
		private ContentStreamOperation() {}
		
		/// <summary>Contents constructor.</summary>
		[Category("Settings"),
		Description("Contents constructor.")]
		public ContentStreamOperation(Doc doc) 
		{
			// A null document is rejected at once; every later step dereferences Doc.
			if ( doc == null ) throw WebAlvetor.ABCpdf14.PDFException.Transcode(new ArgumentNullException("doc"), false);
			this.Doc = doc;
			
			// The defaults follow annotations, their appearances, form XObjects and patterns, and
			// preflight before the first page; images are not externalized.
			ExternalizeImages = false;
			Preflight = true;
			IncludeAnnotations = true;
			UpdateAnnotationAppearances = true;
			IncludeFormXObjects = true;
			IncludePatterns = true;	
		}
		
		#endregion

		#region private fields
		
		/// <summary>
		/// Set on the first AddPages call that preflights, so later calls on the same instance skip
		/// DoPreflight.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] bool			mPreflightDone;
		/// <summary>
		/// IDs of pages, annotations and streams already visited; it is shared by all walkers, so
		/// an object reached twice, or a form that draws itself, is parsed only once.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] HashSet<int>  mDoneLut = new HashSet<int>();
		/// <summary>
		/// Passed to PageNeedsDeInline on every page and kept across AddPages calls.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] HashSet<int>  mDeInlineLut = new HashSet<int>();
		/// <summary>
		/// Parsed arrays; a repeated key overwrites the earlier entry rather than throwing.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] Dictionary<IndirectObject, ArrayAtom> mArrayAtoms = new Dictionary<IndirectObject, ArrayAtom>();
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] Doc			mDoc;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] bool			mExternalizeImages;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] bool			mPreflight;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] bool			mIncludeAnnotations;	
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] bool			mUpdateAnnotationAppearances;	
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] bool			mIncludeFormXObjects;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] bool			mIncludePatterns;
		/// <summary>
		/// Stays null until the first logged message unless the caller assigns one.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] StringBuilder mLog;
		
		#endregion
		#region public properties

		[DebuggerBrowsable(DebuggerBrowsableState.Never)] internal Doc Doc {get {return mDoc;} private set {mDoc = value;}}
		public bool ExternalizeImages {get {return mExternalizeImages;} set {mExternalizeImages = value;}}
		public bool Preflight {get {return mPreflight;} set {mPreflight = value;}}
		public bool IncludeAnnotations {get {return mIncludeAnnotations;} set {mIncludeAnnotations = value;}}
		public bool UpdateAnnotationAppearances {get {return mUpdateAnnotationAppearances;} set {mUpdateAnnotationAppearances = value;}}
		public bool IncludeFormXObjects {get {return mIncludeFormXObjects;} set {mIncludeFormXObjects = value;}}
		public bool IncludePatterns {get {return mIncludePatterns;} set {mIncludePatterns = value;}}
		/// <summary>
		/// Exposes the live dictionary, so results accumulate across successive AddPages calls.
		/// </summary>
		public IDictionary<IndirectObject, ArrayAtom> ArrayAtoms {get {return mArrayAtoms;}}
		public StringBuilder Log {get {return mLog;} set {mLog = value;}}

		#endregion

		#region public members

		public void AddPages() 
		{
			// An empty document does nothing, instead of failing the range check that AddPages(1,
			// 0) would hit.
			int pageCount = Doc.PageCount;
			if ( pageCount > 0) AddPages(1, pageCount);
		}

		public void AddPages(int pageNumber) 
		{
			// A valid single page becomes the one-page range (n, n).
			if (pageNumber < 1 || pageNumber > Doc.PageCount) 
				throw WebAlvetor.ABCpdf14.PDFException.Transcode(new ArgumentOutOfRangeException("pageNumber", pageNumber, "Page number is out of range."), false);
			AddPages(pageNumber, pageNumber);
		}

		public void AddPages(int startPageNumber, int endPageNumber) 
		{
			var pageCount = Doc.PageCount;
			// With 5 pages, (2, 5) passes both checks, while (3, 2) and (1, 6) fail on the end
			// page.
			if (startPageNumber < 1 || startPageNumber > pageCount) 
				throw WebAlvetor.ABCpdf14.PDFException.Transcode(new ArgumentOutOfRangeException("startPageNumber", startPageNumber, "Page number is out of range."), false);
			if (endPageNumber < startPageNumber || endPageNumber > pageCount) 
				throw WebAlvetor.ABCpdf14.PDFException.Transcode(new ArgumentOutOfRangeException("endPageNumber", endPageNumber, "End page number is out of range."), false);
			// Preflight runs before any page is read and only once, even over many AddPages calls.
			if (Preflight && !mPreflightDone) {
				mPreflightDone = true;
				PageContentUtilities.DoPreflight(this.Doc);
			}
			for (var i = startPageNumber; i <= endPageNumber; i++) 
			{
				// Selecting the page makes Doc.Page its object ID; the document is left on
				// endPageNumber afterwards.
				Doc.PageNumber = i;
				var page = (Page)Doc.ObjectSoup[Doc.Page];
				DoDocRect(page);
			}
		}
	
		#endregion

		#region private members

		/// <summary>
		/// Collects the content of a page and, if required, of its annotations
		/// </summary>
		void DoDocRect(Page pageOrXObject) 
		{
			// The ID is recorded before any work, so anything that leads back to this object stops
			// here.
			if (pageOrXObject == null || mDoneLut.Contains(pageOrXObject.ID)) return;
			mDoneLut.Add(pageOrXObject.ID);
			// first, the normal stream data
			if (this.ExternalizeImages && PageContentUtilities.PageNeedsDeInline(pageOrXObject, this.IncludeAnnotations, this.mDeInlineLut)) 
			{
				pageOrXObject.DeInline(true); // needed to get at embedded inline data
			}
			try 
			{
				// A read or parse failure is logged, and the page's annotations are still
				// processed.
				DoStreamObj(pageOrXObject, pageOrXObject.GetContentData());
			}
			catch (Exception ex) 
			{
				LogMessage(string.Format("Reading content for object {0}. Exception: {1}", pageOrXObject.ID, ex.Message));
			}
			if (!IncludeAnnotations) return;
			// second, the annotations
			foreach (Annotation childAnnot in pageOrXObject.GetAnnotations()) 
				DoAnnot(childAnnot);
		}

		void DoAnnot(Annotation annot) 
		{
			// Annotations share the visited set with pages, so an annotation listed on two pages
			// is handled once.
			if (annot == null || mDoneLut.Contains(annot.ID)) return;
			mDoneLut.Add(annot.ID);
			// get the appearance
			var map = annot.Resolve(Atom.GetItem(annot.Atom, "AP")); 
			if (map == null && UpdateAnnotationAppearances) 
			{
				annot.UpdateAppearance();
				map = annot.Resolve(Atom.GetItem(annot.Atom, "AP"));
			}
			if (map == null) return;
			// Normal, rollover and down appearances are all collected.
			foreach (var item in new string[] {"N", "R", "D"}) 
			{
				var thisAtom = Atom.GetItem(map, item);
				var xobj = annot.ResolveObj(thisAtom) as StreamObject; // can be a stream (static appearance)...
				if (xobj != null) DoStreamObj(xobj); 
				else 
				{
					var dict = annot.Resolve(thisAtom) as DictAtom; // ... or can be a dictionary (appearance state subdictionary)
					if ( dict != null) 
					{
						foreach (var subAtom in dict) 
						{
							xobj = annot.ResolveObj(subAtom.Value) as StreamObject; // (FormXObj)
							// A state entry that does not resolve to a stream is logged and
							// skipped, and the other states go on.
							if (xobj == null) LogMessage(string.Format("Annot {0}: AppearanceState {1} is null or not a stream", annot.ID, subAtom.Key));
							else DoStreamObj(xobj);
						}
					}
				}
			}
		}

		void DoStreamObj(StreamObject streamObj)
		{
			// Forwards to DoXStreamObj, which does the visited check and the decompression before
			// parsing.
			DoXStreamObj(streamObj);
		}

		void DoStreamObj(IndirectObject streamObj, byte[] decompressedData)
		{
			// Callers pass data that is already decompressed; this overload does no visited check
			// of its own.
			var decodedArray = ArrayAtom.FromContentStream(decompressedData); 
			// add it to our dictionary, keyed on the stream object
			mArrayAtoms[streamObj] = decodedArray;
			if (IncludeFormXObjects)
			{
				// find all the names preceding the "Do" operator
				var xReferences = new HashSet<string>();
				var doIndexes = OpAtom.Find(decodedArray, "Do");
				for (var i = 0; i < doIndexes.Count; i++) // iterate over resulting list of tuples name/index i.e. each occurrence of "Do" in the array
				{
					// Item2 is the index of the Do operator in the array; its first operand is
					// taken as the XObject name.
					var items = OpAtom.GetParameters(decodedArray, doIndexes[i].Item2);
					if (items == null)
						LogMessage(string.Format("Unable to extract parameters for Do operator {1} in stream id={0}", streamObj.ID, doIndexes[i].Item2));
					else 
						xReferences.Add(((NameAtom)items[0]).Text); // get only the first parameter (name)
				}
				// look for the list of names in the resources 
				if (xReferences.Count > 0) 
				{
					// resolve each name to the underlying object, dealing with inheritance
					var allXObjects = new Dictionary<string, Atom>();
					// All XObject resources visible to the stream are gathered by name into
					// allXObjects.
					streamObj.GetResourcesByType(streamObj.ID, "XObject", false, false, false, true, new HashSet<int>(), null, allXObjects);
					foreach (var xReference in xReferences)
					{
						Atom resolvedAtom = null;
						allXObjects.TryGetValue(xReference, out resolvedAtom);
						var xObject = streamObj.ResolveObj(resolvedAtom);
						// Unresolved names and non-stream objects are logged; image XObjects are
						// streams but not FormXObject, so they are skipped silently below.
						if (xObject == null || !(xObject is StreamObject)) 
						{
							LogMessage(string.Format("Unable to resolve XObject {1} referenced by Do operator in stream id={0}", streamObj.ID, xReference));
							continue;
						}
						if (xObject is FormXObject)
							DoStreamObj((StreamObject)xObject);
					}
				}
			}
			if (IncludePatterns)
			{
				// find all the names preceding the "scn" or "SCN" operator
				var patternReferences = new HashSet<string>();
				// A name just before scn/SCN selects a pattern; numeric operands are plain colour
				// values.
				var cscnIndexes = OpAtom.Find(decodedArray, "scn", "SCN");
				for (var i = 0; i < cscnIndexes.Count; i++)
				{
					// For "0.5 0 0 scn" the preceding atom is a NumAtom and is skipped; "/P1 scn"
					// adds P1; an operator at index 0 has nothing before it and is logged.
					var item = cscnIndexes[i].Item2 > 0 ? decodedArray[cscnIndexes[i].Item2 - 1] : null;
					if (item is NumAtom) continue;
					else if (item is NameAtom) patternReferences.Add(((NameAtom)item).Text);
					else LogMessage(string.Format("Unable to extract patten referenece for scn/SCN operator {1} in stream id={0}", streamObj.ID, cscnIndexes[i].Item2));
				}
				// look for the list of names in the resources 
				if (patternReferences.Count > 0) 
				{
					// resolve each name to the underlying object, dealing with inheritance
					var allPatterns = new Dictionary<string, Atom>();
					// Pattern resources are gathered the same way as XObjects, into allPatterns.
					streamObj.GetResourcesByType(streamObj.ID, "Pattern", false, false, false, true, new HashSet<int>(), null, allPatterns);
					foreach (var patternReference in patternReferences)
					{
						Atom resolvedAtom = null;
						allPatterns.TryGetValue(patternReference, out resolvedAtom);
						var patternObj = streamObj.ResolveObj(resolvedAtom); 
						if (patternObj == null) 
						{
							LogMessage(string.Format("Unable to resolve XObject {1} referenced by Do operator in stream id={0}", streamObj.ID, patternReference));
							continue;
						}
						// Only stream patterns have their own content; PDF shading patterns are
						// dictionaries, so they are skipped without a log entry.
						if (!(patternObj is StreamObject)) continue;
						else if (Atom.GetItem(patternObj.Atom, "PatternType") == null)
						{
							LogMessage(string.Format("Unable to resolve pattern {1} referenced by Do operator in stream id={0}: no PatternType specified", streamObj.ID, patternReference));
							continue;
						}
						else 
						{
							// Goes through DoXStreamObj so that the pattern is deduplicated,
							// decompressed, and scanned for nested forms and patterns.
							DoXStreamObj((StreamObject)patternObj); 
						}
					}
				}
			}
		}
		
		void DoXStreamObj(StreamObject streamObj) 
		{
			// Form XObjects and patterns are checked against the same visited IDs as pages and
			// annotations.
			if (streamObj == null || mDoneLut.Contains(streamObj.ID)) return;
			mDoneLut.Add(streamObj.ID);
			//if we are processing an empty or corrupted object, then just return
			byte[] decompressedData = null;
			try 
			{
				// The first call, with a null buffer, is used only for its returned length to size
				// the array that the second call fills.
				decompressedData = new byte[streamObj.CopyDecompressedData(null, 0, int.MaxValue)]; 
				streamObj.CopyDecompressedData(decompressedData, 0, int.MaxValue);
			}
			catch (Exception ex)
			{
				LogMessage(string.Format("Decompressing XObject {0}. Exception: {1}", streamObj.ID, ex.Message));
			}
			// After a failure the ID stays marked as done, but no ArrayAtoms entry is made for it.
			if (decompressedData != null) DoStreamObj(streamObj, decompressedData);
		}
		
		void LogMessage(string message) 
		{
			// Creates the log on first use, so Log stays null when nothing went wrong.
			if (Log == null) Log = new StringBuilder();
			Log.AppendLine(message);
		}
		#endregion 
	}
}
