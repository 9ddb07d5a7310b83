/*
 * Wraps a PDF dictionary as a typed element with one string entry, read through EntryLastModified,
 * and one child element, read through EntryPrivate. The element either adopts an existing atom or
 * indirect object, refusing anything that is not a dictionary, or creates a new dictionary in the
 * host of a related element. Validate reports a missing EntryLastModified value and registers the
 * private child with the validation run as already seen. The child is cached in a field, and
 * ClearCache resets that field so the next read goes back to the dictionary.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf11;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements
{
	public class PagePieceDataElement : Element
	{
		#region Construction

		public PagePieceDataElement() : base() {}
		/// <summary>
		/// Both binding constructors throw ArgumentException when Assign fails, so no half-bound
		/// element is returned.
		/// </summary>
		public PagePieceDataElement(Atom atom, IndirectObject host) : this() { if (!this.Assign(atom, host)) { throw new ArgumentException(am.bkj(1512992882)); } }
		public PagePieceDataElement(IndirectObject obj) : this() { if (!this.Assign(obj)) { throw new ArgumentException(am.bkj(1512992830)); } }
		public PagePieceDataElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			// With Default, Indirect keeps whatever the parameterless constructor set, and only
			// the two explicit options override it. This happens before Create places the new
			// object in the related element's host.
			if (options == CreationOptions.Indirect) this.Indirect = true;
			if (options == CreationOptions.Direct) this.Indirect = false;
			this.Create(relation.Host);
		}

		#endregion
		#region Assignment

		public override bool Assign(Atom atom, IndirectObject host)
		{
			// Binding succeeds only if the base binding works and the atom is a dictionary. Any
			// other atom kind makes this return false.
			return base.Assign(atom, host) && this.Atom is DictAtom;
		}

		public override object Clone()
		{
			return Clone<PagePieceDataElement>(this, this.Indirect);
		}

		#endregion
		#region Validation

		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[]{am.bkj(1513008093)});
		}

		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion result = base.GetEntryVersion(entry);
			if (result != 0) return result;
			// Both of this class's keys date to PDF10. Any other key keeps the base result, which
			// is zero at this point.
			if (entry == am.bkj(1513008093)) result = PDFVersion.PDF10; // LastModified
			else if (entry == am.bkj(1513020295)) result = PDFVersion.PDF10; // Private
			return result;
		}

		public override void Validate(Validation validation)
		{
			try
			{
				// If Start declines this element, the method returns at once, but the finally
				// block still runs, so Finish is paired with every Start.
				if (!validation.Start(this)) return;
				base.Validate(validation);
				this.ValidationContext = validation;
				
				// check entries exist where required
				validation.Start(am.bkj(1513008093));
				if (this.EntryLastModified == null) validation.ReportMissingRequiredEntry();
				
				// validate child element entries
				validation.Start(am.bkj(1513020295));
				{
					// add privates object to seen indirect elements
					Element item = this.EntryPrivate;
					// The private child is only marked as seen and is not validated here, so its
					// own contents are not checked by this method.
					if ((item != null) && (this.ValidationContext != null)) this.ValidationContext.Seen(item.Ref);
				}
			}
			catch(Exception x)
			{
				validation.ReportException(this, x);
			}
			finally
			{
				this.ValidationContext = null;
				validation.Finish(this);
			}
		}

		#endregion
		#region String

		public string EntryLastModified
		{
			get
			{
				return this.GetString(am.bkj(1513008093));
			}
			set
			{
				this.SetString(am.bkj(1513008093), value);
			}
		}

		#endregion
		#region Dictionary

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected Element mEntryPrivate;
		public Element EntryPrivate
		{
			get
			{
				// The child is looked up once and cached in mEntryPrivate until the setter or
				// ClearCache replaces it. A lookup that finds nothing leaves the field null, so
				// the next read tries again.
				if (this.mEntryPrivate == null) this.mEntryPrivate = this.GetElement<Element>(am.bkj(1513020295), false, null);
				return this.mEntryPrivate;
			}
			set
			{
				this.mEntryPrivate = this.SetElement<Element>(am.bkj(1513020295), false, null, value);
			}
		}

		#endregion
		
		public override void ClearCache()
		{
			base.ClearCache ();
			// Dropping the cached child forces the next EntryPrivate read to reload it from the
			// dictionary.
			this.mEntryPrivate = null;
		}
	}
}
