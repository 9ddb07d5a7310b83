/*
 * Checks font and embedded-file dictionaries for PDF/A conformance within PdfAValidator. Each
 * check records clause-tagged errors on the FormatObjectDef and returns false when something
 * fails. Most checks first test the PDF/A part flags, then read entries through Resolve or
 * ResolveObj, and return true when there is nothing to check. The Type3 font check passes a
 * GlyphNameContext to the page's glyph-name enumeration and adds a Type3FontInfo to the fyn list.
 * The embedded-file check adds or merges entries in fyq, so both lists build up across calls.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Internal.PdfValidation;
using WebAlvetor.ABCpdf12.Internal.Render;
using WebAlvetor.ABCpdf12.Internal;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Internal.PdfA
{
	internal partial class PdfAValidator : PdfValidator
	{
		// Font: only for Type3 fonts
		private bool Check_Blob_Font(
			ref FormatObjectDef<DictDef> d,
			DictAtom o,
			ValidationObject valObject)
		{
			// The context gathers the widths array, the CharProcs dictionary and the integer and
			// pointer sizes, so that context.GetGlyphName can read them when it is called back
			// during glyph enumeration.
			GlyphNameContext context = new GlyphNameContext();
			context.Validator = this;
			context.FontObject = valObject;
			if (!this.IsPdfAPart2Or3 && !this.IsPdfAPart1)
			{
				// Only interesting for type3 fonts in PDF/A-1 and PDF/A-2/3.	
				return true;
			}

			bool fRes = true;
			int last, first;
			int numMax;

			first = 0;
			last = 0;
			context.Widths = Resolve(o[ae.amy(-1438932817)]) as ArrayAtom;
			// numMax starts as the number of widths and is set to 0 to turn off the range check.
			// It is 0 when the entry is missing or is not an array.
			numMax = context.Widths == null ? 0 : context.Widths.Count;
			if (numMax > 0)
			{
				// Get the value for FirstChar, if there is one
				NumAtom fca = Resolve(o[Keys.kFirstChar]) as NumAtom;
				if (fca != null)
				{
					first = fca.Num;
					// FirstChar must be a one-byte code from 0 to 255. An out-of-range value fails
					// the check, and nulling fca skips reading LastChar.
					if (first < 0 || first >= 256)
					{
						fRes = false;
						fca = null;
					}
					else
					{
						// There's a FirstChar, so also get the value for LastChar
						fca = Resolve(o[Keys.kLastChar]) as NumAtom;
					}
				}

				if (fca == null)
				{
					// Either FirstChar or LastChar not there, so don't check it.
					numMax = 0;
				}
				else
				{
					// Example: FirstChar 32 and LastChar 126 need 95 widths, so a 90-entry array
					// sets fRes false and numMax 0. A LastChar below FirstChar only turns off the
					// check and does not fail it.
					last = fca.Num;
					if (last < 0 || last >= 256)
					{
						fRes = false;
						numMax = 0;
					}
					else if (first > last)
					{
						// Inconsistent range, so don't check it.
						numMax = 0;
					}
					else if (numMax < last - first + 1)
					{
						// Not enough widths, so don't check it, and flag as wrong.
						fRes = false;
						numMax = 0;
					}
				}
			}

			// Without a Unicode mapping the glyph names must be usable instead
			bool fDifferenceOk = true;
			if (this.IsPdfAPart2uOr3u || this.IsPdfAPart1a)
			{
				// This applies only to the accessible levels. When the entry is absent or null and
				// CheckEncodingGlyphNames rejects the names, fDifferenceOk is cleared for now.
				if (IsNullResolved(Resolve(o[ae.amy(-1438952717)])) && !CheckEncodingGlyphNames(ref d, o))
				{
					fDifferenceOk = false;
				}
			}

			context.CharProcsObject = null;
			context.CharProcs = null;
			AtomOrObject fontStreamAtom;
			// Outside Part 1, a failed encoding-name check gets a second test against the
			// CharProcs keys below. Under Part 1 the failure stands.
			bool checkGlyphNames = !fDifferenceOk && !this.IsPdfAPart1;
			if (numMax > 0 | checkGlyphNames)
			{
				bool isIndirect = false;
				Atom resolved;
				// CharProcs is resolved once, whenever either the glyph enumeration or the key
				// check will run. The directly resolved atom takes precedence over the atom of the
				// returned object.
				context.CharProcsObject = ResolveObj(o[ae.amy(-1438966416)], context.FontObject, out resolved, ref isIndirect);
				context.CharProcs = (resolved ?? (context.CharProcsObject == null ? null : context.CharProcsObject.Atom)) as DictAtom;
			}

			if (numMax > 0)
			{
				// When there is no ValidationObject for the font, the AtomOrObject is built from
				// the dictionary itself together with the definition's object ID and full name.
				fontStreamAtom = context.FontObject == null
					? new AtomOrObject(
						o,
						d.Object.ID,
						GetFullName(ref d))
					: new AtomOrObject(context.FontObject.Object);
				// Marshal.SizeOf gives 4 for Int32 and, for IntPtr, 4 or 8 depending on the
				// process bitness.
				context.IntSize = Marshal.SizeOf<Int32>();
				context.PointerSize = Marshal.SizeOf<IntPtr>();
				int numGlyphs = last - first + 1;

				context.FontInfo = new Type3FontInfo(ref d);
				// fyn is created lazily, so it stays null until the first Type3 font with a usable
				// width range. Each such font adds one entry.
				if (fyn == null)
				{
					fyn = new List<Type3FontInfo>();
				}
				fyn.Add(context.FontInfo);

				// The return value replaces numMax and is compared with the number of codes in the
				// range. Example: first 0 and last 9 give 10 codes, so a return of 8 fails the
				// check.
				numMax = fyv.Page.GetGlyphNames(
					fyv.FontDecoder,
					fontStreamAtom.FullNameBytes,
					fontStreamAtom.Object,
					fontStreamAtom.Atom,
					(uint)first,
					(uint)last,
					new ManagedDelegate(context.GetGlyphName));

				if (numMax < numGlyphs)
				{
					// Something went wrong filling the Widths array
					fRes = false;
				}
			}

			if (checkGlyphNames)
			{
				// The font passes again only if every CharProcs key is a non-empty valid glyph
				// name. A missing CharProcs dictionary gives zero keys and so passes.
				fDifferenceOk = true;

				int nDiffs = context.CharProcs == null ? 0 : context.CharProcs.Count;
				for (int i = 0; i < nDiffs; i++)
				{
					string objText = context.CharProcs.KeyAt(i);
					if (string.IsNullOrEmpty(objText) || !IsValidGlyphName(objText))
					{
						fDifferenceOk = false;
						break;
					}
				}
			}

			if (!fDifferenceOk)
			{
				// The clause depends on the part: the Part 2u clause for PDF/A-2 or 3, otherwise
				// the Part 1a clause.
				d.AddErrorFormat(
					this,
					this.IsPdfAPart2Or3 ? PdfAClause.Part2u_2_11_7_2 : PdfAClause.Part1a_3_8,
					FormatMessage(ae.amy(-1438713219), new object[] { ae.amy(-1438952717) }));
				fRes = false;
			}

			return fRes;
		}

		// Font file stream: the declared length must match the stream
		private bool Check_Blob_FontFile_Length(
			ref FormatObjectDef<DictDef> d,
			DictAtom o,
			ValidationObject valObject)
		{
			if (!this.IsPdfAPart2Or3 && !this.IsPdfAPart1)
			{
				// Only interesting for PDF/A-1 and PDF/A-2/3	
				return true;
			}

			// Only stream objects have a stream length to compare, so any other object passes.
			if (valObject == null || !(valObject.Object is StreamObject))
			{
				return true;
			}

			// The string result is parsed as an integer and compared with the dictionary's length
			// entry, and a null result is itself an error. GC.KeepAlive keeps valObject.Object
			// reachable until InvokeMethod has finished with its indirect object.
			string strLength = valObject.Object.mIndirectObject.InvokeMethod(
				ObjectMethod.CMapInt32,
				0,
				0,
				null);
			GC.KeepAlive(valObject.Object);
			if (strLength == null)
			{
				d.AddErrorFormat(
					this,
					this.IsPdfAPart2Or3 ? PdfAClause.Part2_2_11_3_3 : PdfAClause.Part1_3_3_3,
					ae.amy(-1438718598));
				return false;
			}

			int streamLength;
			if (!Utilities.TryParseInt32(strLength, out streamLength))
			{
				// Just in case, though Length should always be an integer for streams.
				return true;
			}

			NumAtom na = Resolve(o[ae.amy(-1438973671)]) as NumAtom;
			// A missing or non-numeric length entry counts as 0, so any nonzero stream length then
			// mismatches.
			int length = na == null ? 0 : na.Num;
			if (streamLength != length)
			{
				d.AddErrorFormat(
					this,
					this.IsPdfAPart2Or3 ? PdfAClause.Part2_2_11_3_3 : PdfAClause.Part1_3_3_3,
					ae.amy(-1438718800));
				return false;
			}
			return true;
		}

		// Type0 Font
		private bool Check_Blob_Font_Type0(ref FormatObjectDef<DictDef> d, DictAtom o)
		{
			if (!this.IsPdfAPart2Or3 && !this.IsPdfAPart1)
			{
				// Only interesting for PDF/A-1 and PDF/A-2/3	
				return true;
			}

			string encodingName, ordering;
			NameAtom name;
			bool fSystemInfoOk;
			StringAtom sa;
			DictAtom systemInfo;
			bool fRes;
			string registry;
			ValidationObject fontFile;
			DictAtom fontDescriptor;
			bool fIdentity;
			DictAtom descendant;
			ArrayAtom descendants = Resolve(o[ae.amy(-1438946832)]) as ArrayAtom;
			// Only the first element of the descendants array is examined. A missing, empty or
			// non-dictionary descendant makes the check pass.
			descendant = descendants == null || descendants.Count <= 0 ? null : Resolve(descendants[0]) as DictAtom;
			if (descendant == null)
			{
				return true;
			}

			fRes = true;
			fontDescriptor = Resolve(descendant[ae.amy(-1438947022)]) as DictAtom;
			Atom encoding;
			if (fontDescriptor != null)
			{
				// Check subsets
				if (IsNullResolved(Resolve(fontDescriptor[ae.amy(-1438923184)])))
				{
					name = Resolve(fontDescriptor[ae.amy(-1438922914)]) as NameAtom;
					// When the tested descriptor entry is absent, a font name that
					// ContentProcessor.FontNameIsSubset recognises is reported as an error.
					if (name != null && ContentProcessor.FontNameIsSubset(name.Text))
					{
						d.AddErrorFormat(
							this,
							this.IsPdfAPart2Or3 ? PdfAClause.Part2_2_11_4_2 : PdfAClause.Part1_3_5,
							ae.amy(-1438718953));
						fRes = false;
					}
				}

				// See if there is an embedded font
				fontFile = null;
				bool isIndirect = false;
				Atom fontFileAtom = null;
				name = Resolve(descendant[ae.amy(-1438946838)]) as NameAtom;
				// For one particular descendant subtype, a first font-file entry is tried. A
				// stream found here or through the fallback below has its dictionary checked by
				// ValidateStreamDict.
				if (name != null && name.Text == ae.amy(-1438950008))
				{
					fontFile = ResolveObj(fontDescriptor[ae.amy(-1438923205)], null, out fontFileAtom, ref isIndirect);
				}

				// The fallback runs only when both the returned object and the resolved atom are
				// null. A direct non-null atom prevents the second lookup.
				if (fontFile == null && IsNullResolved(fontFileAtom))
				{
					isIndirect = false;
					fontFile = ResolveObj(fontDescriptor[ae.amy(-1438947025)], null, out fontFileAtom, ref isIndirect);
				}

				if (fontFile != null && fontFile.Object is StreamObject)
				{
					this.ValidateStreamDict(fontFile.Atom as DictAtom, false);
				}
			}

			systemInfo = Resolve(descendant[ae.amy(-1438973543)]) as DictAtom;
			if (systemInfo == null)
			{
				return fRes;
			}

			fSystemInfoOk = true;
			fIdentity = false;
			name = null;
			sa = Resolve(systemInfo[ae.amy(-1438973497)]) as StringAtom;
			// registry and ordering are null when their entries are missing or are not strings. At
			// least one must be present for the consistency check to run.
			registry = sa == null ? null : sa.Text;
			sa = Resolve(systemInfo[ae.amy(-1438973450)]) as StringAtom;
			ordering = sa == null ? null : sa.Text;

			// Check the character collection is consistent with the encoding
			if (registry != null || ordering != null)
			{
				// The collection counts as inconsistent until one of the rules below proves
				// otherwise.
				fSystemInfoOk = false;
				encoding = Resolve(o[ae.amy(-1438946909)]);
				name = encoding as NameAtom;
				if (name != null)
				{
					encodingName = name.Text;
					// Two encoding names are accepted with any collection. Under Part 1 they also
					// set fIdentity, which later exempts the font from the mapping requirement.
					if (encodingName == ae.amy(-1438946862) || encodingName == ae.amy(-1438946877))
					{
						if (this.IsPdfAPart1)
						{
							fIdentity = true;
						}
						fSystemInfoOk = true;
					}
					else if (registry != null && ordering != null)
					{
						// Predefined CMaps and the ordering each of them requires
						if (Array.IndexOf(new[]
							{
								ae.amy(-1438762382), ae.amy(-1438762393), ae.amy(-1438762392), ae.amy(-1438767719),
								ae.amy(-1438767690), ae.amy(-1438767706), ae.amy(-1438767658), ae.amy(-1438767676),
								ae.amy(-1438767630), ae.amy(-1438767646), ae.amy(-1438767854), ae.amy(-1438767858),
								ae.amy(-1438767814), ae.amy(-1438767785)
							}, encodingName) >= 0)
						{
							// Each list of encoding names requires one ordering. A name in none of
							// the lists leaves fSystemInfoOk false.
							fSystemInfoOk = ordering == ae.amy(-1438718913);
						}
						else if (Array.IndexOf(new[]
							{
								ae.amy(-1438768044), ae.amy(-1438768062), ae.amy(-1438768016), ae.amy(-1438768018),
								ae.amy(-1438767203), ae.amy(-1438767224), ae.amy(-1438767194), ae.amy(-1438767145),
								ae.amy(-1438767164), ae.amy(-1438767160), ae.amy(-1438767108), ae.amy(-1438767123),
								ae.amy(-1438950023), ae.amy(-1438950047), ae.amy(-1438767334), ae.amy(-1438767306),
								ae.amy(-1438767326), ae.amy(-1438767267), ae.amy(-1438767244), ae.amy(-1438767263)
							}, encodingName) >= 0)
						{
							fSystemInfoOk = ordering == ae.amy(-1438718942);
						}
						else if (Array.IndexOf(new[]
							{
								ae.amy(-1438767462), ae.amy(-1438767478), ae.amy(-1438767430), ae.amy(-1438767448),
								ae.amy(-1438767418), ae.amy(-1438767373), ae.amy(-1438767380), ae.amy(-1438767590),
								ae.amy(-1438767607), ae.amy(-1438767580), ae.amy(-1438767536)
							}, encodingName) >= 0)
						{
							fSystemInfoOk = ordering == ae.amy(-1438718889);
						}
						else if (Array.IndexOf(new[]
							{
								ae.amy(-1438767808), ae.amy(-1438767757), ae.amy(-1438767774), ae.amy(-1438767981),
								ae.amy(-1438768000), ae.amy(-1438767952), ae.amy(-1438767968), ae.amy(-1438767919),
								ae.amy(-1438767922), ae.amy(-1438767888), ae.amy(-1438767902), ae.amy(-1438768111),
								ae.amy(-1438768116), ae.amy(-1438768072)
							}, encodingName) >= 0)
						{
							fSystemInfoOk = ordering == ae.amy(-1438718888);
						}

						// Even after the ordering matches, the registry must equal one fixed
						// value.
						if (fSystemInfoOk && registry != ae.amy(-1438718898))
						{
							fSystemInfoOk = false;
						}
					}
				}
				else
				{
					// Embedded CMap: compare with its own character collection
					systemInfo = encoding as DictAtom;
					// A dictionary encoding with no system info of its own passes. Otherwise its
					// registry and ordering must both equal the descendant's, and a missing value
					// on both sides counts as equal.
					if (systemInfo != null)
					{
						systemInfo = Resolve(systemInfo[ae.amy(-1438973543)]) as DictAtom;
					}

					if (systemInfo == null)
					{
						fSystemInfoOk = true;
					}

					if (!fSystemInfoOk)
					{
						sa = Resolve(systemInfo[ae.amy(-1438973497)]) as StringAtom;
						if (registry == (sa == null ? null : sa.Text))
						{
							sa = Resolve(systemInfo[ae.amy(-1438973450)]) as StringAtom;
							if (ordering == (sa == null ? null : sa.Text))
							{
								fSystemInfoOk = true;
							}
						}
					}
				}

				if (!fSystemInfoOk)
				{
					d.AddErrorFormat(
						this,
						PdfAClause.Part1_3_3_1,
						ae.amy(-1438718862));
					fRes = false;
				}
			}

			// The check ends here when Part 1 found an identity encoding, or when the conformance
			// level has no mapping requirement.
			if (fIdentity || !this.IsPdfAPart2uOr3u && !this.IsPdfAPart1a)
			{
				return fRes;
			}

			// A Unicode mapping is needed unless the character collection is a known one
			if (registry == ae.amy(-1438718898) &&
				(ordering == ae.amy(-1438718913) || ordering == ae.amy(-1438718942) ||
				 ordering == ae.amy(-1438718889) || ordering == ae.amy(-1438718888)) ||
				!IsNullResolved(Resolve(o[ae.amy(-1438952717)])))
			{
				return fRes;
			}

			// Under Part 1, when registry or ordering is missing, the encoding name is tested
			// against the two identity names. When both are missing the name is read again here;
			// when only one is missing, the name kept from the consistency check is reused.
			if (this.IsPdfAPart1 && !fIdentity)
			{
				if (registry == null || ordering == null)
				{
					if (registry == null && ordering == null)
					{
						name = Resolve(o[ae.amy(-1438946909)]) as NameAtom;
					}

					if (name != null)
					{
						encodingName = name.Text;
						if (encodingName == ae.amy(-1438946862) || encodingName == ae.amy(-1438946877))
						{
							fIdentity = true;
						}
					}
				}
			}

			if (!fIdentity)
			{
				d.AddErrorFormat(
					this,
					this.IsPdfAPart2Or3 ? PdfAClause.Part2u_2_11_7_2 : PdfAClause.Part1a_3_8,
					FormatMessage(ae.amy(-1438713219), new object[] { ae.amy(-1438952717) }));
				fRes = false;
			}

			return fRes;
		}

		// Embedded file stream
		private bool Check_Blob_EmbeddedFile(
			ref FormatObjectDef<DictDef> d,
			DictAtom o,
			ValidationObject valObject)
		{
			// Part 1 skips this check, and only stream objects are examined.
			if (this.IsPdfAPart1 || valObject == null || !(valObject.Object is StreamObject))
			{
				return true;
			}

			int start;
			string subtype;
			int end;
			EmbeddedPdfAData existing;
			EmbeddedPdfAData data = new EmbeddedPdfAData(valObject, false);
			subtype = (Resolve(o[ae.amy(-1438946838)]) as NameAtom)?.Text;
			// The subtype is scanned after its first '/' as tokens split by '+' or ';'; for
			// example, "a/b+c" yields "b" and then "c". A 3-character match sets data.IsPdf. A
			// 12-character match ends the scan without setting it.
			start = subtype == null ? -1 : subtype.IndexOf('/');
			if (start >= 0)
			{
				start++;
				char[] separators = new char[] { '+', ';' };
				while (true)
				{
					end = subtype.IndexOfAny(separators, start);
					if (end < 0)
					{
						end = subtype.Length;
					}

					if (end - start == 3 &&
						string.Compare(subtype, start, ae.amy(-1438964850), 0, 3, StringComparison.OrdinalIgnoreCase) == 0)
					{
						data.IsPdf = true;
						break;
					}

					if (end - start == 12 &&
						string.Compare(subtype, start, ae.amy(-1438752014), 0, 12, StringComparison.OrdinalIgnoreCase) == 0)
					{
						break;
					}

					// The scan stops at the last token, at a trailing separator or at a ';'.
					// Stopping without a match is an error only for Part 2, and in every such case
					// the file is not recorded in fyq.
					if (end >= subtype.Length || end + 1 >= subtype.Length || subtype[end] == ';')
					{
						if (this.IsPdfAPart2)
						{
							d.AddErrorFormat(this, PdfAClause.Part2_8, ae.amy(-1438718028));
							return false;
						}
						return true;
					}

					start = end + 1;
				}
			}

			// Record the embedded file, merging with one already seen
			start = fyq == null ? -1 : fyq.FindIndex(new EmbeddedPdfAData.ValidationComparer(ref data).StreamEqualTo);
			if (start < 0)
			{
				if (fyq == null)
				{
					fyq = new List<EmbeddedPdfAData>();
				}
				fyq.Add(data);
			}
			else if (data.IsPdf)
			{
				existing = fyq[start];
				if (!existing.IsPdf)
				{
					existing.IsPdf = true;
					fyq[start] = existing;
				}
			}

			return true;
		}

		private static ObjectDef GetCachedDef(
			ItemDef.CachedDef cached,
			ItemDef item,
			IResolver resolver,
			IndirectObject indirectObject,
			Atom atom,
			Atom parent)
		{
			// A concrete definition in the cache is returned directly. Otherwise RefDef is used,
			// then a lookup by ItemRef type or the item's own ObjectDef, with null when none
			// exists. The chosen definition is then passed through GetDef with the resolver,
			// indirect object, atom and parent.
			if (cached.ConcreteDef != null)
			{
				return cached.ConcreteDef;
			}

			ObjectDef def = cached.RefDef;
			if (def == null)
			{
				ItemRef itemRef = item as ItemRef;
				if (itemRef != null)
				{
					def = PdfAObjectDefinitions.GetDef(itemRef.Type);
				}
				else
				{
					def = item.ObjectDef;
					if (def == null)
					{
						return null;
					}
				}
			}

			return GetDef(def, resolver, indirectObject, atom, parent);
		}
	}
}
