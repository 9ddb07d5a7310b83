/*
 * Checks the parsed atoms of a PDF against validation definitions, for PDF/A conformance, and
 * records errors and warnings on the definition being checked. ValidateObject resolves the
 * definition and opens a ValidationContext, and the typed ValidateAtom overloads then check null,
 * boolean, number, string, name and array atoms. Most overloads first run the definition's
 * constraints and return at once when CheckConstraints reports true. The array overload validates
 * its length through the count NumberDef, then sends each element to ValidateItem. For content
 * streams under a tree scope, it merges the pages it gathers into the shared fyo list.
 */
#region Imports

using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;
using WebAlvetor.ABCpdf12.Internal;
using WebAlvetor.ABCpdf12.Internal.PdfA;

using StringDef = WebAlvetor.ABCpdf12.Internal.PdfValidation.StringDef;
using NumberDef = WebAlvetor.ABCpdf12.Internal.PdfValidation.NumberDef;
using ArrayDef = WebAlvetor.ABCpdf12.Internal.PdfValidation.ArrayDef;
using NullDef = WebAlvetor.ABCpdf12.Internal.PdfValidation.NullDef;
using BoolDef = WebAlvetor.ABCpdf12.Internal.PdfValidation.BoolDef;
using NameDef = WebAlvetor.ABCpdf12.Internal.PdfValidation.NameDef;
using ItemDef = WebAlvetor.ABCpdf12.Internal.PdfValidation.ItemDef;

using PdfVer = WebAlvetor.ABCpdf12.Internal.PdfValidation.PdfVer;

using ObjectDef = WebAlvetor.ABCpdf12.Internal.PdfValidation.ObjectDef;

using ItemFlags = WebAlvetor.ABCpdf12.Internal.PdfValidation.ItemFlags;
using NumberFlags = WebAlvetor.ABCpdf12.Internal.PdfValidation.NumberFlags;

#endregion

namespace WebAlvetor.ABCpdf12.Internal {
	namespace PdfA
	{
		internal partial class PdfAValidator : PdfValidator
		{
			/// <summary>
			/// Builds a message about the object from its format string, keeping only the text
			/// after a marker. Three characters are skipped from where the marker starts, and then
			/// a following "'s " is skipped if present. When the marker is absent, the whole format
			/// is used; the object ID, the format argument and an empty string are passed as the
			/// format arguments.
			/// </summary>
			private string GetObjectMessage<DefT> (ref FormatObjectDef<DefT> fdef)
				where DefT: PdfValidation.ObjectDef
			{
				string str = fdef.Format;
				int startIndex = str.IndexOf (ae.amy(-1438934804), StringComparison.Ordinal);
				if (startIndex >= 0) {
					startIndex += 3;
					if (str.Length >= startIndex + 3 && str[startIndex] == '\'' && str[startIndex + 1] == 's' && str[startIndex + 2] == ' ') {
						startIndex += 3;
					}
					str = str.Substring (startIndex);
				}
				return this.FormatMessage (str, new object[]
				{
					fdef.Object.ID,
					fdef.FormatArg,
					""
				});
			}

			/// <summary>
			/// Trims the entry format in the same way as GetObjectMessage, but passes the caller's
			/// entryFormat as the second format argument in place of the object's format argument.
			/// </summary>
			private string GetEntryMessage<DefT> (ref FormatObjectDef<DefT> fdef, string entryFormat)
				where DefT: PdfValidation.ObjectDef
			{
				string str = fdef.EntryFormat;
				int startIndex = str.IndexOf (ae.amy(-1438934804), StringComparison.Ordinal);
				if (startIndex >= 0) {
					startIndex += 3;
					if (str.Length >= startIndex + 3 && str[startIndex] == '\'' && str[startIndex + 1] == 's' && str[startIndex + 2] == ' ') {
						startIndex += 3;
					}
					str = str.Substring (startIndex);
				}
				return this.FormatMessage (str, new object[]
				{
					fdef.Object.ID,
					entryFormat,
					""
				});
			}

			/// <summary>
			/// Entry point for one object: the definition is resolved first, using the parent's
			/// object when there is a parent, so that the resolved atom picks the variant that
			/// applies. The context is completed only after validation returns, so anything
			/// recorded in it during the walk is in place before completion.
			/// </summary>
			internal bool ValidateObject (ObjectDef objDef, string objFormat, string objFormatArg, IndirectObject obj, Atom resolvedAtom, ValidationObject parent, ValidationObject topLevelParent)
			{
				objDef = this.GetDef (objDef, new DefResolver (this, null), ((parent != null) ? parent.Object : null), resolvedAtom, null);
				ValidationContext context = new ValidationContext (objDef, resolvedAtom);
				bool result = this.ValidateObject (new FormatObjectDef (objDef, obj, context, objFormat, objFormatArg), PdfAClause.None, resolvedAtom, parent, topLevelParent);
				context.Complete ();
				return result;
			}

			/// <summary>
			/// A null atom is only type-checked; the result of its constraints is ignored, so this
			/// overload returns true whenever the atom is present.
			/// </summary>
			private bool ValidateAtom (FormatObjectDef<NullDef> fdef, PdfAClause clause, NullAtom nullAtom, ValidationObject parent, ValidationObject topLevelParent)
			{
				if (nullAtom == null) {
					fdef.AddTypeError (this, clause);
					return false;
				}
				if (fdef.Def.Constraints != null) {
					string error = null;
					this.CheckConstraints<NullDef, AtomTarget> (fdef, clause, new AtomTarget (nullAtom), ref error, fdef.Def.Constraints, true);
				}
				return true;
			}

			private bool ValidateAtom (FormatObjectDef<BoolDef> fdef, PdfAClause clause, BoolAtom boolAtom, ValidationObject parent, ValidationObject topLevelParent)
			{
				if (boolAtom == null) {
					fdef.AddTypeError (this, clause);
					return false;
				}
				if (fdef.Def.Constraints != null) {
					string error = null;
					// A true result from the constraints ends validation as valid and skips the
					// Truth comparison below.
					if (this.CheckConstraints<BoolDef, AtomTarget>(fdef, clause, new AtomTarget(boolAtom), ref error, fdef.Def.Constraints, true)) {
						return true;
					}
				}
				// Truth is nullable, so a definition without a required value accepts either
				// boolean.
				if (fdef.Def.Truth != null && boolAtom.Truth != fdef.Def.Truth.Value) {
					fdef.AddErrorFormat (this, clause, this.FormatMessage (ae.amy(-1438713839), new object[]
					{
						fdef.Def.Truth.Value ? ae.amy(-1438951183) : ae.amy(-1438951196)
					}));
					return false;
				}
				return true;
			}

			/// <summary>
			/// Numbers arrive either as a NumAtom or, with isReal set, as a bare double such as an
			/// array count. Each check below converts the atom to real only when that check is
			/// first needed. The bounds check stops at the first failing limit, while the factor,
			/// range and enum checks each add their own error and clear the result.
			/// </summary>
			private bool ValidateAtom (FormatObjectDef<NumberDef> fdef, PdfAClause clause, NumAtom numAtom, bool isReal, double real, ValidationObject parent, ValidationObject topLevelParent)
			{
				if (numAtom == null && !isReal) {
					fdef.AddTypeError (this, clause);
					return false;
				}
				NumberDef def = fdef.Def;
				string error = null;
				if (def.Constraints != null) {
					if (this.CheckConstraints<NumberDef, NumberTarget>(fdef, clause, new NumberTarget(numAtom, def.EnumValues), ref error, def.Constraints, true)) {
						return true;
					}
				}
				bool result = true;
				// The integer checks are reported under a clause chosen by the PDF/A part, not
				// under the caller's clause. Outside PDF/A parts 1 to 3 they are only warnings.
				if ((def.NumberFlags & NumberFlags.IsInteger) != (NumberFlags)0) {
					if (!isReal) {
						isReal = true;
						real = numAtom.Real;
					}
					// Written as a negated test so that NaN also fails. For example, 3e9 lands
					// here and is reported as out of the 32-bit integer range.
					if (!(real <= 2147483647.0)) {
						string error2 = this.FormatMessage (ae.amy(-1438713797), new object[]
						{
							real,
							ae.amy(-1438713775)
						});
						if (this.IsPdfAPart2Or3) {
							fdef.AddErrorFormat (this, PdfAClause.Part2_1_13, error2);
						} else if (this.IsPdfAPart1) {
							fdef.AddErrorFormat (this, PdfAClause.Part1_1_12, error2);
						} else {
							fdef.AddWarningFormat (this, error2);
						}
					} else if (real < -2147483648.0) {
						string error3 = this.FormatMessage (ae.amy(-1438713797), new object[]
						{
							real,
							ae.amy(-1438713791)
						});
						if (this.IsPdfAPart2Or3) {
							fdef.AddErrorFormat (this, PdfAClause.Part2_1_13, error3);
						} else if (this.IsPdfAPart1) {
							fdef.AddErrorFormat (this, PdfAClause.Part1_1_12, error3);
						} else {
							fdef.AddWarningFormat (this, error3);
						}
					} else {
						int bits = (int)real;
						// All SetBits must be set, and no bit outside ClearBits may be set. For
						// example, with ClearBits 0b0111 a value of 0b1000 gives 0b1111 when ORed,
						// which is not 0b0111, so it is reported.
						if (((bits & def.SetBits) != def.SetBits) || ((bits | def.ClearBits) != def.ClearBits)) {
							fdef.AddErrorFormat (this, clause, this.FormatMessage (ae.amy(-1438713730), new object[]
							{
								real
							}));
						}
						int exclusive = bits & def.ExclusiveBits;
						// At most one of the exclusive bits may be set; clearing the lowest set
						// bit leaves something only if two or more remain. For example, 0b0110 &
						// 0b0101 = 0b0100, which is an error.
						if (exclusive != 0 && (exclusive & (exclusive - 1)) != 0) {
							fdef.AddErrorFormat (this, clause, this.FormatMessage (ae.amy(-1438712937), new object[]
							{
								real
							}));
						}
					}
				}
				if (def.Factor != 0.0) {
					if (!isReal) {
						isReal = true;
						real = numAtom.Real;
					}
					// The message wording depends on the factor and offset pair. Only a failure
					// with offset 0 and factor 1 is a warning; every other failure is an error and
					// clears the result.
					if (!def.SatisfiesFactor(real)) {
						string msg;
						if (def.Offset == 0.0) {
							msg = ((def.Factor == 1.0) ? ae.amy(-1438712896) : ((def.Factor == 2.0) ? ae.amy(-1438712875) : this.FormatMessage (ae.amy(-1438712901), new object[]
							{
								def.Factor
							})));
						} else {
							msg = ((def.Offset == 1.0 && def.Factor == 2.0) ? ae.amy(-1438713067) : this.FormatMessage (ae.amy(-1438712846), new object[]
							{
								def.Factor,
								def.Offset
							}));
						}
						msg = this.FormatMessage (ae.amy(-1438713839), new object[]
						{
							msg
						});
						if (def.Offset == 0.0 && def.Factor == 1.0) {
							fdef.AddWarningFormat (this, msg);
						} else {
							fdef.AddErrorFormat (this, clause, msg);
						}
						result = false;
					}
				}
				// belowLower stops the upper check from adding a second range message for the same
				// value.
				bool belowLower = false;
				if (!double.IsNaN(def.LowerLimit)) {
					if (!isReal) {
						isReal = true;
						real = numAtom.Real;
					}
					bool strictLower = (def.NumberFlags & NumberFlags.StrictLowerLimit) != (NumberFlags)0;
					if (strictLower ? !(real > def.LowerLimit) : !(real >= def.LowerLimit)) {
						belowLower = true;
						string msg2;
						if (!double.IsNaN(def.UpperLimit)) {
							// When both limits are equal and inclusive, the message names the
							// single required value instead of a range.
							msg2 = ((def.LowerLimit == def.UpperLimit && !strictLower && (def.NumberFlags & NumberFlags.StrictUpperLimit) == (NumberFlags)0) ? this.FormatRequiredValue (def.UpperLimit) : this.FormatMessage (ae.amy(-1438713012), new object[]
							{
								strictLower ? ae.amy(-1438929753) : ae.amy(-1438942647),
								def.LowerLimit,
								def.UpperLimit,
								((def.NumberFlags & NumberFlags.StrictUpperLimit) != (NumberFlags)0) ? ae.amy(-1438964842) : ae.amy(-1438942607)
							}));
						} else if (def.LowerLimit != 0.0) {
							msg2 = this.FormatMessage (strictLower ? ae.amy(-1438712996) : ae.amy(-1438713055), new object[]
							{
								def.LowerLimit
							});
						} else {
							msg2 = (strictLower ? ae.amy(-1438713026) : ae.amy(-1438713085));
						}
						fdef.AddErrorFormat (this, clause, this.FormatMessage (ae.amy(-1438713839), new object[]
						{
							msg2
						}));
						result = false;
					}
				}
				if (!belowLower && !double.IsNaN(def.UpperLimit)) {
					if (!isReal) {
						isReal = true;
						real = numAtom.Real;
					}
					bool strictUpper = (def.NumberFlags & NumberFlags.StrictUpperLimit) != (NumberFlags)0;
					if (strictUpper ? !(real < def.UpperLimit) : !(real <= def.UpperLimit)) {
						string msg3 = (!double.IsNaN(def.LowerLimit)) ? this.FormatMessage (ae.amy(-1438713012), new object[]
						{
							((def.NumberFlags & NumberFlags.StrictLowerLimit) != (NumberFlags)0) ? ae.amy(-1438929753) : ae.amy(-1438942647),
							def.LowerLimit,
							def.UpperLimit,
							strictUpper ? ae.amy(-1438964842) : ae.amy(-1438942607)
						}) : ((def.UpperLimit != 0.0) ? this.FormatMessage (strictUpper ? ae.amy(-1438713178) : ae.amy(-1438713205), new object[]
						{
							def.UpperLimit
						}) : (strictUpper ? ae.amy(-1438713192) : ae.amy(-1438712979)));
						fdef.AddErrorFormat (this, clause, this.FormatMessage (ae.amy(-1438713839), new object[]
						{
							msg3
						}));
						result = false;
					}
				}
				NumberDef.EnumDef enumDef;
				if (def.EnumValues != null) {
					if (!isReal) {
						isReal = true;
						real = numAtom.Real;
					}
					// Lists every allowed key in key order. The separator before the last key
					// differs for a two-key list: with keys 1, 2, 3, the text between 1 and 2 uses
					// the middle separator, and before 3 (i is 2, not below 2) the three-or-more
					// final separator is used.
					if (!def.EnumValues.TryGetValue(real, out enumDef)) {
						IList<double> keys = def.EnumValues.Keys;
						StringBuilder stringBuilder = new StringBuilder ();
						for (int i = 0; i < keys.Count; i++) {
							if (i > 0) {
								stringBuilder.Append ((i < (keys.Count - 1)) ? ae.amy(-1438963776) : ((i < 2) ? ae.amy(-1438713126) : ae.amy(-1438713130)));
							}
							stringBuilder.Append (keys[i].ToString (PdfValidator.NumberFormat));
						}
						fdef.AddErrorFormat (this, clause, this.FormatMessage (ae.amy(-1438713839), new object[]
						{
							stringBuilder.ToString ()
						}));
						result = false;
					} else {
						PdfValidation.PdfSpec pdfSpec = enumDef.PdfSpec;
						// An allowed value can still draw a warning when its own PdfSpec is above
						// fxm or fxt. Its constraints are then run with the last argument false,
						// which differs from the definition-level call.
						if (PdfValidation.ObjectDef.NonDefPdfSpecIsAboveAny (in pdfSpec, this.fxm, this.fxt)) {
							fdef.AddWarningForUsing (this, enumDef.PdfSpec, real.ToString (PdfValidator.NumberFormat));
						}
						if (enumDef.Constraints != null) {
							this.CheckConstraints<NumberDef, AtomTarget>(fdef, clause, new AtomTarget(numAtom), ref error, enumDef.Constraints, false);
						}
					}
				}
				return result;
			}

			private bool ValidateAtom (FormatObjectDef<StringDef> fdef, PdfAClause clause, StringAtom stringAtom, ValidationObject parent, ValidationObject topLevelParent)
			{
				if (stringAtom == null) {
					fdef.AddTypeError (this, clause);
					return false;
				}
				string error = null;
				// CheckConstraints may set error through ref; when it does, that text is matched
				// against the pattern in place of the raw string text.
				if (fdef.Def.Constraints != null && this.CheckConstraints<StringDef, StringTarget>(fdef, clause, new StringTarget(stringAtom), ref error, fdef.Def.Constraints, true)) {
					return true;
				}
				if (fdef.Def.Pattern != null) {
					if (error == null) {
						error = stringAtom.Text;
					}
					if (!Regex.IsMatch (error, fdef.Def.Pattern, RegexOptions.CultureInvariant)) {
						fdef.AddErrorFormat (this, clause, this.FormatMessage (ae.amy(-1438713730), new object[]
						{
							error
						}));
						return false;
					}
				}
				return true;
			}

			/// <summary>
			/// The name can come as an atom or as a ready string; the text is read from the atom
			/// only when name is still null.
			/// </summary>
			private bool ValidateAtom (FormatObjectDef<NameDef> fdef, PdfAClause clause, NameAtom nameAtom, string name, ValidationObject parent, ValidationObject topLevelParent)
			{
				if (nameAtom == null && name == null) {
					fdef.AddTypeError (this, clause);
					return false;
				}
				NameDef def = fdef.Def;
				if (def.TextSignals != null) {
					if (name == null) {
						name = nameAtom.Text;
					}
					// Every text signal is given whether the name equals its text, and Operate
					// decides whether it fires. A fired signal is applied to the parent, or to the
					// top-level parent when there is none, and this happens before the constraints
					// can return early.
					for (int i = 0; i < def.TextSignals.Length; i++) {
						PdfValidation.TextSignal textSignal = def.TextSignals[i];
						if (textSignal.Operate(name == textSignal.Text)) {
							this.ApplySignal (fdef.Context, parent ?? topLevelParent, textSignal);
						}
					}
				}
				if (def.Constraints != null) {
					// name is passed by ref, so the constraints may replace the text used by the
					// pattern and enum checks below.
					if (this.CheckConstraints<NameDef, NameTarget>(fdef, clause, new NameTarget(nameAtom, def.EnumValues), ref name, def.Constraints, true)) {
						return true;
					}
				}
				bool result = true;
				if (def.Pattern != null) {
					if (name == null) {
						name = nameAtom.Text;
					}
					if (!Regex.IsMatch (name, def.Pattern, RegexOptions.CultureInvariant)) {
						fdef.AddErrorFormat (this, clause, this.FormatMessage (ae.amy(-1438713730), new object[]
						{
							name
						}));
						result = false;
					}
				}
				if (def.EnumValues != null) {
					if (name == null) {
						name = nameAtom.Text;
					}
					NameDef.EnumDef enumDef;
					if (!def.EnumValues.TryGetValue(name, out enumDef)) {
						IList<string> keys = def.EnumValues.Keys;
						StringBuilder stringBuilder = new StringBuilder ();
						for (int i = 0; i < keys.Count; i++) {
							if (i > 0) {
								stringBuilder.Append ((i < (keys.Count - 1)) ? ae.amy(-1438963776) : ((i < 2) ? ae.amy(-1438713126) : ae.amy(-1438713130)));
							}
							stringBuilder.Append (keys[i]);
						}
						fdef.AddErrorFormat (this, clause, this.FormatMessage (ae.amy(-1438713839), new object[]
						{
							stringBuilder.ToString ()
						}));
						result = false;
					} else {
						PdfValidation.PdfSpec pdfSpec = enumDef.PdfSpec;
						if (PdfValidation.ObjectDef.NonDefPdfSpecIsAboveAny (in pdfSpec, this.fxm, this.fxt)) {
							fdef.AddWarningForUsing (this, enumDef.PdfSpec, name);
						}
						if (enumDef.Constraints != null) {
							// Enum-level constraints get a NameTarget with no enum values, unlike
							// the definition-level call above.
							this.CheckConstraints<NameDef, NameTarget>(fdef, clause, new NameTarget(nameAtom, null), ref name, enumDef.Constraints, false);
						}
					}
				}
				return result;
			}

			private bool ValidateAtom (FormatObjectDef<ArrayDef> fdef, PdfAClause clause, ArrayAtom arrayAtom, ValidationObject parent, ValidationObject topLevelParent)
			{
				if (arrayAtom == null) {
					fdef.AddTypeError (this, clause);
					return false;
				}
				ArrayDef def = fdef.Def;
				if (def.Constraints != null) {
					string error = null;
					// The constraints get an atom target holding null, not the array itself.
					if (this.CheckConstraints<ArrayDef, AtomTarget>(fdef, clause, new AtomTarget((Atom)null), ref error, def.Constraints, true)) {
						return true;
					}
				}
				PdfValidation.ItemDef countDef = def.CountDef;
				NumberDef numberDef = (NumberDef)countDef.ObjectDef;
				// The array length is validated as a number through a child context with the count
				// definition, passing isReal true and the count as the value, so NumAtom is null
				// there.
				ValidationContext child = fdef.Context.GetChild(numberDef, countDef.Flags, arrayAtom, false);
				int count = arrayAtom.Count;
				bool result = this.ValidateAtom (new FormatObjectDef<NumberDef>(numberDef, fdef.Object, child, fdef.EntryFormat, ae.amy(-1438713151)), clause, null, true, (double)count, null, parent ?? topLevelParent);
				child.Complete();
				if (count <= 0) {
					return result;
				}
				// Elements past the count definition's calculated upper limit are not checked. For
				// example, with 10 elements and a limit of 4.0, only elements 0 to 3 are
				// validated.
				double calculatedUpperLimit = numberDef.CalculatedUpperLimit;
				if ((double)count > calculatedUpperLimit) {
					count = (int)Math.Floor(calculatedUpperLimit);
					if (count <= 0) {
						return result;
					}
				}
				ItemDef[] itemDefs = def.ItemDefs;
				if (itemDefs != null) {
					int encodingSequenceN = 0;
					int encodingSequenceK = 0;
					// A factor other than 1 makes item definitions cycle after a lead-in. For
					// example, with 3 item definitions, factor 2 and offset 1: N = 1, K = 1, and
					// then N = 1 + ((2 + 1) / 2 - 1) * 2 = 1. Element 0 uses definition 0, and
					// later elements alternate between 1 and 2. Factors of 0 and -1 are treated as
					// 1, and negative factors are made positive.
					int factor = (int)numberDef.Factor;
					if (factor != 1) {
						if (factor == 0 || factor == -1) {
							factor = 1;
						} else {
							if (factor < 0) {
								factor = -factor;
							}
							encodingSequenceN = Math.Abs((int)numberDef.Offset) % factor;
							if (encodingSequenceN != 0) {
								encodingSequenceK = factor - encodingSequenceN;
							}
							encodingSequenceN = encodingSequenceN + ((itemDefs.Length - 1 + (factor - encodingSequenceN)) / factor - 1) * factor;
						}
					}
					// Pages of the items are collected only for a Contents array whose parent
					// context has tree scope; otherwise list stays null and nothing is gathered.
					List<ValidationObject> list = (def.Type != PdfObjectType.Contents || !fdef.Context.ParentHasTreeScope) ? null : new List<ValidationObject>();
					FormatObjectDef<ObjectDef> def2 = fdef.ToDef();
					for (int i = 0; i < count; ) {
						int itemIndex;
						if (factor == 1) {
							// With factor 1, each element past the end of itemDefs reuses the last
							// item definition.
							itemIndex = ((itemDefs.Length - 1 < i) ? (itemDefs.Length - 1) : i);
						} else {
							itemIndex = (i < encodingSequenceN) ? i : (encodingSequenceN + (i + encodingSequenceK) % factor);
							// Any computed index outside itemDefs falls back to the last
							// definition.
							if (itemIndex >= itemDefs.Length || itemIndex < 0) {
								itemIndex = itemDefs.Length - 1;
							}
						}
						ValidationObject itemPage = null;
						if (!this.ValidateItem(false, new FormatItemDef(ref def2, this.FormatMessage (ae.amy(-1438713091), new object[] { i })), itemDefs[itemIndex], arrayAtom[i], parent, topLevelParent, ref itemPage, def2.Context, new DirectParent(arrayAtom, i), out var flags)) {
							// An item flagged AbortIfInvalid ends the whole array at once,
							// skipping the remaining elements and the contents merge below.
							if ((flags & ItemFlags.AbortIfInvalid) != 0) {
								return false;
							}
							result = false;
						}
						if (list != null && itemPage != null) {
							list.Add(itemPage);
						}
						i++;
					}
					if (list != null && list.Count > 0) {
						ContentsData item = new ContentsData (fdef.Object, list.ToArray (), def2.Context.PageId, def2.Context.PageResourcesObject, fdef.Context.PageResourcesPath, def2.Context.PageResources as DictAtom);
						// Equal ContentsData entries in fyo are merged, and fyo is created on
						// first use. For a match, the page ID is added only when it is nonzero.
						// The entry is written back into the list only when AddPageId returns
						// true.
						int index = (this.fyo == null) ? (-1) : this.fyo.FindIndex (new ContentsData.ValidationComparer (ref item).EqualTo);
						if (index < 0) {
							if (this.fyo == null) {
								this.fyo = new List<ContentsData> ();
							}
							this.fyo.Add (item);
						} else if (def2.Context.PageId != 0) {
							item = this.fyo[index];
							if (item.AddPageId (def2.Context.PageId)) {
								this.fyo[index] = item;
							}
						}
					}
				}
				return result;
			}
		}
	}
}
