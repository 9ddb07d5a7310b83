/*
 * Reports PDF/A problems found while parsing objects and content streams, and resolves indirect
 * references for the rest of the validator. The Report* and ValidateStreamRealNumber overrides
 * turn parser events into messages. Each message carries a PDF/A clause chosen by whether the
 * target is Part 1 or Part 2/3, or becomes a warning when no part applies. ResolveObj caches every
 * object it loads in ValidationObjects and passes the caller's resource lists to the target.
 * Complete runs last: it finishes pending checks, then fonts, then removes duplicate messages.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Internal.Render;
using WebAlvetor.ABCpdf14.Internal.PdfValidation;
using WebAlvetor.ABCpdf14.Objects;

using WS = WebAlvetor.ABCpdf14;
namespace WebAlvetor.ABCpdf14.Internal.PdfA {
	internal partial class PdfAValidator : PdfValidator {
		public override void ReportObjectFixRef(IndirectObject obj, PdfObjectType type, string key, int valueId, int valueGen)
		{
			// A missing or null key is an error only when the type's dictionary definition lists
			// that key. A present key must be a reference with exactly the expected ID and
			// generation.
			Atom item = ((DictAtom)obj.Atom)[key];
			if (IsNull(item)) {
				ObjectDef def = PdfAObjectDefinitions.GetDef(type);
				if (HasItemDef(def as DictDef, key)) {
					AddErrorFormat(PdfAClause.None, GetFormat(def.CapTypeName), obj.ID, null,
						StringUtils.Concat("Mandatory reference key ", key, " invalid -> ", valueId, " ", valueGen, " R"));
				}
			}
			else {
				RefAtom reff = item as RefAtom;
				if (reff == null || reff.ID != valueId || reff.Gen != valueGen) {
					AddErrorFormat(PdfAClause.None, GetFormat(PdfAObjectDefinitions.GetDef(type).CapTypeName), obj.ID, null,
						StringUtils.Concat("Reference key ", key, " invalid -> ", valueId, " ", valueGen, " R"));
				}
			}
			// The base call runs in every case, whether or not an error was added.
			base.ReportObjectFixRef(obj, type, key, valueId, valueGen);
		}
		/// <summary>
		/// Real numbers in content streams are checked only when at least one of the three range
		/// flags is set.
		/// </summary>
		public override bool ValidatesRealNumber => (Flags & (PdfValidationFlags.Number | PdfValidationFlags.RealRange1_4 | PdfValidationFlags.RealRange1_5)) != 0;

		public override bool ValidateStreamRealNumber(ContentStream stream, string opStr, double v) {
			// StringTooLong acts here only as a "no error found" marker; it is never reported.
			AtomError err = AtomError.StringTooLong;
			PdfValidationFlags flags = Flags;
			// The 1.4 range takes precedence when both range flags are set. For example, 40000
			// overflows under RealRange1_4 but passes under RealRange1_5, which only rejects
			// values outside float range.
			if ((flags & PdfValidationFlags.RealRange1_4) != 0) {
				if (v > 32767 || v < -32767) err = AtomError.RealOverflow;
			}
			else if ((flags& (PdfValidationFlags.Number| PdfValidationFlags.RealRange1_5)) != 0) {
				if (v > Single.MaxValue || v < Single.MinValue) err = AtomError.RealOverflow;
			}
			if (err == AtomError.StringTooLong) return true;
			long ofs, stmOfs;
			// The offset is read only once a problem is known, so the location reported is the
			// current parse position in the stream.
			IndirectObject stmObj = stream.GetCurrentObject(out ofs, out stmOfs);
			switch (err) {
				case AtomError.RealOverflow:
					// Placeholder {0} is the object ID and {1} is the operator, so the offset is
					// passed but not shown in the text.
					AddErrorFormat(IsPdfAPart2Or3 ? PdfAClause.Part2_1_13 : PdfAClause.Part1_1_12, opStr == null ? "Stream value overflow" : "Value too big for operand of {1}", stmObj.ID, ofs, opStr);
					break;
				case AtomError.RealUnderflow:
					AddErrorFormat(IsPdfAPart2Or3 ? PdfAClause.Part2_1_13 : PdfAClause.Part1_1_12, opStr == null ? "Stream value underflow" : "Value to small for operator {1}", stmObj.ID, ofs, opStr);
					break;
			}
			return false;
		}

		public override void ReportStreamError(ContentStream stream, StreamError error, string v) {
			long ofs, stmOfs;
			IndirectObject stmObj = stream.GetCurrentObject(out ofs, out stmOfs);
			// Placeholders are {0} offset, {1} stream object ID and {2} the detail string. Any
			// other StreamError value reports nothing.
			switch (error) {
				case StreamError.OperatorError:
					AddErrorFormat(PdfAClause.None, "Error {2} in content stream {1} offset {0}", ofs, stmObj.ID, v);
					break;
				case StreamError.NotAnOperator:
					AddErrorFormat(PdfAClause.None, v == null ? "Content stream {1} offset {0}. Operand not applicable to operator {2}" : "Content stream {1} offset {0}. Operand {2} not applicable to operator", ofs, stmObj.ID, v);
					break;
				case StreamError.UnknownOperator: {
						// The format string is chosen by whether v is null. When it is null, no
						// operator name is shown.
						string format = v == null ? "Content stream {1} offset {0}. Unknown operator" : "Content stream {1} offset {0}. Unknown operator {2}";
						// The same unknown operator is a clause error for PDF/A parts 1, 2 and 3,
						// and only a warning for any other target.
						if (IsPdfAPart2Or3) AddErrorFormat(PdfAClause.Part2_2_2, format, ofs, stmObj.ID, v);
						else if (IsPdfAPart1) AddErrorFormat(PdfAClause.Part1_2_10, format, ofs, stmObj.ID, v);
						else AddWarningFormat(format, ofs, stmObj.ID, v);
					}
					break;
			}
		}
		public override void ReportOperatorError(ContentStream stream, string opStr, string error) {
			long ofs, stmOfs;
			IndirectObject stmObj = stream.GetCurrentObject(out ofs, out stmOfs);
			// The operator is the fourth argument, so it appears only in the format that has {3}.
			AddErrorFormat(PdfAClause.None, opStr == null ? "Content stream {1} offset {0}. {2}" : "Content stream {1} offset {0}. {2} with operator {3}", ofs, stmObj.ID, error, opStr);
		}
		public override void ReportOperandError(ContentStream stream, string opStr) {
			long ofs, stmOfs;
			IndirectObject stmObj = stream.GetCurrentObject(out ofs, out stmOfs);
			AddErrorFormat(PdfAClause.None, opStr == null ? "Content stream {1} offset {0}. Invalid operand." : "Content stream {1} offset {0}. Invalid operand with operator {2}", ofs, stmObj.ID, opStr);
		}
		/// <summary>
		/// If the atom is not a reference, it is returned as it is. Otherwise the resolved object's
		/// atom is returned, or null if resolution failed.
		/// </summary>
		protected Atom Resolve(Atom atom, ValidationObject vobj) {
			bool isNew = false;
			ValidationObject resolved = ResolveObj(atom, vobj, out atom, ref isNew);
			if (atom != null) return atom;
			return resolved != null ? resolved.Atom : null;
		}
		private ValidationObject ResolveObj(Atom a, out Atom outAtom, ref bool isNew)
			=> ResolveObj(a, null, out outAtom, ref isNew);
		protected ValidationObject ResolveObj(Atom atom, ValidationObject vobj, out Atom outAtom, ref bool isNew) {
			if (!(atom is RefAtom refa)) {
				outAtom = atom;
				return null;
			}
			outAtom = null;
			return ResolveObj(refa.ID, vobj, ref isNew);
		}
		public ValidationObject ResolveObj(int id, ValidationObject vobj) {
			bool isNew = false;
			return ResolveObj(id, vobj, ref isNew);
		}
		/// <summary>
		/// The loop follows chains in which an object's own atom is another reference, stopping
		/// after 11 hops and returning null. This also ends reference cycles.
		/// </summary>
		protected ValidationObject ResolveObj(int id, ValidationObject vobj, ref bool isNew) {
			int recurseId = 0;
			ValidationObject vobjt;
			int recurseDepth = 0;
			do {
				if (++recurseDepth > 11) return null;

				// Objects that have been seen before come from the cache. New ones are loaded from
				// the document and added, so each ID is loaded at most once.
				if (!ValidationObjects.TryGetValue(id, out vobjt)) {
					IndirectObject obj = _doc.ObjectSoup.GetObject(id, false, _cache.Invoke);
					if (obj == null) return null;
					vobjt = new ValidationObject(obj);
					ValidationObjects.Add(id, vobjt);
					if (recurseId == 0) {
						recurseId = id;
					}
				}
				id = vobjt.Atom is RefAtom newObj ? newObj.ID : 0;
			} while (id != 0);
			// isNew is set only when the final object is the first one this call added to the
			// cache. It is never cleared here, so callers must start it false.
			if (recurseId != 0 && recurseId == vobjt.Object.ID) isNew = true;
			// When a referring object is given, its page resources and resources are merged into
			// the target's lists. Targets marked ResourcesIndependent are skipped, and only page
			// resources are merged into a target marked ResourcesUnique.
			if (vobj != null && !vobjt.ResourcesIndependent) {
				vobjt.MakeResourcesLists(false);
				if (vobj.PageResourcesList != null) {
					vobjt.PageResourcesList.AddResources(vobj.PageResourcesList);
					if (!vobjt.ResourcesUnique) vobjt.ResourcesList.AddResources(vobjt.PageResourcesList);
				}
				if (!vobjt.ResourcesUnique && vobj.ResourcesList != null) vobjt.ResourcesList.AddResources(vobj.ResourcesList);
			}
			return vobjt;
		}
		public void Complete() {
			// Pending validation runs before fonts, and duplicates are removed last, so messages
			// from both steps are deduplicated.
			ValidatePending();
			ValidateFonts();
			PdfAObjectDefinitions.RemoveDuplicates(Messages);
			PdfAObjectDefinitions.RemoveDuplicates(AugMessages);
		}
		private bool IsConditionWarning(char ch, out PdfAClause clause) {
			// Bit 0x20 marks a warning and the remaining bits select the clause. For example, 0x23
			// gives code 3 and returns true (a warning), while 0x03 gives the same clause as an
			// error.
			switch (ch & ~0x20) {
				case 2: clause = IsPdfAPart2Or3 ? PdfAClause.Part2_6_2_1 : PdfAClause.Part1_7_2; break;
				case 3: clause = IsPdfAPart2Or3 ? PdfAClause.Part2_6_3 : PdfAClause.Part1_7_3; break;
				case 4: clause = IsPdfAPart2Or3 ? PdfAClause.Part2_6_2_1 : PdfAClause.Part1_7_5; break;
				case 5: clause = IsPdfAPart2Or3 ? PdfAClause.Part2_6_6 : PdfAClause.Part1_7_7; break;
				case 6: clause = IsPdfAPart2Or3 ? PdfAClause.Part2_6_2_3_3 : PdfAClause.Part1_7_8; break;
				case 7: clause = IsPdfAPart2Or3 ? PdfAClause.Part2_6_2_1 : PdfAClause.Part1_7_9; break;
				case 8: clause = IsPdfAPart2Or3 ? PdfAClause.Part2_6_4 : PdfAClause.Part1_7_11; break;
				default: clause = PdfAClause.None; break;
			}
			return (ch & 0x20) != 0;
		}
		private void ReportOutputCondition(string outputIntent, bool isTag, ValidationObject vobj) {
			// Strings with this marker produce no message at all.
			if (outputIntent == "PDF/A_ACTIVE")
				return;
			if (string.IsNullOrEmpty(outputIntent)) {
				AddErrorFormat(PdfAClause.None, "Invalid OutputIntent indirect object {0}", vobj.Object.ID);
				return;
			}
			if (outputIntent != "PDFA_CONDITION" && !outputIntent.StartsWith("PDFA_CONDITION_", StringComparison.Ordinal)) {
				AddErrorFormat(PdfAClause.None, "Invalid OutputIntent indirect object {0}, {1}", vobj.Object.ID, outputIntent);
				return;
			}
			// Parsing starts after the "PDFA_CONDITION_" prefix, so a value such as "PDFA_CONDITION_3]..." yields the text
			// between the prefix and ']'. That text is given to TryParseInt32; if it does not parse,
			// or there is no ']' past the prefix, requirement stays -1.
			int ofs, nd = outputIntent.IndexOf(']', 14);
			int requirement = -1;
			// If there is no digit between the prefix and ']', then nd is 15 or less and
			// requirement stays -1.
			if (nd > 15 && !Utilities.TryParseInt32(outputIntent.Substring(15, nd - 15), out requirement)) requirement = -1;
			nd++;
			// With requirement 0, the single character after ']' is the condition code and the
			// rest of the string is the failure text.
			if (requirement == 0 && nd < outputIntent.Length) {
				if (IsConditionWarning(outputIntent[nd], out PdfAClause clause)) {
					AddWarningFormat("Invalid PDF/A OutputCondition entry in OutputIntent indirect object {0}, failed {1}", vobj.Object.ID, outputIntent.Substring(nd + 1));
				}
				else {
					AddErrorFormat(clause, "Invalid PDF/A OutputCondition entry in OutputIntent indirect object {0}, failed {1}", vobj.Object.ID, outputIntent.Substring(nd + 1));
				}
				return;
			}
			if (requirement > 0) {
				string objID = null;
				int loops = 0;
				// Each entry is a code character followed by text and ended by 0x1E. For example,
				// "PDFA_CONDITION_2]" then 0x03 "a" 0x1E 0x23 "b" 0x1E gives an error "a", then a
				// warning "b", and then returns.
				while (nd < outputIntent.Length && (ofs = outputIntent.IndexOf('\x1e', nd + 1)) >= 0) {
					if (objID == null) objID = vobj.Object.ID.ToString(NumberFormat);
					if (IsConditionWarning(outputIntent[nd], out PdfAClause clause)) {
						AddWarningFormat("Invalid PDF/A OutputCondition entry in OutputIntent indirect object {0}, failed {1}", objID, outputIntent.Substring(nd + 1, ofs - (nd + 1)));
					}
					else {
						AddErrorFormat(clause, "Invalid PDF/A OutputCondition entry in OutputIntent indirect object {0}, failed {1}", objID, outputIntent.Substring(nd + 1, ofs - (nd + 1)));
					}
					if (++loops >= requirement) {
						// The method returns early only if the last expected entry ends exactly at
						// the end of the string. Extra trailing text falls through to the generic
						// error below.
						if (ofs + 1 == outputIntent.Length) return;
						break;
					}
					nd = ofs + 1;
				}
			}
			// Only the bare marker with nothing after it is passed on for a full output condition
			// check.
			if (outputIntent == "PDFA_CONDITION") {
				ValidateOutputCondition(vobj.Object, outputIntent);
				return;
			}
			AddErrorFormat(PdfAClause.None, "Invalid OutputIntent indirect object {0} {1} R, parsed <{2}> into parts <{3}>", vobj.Object.ID, vobj.Object.Gen, outputIntent.Length > 0 ? " Parsed :" : string.Empty, outputIntent);
		}

		private string ResolveString(DictAtom v, string key) {
			// References are followed, so an indirect string also yields its text. Any non-string
			// value gives null.
			if (Resolve(v[key], null) is StringAtom sa) {
				return sa.Text;
			}
			return null;
		}
		private static string PinString(string s, ref GCHandle pin) {
			// A null string gives the text "null" and leaves pin untouched. Otherwise the pinned
			// handle is returned in pin for the caller to release.
			if (s == null) return "null";
			pin = SafeUtils.GCHandle_Alloc(s, GCHandleType.Pinned);
			return Utilities.GetAddressString(SafeUtils.GCHandle_AddrOfPinnedObject(ref pin));
		}

		private void ValidateFonts() {
			List<PinnedFonts> fontc = new List<PinnedFonts>();
			// The finally block runs even when font validation throws, so pins and buffers are
			// still released.
			try {
				ValidateFonts(fontc);
			}
			finally {
				// contentStreamValidator is disposed before the pins are released. Fonts that were pinned are
				// disposed and removed from the list; only the unpinned ones remaining have their
				// raw stream data cleared.
				if (fontc.Count > 0) {
					if (contentStreamValidator != null) {
						contentStreamValidator.Dispose();
						contentStreamValidator = null;
					}
					// The list is walked backwards so that RemoveAt does not shift entries that
					// have not yet been visited.
					for (int i = fontc.Count; i > 0;) {
						PinnedFonts pf = fontc[--i];
						if (pf.pin != null) {
							pf.pin.Release = true;
							pf.pin.Dispose();
							fontc.RemoveAt(i);
						}
					}
					for (int i = 0; i < fontc.Count; ++i) {
						fontc[i].dict.ClearStreamRawData();
					}
				}
			}
		}
	}
}
