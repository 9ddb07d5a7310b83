/*
 * Wraps a dictionary derived from TransformParametersElement, exposing its name arrays, a string,
 * a name and a boolean as typed properties keyed by strings. Unlike the shading elements, it
 * leaves Indirect at the base default and keeps the base Create and Assign. GetEntryVersion maps
 * each known key to the PDF version it needs, and raises two array entries to PDF16 when they
 * contain particular names. Validate compares each present entry against a fixed set of allowed
 * names and reports any other value, but reports no entry as missing. The five name arrays are
 * cached lazily and cleared together by ClearCache.
 */
using System.Collections.Generic;
using WebAlvetor.ABCpdf12.Atoms;

namespace WebAlvetor.ABCpdf12.Elements
{
    public class UrTransformParametersElement : TransformParametersElement
    {
        // public

        public UrTransformParametersElement() : base() { }
        /// <summary>
        /// Throws ArgumentException when the base Assign rejects the atom; no stream test is added
        /// for this type.
        /// </summary>
        public UrTransformParametersElement(Atom atom, WebAlvetor.ABCpdf12.Objects.IndirectObject host) : this()
        {
            if (!Assign(atom, host))
                throw new System.ArgumentException(am.bkj(1512992882));
        }
        public UrTransformParametersElement(WebAlvetor.ABCpdf12.Objects.IndirectObject obj) : this()
        {
            if (!Assign(obj))
                throw new System.ArgumentException(am.bkj(1512992830));
        }
        /// <summary>
        /// Indirect keeps the base constructor's value unless options asks for Indirect or Direct.
        /// Create is the base implementation, called with relation's host.
        /// </summary>
        public UrTransformParametersElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            if (options == CreationOptions.Indirect)
                Indirect = true;
            if (options == CreationOptions.Direct)
                Indirect = false;
            Create(relation.Host);
        }

        public override object Clone() { return Element.Clone<UrTransformParametersElement>(this, Indirect); }

        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion result = base.GetEntryVersion(entry);
            if (result != PDFVersion.None)
                return result;
            // A null key returns None before entry.Length is read.
            if (entry == null)
                return result;
            // The length switch and the first-character switches only narrow the candidates, so at
            // most one full string comparison runs per key. Any key that is not matched leaves the
            // result as None.
            switch (entry.Length)
            {
                case 1: switch (entry[0])
                    {
                        case 'V': if (entry == am.bkj(1512991402)) { result = PDFVersion.PDF10; } break;
                        case 'P': if (entry == am.bkj(1512964928)) { result = PDFVersion.PDF16; } break;
                    } break;
                case 2: switch (entry[0])
                    {
                        case 'E': if (entry == am.bkj(1512980315)) { result = PDFVersion.PDF16; } break;
                    } break;
                case 3: if (entry == am.bkj(1513016854)) { result = PDFVersion.PDF10; } break;
                case 4: switch (entry[0])
                    {
                        // The base requirement is PDF15. The first array item equal to either of
                        // two names raises it to PDF16, and break stops the scan; for example, if
                        // the second of three items matches, the scan stops there. Reading
                        // EntryForm here also fills its cache.
                        case 'F': if (entry == am.bkj(1512987384)) { result = PDFVersion.PDF15; IList<string> proc = EntryForm; if (proc != null) { int cnt = proc.Count; for (int i = 0; i < cnt; ++i) { var lookup = proc[i]; if (lookup == am.bkj(1513017132) || lookup == am.bkj(1513017243)) { result = PDFVersion.PDF16; break; } } } } break;
                        case 'T': if (entry == am.bkj(1512978064)) { result = PDFVersion.PDF10; } break;
                    } break;
                // Follows the same pattern as the Form case with a different pair of names, one of
                // which is shared with the Form check.
                case 6: if (entry == am.bkj(1512964983)) { result = PDFVersion.PDF15; IList<string> proc = EntryAnnots; if (proc != null) { int cnt = proc.Count; for (int i = 0; i < cnt; ++i) { var lookup = proc[i]; if (lookup == am.bkj(1513017243) || lookup == am.bkj(1513017236)) { result = PDFVersion.PDF16; break; } } } } break;
                case 8: if (entry == am.bkj(1513016839)) { result = PDFVersion.PDF10; } break;
                case 9: if (entry == am.bkj(1512979995)) { result = PDFVersion.PDF10; } break;
            }
            return result;
        }

        public override void Validate(Validation validation)
        {
            try
            {
                if (!validation.Start(this))
                    return;
                base.Validate(validation);
                ValidationContext = validation;
                validation.Start(am.bkj(1512978064));
                {
                    string tmp = EntryType;
                    // Only a value that is present is checked, so an absent Type entry passes.
                    if (tmp != null && tmp != am.bkj(1513011633))
                        validation.ReportIncorrectEntryValue(tmp);
                }
                validation.Start(am.bkj(1513016839));
                {
                    IList<string> tmp = EntryDocument;
                    if (tmp != null)
                    {
                        // Every non-null item must equal one fixed name. Null items are skipped,
                        // and the wrapper's context is cleared in finally.
                        int cnt = tmp.Count; try { mEntryDocument.ValidationContext = ValidationContext; for (int i = 0; i < cnt; ++i) { string val = tmp[i]; if (val != null && val != am.bkj(1513017324)) { validation.ReportIncorrectEntryValue(val); } } } finally { mEntryDocument.ValidationContext = null; }
                    }
                }
                validation.Start(am.bkj(1513016854));
                // Reading the value is the only check. If the getter throws, the catch below
                // reports the exception through ReportException.
                _ = EntryMsg;
                validation.Start(am.bkj(1512991402));
                {
                    string tmp = EntryV;
                    if (tmp != null && tmp != am.bkj(1513017343))
                        validation.ReportIncorrectEntryValue(tmp);
                }
                validation.Start(am.bkj(1512964983));
                {
                    IList<string> tmp = EntryAnnots;
                    if (tmp != null)
                    {
                        // An accepted name reaches continue, which skips the report at the end of
                        // the loop body, and the switches only choose which single comparison to
                        // make. Eight names are accepted: one of length 4, six of length 6 and one
                        // of length 11. Any other non-null name, for example one of length 5,
                        // falls through and is reported.
                        int cnt = tmp.Count; try { mEntryAnnots.ValidationContext = ValidationContext; for (int i = 0; i < cnt; ++i) { string val = tmp[i]; if (val != null) { switch (val.Length) { case 4: if (val == am.bkj(1513017304)) continue; break; case 6: switch (val[0]) { case 'C': if (val == am.bkj(1513017303)) continue; break; case 'O': if (val == am.bkj(1513017243)) continue; break; case 'D': if (val == am.bkj(1513017248)) continue; break; case 'E': if (val == am.bkj(1513006576)) continue; break; case 'M': if (val == am.bkj(1513017277)) continue; break; case 'I': if (val == am.bkj(1513017230)) continue; break; } break; case 11: if (val == am.bkj(1513017236)) continue; break; } } if (val != null) { validation.ReportIncorrectEntryValue(val); } } } finally { mEntryAnnots.ValidationContext = null; }
                    }
                }
                validation.Start(am.bkj(1512987384));
                {
                    IList<string> tmp = EntryForm;
                    if (tmp != null)
                    {
                        // Uses the same allow-list scheme as Annots, here with ten names: five of
                        // length 6, two of length 3, one of length 13 and two of length 16.
                        int cnt = tmp.Count; try { mEntryForm.ValidationContext = ValidationContext; for (int i = 0; i < cnt; ++i) { string val = tmp[i]; if (val != null) { switch (val.Length) { case 6: switch (val[0]) { case 'D': if (val == am.bkj(1513017248)) continue; break; case 'F': if (val == am.bkj(1513024179)) continue; break; case 'E': if (val == am.bkj(1513006576)) continue; break; case 'I': if (val == am.bkj(1513017230)) continue; break; case 'O': if (val == am.bkj(1513017243)) continue; break; } break; case 3: switch (val[0]) { case 'A': if (val == am.bkj(1513017201)) continue; break; case 'T': if (val == am.bkj(1513017167)) continue; break; } break; case 13: if (val == am.bkj(1513017143)) continue; break; case 16: switch (val[0]) { case 'B': if (val == am.bkj(1513017132)) continue; break; case 'S': if (val == am.bkj(1513017157)) continue; break; } break; } } if (val != null) { validation.ReportIncorrectEntryValue(val); } } } finally { mEntryForm.ValidationContext = null; }
                    }
                }
                validation.Start(am.bkj(1512979995));
                {
                    IList<string> tmp = EntrySignature;
                    if (tmp != null)
                    {
                        // Only one name is accepted in this array, and each other non-null item is
                        // reported once.
                        int cnt = tmp.Count; try { mEntrySignature.ValidationContext = ValidationContext; for (int i = 0; i < cnt; ++i) { string val = tmp[i]; if (val != null && val != am.bkj(1513017277)) { validation.ReportIncorrectEntryValue(val); } } } finally { mEntrySignature.ValidationContext = null; }
                    }
                }
                validation.Start(am.bkj(1512980315));
                {
                    IList<string> tmp = EntryEF;
                    if (tmp != null)
                    {
                        // As with Signature, a single name is allowed and null items are ignored.
                        int cnt = tmp.Count; try { mEntryEF.ValidationContext = ValidationContext; for (int i = 0; i < cnt; ++i) { string val = tmp[i]; if (val != null && val != am.bkj(1513017115)) { validation.ReportIncorrectEntryValue(val); } } } finally { mEntryEF.ValidationContext = null; }
                    }
                }
                validation.Start(am.bkj(1512964928));
                // The boolean is only read, so a value that fails to read ends up in the catch
                // block.
                _ = EntryP;
            }
            catch (System.Exception x) { validation.ReportException(this, x); }
            finally { ValidationContext = null; validation.Finish(this); }
        }

        public IList<string> EntryDocument
        {
            // Built on first use and cached until the setter or ClearCache replaces it. The other
            // array properties follow the same pattern.
            get { if (mEntryDocument == null) { mEntryDocument = GetAtomicArrayElement<string>(am.bkj(1513016839), false, AtomicTypes.Names); } return mEntryDocument; }
            set { mEntryDocument = SetAtomicArrayElement<string>(am.bkj(1513016839), AtomicTypes.Names, mEntryDocument, value); }
        }
        public string EntryMsg
        {
            get { return GetString(am.bkj(1513016854)); }
            set { SetString(am.bkj(1513016854), value); }
        }
        public string EntryV
        {
            // Read and written as a name, whereas EntryMsg goes through the string accessors.
            get { return GetName(am.bkj(1512991402)); }
            set { SetName(am.bkj(1512991402), value); }
        }
        public IList<string> EntryAnnots
        {
            get { if (mEntryAnnots == null) { mEntryAnnots = GetAtomicArrayElement<string>(am.bkj(1512964983), false, AtomicTypes.Names); } return mEntryAnnots; }
            set { mEntryAnnots = SetAtomicArrayElement<string>(am.bkj(1512964983), AtomicTypes.Names, mEntryAnnots, value); }
        }
        public IList<string> EntryForm
        {
            get { if (mEntryForm == null) { mEntryForm = GetAtomicArrayElement<string>(am.bkj(1512987384), false, AtomicTypes.Names); } return mEntryForm; }
            set { mEntryForm = SetAtomicArrayElement<string>(am.bkj(1512987384), AtomicTypes.Names, mEntryForm, value); }
        }
        public IList<string> EntrySignature
        {
            get { if (mEntrySignature == null) { mEntrySignature = GetAtomicArrayElement<string>(am.bkj(1512979995), false, AtomicTypes.Names); } return mEntrySignature; }
            set { mEntrySignature = SetAtomicArrayElement<string>(am.bkj(1512979995), AtomicTypes.Names, mEntrySignature, value); }
        }
        public IList<string> EntryEF
        {
            get { if (mEntryEF == null) { mEntryEF = GetAtomicArrayElement<string>(am.bkj(1512980315), false, AtomicTypes.Names); } return mEntryEF; }
            set { mEntryEF = SetAtomicArrayElement<string>(am.bkj(1512980315), AtomicTypes.Names, mEntryEF, value); }
        }
        public bool? EntryP
        {
            get { return GetBool(am.bkj(1512964928)); }
            set { SetBool(am.bkj(1512964928), value); }
        }

        // protected

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<string> mEntryDocument;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<string> mEntryAnnots;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<string> mEntryForm;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<string> mEntrySignature;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<string> mEntryEF;

        /// <summary>
        /// Clears all five cached arrays so that later reads rebuild them from the current entries.
        /// </summary>
        public override void ClearCache() { base.ClearCache(); mEntryDocument = null; mEntryAnnots = null; mEntryForm = null; mEntrySignature = null; mEntryEF = null; }
    }
}
