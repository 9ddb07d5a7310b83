/*
 * Wraps a dictionary atom as a 3D units element with nine entries. They form three groups, each
 * holding two nullable reals and one string. Every entry is read and written directly through
 * GetReal/SetReal or GetString/SetString, and nothing is cached. GetEntryVersion gives every key
 * the same extension level, and Validate reads each entry in turn under its own Start call.
 */
using System;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements
{
    /// <summary>
    /// Unlike the stream element, this class leaves Indirect at the base class default, and its
    /// Assign accepts only a DictAtom.
    /// </summary>
    public class D3DUnitsElement : Element
    {
        public D3DUnitsElement() {}
        public D3DUnitsElement(Atom atom, IndirectObject host) : this()
        {
            // Throws ArgumentException when Assign rejects the atom, which includes any atom that
            // is not a DictAtom.
            if (!Assign(atom, host)) throw new ArgumentException(am.bkj(1512992882));
        }
        public D3DUnitsElement(IndirectObject obj) : this()
        {
            if (!Assign(obj)) throw new ArgumentException(am.bkj(1512992830));
        }
        /// <summary>
        /// Default keeps the base setting; only Indirect and Direct change it before Create runs on
        /// the relation's host.
        /// </summary>
        public D3DUnitsElement(Element relation, CreationOptions options = CreationOptions.Default) : this() 
        {
            if (options == CreationOptions.Indirect) Indirect = true;
            if (options == CreationOptions.Direct) Indirect = false;
            Create(relation.Host);
        }

        public override bool Assign(Atom atom, IndirectObject host) { return base.Assign(atom, host) && Atom is DictAtom; }
        public override object Clone() { return Element.Clone(this, Indirect); }
        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion ret = base.GetEntryVersion(entry);
            // The base class answer takes precedence. Otherwise each of the nine keys maps to
            // PDF17Extension3, and an unknown key keeps the base result.
            if (ret != 0) return ret;
            if (entry == am.bkj(1513011918)) ret = PDFVersion.PDF17Extension3;
            else if (entry == am.bkj(1512998146)) ret = PDFVersion.PDF17Extension3;
            else if (entry == am.bkj(1512998168)) ret = PDFVersion.PDF17Extension3;
            else if (entry == am.bkj(1512998166)) ret = PDFVersion.PDF17Extension3;
            else if (entry == am.bkj(1513011948)) ret = PDFVersion.PDF17Extension3;
            else if (entry == am.bkj(1513011911)) ret = PDFVersion.PDF17Extension3;
            else if (entry == am.bkj(1513011962)) ret = PDFVersion.PDF17Extension3;
            else if (entry == am.bkj(1513011952)) ret = PDFVersion.PDF17Extension3;
            else if (entry == am.bkj(1513011932)) ret = PDFVersion.PDF17Extension3;
            return ret;
        }
        /// <summary>
        /// Each Start names the key whose getter is read next. An exception from any read goes to
        /// ReportException and ends the walk, so the remaining keys are not visited. The finally
        /// block still clears ValidationContext and calls Finish.
        /// </summary>
        public override void Validate(Validation validation) { try { if (!validation.Start(this)) return; base.Validate(validation); ValidationContext = validation;
            validation.Start(am.bkj(1512998146)); double? _vTSm = EntryTSm;
            validation.Start(am.bkj(1512998168)); double? _vTSn = EntryTSn;
            validation.Start(am.bkj(1513011918)); string _vTU = EntryTU;
            validation.Start(am.bkj(1512998166)); double? _vUSm = EntryUSm;
            validation.Start(am.bkj(1513011948)); double? _vUSn = EntryUSn;
            validation.Start(am.bkj(1513011911)); string _vUU = EntryUU;
            validation.Start(am.bkj(1513011962)); double? _vDSm = EntryDSm;
            validation.Start(am.bkj(1513011952)); double? _vDSn = EntryDSn;
            validation.Start(am.bkj(1513011932)); string _vDU = EntryDU;
        } catch (Exception ex) { validation.ReportException(this, ex); } finally { ValidationContext = null; validation.Finish(this); } }

        #region Entries
        /// <summary>
        /// The entries come in three groups with the same shape, prefixed T, U and D: two reals
        /// suffixed Sm and Sn, then a string suffixed U.
        /// </summary>
        public double? EntryTSm { get { return GetReal(am.bkj(1512998146)); } set { SetReal(am.bkj(1512998146), value); } }

        public double? EntryTSn { get { return GetReal(am.bkj(1512998168)); } set { SetReal(am.bkj(1512998168), value); } }

        public string EntryTU { get { return GetString(am.bkj(1513011918)); } set { SetString(am.bkj(1513011918), value); } }

        public double? EntryUSm { get { return GetReal(am.bkj(1512998166)); } set { SetReal(am.bkj(1512998166), value); } }

        public double? EntryUSn { get { return GetReal(am.bkj(1513011948)); } set { SetReal(am.bkj(1513011948), value); } }

        public string EntryUU { get { return GetString(am.bkj(1513011911)); } set { SetString(am.bkj(1513011911), value); } }

        public double? EntryDSm { get { return GetReal(am.bkj(1513011962)); } set { SetReal(am.bkj(1513011962), value); } }

        public double? EntryDSn { get { return GetReal(am.bkj(1513011952)); } set { SetReal(am.bkj(1513011952), value); } }

        public string EntryDU { get { return GetString(am.bkj(1513011932)); } set { SetString(am.bkj(1513011932), value); } }
        #endregion
        /// <summary>
        /// There are no cached fields here, so only base state is cleared.
        /// </summary>
        public override void ClearCache() { base.ClearCache(); }
    }
}
