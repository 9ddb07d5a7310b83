/*
 * Wraps a PDF dictionary holding two action entries, each loaded on first access into a cached
 * field through the autodetect factory. GetEntryVersion maps both keys to PDF 1.2. Validate reads
 * each entry in turn and passes the same validation object into every non-null action, so nested
 * problems are reported together with this element's. ClearCache drops both cached wrappers, so
 * the next get reads them from the dictionary again.
 */
namespace WebAlvetor.ABCpdf12.Elements
{
	using System;
	using System.Diagnostics;
	using WebAlvetor.ABCpdf12.Atoms;
	using WebAlvetor.ABCpdf12;
	using WebAlvetor.ABCpdf12.Objects;

	public class PageObjectAdditionalActionsElement : Element
	{
        /// <summary>
        /// This is the cache behind EntryO; it stays null until the first get and is reset by
        /// ClearCache.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ActionElement mEntryO;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ActionElement mEntryC;

        public PageObjectAdditionalActionsElement()
        {
        }

        public PageObjectAdditionalActionsElement(Atoms.Atom atom, IndirectObject host) : this()
        {
			if (!Assign(atom, host))
			{				
				throw new System.ArgumentException(am.bkj(1512992882));
			}
        }

        public PageObjectAdditionalActionsElement(IndirectObject obj) : this()
        {
			if (!Assign(obj))
			{
				throw new System.ArgumentException(am.bkj(1512992830));
			}
        }

        public PageObjectAdditionalActionsElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}
		public override bool Assign(Atoms.Atom atom, IndirectObject host)
		{
			return base.Assign(atom, host) && Atom is DictAtom;
		}
		public override object Clone()
		{
			return Element.Clone<PageObjectAdditionalActionsElement>(this, Indirect);
		}
        public override PDFVersion GetEntryVersion(String entry)
        {
            PDFVersion ver = base.GetEntryVersion(entry);
            if (ver != PDFVersion.NotSet) return ver;
			if (entry == am.bkj(1512994265))
				return PDFVersion.PDF12;
			if (entry == am.bkj(1512994742))
				return PDFVersion.PDF12;
            return ver;
        }
        public override void Validate(Validation validation)
        {
            try
            {
				// The finally block still calls Finish when this early return is taken.
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext=validation;
				validation.Start(am.bkj(1512994265));
				// When the entry is absent, the getter yields null and the nested validation below
				// is skipped.
				ActionElement Value186 = EntryO;
				if (Value186 != null)
				{
					Value186.Validate(validation);
				}
				validation.Start(am.bkj(1512994742));
				ActionElement Value187 = EntryC;
				if (Value187 != null)
				{
					Value187.Validate(validation);
				}
			}
			catch (Exception E188)			{ validation.ReportException(this, E188); }			finally			{				ValidationContext=null;				validation.Finish(this);			}        }
		public ActionElement EntryO
		{
			// A null lookup result is not cached, so while the entry is missing, each get repeats
			// the lookup.
			get { if (mEntryO == null) { mEntryO = GetElement<ActionElement>(am.bkj(1512994265), false, ElementFactories.AutodetectFactory);} return mEntryO; }
			// The setter keeps the element returned by SetElement as the cache, so the next get
			// returns it without another lookup.
			set { mEntryO = SetElement<ActionElement>(am.bkj(1512994265), false, ElementFactories.AutodetectFactory, value); }
		}
		public ActionElement EntryC
		{
			get { if (mEntryC == null) { mEntryC = GetElement<ActionElement>(am.bkj(1512994742), false, ElementFactories.AutodetectFactory);} return mEntryC; }
			set { mEntryC = SetElement<ActionElement>(am.bkj(1512994742), false, ElementFactories.AutodetectFactory, value); }
		}
        public override void ClearCache()
        {
            base.ClearCache();
			// With both fields reset, the next EntryO or EntryC get builds a fresh wrapper from
			// the dictionary.
			mEntryO = null;
			mEntryC = null;
        }
	}
}
