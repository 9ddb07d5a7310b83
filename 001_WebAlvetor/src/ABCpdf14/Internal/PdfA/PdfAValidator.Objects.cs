/*
 * Checks PDF atoms (null, boolean, number, string, name and array) against definition objects and
 * records errors, warnings and signals against a format definition that carries the object, its
 * validation context and message formats. The internal ValidateObject entry resolves the
 * definition through GetDef and wraps it in a new ValidationContext. It runs the FormatObjectDef
 * overload of ValidateObject and completes that context afterwards. Each type-specific method
 * first reports a type error and returns false when the atom is missing, then lets
 * ReportDisallowedSignal short-circuit with true, then applies its own checks. Array validation
 * feeds its element count through the number checks, validates each element through ValidateItem,
 * and records content-stream item groups in the shared contentsInfos list.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Internal.PdfValidation;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Internal.PdfA
{
    internal partial class PdfAValidator : PdfValidator
	{
        #region FormatObjectDef & FormatItemDef

        /// <summary>
        /// Builds a short object label from formatDef.Format. When the text from am.bkj(1513025720)
        /// occurs, the format is cut to start three characters past the match, plus three more if
        /// they read "'s ". For example, a match at index 5 makes index 8, and "'s " at 8..10 moves
        /// the cut to 11. The length test keeps the three compared positions inside the string. The
        /// result is formatted with the object ID, FormatArg and an empty third argument.
        /// </summary>
        private string FormatObjectName<DefT>(ref FormatObjectDef<DefT> formatDef) where DefT : ObjectDef
        {
            string format = formatDef.Format;
            int index = format.IndexOf(am.bkj(1513025720), System.StringComparison.Ordinal);
            if (index >= 0)
            {
                index += 3;
                if (format.Length >= index + 3 && format[index] == '\'' && format[index + 1] == 's' && format[index + 2] == ' ')
                {
                    index += 3;
                }
                format = format.Substring(index);
            }

            return FormatString(format, new object[] {formatDef.Object.ID, formatDef.FormatArg, String.Empty});
        }

        /// <summary>
        /// Same trimming as FormatObjectName, but applied to EntryFormat, with the caller's str
        /// taking the place of FormatArg.
        /// </summary>
        private string FormatEntryName<DefT>(ref FormatObjectDef<DefT> formatDef, string str) where DefT : ObjectDef
        {
            string format = formatDef.EntryFormat;
            int index = format.IndexOf(am.bkj(1513025720), System.StringComparison.Ordinal);
            if (index >= 0)
            {
                index += 3;
                if (format.Length >= index + 3 && format[index] == '\'' && format[index + 1] == 's' && format[index + 2] == ' ')
                {
                    index += 3;
                }
                format = format.Substring(index);
            }

            return FormatString(format, new object[] { formatDef.Object.ID, str, String.Empty });
        }

        #endregion

        #region ValidateObject

        internal bool ValidateObject(ObjectDef def, string format, string formatArg,
            IndirectObject obj, Atom atom, ValidationObject vobj, ValidationObject vobjContainer)
        {
            // The definition is resolved against the validation object's underlying object, or
            // against null when there is no validation object, before any checking starts.
            def = GetDef(def, new ScopeResolver(this, null), vobj == null ? null : vobj.Object, atom, null);
            var context = new ValidationContext(def, ObjectAndAtom.FromValidationObject(atom, vobj));
            var result = ValidateObject(new FormatObjectDef(def, obj, context, format, formatArg),
                PdfAClause.None, atom, vobj, vobjContainer);
            // Complete runs only after the whole validation, including nested items, has used this
            // context.
            context.Complete();

            return result;
        }

        /// <summary>
        /// A null-typed value passes whenever an atom is present. The constraint report is raised,
        /// but its outcome does not change the true result.
        /// </summary>
        private bool ValidateNull(FormatObjectDef<NullDef> formatDef, PdfAClause clause, NullAtom atom, ValidationObject vobj, ValidationObject vobjContainer)
        {
            if (atom == null)
            {
                formatDef.AddTypeError(this, clause);

                return false;
            }
            else if (formatDef.Def.Constraints != null)
            {
                string constraintVal = null;
                this.ReportDisallowedSignal<NullDef, AtomValue>(formatDef, clause, new AtomValue(atom), ref constraintVal, formatDef.Def.Constraints, true);

                return true;
            }

            return true;
        }

        /// <summary>
        /// When ReportDisallowedSignal reports on the constraints, the method returns true at once
        /// and skips the Truth comparison. Truth is optional, and when set, a differing atom
        /// produces an error naming the expected value.
        /// </summary>
        private bool ValidateBool(FormatObjectDef<BoolDef> formatDef, PdfAClause clause, BoolAtom atom, ValidationObject vobj, ValidationObject vobjContainer)
        {
            if (atom == null)
            {
                formatDef.AddTypeError(this, clause);

                return false;
            }
            if (formatDef.Def.Constraints != null)
            {
                string constraintVal = null;
                if (this.ReportDisallowedSignal<BoolDef, AtomValue>(formatDef, clause, new AtomValue(atom), ref constraintVal, formatDef.Def.Constraints, true))
                {
                    return true;
                }
            }
            if (formatDef.Def.Truth != null && atom.Truth != formatDef.Def.Truth.Value)
            {
                formatDef.AddErrorFormat(this, clause,
                    FormatString(am.bkj(1512827543), new object[] { formatDef.Def.Truth.Value ? am.bkj(1512976754) : am.bkj(1512976713) }));

                return false;
            }

            return true;
        }

		#pragma warning disable CS0675 // Bitwise-or operator used on a sign-extended operand; consider casting to a smaller unsigned type first
        /// <summary>
        /// Validates either an atom or a raw value passed with hasValue set, as ValidateArray does
        /// for element counts with a null atom. Each check below loads value from atom.Real only if
        /// it is not yet loaded. Range, factor and enum failures make the result false, while the
        /// integer range and bit reports leave it unchanged.
        /// </summary>
        private bool ValidateNumber(FormatObjectDef<NumberDef> formatDef, PdfAClause clause, NumAtom atom, bool hasValue, double value, ValidationObject vobj, ValidationObject vobjContainer)
        {
            if ((atom == null) && (hasValue == false))
            {
                formatDef.AddTypeError(this, clause);

                return false;
            }

            var def = formatDef.Def;

            string constraintVal = null;
            if (def.Constraints != null)
            {
                if (this.ReportDisallowedSignal<NumberDef, NumberValue>(formatDef, clause, new NumberValue(atom, def.EnumValues), ref constraintVal, def.Constraints, true))
                {
                    return true;
                }
            }

            bool checked_def = true;

            var numberFlags = def.NumberFlags;

            if ((numberFlags & NumberFlags.IsInteger) != 0)
            {
                if (hasValue == false)
                {
                    hasValue = true;
                    value = atom.Real;
                }

                // The negated comparisons also catch NaN, because any comparison with NaN is
                // false, so NaN is reported here as above int.MaxValue. The clause depends on the
                // PDF/A part, and outside PDF/A parts 1 to 3 the problem is only a warning.
                if (!(value <= int.MaxValue))
                {
                    string message = FormatString(am.bkj(1512827465), new object[] { value, am.bkj(1512827479) });
                    if (IsPdfAPart2Or3)
                    {
                        formatDef.AddErrorFormat(this, PdfAClause.Part2_1_13, message);
                    }
                    else if (IsPdfAPart1)
                    {
                        formatDef.AddErrorFormat(this, PdfAClause.Part1_1_12, message);
                    }
                    else
                    {
                        formatDef.AddWarningFormat(this, message);
                    }
                }
                else if (!(value >= int.MinValue))
                {
                    string message = FormatString(am.bkj(1512827465), new object[] { value, am.bkj(1512827431) });
                    if (IsPdfAPart2Or3)
                    {
                        formatDef.AddErrorFormat(this, PdfAClause.Part2_1_13, message);
                    }
                    else if (IsPdfAPart1)
                    {
                        formatDef.AddErrorFormat(this, PdfAClause.Part1_1_12, message);
                    }
                    else
                    {
                        formatDef.AddWarningFormat(this, message);
                    }
                }
                else
                {
                    var intVal = (int)value;
                    // Every SetBits bit must be set, and no bit outside ClearBits may be set. For
                    // example, with ClearBits 0b0111, the value 0b1001 gives 0b1111 after OR,
                    // which differs, so an error is reported.
                    if ((intVal & def.SetBits) != def.SetBits || (intVal | def.ClearBits) != def.ClearBits)
                    {
                        formatDef.AddErrorFormat(this, clause, FormatString(am.bkj(1512827444), new object[] {value}));
                    }

                    var exclusiveBits = (intVal & def.ExclusiveBits);
                    // The expression x & (x - 1) clears the lowest set bit, so a nonzero result
                    // means two or more exclusive bits are set. For example, 6 & 5 is 4, which is
                    // an error, while 4 & 3 is 0, which passes.
                    if (exclusiveBits != 0 && (exclusiveBits & (exclusiveBits - 1)) != 0)
                    {
                        formatDef.AddErrorFormat(this, clause, FormatString(am.bkj(1512827421), new object[] { value }));
                    }
                }
            }

            if (def.Factor != 0)
            {
                if (hasValue == false)
                {
                    hasValue = true;
                    value = atom.Real;
                }

                if (def.SatisfiesFactor(value) == false)
                {
                    string message;

                    // The message wording depends on Factor and Offset. A failure with Offset 0
                    // and Factor 1 becomes a warning instead of an error, but it still makes the
                    // result false.
                    if (def.Offset == 0)
                    {
                        message = (def.Factor == 1) ? am.bkj(1512827814) : (def.Factor == 2) ? am.bkj(1512827859) : FormatString(am.bkj(1512827849), new object[] {def.Factor});
                    }
                    else
                    {
                        message = (def.Offset == 1 && def.Factor == 2) ? am.bkj(1512827795) : FormatString(am.bkj(1512827824), new object[] {def.Factor, def.Offset});
                    }

                    message = FormatString(am.bkj(1512827543), new object[] { message });

                    if (def.Offset == 0 && def.Factor == 1)
                    {
                        formatDef.AddWarningFormat(this, message);
                    }
                    else
                    {
                        formatDef.AddErrorFormat(this, clause, message);
                    }

                    checked_def = false;
                }
            }



            // When the lower limit fails, its message already describes the full range if an upper
            // limit exists, so this flag skips the upper check to avoid a second report. A NaN
            // limit means that side is unbounded.
            var hadAlreadyCheckedLimitsAndReported = false;

            if (!double.IsNaN(def.LowerLimit))
            {
                if (hasValue == false)
                {
                    hasValue = true;
                    value = atom.Real;
                }

                var strict = (numberFlags & NumberFlags.StrictLowerLimit) != 0;
                var fails = strict ? !(value > def.LowerLimit) : !(value >= def.LowerLimit);

                if (fails)
                {
                    hadAlreadyCheckedLimitsAndReported = true;
                    // If the lower and upper limits are equal and neither is strict, the message
                    // is just that number. For example, a range from 1 to 1 reports only 1.
                    // Without an upper limit, a zero lower limit uses fixed wording and a nonzero
                    // one is formatted in.
                    string message = !double.IsNaN(def.UpperLimit)
                        ? ((def.LowerLimit == def.UpperLimit && !strict && (numberFlags & NumberFlags.StrictUpperLimit) == 0)
                            ? FormatNumber(def.UpperLimit)
                            : FormatString(am.bkj(1512827706), new object[] {strict ? am.bkj(1513016547) : am.bkj(1512969525), def.LowerLimit, def.UpperLimit, (numberFlags & NumberFlags.StrictUpperLimit) != 0 ? am.bkj(1512984179) : am.bkj(1512969485)})) :
                        ((def.LowerLimit != 0) ? FormatString(strict ? am.bkj(1512827690) : am.bkj(1512827719), new object[] {def.LowerLimit}) : (strict ? am.bkj(1512827764) : am.bkj(1512827745)));
                    formatDef.AddErrorFormat(this, clause, FormatString(am.bkj(1512827543), new object[] {message}));
                    checked_def = false;
                }
            }

            if (hadAlreadyCheckedLimitsAndReported == false && !double.IsNaN(def.UpperLimit))
            {
                if (hasValue == false)
                {
                    hasValue = true;
                    value = atom.Real;
                }

                var strict = (numberFlags & NumberFlags.StrictUpperLimit) != 0;
                var fails = strict ? !(value < def.UpperLimit) : !(value <= def.UpperLimit);

                if (fails)
                {
                    // This is reached only when the lower limit passed or is absent. If a lower
                    // limit exists, its strictness still picks the opening of the range text.
                    string message = !double.IsNaN(def.LowerLimit)
                        ? FormatString(am.bkj(1512827706), new object[] {(numberFlags & NumberFlags.StrictLowerLimit) != 0 ? am.bkj(1513016547) : am.bkj(1512969525), def.LowerLimit, def.UpperLimit, strict ? am.bkj(1512984179) : am.bkj(1512969485)}) :
                        ((def.UpperLimit != 0) ? FormatString(strict ? am.bkj(1512827084) : am.bkj(1512827129), new object[] {def.UpperLimit}) : (strict ? am.bkj(1512827118) : am.bkj(1512827675)));
                    formatDef.AddErrorFormat(this, clause, FormatString(am.bkj(1512827543), new object[] { message }));
                    checked_def = false;
                }
            }

            if (def.EnumValues != null)
            {
                if (hasValue == false)
                {
                    hasValue = true;
                    value = atom.Real;
                }

                NumberDef.EnumDef enumDef;
                // Lookup is by the exact double value. On a miss, all allowed keys are listed in
                // the error message.
                if (def.EnumValues.TryGetValue(value, out enumDef) == false)
                {
                    var keys = def.EnumValues.Keys;
                    var strb = new System.Text.StringBuilder();
                    for (var i = 0; i < keys.Count; ++i)
                    {
                        if (i > 0)
                        {
                            // Every separator except the one before the last key uses the first
                            // string. The last separator differs for a two-key list (i is 1) and a
                            // longer list. Keys [1,2,3] get the first string and then the third,
                            // while [1,2] gets the second.
                            strb.Append((i < keys.Count - 1) ? am.bkj(1512983197) : ((i < 2) ? am.bkj(1512827048) : am.bkj(1512827100)));
                        }
                        strb.Append(keys[i].ToString(PdfValidator.NumberFormat));
                    }

                    formatDef.AddErrorFormat(this, clause, FormatString(am.bkj(1512827543), new object[] {strb.ToString()}));
					checked_def = false;
				}
                else
                {
                    var pdfSpec = enumDef.PdfSpec;
                    // A matching enum value that belongs to a PDF specification above the current
                    // PDF/A level and version draws a warning, not an error.
                    if (ObjectDef.NonDefPdfSpecIsAboveAny(in pdfSpec, pdfALevel_, version_))
                    {
                        formatDef.AddWarningForUsing(this, enumDef.PdfSpec, value.ToString( PdfValidator.NumberFormat ));
                    }

                    if (enumDef.Constraints != null)
                    {
                        // The enum entry's own constraints are reported with the final argument
                        // false, and the outcome is ignored.
                        this.ReportDisallowedSignal<NumberDef, AtomValue>(formatDef, clause, new AtomValue(atom), ref constraintVal, enumDef.Constraints, false);
                    }
                }
            }

            return checked_def;
        }

		#pragma warning restore CS0675 // Bitwise-or operator used on a sign-extended operand; consider casting to a smaller unsigned type first

        private bool ValidateString(FormatObjectDef<StringDef> formatDef, PdfAClause clause, StringAtom atom, ValidationObject vobj, ValidationObject vobjContainer )
        {
            if (atom == null)
            {
                formatDef.AddTypeError(this, clause);

                return false;
            }

            string constraintVal = null;
            // ReportDisallowedSignal may fill constraintVal through the ref argument. The pattern
            // check then reuses that value instead of atom.Text.
            if (formatDef.Def.Constraints != null && this.ReportDisallowedSignal<StringDef, StringValue>( formatDef, clause, new StringValue(atom), ref constraintVal, formatDef.Def.Constraints, true) )
            {
                return true;
            }

            if (formatDef.Def.Pattern != null)
            {
                if (constraintVal == null)
                {
                    constraintVal = atom.Text;
                }
                // Regex.IsMatch succeeds on a match anywhere in the text unless the pattern itself
                // anchors the start and end.
                if (Regex.IsMatch(constraintVal, formatDef.Def.Pattern, RegexOptions.CultureInvariant) == false)
                {
                    formatDef.AddErrorFormat(this, clause, FormatString(am.bkj(1512827444), new object[] {constraintVal}));
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Accepts either a name atom or already extracted text, and the text, when given, is used
        /// before atom.Text.
        /// </summary>
        private bool ValidateName(FormatObjectDef<NameDef> formatDef, PdfAClause clause, NameAtom atom, string text, ValidationObject vobj, ValidationObject vobjContainer)
        {
            if (atom == null && text == null)
            {
                formatDef.AddTypeError(this, clause);

                return false;
            }

            var def = formatDef.Def;

            if (def.TextSignals != null)
            {
                if (text == null)
                {
                    text = atom.Text;
                }

                // Operate receives whether the text equals the signal's text, so a signal can fire
                // on either equality or inequality. Signals are raised before constraints, so they
                // fire even when a constraint report ends the method early.
                for (var i = 0; i < def.TextSignals.Length; ++i)
                {
                    var textSignal = def.TextSignals[i];
                    if ( textSignal.Operate(text == textSignal.Text) )
                    {
                        this.RaiseSignal(formatDef.Context, vobj ?? vobjContainer, textSignal);
                    }
                }
            }

            if (def.Constraints != null)
            {
                // Passing text by reference lets the constraint report replace the text that the
                // pattern and enum checks use afterwards.
                if (this.ReportDisallowedSignal<NameDef, NameValue>( formatDef, clause, new NameValue(atom, def.EnumValues), ref text, def.Constraints, true) )
                {
                    return true;
                }
            }

            bool checked_def = true;

            if (def.Pattern != null)
            {
                if (text == null)
                {
                    text = atom.Text;
                }
                if (Regex.IsMatch(text, def.Pattern, RegexOptions.CultureInvariant) == false)
                {
                    formatDef.AddErrorFormat(this, clause, FormatString(am.bkj(1512827444), new object[] {text}));
                    checked_def = false;
                }
            }

            if (def.EnumValues != null)
            {
                if (text == null)
                {
                    text = atom.Text;
                }

                NameDef.EnumDef enumDef;
                if (def.EnumValues.TryGetValue(text, out enumDef) == false)
                {
                    var keys = def.EnumValues.Keys;
                    var strb = new System.Text.StringBuilder();
                    for ( var i = 0; i < keys.Count; ++i)
                    {
                        if (i > 0)
                        {
                            // Same separator rule as for number enums: the first string goes
                            // between leading keys, and the last gap uses a different string for
                            // two keys than for three or more.
                            strb.Append(( i < keys.Count - 1) ? am.bkj( 1512983197 ) : ((i < 2) ? am.bkj(1512827048) : am.bkj(1512827100)) );
                        }
                        strb.Append(keys[i] );
                    }
                    formatDef.AddErrorFormat(this, clause, FormatString(am.bkj(1512827543), new object[] {strb.ToString()}));
                    checked_def = false;
                }
                else
                {
                    var pdfSpec = enumDef.PdfSpec;
                    if (ObjectDef.NonDefPdfSpecIsAboveAny(in pdfSpec, pdfALevel_, version_))
                    {
                        formatDef.AddWarningForUsing(this, enumDef.PdfSpec, text);
                    }

                    if (enumDef.Constraints != null)
                    {
                        // The enum entry's constraints are checked against a NameValue without the
                        // enum table, and the outcome is ignored.
                        this.ReportDisallowedSignal<NameDef, NameValue>( formatDef, clause, new NameValue(atom, null), ref text, enumDef.Constraints, false);
                    }
                }
            }

            return checked_def;
        }

        private bool ValidateArray(FormatObjectDef<ArrayDef> formatDef, PdfAClause clause, ArrayAtom array, ValidationObject vobj, ValidationObject vobjContainer)
        {
            if (array == null)
            {
                formatDef.AddTypeError(this, clause);

                return false;
            }

            var def = formatDef.Def;

            if (def.Constraints != null)
            {
                string constraintVal = null;
                // Array constraints are evaluated without a specific atom value, and a report here
                // ends validation with true.
                if (this.ReportDisallowedSignal<ArrayDef, AtomValue>( formatDef, clause, new AtomValue(null), ref constraintVal, def.Constraints, true))
                {
                    return true;
                }
            }

            var defItemDef = def.CountDef;
            var countDef = (NumberDef)defItemDef.ObjectDef;
            // The element count is validated as a number under its own child context, with a null
            // atom and the count supplied as the value. This lets count limits, factors and enums
            // produce the usual number messages.
            var context = formatDef.Context.GetChild(countDef, defItemDef.Flags, ObjectAndAtom.FromValidationObject(array, vobj), false);
            var count = array.Count;
            var checked_def = this.ValidateNumber(new FormatObjectDef<NumberDef>(countDef, formatDef.Object, context, formatDef.EntryFormat, am.bkj(1512827047)), clause, null, true, count, null, vobj ?? vobjContainer);
            context.Complete();

            if (count <= 0)
            {
                return checked_def;
            }

            // Elements beyond floor(CalculatedUpperLimit) are not validated individually. For
            // example, a limit of 4.5 with 10 elements checks only elements 0 to 3. A NaN limit
            // fails the comparison, so no cap applies.
            double limit = countDef.CalculatedUpperLimit;
            if (count > limit)
            {
                count = (int)System.Math.Floor(limit);
                if (count <= 0)
                {
                    return checked_def;
                }
            }



            var itemDefs = def.ItemDefs;
            if (itemDefs != null)
            {
                int index;
                int startItemDef;
                int altItemDefIndex = 0;
                int contextAdj = 0;
                // Factors of 1, 0 and -1 map element i to itemDefs[min(i, last)], repeating the
                // last definition. Otherwise the trailing definitions form a repeating group of
                // |factor| entries starting at altItemDefIndex, after |Offset| % factor leading
                // entries. For 5 definitions, factor 2 and offset 1, start is 1, contextAdj is 1
                // and altItemDefIndex is 3.
                int factor = (int)countDef.Factor;
                if ( factor != 1)
                {
                    if (factor == 0 || factor == -1)
                    {
                        factor = 1;
                    }
                    else
                    {
                        if (factor < 0)
                        {
                            factor = -factor;
                        }
                        startItemDef = Math.Abs((int)countDef.Offset) % factor;
                        if (startItemDef != 0)
                        {
                            contextAdj = factor - startItemDef;
                        }
                        altItemDefIndex = startItemDef + (((itemDefs.Length - 1) + (factor - startItemDef)) / factor - 1) * factor;
                    }
                }
                // Item results are collected only for arrays of type Contents whose parent context
                // has tree scope. They feed the ContentsData registration after the loop.
                var contents = (def.Type != PdfObjectType.Contents || !formatDef.Context.ParentHasTreeScope) ? null : new List<ValidationObject>();
                var itemFormatDef = formatDef.ToDef();
                for (int i = 0; i < count; ++i)
                {
                    if (factor == 1)
                    {
                        index = Math.Min(itemDefs.Length - 1, i);
                    }
                    else
                    {
                        // Continuing that example, elements 0 to 2 use definitions 0 to 2, element
                        // 3 uses 3+((3+1)%2)=3, element 4 uses 4, and element 5 uses 3 again. Any
                        // index outside the array falls back to the last definition.
                        index = (i < altItemDefIndex) ? i : altItemDefIndex + ((i + contextAdj) % factor);
                        if (index >= itemDefs.Length || index < 0)
                        {
                            index = itemDefs.Length - 1;
                        }
                    }
                    ValidationObject item = null;
                    if ( !this.ValidateItem(false, new FormatItemDef(ref itemFormatDef, FormatString(am.bkj(1512827019), new object[] {i})), itemDefs[index],
                        array[i], vobj, vobjContainer, ref item, itemFormatDef.Context, new DirectParent(array, i), out ItemFlags itemFlags) )
                    {
                        // An invalid item flagged AbortIfInvalid stops the loop at once with
                        // false. The remaining items and the contents registration are then
                        // skipped.
                        if ((itemFlags & ItemFlags.AbortIfInvalid) != 0)
                        {
                            return false;
                        }
                        checked_def = false;
                    }
                    if (contents != null && item != null)
                    {
                        contents.Add(item);
                    }
                }
                if (contents != null && contents.Count > 0)
                {
                    var contentsData = new ContentsData(formatDef.Object, contents.ToArray(), itemFormatDef.Context.PageId,
                        itemFormatDef.Context.PageResourcesObject, formatDef.Context.PageResourcesPath, itemFormatDef.Context.PageResources as DictAtom);
                    // An existing entry equal under ValidationComparer is reused instead of adding
                    // a duplicate. The list itself is created only when the first entry is added.
                    var contentsIndex = (this.contentsInfos == null) ? -1 : this.contentsInfos.FindIndex(new ContentsData.ValidationComparer(ref contentsData).EqualTo);
                    if (contentsIndex < 0)
                    {
                        if (contentsInfos == null)
                        {
                            this.contentsInfos = new List<ContentsData>();
                        }
                        this.contentsInfos.Add(contentsData);
                    }
                    else if (itemFormatDef.Context.PageId != 0)
                    {
                        // For a known entry with a nonzero page ID, the page ID is added. The
                        // updated entry is stored back into the list only when AddPageId returns
                        // true.
                        contentsData = this.contentsInfos[contentsIndex];
                        if (contentsData.AddPageId(itemFormatDef.Context.PageId))
                        {
                            this.contentsInfos[contentsIndex] = contentsData;
                        }
                    }
                }
            }

            return checked_def;
        }

        #endregion
    }
}
