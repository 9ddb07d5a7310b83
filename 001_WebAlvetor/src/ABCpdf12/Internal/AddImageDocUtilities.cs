/*
 * Copies a page of one Doc into the current page of another as an image, optionally carrying that
 * page's annotations and form fields across, and optionally applying an opacity. The public
 * overloads validate the input, then call the private AddImageDoc. That method pins both documents
 * to bottom-up point geometry, builds the placement transform, calls the native AddImageDocDirect,
 * and then copies and repositions the annotations. The IDs of the copied annotations are collected
 * in auxIDs. The opacity step then uses that list to prefix each annotation appearance stream with
 * an ExtGState, and it also prefixes the page content that draws the image.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;
using WebAlvetor.FlashEngine;

namespace WebAlvetor.ABCpdf12.Internal {
	internal static class AddImageDocUtilities {
		public static int AddImageDoc(Doc theDoc, Doc doc, int theImageToCopy, XRect crop, bool transform, double? opacity) {
			return AddImageDoc(theDoc, doc, theImageToCopy, crop, transform, opacity, false, IntPtr.Zero);
		}

		/// <summary>
		/// Opacity is given on a 0–255 scale, and 255 or null leaves the image opaque. An
		/// annotation list is only created when transform is true, so without it only the page
		/// content gets the opacity. Any failure while setting opacity, including a missing "/Swap"
		/// name, is rethrown wrapped in a PDFException.
		/// </summary>
		public static int AddImageDoc(Doc theDoc, Doc doc, int theImageToCopy, XRect crop, bool transform, double? opacity, bool reducedResources, IntPtr thePointer) {
			// Check opacity
			if (opacity.HasValue && (opacity < 0 || opacity > 255)) throw new ArgumentOutOfRangeException(nameof(opacity));

			// Do work
			List<int> auxIDs = transform ? new List<int>() : null;
			int id = AddImageDoc(theDoc, doc, theImageToCopy, crop, transform, reducedResources, auxIDs, thePointer);

			// Set opacity
			if (opacity.HasValue && opacity.Value < 255) {
				try {
					// Get transparency info
					string opacityAlphaName;
					int opacityDictionaryID;
					// Converts to the 0–1 fraction PDF expects, so 128 becomes about 0.502.
					AddImageDocGetSMaskInfo(theDoc, opacity.Value / 255, out opacityAlphaName, out opacityDictionaryID);

					// Apply to aux objects
					if (auxIDs != null) {
						foreach (int auxID in auxIDs) AddImageDocSetImageSMaskInfo(theDoc, auxID, opacityAlphaName, opacityDictionaryID);
					}
				} catch (Exception e) {
					throw PDFException.Create("Failed to set image opacity", e);
				}
			}

			// Done
			return id;
		}

		/// <summary>
		/// Works on the content stream of the current layer, counted back from the end of the layer
		/// array, so Layer 1 is the last stream. It takes the first "/Swap" name, ending before "
		/// Do", and puts "&lt;alpha&gt; gs " before every occurrence of that name. For example,
		/// "/Swap3 Do" becomes "/AbcpdfOpacityAlpha0.5 gs /Swap3 Do". If no "/Swap" is present, the
		/// search at index -1 throws.
		/// </summary>
		private static void AddImageDocGetSMaskInfo(Doc theDoc, double theOpacity, out string theOpacityAlphaName, out int theOpacityDictionaryID) {
			// Get resources
			StreamObject[] layers = ((Page)theDoc.ObjectSoup[theDoc.Page]).GetLayers();
			StreamObject resources = layers[layers.Length - theDoc.Layer];
			resources.Decompress();
			string resourcesText = resources.GetText();

			// Find swap name
			int swapNameStartIndex = resourcesText.IndexOf("/Swap");
			int swapNameEndIndex = resourcesText.IndexOf(" Do", swapNameStartIndex);
			string swapName = resourcesText.Substring(swapNameStartIndex, swapNameEndIndex - swapNameStartIndex);
			// Reads an object ID stored under a key derived from the swap name, and the following
			// call stamps that object.
			int page = theDoc.GetInfoInt(theDoc.Page, "AbcPdfOpacitySwaps" + swapName + ".ID");

			// Get stencil info
			AddImageDocGetSMaskInfo(theDoc, theOpacity, theDoc.Page, out theOpacityAlphaName, out theOpacityDictionaryID);
			AddImageDocUpdateSMaskForegroundInfo(theDoc, page);

			// Update resource text
			resourcesText = resourcesText.Replace(swapName, string.Format("{0} gs {1}", theOpacityAlphaName, swapName));
			resources.SetText(resourcesText);
		}

		/// <summary>
		/// Caches one ExtGState per opacity value on the page, keyed by its encoded number.
		/// Repeated calls with the same opacity therefore reuse the same dictionary rather than
		/// adding a new one.
		/// </summary>
		private static void AddImageDocGetSMaskInfo(Doc theDoc, double theOpacity, int thePage, out string theOpacityAlphaName, out int theOpacityDictionaryID) {
			// Check to see if alpha dictionary already exists
			string numberText = NumAtom.Encode(theOpacity);
			theOpacityAlphaName = "/AbcpdfOpacityAlpha" + numberText;
			string key = "AbcPdfOpacityAlpha" + theOpacityAlphaName + ".ID";
			theOpacityDictionaryID = theDoc.GetInfoInt(thePage, key);

			// Add if necessary
			if (theOpacityDictionaryID == 0) {
				// Sets both CA (stroking) and ca (non-stroking) alpha to the same value.
				theOpacityDictionaryID = theDoc.AddObject(string.Format("<</Type/ExtGState/CA {0}/ca {0}>>", numberText));
				theDoc.SetInfo(thePage, key, theOpacityDictionaryID);
			}
		}

		/// <summary>
		/// Writes three fixed info values onto the given object ID. Both the page swap object and
		/// each stamped image stream go through this.
		/// </summary>
		private static void AddImageDocUpdateSMaskForegroundInfo(Doc theDoc, int theID) {
			theDoc.SetInfo(theID, "Version", "20.1");
			theDoc.SetInfo(theID, "Wtint6", "5526715278878011728");
			theDoc.SetInfo(theID, "Wtint7", "1662721929119549126");
		}

		/// <summary>
		/// Walks one level of the annotation's Resources. Values that resolve to streams are
		/// stamped directly, and values that resolve to dictionaries have each of their stream
		/// entries stamped. Objects without a Resources dictionary are skipped.
		/// </summary>
		private static void AddImageDocSetImageSMaskInfo(Doc theDoc, int theID, string theOpacityAlphaName, int theOpacityDictionaryID) {
			// Get object
			IndirectObject indirect = theDoc.ObjectSoup[theID];
			if (indirect == null) return;

			// Get resources dictionary
			DictAtom resourcesDictionary = indirect.Resolve(Atom.GetItem(theDoc.ObjectSoup[theID].Atom, "Resources")) as DictAtom;
			if (resourcesDictionary == null) return;

			// Look at resources
			foreach (Atom resourceAtom in resourcesDictionary.GetValues()) {
				// Direct hit?
				StreamObject so = indirect.ResolveObj(resourceAtom) as StreamObject;
				if (so != null) {
					AddImageDocSetImageSMaskInfo(theDoc, so, theOpacityAlphaName, theOpacityDictionaryID);
					continue;
				}

				// Resolve resource
				DictAtom dictionary = indirect.Resolve(resourceAtom) as DictAtom;
				if (dictionary == null) continue;

				// Do images
				foreach (Atom imageAtom in dictionary.GetValues()) {
					so = indirect.ResolveObj(imageAtom) as StreamObject;
					if (so != null) AddImageDocSetImageSMaskInfo(theDoc, so, theOpacityAlphaName, theOpacityDictionaryID);
				}
			}
		}

		/// <summary>
		/// Prepends the gs operator to the decompressed stream text, so the alpha applies to
		/// everything the stream draws. Exceptions are swallowed, so one bad stream does not stop
		/// the others.
		/// </summary>
		private static void AddImageDocSetImageSMaskInfo(Doc theDoc, StreamObject theImage, string theOpacityAlphaName, int theOpacityDictionaryID) {
			try {
				theImage.Decompress();
				theDoc.SetInfo(theImage.ID, "AbcPdfOpacityAlpha" + theOpacityAlphaName + ".ID", theOpacityDictionaryID);
				AddImageDocUpdateSMaskForegroundInfo(theDoc, theImage.ID);
				theImage.SetText(theOpacityAlphaName + " gs " + theImage.GetText());
			} catch {
				// Very rare, silently ignore
			}
		}

		/// <summary>
		/// Caller settings on both documents are saved here and restored in the finally block, even
		/// when an exception is thrown. The transform maps the crop rectangle, or the source
		/// MediaBox when crop is null, onto the destination Rect, and then applies the
		/// destination's own Transform.
		/// </summary>
		private static int AddImageDoc(Doc theDoc, Doc doc, int theImageToCopy, XRect crop, bool transfer, bool reducedResources, List<int> auxIDs, IntPtr thePointer) {
			// Save source states
			int srcPage = doc.Page;
			bool srcTopdown = doc.TopDown;
			UnitType srcUnits = doc.Units;

			// Save destination states
			bool theTopdown = theDoc.TopDown;
			UnitType theUnits = theDoc.Units;

			try {
				// Check original page value
				if (theImageToCopy < 1 || theImageToCopy > doc.PageCount) throw new ArgumentOutOfRangeException(nameof(theImageToCopy));

				// Set page and geometry
				doc.PageNumber = theImageToCopy;
				// The transform is built in bottom-up points on both sides so that rectangles from
				// the two documents are comparable.
				doc.TopDown = theDoc.TopDown = false;
				doc.Units = theDoc.Units = UnitType.Points;

				// Store transform
				XTransform theTransform = null;
				if (transfer) {
					theTransform = new XTransform(crop == null ? new XRect(doc.MediaBox.String) : crop, theDoc.Rect);
					theTransform.PostMultiply(theDoc.Transform);
				}

				// Restore page
				doc.Page = srcPage;

				// Add image doc
				int returnVal = AddImageDocDirect(theDoc, doc, theImageToCopy, crop, reducedResources, thePointer);

				// Do annotation transfer, if required
				if (transfer) {
					if (auxIDs == null) auxIDs = new List<int>();
					bool anyFields = AddImageDocAnnotations(doc, theImageToCopy, theDoc, auxIDs);
					// Annotations are left untouched when the transform moves no MediaBox corner
					// noticeably. Form fields are only rescaled when some field was actually
					// reached through an annotation.
					if (!AddImageDocTransformIsIdentity(theTransform, doc.MediaBox)) {
						AddImageDocTransformAllAnnotations(theDoc, auxIDs, theTransform);
						if (anyFields) AddImageDocTransformAllFormFields(theDoc, auxIDs, theTransform);
					}
				}

				return returnVal;
			} finally {
				doc.Page = srcPage;

				doc.TopDown = srcTopdown;
				doc.Units = srcUnits;

				theDoc.TopDown = theTopdown;
				theDoc.Units = theUnits;
			}
		}

		/// <summary>
		/// GC.KeepAlive keeps the managed wrappers reachable until the native call returns, so they
		/// cannot be finalized while their native handles are in use.
		/// </summary>
		public static int AddImageDocDirect(Doc theDoc, Doc doc, int theImageToCopy, XRect crop, bool reducedResources, IntPtr thePointer) {
			int result = theDoc.mDoc.AddImageDoc(doc.mDoc, theImageToCopy, crop != null ? crop.mRect : default(NRect), reducedResources, thePointer);
			GC.KeepAlive(theDoc);
			GC.KeepAlive(doc);
			GC.KeepAlive(crop);
			return result;
		}

		/// <summary>
		/// Copies the annotations of the source page, plus every object they reference, into the
		/// destination. References to the source Page and Pages tree are remapped to the
		/// destination page and root. Returns true when at least one source form field was pulled
		/// in this way.
		/// </summary>
		private static bool AddImageDocAnnotations(Doc srcDoc, int srcPage, Doc dstDoc, List<int> auxIDs) {
			// Get source information
			bool anyFields = false;
			int srcFieldsCount = srcDoc.Form.Fields.Count;
			SortedDictionary<int, int> fieldIDs = new SortedDictionary<int, int>();
			int[] srcFieldIDs = new int[srcFieldsCount];
			bool[] srcHasAnnotations = new bool[srcFieldsCount];
			for (int i = 0; i < srcFieldsCount; i++) {
				Field field = srcDoc.Form.Fields[i];
				// Maps each field object ID to its index so that copied objects can be matched
				// back to fields.
				fieldIDs[field.ID] = i;
				srcFieldIDs[i] = field.ID;
			}
			Annotation[] annotations = srcDoc.ObjectSoup.Catalog.Pages.GetPage(srcPage).GetAnnotations();
			// The AcroForm is only looked up, and its family copied, when the source has fields.
			DictAtom srcAcroFormAtom = srcFieldsCount > 0 ? AddImageDocGetAcroForm(srcDoc) : null;

			// Gather all objects deemed to be required
			ObjectSoupSubset subset = new ObjectSoupSubset(srcDoc.ObjectSoup);
			subset.RemapTypes["Page"] = dstDoc.Page;
			subset.RemapTypes["Pages"] = dstDoc.Root;
			subset.AddFamily(srcAcroFormAtom);
			foreach (Annotation annotation in annotations) {
				if (annotation == null) continue;
				subset.AddFamily(annotation);
				// Rescans the whole subset after each annotation is added. This marks every field
				// whose object ends up in the copy, including fields reached through earlier
				// annotations.
				foreach (IndirectObject o in subset.Objects) {
					if (fieldIDs.TryGetValue(o.ID, out int i)) srcHasAnnotations[i] = true;
				}
			}

			// Transfer image to destination
			subset.CopyTo(dstDoc.ObjectSoup);

			// Hook up annotations
			foreach (Annotation annotation in annotations) {
				if (annotation == null) continue;
				// RemapIDs converts a source object ID into the ID of its copy in the destination.
				int theID = subset.RemapIDs[annotation.ID];
				dstDoc.SetInfo(dstDoc.Page, "AbcPdfAnnotations", theID);
				auxIDs.Add(theID);
			}

			// Hook up fields
			for (int i = 0; i < srcFieldsCount; i++) {
				// Fields that no copied annotation refers to are not registered in the destination
				// form.
				if (!srcHasAnnotations[i]) continue;
				int id = subset.RemapIDs[srcFieldIDs[i]];
				dstDoc.SetInfo(dstDoc.Root, "AbcPdfAcroForms", id);
				anyFields = true;
			}
			// Merges the dictionary-valued AcroForm entries of the source into the destination
			// AcroForm, creating the AcroForm and sub-dictionaries when absent. Existing
			// destination keys win. Only reference values are added, and each one points to the
			// copied object when the referenced object was part of the subset.
			if (anyFields && srcAcroFormAtom != null) {
				Catalog cat = dstDoc.ObjectSoup.Catalog;
				DictAtom root = cat.Resolve(Atom.GetItem(cat.Atom, "/Root")) as DictAtom;
				DictAtom acroFormDictDocIfExist = cat.Resolve(Atom.GetItem(root, "/AcroForm")) as DictAtom;
				if (acroFormDictDocIfExist == null) acroFormDictDocIfExist = Atom.SetItem(root, "/AcroForm", new DictAtom()) as DictAtom;
				foreach (KeyValuePair<string, Atom> kv in srcAcroFormAtom) {
					DictAtom dict = kv.Value as DictAtom;
					if (dict == null) continue;
					DictAtom dict2 = cat.Resolve(Atom.GetItem(acroFormDictDocIfExist, kv.Key)) as DictAtom;
					if (dict2 == null) dict2 = Atom.SetItem(acroFormDictDocIfExist, kv.Key, new DictAtom()) as DictAtom;
					foreach (KeyValuePair<string, Atom> kv2 in dict) {
						if (dict2.Contains(kv2.Key)) continue;
						RefAtom refAtom = kv2.Value as RefAtom;
						if (refAtom == null) continue;
						RefAtom refAtomNew = new RefAtom();
						dict2.Add(kv2.Key, refAtomNew);
						int dstID = 0;
						if (subset.RemapIDs.TryGetValue(refAtom.ID, out dstID)) {
							refAtomNew.ID = dstID;
						}
					}
				}
			}

			// Done
			return anyFields;
		}

		private static DictAtom AddImageDocGetAcroForm(Doc theDoc) {
			Catalog cat = theDoc.ObjectSoup.Catalog;
			DictAtom root = cat != null ? cat.Resolve(Atom.GetItem(cat.Atom, "/Root")) as DictAtom : null;
			if (root == null) return null;
			return cat.Resolve(Atom.GetItem(root, "/AcroForm")) as DictAtom;
		}

		/// <summary>
		/// Treats the transform as identity when each corner moves less than sqrt(0.5), about 0.707
		/// points, on each axis. For example, a shift of 0.5 points counts as identity, while a
		/// shift of 1 point does not.
		/// </summary>
		private static bool AddImageDocTransformIsIdentity(XTransform theTransform, XRect refRect) {
			// Get original and transformed points
			int i;
			XPoint[] originalPoints = refRect.GetCorners();
			XPoint[] tranformedPoints = refRect.GetCorners();
			theTransform.TransformPoints(tranformedPoints);
			int n = Math.Min(originalPoints.Length, tranformedPoints.Length);
			double sqrt2Over2 = Math.Sqrt(0.5);

			// Very careful in case we reach zero area, transform is still defined but anything we do might be trouble
			for (i = 0; i < n; i++) {
				if (Math.Abs(originalPoints[i].X - tranformedPoints[i].X) >= sqrt2Over2) return false;
				if (Math.Abs(originalPoints[i].Y - tranformedPoints[i].Y) >= sqrt2Over2) return false;
			}

			// Done
			return true;
		}

		/// <summary>
		/// Rewrites the geometry of each copied annotation in place. Positions and arrays of
		/// coordinate pairs go through the full transform. Lengths, font sizes and appearance
		/// values are multiplied by the average axis scale, and only when that scale differs from
		/// one.
		/// </summary>
		private static void AddImageDocTransformAllAnnotations(Doc theDoc, List<int> auxIDs, XTransform theTransform) {
			_ = theDoc.ObjectSoup[theDoc.Page];
			Annotation annotation;
			double scale = AddImageDocTransformGetScalar(theTransform);
			bool doScale = !StaticMath.DoubleIsOne(scale);

			Atom asr, bswArrAtom;
			bool anyTranslations = theTransform.IsTranslation;
			// No-op if only scale affects us and we have identity
			if (!doScale && !anyTranslations) return;

			foreach (int id in auxIDs) {
				// Get annotation
				annotation = theDoc.ObjectSoup[id] as Annotation;
				if (annotation == null) continue;

				// Adjust rect
				AddImageDocTransformArray(annotation, "Rect", theTransform);

				// Do /BBox
				asr = Atom.GetItem(annotation.Atom, "AP");
				bswArrAtom = Atom.GetItem(annotation.Atom, "BBox");
				// An annotation with neither AP nor BBox gets a unit BBox first, so that it has a
				// box for the scaling below to act on.
				if (asr == null && bswArrAtom == null) {
					Atom.SetItem(annotation.Atom, "BBox", Atom.FromString("[0 0 1 1]"));
				}
				AddImageDocTransformNode(annotation, "BBox", theTransform);
				// Fills in a placeholder normal appearance when AP exists but has no N entry.
				if (asr != null && annotation.Resolve(Atom.GetItem(asr, "N")) == null) Atom.SetItem(asr, "N", Atom.FromString("<</Default 0>>"));

				// Adjust appearance
				if (doScale) AddImageDocTransformDict(annotation, "AP", "N", scale);
				if (doScale) AddImageDocTransformDictNode(annotation, "AP", "N", scale);

				// Adjust coordinate arrays
				AddImageDocTransformDictArray(annotation, "CL", theTransform);
				AddImageDocTransformDictArray(annotation, "RD", theTransform);
				AddImageDocTransform2DimArrays(annotation, "Rect", theTransform);
				AddImageDocTransformDictArray(annotation, "V", theTransform);

				// Adjust lengths
				if (doScale) AddImageDocTransformNumber(annotation, "Rotate", scale);
				if (doScale) AddImageDocTransformNumber(annotation, "LLE", scale);
				if (doScale) AddImageDocTransformNumber(annotation, "LLO", scale);
				if (doScale) AddImageDocTransformNode(annotation, "D", scale);

				AddImageDocTransformDictArray(annotation, "L", theTransform);

				// Do SE
				Atom seDict = Atom.GetItem(annotation.Atom, "SE");
				// The WS entry of SE is reset to a unit array.
				if (seDict != null) {
					Atom swsDict = Atom.GetItem(seDict, "WS");
					XTransform stretchTransform = new XTransform();
					if (swsDict != null) stretchTransform.String = swsDict.ToString();
					stretchTransform.PostMultiply(theTransform);
					Atom.SetItem(seDict, "WS", Atom.FromString("[0 0 1 1]"));
				}

				// Adjust text sizes
				if (doScale) {
					AddImageDocTransformSimpleText(annotation, "Popup", scale);
					AddImageDocTransformSimpleText(annotation, "Sz", scale);
				}
			}
		}

		/// <summary>
		/// Finds the number before the last "Tf" in each object's DA string and multiplies it by
		/// the average scale. For example, with a scale of 1.5, "/Helv 12 Tf 0 g" becomes "/Helv 18
		/// Tf 0 g". Objects without DA, or without a number before Tf, are skipped.
		/// </summary>
		private static void AddImageDocTransformAllFormFields(Doc theDoc, List<int> auxIDs, XTransform theTransform) {
			// Check identity, not worthwhile at this late point
			double sf = AddImageDocTransformGetScalar(theTransform);
			if (sf == 1.0) return;

			// Set font sizes
			string s;
			StringAtom stringAtom;
			int start, end;
			foreach (int id in auxIDs) {
				IndirectObject indObj = theDoc.ObjectSoup[id];
				stringAtom = indObj.Resolve(Atom.GetItem(indObj.Atom, "DA")) as StringAtom;
				if (stringAtom == null) continue;
				s = stringAtom.Text;
				end = s.LastIndexOf("Tf", StringComparison.Ordinal) - 1;
				for (; end > 0 && char.IsWhiteSpace(s[end]); end--) ;
				if (end <= 0) continue;
				start = end;
				// Walks back over digits and dots, stopping at the character before the number.
				for (; start > 0 && (char.IsNumber(s[start]) || s[start] == '.'); start--) ;
				if (start <= 0) continue;
				start++;
				Utilities.TryParseDouble(s.Substring(start, end - start + 1), out double v);
				v *= sf;
				stringAtom.Text = s.Substring(0, start) + NumAtom.Encode(v) + s.Substring(end + 1);
			}
		}

		/// <summary>
		/// Transforms the four corners of the rectangle and stores their bounding box. Under
		/// rotation or shear the result therefore stays axis-aligned.
		/// </summary>
		private static void AddImageDocTransformArray(IndirectObject dict, string key, XTransform theTransform) {
			ArrayAtom rect = dict.Resolve(Atom.GetItem(dict.Atom, key)) as ArrayAtom;
			if (rect == null) return;
			XRect rect2 = new XRect(rect.ToString());
			rect2 = XRect.FromPoints(theTransform.TransformPoints(rect2.GetCorners()));
			Atom.SetItem(dict.Atom, key, Atom.FromString("[" + rect2.String + "]"));
		}

		private static void AddImageDocTransformDictArray(IndirectObject dict, string key, XTransform theTransform) {
			ArrayAtom array = dict.Resolve(Atom.GetItem(dict.Atom, key)) as ArrayAtom;
			AddImageDocTransformArray(dict, array, theTransform);
		}

		private static void AddImageDocTransform2DimArrays(IndirectObject dict, string key, XTransform theTransform) {
			ArrayAtom array = dict.Resolve(Atom.GetItem(dict.Atom, key)) as ArrayAtom;
			if (array == null) return;
			int i, n = array.Count;
			for (i = 0; i < n; i++) AddImageDocTransformArray(dict, dict.Resolve(array[i]) as ArrayAtom, theTransform);
		}

		/// <summary>
		/// Reads the array as x,y pairs and transforms each pair in place. A trailing odd element,
		/// and any pair that is not two numbers, is left unchanged.
		/// </summary>
		private static void AddImageDocTransformArray(IndirectObject dict, ArrayAtom array, XTransform theTransform) {
			if (array == null) return;
			int i, n = array.Count / 2;
			NumAtom atom, atom2;
			for (i = 0; i < n; i++) {
				atom = dict.Resolve(array[i * 2]) as NumAtom;
				atom2 = dict.Resolve(array[i * 2 + 1]) as NumAtom;
				if (atom != null && atom2 != null) {
					double v = atom.Real;
					double v2 = atom2.Real;
					theTransform.TransformPoint(ref v, ref v2);
					atom.Real = v;
					atom2.Real = v2;
				}
			}
		}

		/// <summary>
		/// Averages the absolute x and y scale factors, ignoring rotation and shear terms. For
		/// example, Elements 2 and -0.5 give (2 + 0.5) / 2 = 1.25.
		/// </summary>
		private static double AddImageDocTransformGetScalar(XTransform theTransform) {
			double first = Math.Abs(theTransform.Elements[0]);
			double second = Math.Abs(theTransform.Elements[3]);
			return (first + second) / 2.0;
		}

		private static void AddImageDocTransformDict(IndirectObject dictAtom, string key, string subkey, double scale) {
			DictAtom dict = dictAtom.Resolve(Atom.GetItem(dictAtom.Atom, key)) as DictAtom;
			if (dict == null) return;
			NumAtom atom = dictAtom.Resolve(Atom.GetItem(dict, subkey)) as NumAtom;
			if (atom != null) atom.Real *= scale;
		}

		private static void AddImageDocTransformNumber(IndirectObject dict, string key, double scale) {
			NumAtom atom = dict.Resolve(Atom.GetItem(dict.Atom, key)) as NumAtom;
			if (atom != null) atom.Real *= scale;
		}

		private static void AddImageDocTransformDictNode(IndirectObject dict, string key, string subkey, double scale) {
			DictAtom atom = dict.Resolve(Atom.GetItem(dict.Atom, key)) as DictAtom;
			if (atom == null) return;
			ArrayAtom array = dict.Resolve(Atom.GetItem(atom, subkey)) as ArrayAtom;
			AddImageDocTransformArray(dict, array, scale);
		}

		private static void AddImageDocTransformNode(IndirectObject dict, string key, double scale) {
			ArrayAtom array = dict.Resolve(Atom.GetItem(dict.Atom, key)) as ArrayAtom;
			AddImageDocTransformArray(dict, array, scale);
		}

		/// <summary>
		/// Multiplies every numeric element by the scale in place, skipping non-numbers.
		/// </summary>
		private static void AddImageDocTransformArray(IndirectObject a, ArrayAtom array, double scale) {
			if (array == null) return;
			int i, n = array.Count;
			NumAtom atom;
			for (i = 0; i < n; i++) {
				atom = a.Resolve(array[i]) as NumAtom;
				if (atom != null) atom.Real *= scale;
			}
		}

		/// <summary>
		/// Scales element 0 by the x factor, element 1 by the y factor and element 2 by their
		/// average. If element 3 is an array, each number in it is scaled by the average. Elements
		/// beyond index 3 are not touched.
		/// </summary>
		private static void AddImageDocTransformNode(IndirectObject o, string key, XTransform theTransform) {
			double[] scale = new double[3];
			scale[0] = Math.Abs(theTransform.Elements[0]);
			scale[1] = Math.Abs(theTransform.Elements[3]);
			scale[2] = (scale[0] + scale[1]) / 2.0;
			ArrayAtom array = o.Resolve(Atom.GetItem(o.Atom, key)) as ArrayAtom;
			if (array == null) return;
			int i, n = array.Count;
			NumAtom atom;
			ArrayAtom atom2;
			for (i = 0; i < n; i++) {
				if (i < 3) {
					atom = o.Resolve(array[i]) as NumAtom;
					if (atom != null) atom.Real *= scale[i];
				} else if (i == 3) {
					atom2 = o.Resolve(array[i]) as ArrayAtom;
					if (atom2 != null) AddImageDocTransformArray(o, atom2, scale[2]);
				}
			}
		}

		/// <summary>
		/// Scales the number after the last "/Helv" name, so "/Helv 10 Tf" with a scale of 2
		/// becomes "/Helv 20 Tf". A stream value is read decompressed and then compressed again.
		/// The result is always written back as a string entry under the key, replacing a stream
		/// reference.
		/// </summary>
		private static void AddImageDocTransformSimpleText(IndirectObject o, string key, double scale) {
			// Can only handle Td or TD and presumes axis aligned, no transform
			Atom stream = Atom.GetItem(o.Atom, key);
			if (stream == null) return;
			string s = null;
			StringAtom streamAsString = o.Resolve(stream) as StringAtom;
			StreamObject streamAscompAble = o.ResolveObj(stream) as StreamObject;
			if (streamAscompAble != null && streamAscompAble.Decompress()) {
				s = streamAscompAble.GetText();
				streamAscompAble.Compress();  // we did decompress for reading, re-compress for saving
			} else if (streamAsString != null) {
				s = streamAsString.Text;
			}
			if (string.IsNullOrEmpty(s)) return;
			int i = s.LastIndexOf("/Helv", StringComparison.OrdinalIgnoreCase);
			if (i < 0) return;
			i = s.IndexOf(" ", i, StringComparison.Ordinal);
			if (i < 0) return;
			i++;
			int j = s.IndexOf(" ", i, StringComparison.OrdinalIgnoreCase);
			if (j < 0) return;
			// Nothing changes if the token after the font name does not parse as a number.
			if (!Utilities.TryParseDouble(s.Substring(i, j - i), out double size)) return;
			size *= scale;
			if (streamAsString == null) {
				streamAsString = Atom.SetItem(o.Atom, key, new StringAtom()) as StringAtom;
			}
			streamAsString.Text = s.Substring(0, i) + NumAtom.Encode(size) + s.Substring(j);
		}
	}
}
