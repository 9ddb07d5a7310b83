/*
 * Turns problems found during PDF/A validation into error or warning messages tied to a PDF/A
 * clause, object ID and stream position, and resolves indirect references for the other validation
 * stages. Overrides of the base validator report dictionary fixups, real numbers out of range and
 * content-stream faults. ResolveObj follows reference chains through the fyj cache, loading
 * objects from the document's object soup on first use. When a context object is given, it copies
 * that context's resource lists into the resolved object. ResolveClause and
 * ValidateFilterDecodeParms decode a marker-encoded filter string into per-entry clause errors or
 * warnings, and Complete runs the cross checks that need every object seen first.
 */
using System;
using System.Runtime.InteropServices;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Internal.PdfValidation;
using WebAlvetor.ABCpdf12.Internal.Render;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Internal.PdfA
{
    /// <summary>
    /// Implements PdfValidator for PDF/A documents.
    /// PdfAValidator is not thread safe.
    /// </summary>
    partial class PdfAValidator : PdfValidator
    {
        #region PdfValidator Methods

        /// <summary>Report on dictionary fixup due to missing required value </summary>
        public override void ReportObjectFixRef(IndirectObject obj, PdfObjectType refType, string key, int fixID, int fixGen)
        {
            // Reads the value the dictionary held before the fixup, so it can be compared with the
            // reference it is being replaced by.
            Atom valueAtom = ((DictAtom)obj.Atom)[key];

            if (PdfValidator.IsNull(valueAtom)) // Original value was missing
            {
                // The key is reported only when the definition for refType accepts it; if refType
                // has no dictionary definition, dictDef is null and IsValidKey decides.
                ObjectDef objDef = PdfAObjectDefinitions.GetDef(refType);
                DictDef? dictDef = objDef as DictDef;

                if (IsValidKey(dictDef, key))
                {
                    AddErrorFormat(
                        PdfAClause.None,
                        GetFormat(objDef.CapTypeName),
                        obj.ID,
                        null,
                        FormatText(_FMT_MissingRequiredValue, key, FormatText("{0} {1}", fixID, fixGen)));
                }
            }
            else if (!(valueAtom is RefAtom refAtom) || refAtom.ID != fixID || refAtom.Gen != fixGen)
            {
                AddErrorFormat
                (
                    PdfAClause.None,
                    GetFormat(PdfAObjectDefinitions.GetDef(refType).CapTypeName),
                    obj.ID,
                    null,
                    FormatText(_FMT_InvalidValue, key, FormatText("{0} {1}", fixID, fixGen))
                );
            }

            // The base implementation runs in every case, whether or not a message was added here.
            base.ReportObjectFixRef(obj, refType, key, fixID, fixGen);
        }

        public override bool ValidatesRealNumber
        {
            get
            {
                // True when any one of the three range flags is set.
                return (Flags & (PdfValidationFlags.Number | PdfValidationFlags.RealRange1_4 | PdfValidationFlags.RealRange1_5)) != 0;
            }
        }

        public override bool ValidateStreamRealNumber(ContentStream cs, string paramName, double d)
        {
            // StringTooLong serves only as a "no problem found" marker; any other value means an
            // error must be reported.
            AtomError error = AtomError.StringTooLong;

            PdfValidationFlags flags = Flags;

            // The 1.4 range is checked first and wins over the other flags, so with it set 40000
            // overflows, while with only RealRange1_5 set the same value passes.
            if ((flags & PdfValidationFlags.RealRange1_4) != 0)
            {
                if (d > 32767d || d < -32767d)
                {
                    error = AtomError.RealOverflow;
                }
            }
            else if ((flags & (PdfValidationFlags.Number | PdfValidationFlags.RealRange1_5)) != 0)
            {
                if (d > float.MaxValue || d < -float.MaxValue)
                {
                    error = AtomError.RealOverflow;
                }
            }

            if (error == AtomError.StringTooLong)
            {
                // No error, so the stream position is not looked up.
                return true;
            }

            IndirectObject obj = cs.GetCurrentObject(out long loc, out _);

            switch (error)
            {
                case AtomError.RealOverflow:
                {
                    // A null paramName means the number stood alone in the content rather than as
                    // a named parameter, which selects the "in content" message.
                    Part1(IsPdfAPart2Or3 ? PdfAClause.Part2_1_13 : PdfAClause.Part1_1_12, paramName == null ? _FMT_RealExceedsRangeInContent : _FMT_RealExceedsRange, obj.ID, loc, paramName);
                    break;
                }
                case AtomError.RealUnderflow:
                {
                    Part1(IsPdfAPart2Or3 ? PdfAClause.Part2_1_13 : PdfAClause.Part1_1_12, paramName == null ? _FMT_RealUnderflowInContent : _FMT_RealUnderflow, obj.ID, loc, paramName);
                    break;
                }
            }

            // False tells the caller an error has been reported for this value.
            return false;
        }

        public override void ReportStreamError(ContentStream cs, StreamError error, string op)
        {
            long position;
            IndirectObject obj = cs.GetCurrentObject(out position, out _);

            switch (error)
            {
                case StreamError.OperatorError:
                {
                    AddErrorFormat(PdfAClause.None, _FMT_ContentError, position, obj.ID);
                    break;
                }
                case StreamError.NotAnOperator:
                {
                    AddErrorFormat(PdfAClause.None, op == null ? _FMT_InvalidOperand : _FMT_InvalidOperator, position, obj.ID, op);
                    break;
                }
                case StreamError.UnknownOperator:
                {
                    // Without an operator name the message describes an invalid state instead of
                    // an illegal operator.
                    string fmt = op == null ? _FMT_InvalidState : _FMT_IllegalOperator;

                    if (IsPdfAPart2Or3)
                    {
                        AddErrorFormat(PdfAClause.Part2_2_2, fmt, position, obj.ID, op);
                    }
                    else if (IsPdfAPart1)
                    {
                        AddErrorFormat(PdfAClause.Part1_2_10, fmt, position, obj.ID, op);
                    }
                    else
                    {
                        // When the document is neither Part 1 nor Part 2/3, an unknown operator is
                        // only a warning.
                        AddWarningFormat(fmt, position, obj.ID, op);
                    }
                    // StreamError values other than the three handled here produce no message.
                    break;
                }
            }
        }

        public override void ReportOperatorError(ContentStream cs, string msg, string op)
        {
            IndirectObject obj = cs.GetCurrentObject(out long position, out _);
            // The operator message is used when msg is null; otherwise msg is included as the
            // parameter detail.
            AddErrorFormat(PdfAClause.None, msg == null ? _FMT_InvalidOperationPosition : _FMT_InvalidParameterPositionOperator, position, obj.ID, op, msg);
        }

        public override void ReportOperandError(ContentStream cs, string msg)
        {
            IndirectObject obj = cs.GetCurrentObject(out long position, out _);
            AddErrorFormat(PdfAClause.None, msg == null ? _FMT_InvalidOperandPosition : _FMT_InvalidParameterPosition, position, obj.ID, msg);
        }

        #endregion

        #region Object resolution utilities

        /// <summary>
        /// Convenience method resolves objects, only returns objects
        /// validation has already been performed on.
        /// If optional context is specified, will also set resources
        /// independent flag if resolved object uses its own resources.
        /// </summary>
        protected Atom Resolve(Atom atom, ValidationObject context)
        {
            // The circular-chain result is not needed by callers of this overload and is
            // discarded.
            bool _ = false;
            ValidationObject obj = ResolveObj(atom, context, out atom, ref _);
            // A non-reference atom comes back unchanged; a reference yields the resolved object's
            // atom, or null when the chain could not be resolved.
            return atom ?? (obj != null ? obj.Atom : null);
        }

        /// <summary>
        /// Convenience method resolves objects, only returns objects
        /// validation has already been performed on.
        /// </summary>
        private ValidationObject ResolveObj(Atom indirectAtom, out Atom directAtom, ref bool isCircularChain)
        {
            // No context is passed, so no resource lists are copied onto the resolved object.
            return ResolveObj(indirectAtom, null, out directAtom, ref isCircularChain);
        }

        /// <summary>
        /// Convenience method resolves objects, only returns objects
        /// validation has already been performed on.
        /// If optional context is specified, will also set resources
        /// independent flag if resolved object uses its own resources.
        /// </summary>
        protected ValidationObject ResolveObj(Atom indirectAtom, ValidationObject context, out Atom directAtom, ref bool isCircularChain)
        {
            // If atom is not a reference, can do nothing
            if (!(indirectAtom is RefAtom refAtom))
            {
                // Non-references are passed through as the direct atom, with no ValidationObject.
                directAtom = indirectAtom;
                return null;
            }

            // Assign out parameter and delegate
            directAtom = null;
            return ResolveObj(refAtom.ID, context, ref isCircularChain);
        }

        public ValidationObject ResolveObj(int id, ValidationObject context)
        {
            bool isCircularChain = false;
            // Starts with no cycle flag and does not expose whether one was found.
            return ResolveObj(id, context, ref isCircularChain);
        }

        protected ValidationObject ResolveObj(int id, ValidationObject context, ref bool isCircularChain)
        {
            // Track first ID to see if object is definitely an invalid reference cycle
            int chainID = 0;
            ValidationObject obj;
            int depth = 0;

            // Resolve references until a non-reference object is found to handle chains of references,
            // giving up once the chain is more than 11 deep
            do
            {
                // Each loop visit counts one object, so a chain of 11 objects resolves and a 12th
                // gives null.
                if (++depth > 11)
                {
                    return null;
                }

                if (!fyj.TryGetValue(id, out obj))
                {
                    // Objects not yet in fyj are loaded from the object soup and cached, so later
                    // lookups of the same ID reuse one ValidationObject and its resource lists.
                    IndirectObject iObj = _doc.ObjectSoup.GetObject(id, false, _cache.Invoke);

                    // Do not allow declared but unused references to null objects
                    if (iObj == null)
                    {
                        return null;
                    }
                    
                    obj = new ValidationObject(iObj);
                    fyj.Add(id, obj);

                    // chainID records only the first ID loaded into fyj during this call; IDs that
                    // were already cached leave it at zero.
                    if (chainID == 0)
                    {
                        chainID = id;
                    }
                }

                RefAtom nextRef = obj.Atom as RefAtom;
                // A zero ID ends the loop, so resolution stops at the first object whose atom is
                // not a reference.
                id = (nextRef != null) ? nextRef.ID : 0;
            }
            while (id != 0);

            // Check for cycles
            if (chainID != 0 && chainID == obj.Object.ID) // Indirect reference loop
            {
                isCircularChain = true;
            }

            // Add required resource information to ValidationObject, if any

            if (context != null && !obj.ResourcesIndependent)
            {
                // Resource lists are created on demand, because they are only needed when a
                // context supplies resources to inherit.
                obj.MakeResourcesLists(false);

                if (context.PageResourcesList != null)
                {
                    // Page resources from the context are always inherited by the resolved object.
                    obj.PageResourcesList.AddResources(context.PageResourcesList);

                    // When ResourcesUnique is false, page resources are also merged into the
                    // object's general resource list.
                    if (obj.ResourcesUnique == false)
                    {
                        obj.ResourcesList.AddResources(obj.PageResourcesList);
                    }
                }

                // The context's general resources are merged only when ResourcesUnique is false.
                if (obj.ResourcesUnique == false && context.ResourcesList != null)
                {
                    obj.ResourcesList.AddResources(context.ResourcesList);
                }
            }

            return obj;
        }

        #endregion

        #region Object validation

        /// <summary>
        /// Perform any overall validation cross checks on validation objects
        /// </summary>
        public void Complete()
        {
            // Name definitions are checked before references to them, and both checks come before
            // de-duplication so any repeats they add are discarded too.
            ValidateNames();
            ValidateNameReferences();

            // Discard duplicate messages
            PdfAObjectDefinitions.RemoveDuplicates(fxr);
            PdfAObjectDefinitions.RemoveDuplicates(fxs);
        }

        #endregion

        #region Keyword utilities

        /// <summary>
        /// Maps a marker character to the clause it refers to. Returns true if the
        /// character has the 0x20 bit set, in which case a warning is reported.
        /// </summary>
        private bool ResolveClause(char ch, out PdfAClause clause)
        {
            // Clearing bit 0x20 lets a marker and its warning variant map to the same clause; for
            // example 0x22 and 0x02 both select case 2.
            switch (ch & ~0x20)
            {
                // The Part 2/3 clause is chosen when the document is Part 2 or 3, and the Part 1
                // clause otherwise; some codes share a Part 2/3 clause.
                case 2: clause = IsPdfAPart2Or3 ? PdfAClause.Part2_6_2_1 : PdfAClause.Part1_7_2; break;
                case 3: clause = IsPdfAPart2Or3 ? PdfAClause.Part2_6_3 : PdfAClause.Part1_7_3; break;
                case 4: clause = IsPdfAPart2Or3 ? PdfAClause.Part2_6_2_1 : PdfAClause.Part1_7_5; break;
                case 5: clause = IsPdfAPart2Or3 ? PdfAClause.Part2_6_6 : PdfAClause.Part1_7_7; break;
                case 6: clause = IsPdfAPart2Or3 ? PdfAClause.Part2_6_2_3_3 : PdfAClause.Part1_7_8; break;
                case 7: clause = IsPdfAPart2Or3 ? PdfAClause.Part2_6_2_1 : PdfAClause.Part1_7_9; break;
                case 8: clause = IsPdfAPart2Or3 ? PdfAClause.Part2_6_4 : PdfAClause.Part1_7_11; break;
                // Unlisted codes map to PdfAClause.None, which the callers still report.
                default: clause = PdfAClause.None; break;
            }

            // True means the caller reports a warning; false means an error under the clause.
            return (ch & 0x20) != 0;
        }

        #endregion

        #region Additional validation stages

        private void ValidateFilterDecodeParms(string filt, bool encryptedPayload, ValidationObject vo)
        {
            // JBIG2Decode parameters are accepted without any further checks.
            if (filt == _FILTER_JBIG2Decode)
            {
                return;
            }

            // A null or empty filter entry means the filter and parameter arrays did not line up.
            if (string.IsNullOrEmpty(filt))
            {
                AddErrorFormat(PdfAClause.None, _FMT_MismatchedFilterArrayLengths, vo.Object.ID);
            }
            else if (!filt.StartsWith(_PREFIX_FilterMask, StringComparison.Ordinal))
            {
                AddErrorFormat(PdfAClause.None, _FMT_UnsupportedFilterMask, vo.Object.ID, filt);
            }
            else
            {
                int o;

                // remain is the number of masked entries declared between index 5 and the first
                // ']' after it; it stays -1 when there is no ']' past index 5 or the text is not
                // an integer.
                int remain = -1;
                int end = filt.IndexOf(']', 5);

                if (end > 5 && Utilities.TryParseInt32(filt.Substring(5, end - 5), out remain) == false)
                {
                    remain = -1;
                }

                // end now points just past ']', or to 0 when no ']' was found.
                end++; // If end wasn't found will be -1, can set to zero to start decoding from start

                // A count of zero means a single marker character follows the ']', and everything
                // after that character is the name to report.
                if (remain == 0 && end < filt.Length)
                {
                    if (ResolveClause(filt[end], out var clause))
                    {
                        AddWarningFormat(_FMT_UnknownParamName, vo.Object.ID, filt.Substring(end + 1));
                    }
                    else
                    {
                        AddErrorFormat(clause, _FMT_UnknownParamName, vo.Object.ID, filt.Substring(end + 1));
                    }

                    return;
                }
                else if (remain > 0)
                {
                    string id = null;

                    int count = 0;

                    while (end < filt.Length && (o = filt.IndexOf('\u001E', end + 1)) >= 0)
                    {
                        if (id == null)
                        {
                            // The ID text is formatted once, only when there is at least one entry
                            // to report.
                            id = vo.Object.ID.ToString(PdfValidator.NumberFormat);
                        }

                        if (ResolveClause(filt[end], out var clause))
                        {
                            AddWarningFormat(_FMT_UnknownParamName, id, filt.Substring(end + 1, o - (end + 1)));
                        }
                        else
                        {
                            AddErrorFormat(clause, _FMT_UnknownParamName, id, filt.Substring(end + 1, o - (end + 1)));
                        }

                        // With remain 2, the second entry ends the scan; the string matches only
                        // if its separator is the last character, and any trailing text falls
                        // through to the error below.
                        if (++count >= remain) // Found all masked entries
                        {
                            if ((o + 1) != filt.Length)
                            {
                                break;
                            }

                            return; // Match!
                        }

                        // The next entry starts right after the separator.
                        end = (o + 1);
                    }
                }

                // When no masked entries matched, the integer-array parameter form is checked on
                // its own and not reported as unsupported.
                if (filt == _PARM_IntArray) { ValidateParams(vo.Object, filt); return; }

                AddErrorFormat(PdfAClause.None, _FMT_UnsupportedFilterParamKey, vo.Object.ID, vo.Object.Gen, filt.Length <= 0 ? string.Empty : _CHAR_FmtWrappedEntry, filt);
            }
        }

        private string GetDictString(DictAtom d, string s)
        {
            // The entry is resolved without a context, and any value that is not a string after
            // resolution gives null.
            return Resolve(d[s], null) is StringAtom sa ? sa.Text : null;
        }

        /// <summary>
        /// Convert an object pointer to a string using null if required
        /// </summary>
        private static string ToPointerString(String s, ref GCHandle handle)
        {
            if (s == null)
            {
                // A null string returns the _NULL text and leaves handle untouched.
                return _NULL;
            }

            // The string is pinned so its address stays valid after this returns; the pinned
            // handle is passed back through ref, and the caller must free it.
            handle = SafeUtils.GCHandle_Alloc(s, GCHandleType.Pinned); // Pin string in memory
            return Utilities.GetAddressString(SafeUtils.GCHandle_AddrOfPinnedObject(ref handle));
        }

        #endregion
    }
}
