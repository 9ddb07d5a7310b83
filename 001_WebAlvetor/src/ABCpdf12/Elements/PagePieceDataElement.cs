using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements
{
	/// <summary>
	/// Wraps a page-piece data dictionary with one required string entry and one optional element
	/// entry of any type.
	/// </summary>
	public class PagePieceDataElement : Element
	{
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected Element mEntryPrivate;

		/// <summary>
		/// Inner class. Not for public use.
		/// </summary>
		public PagePieceDataElement()
        {
        }

		/// <summary>
		/// Inner class. Not for public use.
		/// </summary>
		public PagePieceDataElement(Atom atom, IndirectObject host) : this()
        {
			// Assign fails unless base assignment succeeds and the atom is a dictionary, so a
			// non-dictionary atom throws here.
			if (!Assign(atom, host))
            {
				throw new ArgumentException(am.bkj(1512992882));
			}
		}

		/// <summary>
		/// Inner class. Not for public use.
		/// </summary>
		public PagePieceDataElement(IndirectObject obj) : this()
		{
			if (!Assign(obj))
			{
				throw new ArgumentException(am.bkj(1512992830));
			}
		}

		/// <summary>
		/// Inner class. Not for public use.
		/// </summary>
		public PagePieceDataElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			// Default leaves Indirect as set by the parameterless constructor, so only Indirect
			// and Direct override it.
			if (options == CreationOptions.Indirect)
			{
				Indirect = true;
			}
			if (options == CreationOptions.Direct)
			{
				Indirect = false;
			}
			Create(relation.Host);
		}

		/// <summary>
		/// Inner method. Not for public use.
		/// Takes a nonindirect PDF Atom object and tries to connect to it, rather than creating a new Atom.
		/// If the input is invalid, the function returns false.
		/// </summary>
		public override bool Assign(Atom atom, IndirectObject host)
		{
			return base.Assign(atom, host) && Atom is DictAtom;
		}

		/// <summary>
		/// Inner method. Not for public use.
		/// </summary>
		public override object Clone()
		{
			return Element.Clone<PagePieceDataElement>(this, Indirect);
		}

		/// <summary>
		/// Inner method. Not for public use.
		/// </summary>
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[]
			{
				am.bkj(1513008093)
			});
		}

		/// <summary>
		/// Inner method. Not for public use.
		/// </summary>
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion result = base.GetEntryVersion(entry);
			if (result != PDFVersion.Unknown)
			{
				return result;
			}
			string a;
			if ((a = entry) != null)
			{
				if (a == am.bkj(1513008093))
				{
					result = PDFVersion.PDF10;
					return result;
				}
				// Only the two entries named in this method get a version here. Any other entry
				// keeps the Unknown the base returned.
				if (!(a == am.bkj(1513020295)))
				{
					return result;
				}
			}
			else
			{
				return result;
			}
			result = PDFVersion.PDF10;
			return result;
		}

		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this))
				{
					return;
				}
				base.Validate(validation);
				ValidationContext = validation;
				// Each Start names the entry that the reports which follow are attributed to, so a
				// report must come after its own Start.
				validation.Start(am.bkj(1513008093));
				if (EntryLastModified == null)
				{
					validation.ReportMissingRequiredEntry();
				}
				validation.Start(am.bkj(1513020295));
				Element entryPrivate = EntryPrivate;
				// The private entry is marked as seen rather than validated, because its type is
				// not known.
				if (entryPrivate != null && ValidationContext != null)
				{
					ValidationContext.Seen(entryPrivate.Ref);
				}
			}
			catch (Exception ex)
			{
				validation.ReportException(this, ex);
			}
			finally
			{
				// Cleared in finally so that a later access outside validation does not report
				// into a finished Validation.
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		public string EntryLastModified
		{
			get
			{
				return GetString(am.bkj(1513008093));
			}
			set
			{
				SetString(am.bkj(1513008093), value);
			}
		}

		public Element EntryPrivate
		{
			get
			{
				// Cached on first read. A null result is not cached, so a missing entry is looked
				// up again each time.
				if (mEntryPrivate == null)
				{
					mEntryPrivate = GetElement<Element>(am.bkj(1513020295), false, null);
				}
				return mEntryPrivate;
			}
			set
			{
				mEntryPrivate = SetElement<Element>(am.bkj(1513020295), false, null, value);
			}
		}

		public override void ClearCache()
		{
			base.ClearCache();
			// Dropping the cached element forces the next read to go back to the dictionary.
			mEntryPrivate = null;
		}
	}
}
