/*
 * Wraps a PDF dictionary with three entries, each holding a SignatureElement, and exposes them as
 * cached properties. Each Entry getter reads its key once through GetElement and keeps the result
 * in a protected field until ClearCache resets it. Each setter writes through SetElement and
 * caches whatever that call returns. GetEntryVersion gives each of the three keys a PDFVersion
 * value, but only after the base class has returned None. Validate reports through the shared
 * Validation object and clears ValidationContext in its finally block on every exit path.
 */
using System;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements
{
	public class PermissionsElement : Element
	{
		// members
		[System.Diagnostics.DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		protected SignatureElement mEntryDocMDP;
		[System.Diagnostics.DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		protected SignatureElement mEntryUR;
		[System.Diagnostics.DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		protected SignatureElement mEntryUR3;

		// construction
		public PermissionsElement() : base() {}
		public PermissionsElement(Atom atom, IndirectObject host) : this()
		{
			// Assign returns false when the atom is not a DictAtom, so a non-dictionary atom
			// surfaces here as an ArgumentException instead of a half-assigned element.
			if (!this.Assign(atom, host)) throw new System.ArgumentException(am.bkj(1512992882));
		}
		public PermissionsElement(IndirectObject obj) : this()
		{
			if (!this.Assign(obj)) throw new System.ArgumentException(am.bkj(1512992830));
		}
		public PermissionsElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			// With CreationOptions.Default neither branch runs, so Indirect keeps whatever the
			// base constructor set before Create allocates the object in relation's host.
			if (options==CreationOptions.Indirect) this.Indirect = true;
			if (options==CreationOptions.Direct) this.Indirect = false;
			this.Create(relation.Host);
		}

		// assignment
		public override bool Assign(Atom atom, IndirectObject host)
		{
			// The DictAtom test runs only after a successful base assignment, because &&
			// short-circuits.
			return base.Assign(atom, host) && this.Atom is DictAtom;
		}
		public override object Clone()
		{
			return Clone<PermissionsElement>(this, this.Indirect);
		}

		// conformance
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion version = base.GetEntryVersion(entry);
			// A non-None base result wins, so this class never remaps keys the base class knows;
			// any key outside the chain below stays None.
			if (version!=PDFVersion.None) return version;
			// Two keys combine a version with PDF20Deprecated through a bitwise OR, so the result
			// carries both flags.
			if (entry==am.bkj(1513019513)) version = PDFVersion.PDF10; else
			if (entry==am.bkj(1513018226)) version = PDFVersion.PDF15 | PDFVersion.PDF20Deprecated; else
			if (entry==am.bkj(1513019466)) version = PDFVersion.PDF16 | PDFVersion.PDF20Deprecated; else
			{
			}
			return version;
		}
		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this)) return;
				base.Validate(validation);

				// context
				this.ValidationContext = validation;

				// optional
				{ // DocMDP : signature
					validation.Start(am.bkj(1513019513));
					SignatureElement item = this.EntryDocMDP;
					if (item!=null)
					{
						// Only the EntryDocMDP value gets this check. A signature with no Ref sits
						// directly in the dictionary and is reported as not indirect before its
						// own contents are validated.
						if (item.Ref==null && this.ValidationContext!=null)
							this.ValidationContext.ReportNotIndirectObject();
						item.Validate(validation);
					}
				}
				{ // UR3 : signature from 1.6
					validation.Start(am.bkj(1513019466));
					SignatureElement item = this.EntryUR3;
					if (item!=null) item.Validate(validation);
				}
			}
			catch (System.Exception exception)
			{
				validation.ReportException(this, exception);
			}
			finally
			{
				this.ValidationContext = null;
				validation.Finish(this);
			}
		}

		// entry
		public SignatureElement EntryDocMDP
		{
			// This getter and its setter pass true as the second argument, where EntryUR and
			// EntryUR3 pass false.
			get {if (this.mEntryDocMDP==null) this.mEntryDocMDP = this.GetElement<SignatureElement>(am.bkj(1513019513), true, null); return this.mEntryDocMDP;}
			set {this.mEntryDocMDP = this.SetElement<SignatureElement>(am.bkj(1513019513), true, null, value);}
		}
		public SignatureElement EntryUR
		{
			get {if (this.mEntryUR==null) this.mEntryUR = this.GetElement<SignatureElement>(am.bkj(1513018226), false, null); return this.mEntryUR;}
			set {this.mEntryUR = this.SetElement<SignatureElement>(am.bkj(1513018226), false, null, value);}
		}
		public SignatureElement EntryUR3
		{
			get {if (this.mEntryUR3==null) this.mEntryUR3 = this.GetElement<SignatureElement>(am.bkj(1513019466), false, null); return this.mEntryUR3;}
			set {this.mEntryUR3 = this.SetElement<SignatureElement>(am.bkj(1513019466), false, null, value);}
		}

		// caching
		public override void ClearCache()
		{
			base.ClearCache();
			// Clearing the fields makes the next getter re-read the dictionary, so no cached
			// wrapper outlives a change to the underlying atom.
			this.mEntryDocMDP = null;
			this.mEntryUR = null;
			this.mEntryUR3 = null;
		}
	}
}
