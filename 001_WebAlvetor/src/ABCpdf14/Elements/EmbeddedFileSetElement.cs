using System;
using System.Diagnostics;

namespace WebAlvetor.ABCpdf14.Elements
{
	/// <summary>
	/// The EmbeddedFileSetElement class represents embedded file dictionaries.
	/// </summary>
	public class EmbeddedFileSetElement : Element
	{
		/// <summary>
		/// The underlying EmbeddedFileStreamElement for the EMBEDDED FILE TYPE ENTRY "F" entry.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected EmbeddedFileStreamElement mEntryF = null;
		/// <summary>
		/// The underlying EmbeddedFileStreamElement for the EMBEDDED FILE TYPE ENTRY "UF" entry.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected EmbeddedFileStreamElement mEntryUF = null;
		/// <summary>
		/// The underlying EmbeddedFileStreamElement for the EMBEDDED FILE TYPE ENTRY "DOS" entry.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected EmbeddedFileStreamElement mEntryDOS = null;
		/// <summary>
		/// The underlying EmbeddedFileStreamElement for the EMBEDDED FILE TYPE ENTRY "Mac" entry.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected EmbeddedFileStreamElement mEntryMac = null;
		/// <summary>
		/// The underlying EmbeddedFileStreamElement for the EMBEDDED FILE TYPE ENTRY "Unix" entry.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected EmbeddedFileStreamElement mEntryUnix = null;

		/// <summary>
		/// Initializes a new instance of the EmbeddedFileSetElement class.
		/// </summary>
		public EmbeddedFileSetElement()
		{
		}

		/// <summary>
		/// Initializes a new instance of the EmbeddedFileSetElement class with the specified atom in the specified document.
		/// </summary>
		/// <param name="atom">The atom that the element is created from.</param>
		/// <param name="host">The indirect object that the atom is part of.</param>
		public EmbeddedFileSetElement(Atoms.Atom atom, Objects.IndirectObject host) : this()
		{
			if (!Assign(atom, host))
				throw new ArgumentException(am.bkj(1512992882));
		}

		/// <summary>
		/// Initializes a new instance of the EmbeddedFileSetElement class retrieved from the specified object.
		/// </summary>
		/// <param name="obj">The object to retrieve the element from.</param>
		public EmbeddedFileSetElement(Objects.IndirectObject obj) : this()
		{
			if (!Assign(obj))
				throw new ArgumentException(am.bkj(1512992830));
		}

		/// <summary>
		/// Initializes a new instance of the EmbeddedFileSetElement class as a new object in the specified object's document,
		/// and having the specified object's initial value.
		/// </summary>
		/// <param name="relation">The element whose document the new element will belong to.</param>
		/// <param name="options">Initial options for the new object.</param>
		public EmbeddedFileSetElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;
			Create(relation.Host);
		}

		/// <summary>
		/// Assigns an element's value by specifying the specific type, attached document, and specific value.
		/// </summary>
		/// <param name="atom">The specific value for the element; this is taken directly (not as a copy).</param>
		/// <param name="host">The document that the element should be attached to.</param>
		/// <returns>If the assignment was successful it returns true; otherwise it return false.</returns>
		public override bool Assign(Atoms.Atom atom, Objects.IndirectObject host)
		{
			return (base.Assign(atom, host) && (Atom is Atoms.DictAtom));
		}

		/// <summary>
		/// An element-specific implementation of IElement.Clone.
		/// </summary>
		/// <returns>A copy of the element.</returns>
		public override object Clone()
		{
			return Clone<EmbeddedFileSetElement>(this, Indirect);
		}

		/// <summary>
		/// An element-specific implementation of IElement.GetEntryVersion.
		/// </summary>
		/// <param name="entry">The relative entry name. This could point be a value, a dictionary key, or something more complex.</param>
		/// <returns>An entry specific PDFVersion.</returns>
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion pv = base.GetEntryVersion(entry);
			if (pv != 0)
				return pv;
			if (entry == am.bkj(1512980394)) return PDFVersion.PDF13;
			if (entry == am.bkj(1512980445)) return PDFVersion.PDF17;
			if (entry == am.bkj(1512980386)) return PDFVersion.PDF13 | PDFVersion.PDF17Obsolescent | PDFVersion.PDF20Deprecated;
			if (entry == am.bkj(1512980408)) return PDFVersion.PDF13 | PDFVersion.PDF17Obsolescent | PDFVersion.PDF20Deprecated;
			if (entry == am.bkj(1512980406)) return PDFVersion.PDF13 | PDFVersion.PDF17Obsolescent | PDFVersion.PDF20Deprecated;
			return pv;
		}

		/// <summary>
		/// Validates the element against a validation process.
		/// </summary>
		/// <param name="validation">The validation object to record errors against and to reference state.</param>
		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this))
					return;

				base.Validate(validation);

				ValidationContext = validation;

				// F
				validation.Start(am.bkj(1512980394));
				EmbeddedFileStreamElement eEntryF = EntryF;
				if (null != eEntryF)
				{
					if (null == eEntryF.Ref && null != ValidationContext) ValidationContext.ReportNotIndirectObject();
					eEntryF.Validate(validation);
				}

				// UF
				validation.Start(am.bkj(1512980445));
				EmbeddedFileStreamElement eEntryUF = EntryUF;
				if (null != eEntryUF)
				{
					if (null == eEntryUF.Ref && null != ValidationContext) ValidationContext.ReportNotIndirectObject();
					eEntryUF.Validate(validation);
				}

				// DOS
				validation.Start(am.bkj(1512980386));
				EmbeddedFileStreamElement eEntryDOS = EntryDOS;
				if (null != eEntryDOS)
				{
					if (null == eEntryDOS.Ref && null != ValidationContext) ValidationContext.ReportNotIndirectObject();
					eEntryDOS.Validate(validation);
				}

				// Mac
				validation.Start(am.bkj(1512980408));
				EmbeddedFileStreamElement eEntryMac = EntryMac;
				if (null != eEntryMac)
				{
					if (null == eEntryMac.Ref && null != ValidationContext) ValidationContext.ReportNotIndirectObject();
					eEntryMac.Validate(validation);
				}

				// Unix
				validation.Start(am.bkj(1512980406));
				EmbeddedFileStreamElement eEntryUnix = EntryUnix;
				if (null != eEntryUnix)
				{
					if (null == eEntryUnix.Ref && null != ValidationContext) ValidationContext.ReportNotIndirectObject();
					eEntryUnix.Validate(validation);
				}

			}
			catch (Exception ex)
			{
				validation.ReportException(this, ex);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		#region Generated from XPS Schema

		// XPS code generate v14.3.0.0
		// <auto-generated />

		/// <summary>
		/// EMBEDDED FILE TYPE ENTRY "F"; The embedded file stream corresponding to the F entry of the file specification.
		/// </summary>
		public EmbeddedFileStreamElement EntryF
		{
			get
			{
				if (mEntryF == null) mEntryF = GetElement<EmbeddedFileStreamElement>(am.bkj(1512980394) /* "F" */, true, null /* no default factory */);
				return mEntryF;
			}
			set
			{
				mEntryF = SetElement<EmbeddedFileStreamElement>(am.bkj(1512980394) /* "F" */, true, null /* no default factory */, value);
			}
		}

		/// <summary>
		/// EMBEDDED FILE TYPE ENTRY "UF"; The embedded file stream corresponding to the UF entry of the file specification, whose name length is not limited.
		/// </summary>
		public EmbeddedFileStreamElement EntryUF
		{
			get
			{
				if (mEntryUF == null) mEntryUF = GetElement<EmbeddedFileStreamElement>(am.bkj(1512980445) /* "UF" */, true, null /* no default factory */);
				return mEntryUF;
			}
			set
			{
				mEntryUF = SetElement<EmbeddedFileStreamElement>(am.bkj(1512980445) /* "UF" */, true, null /* no default factory */, value);
			}
		}

		/// <summary>
		/// EMBEDDED FILE TYPE ENTRY "DOS"; The embedded file stream for the DOS entry. A PDF version 1.3 feature. This entry is obsolescent and its use is no longer recommended.
		/// </summary>
		public EmbeddedFileStreamElement EntryDOS
		{
			get
			{
				if (mEntryDOS == null) mEntryDOS = GetElement<EmbeddedFileStreamElement>(am.bkj(1512980386) /* "DOS" */, true, null /* no default factory */);
				return mEntryDOS;
			}
			set
			{
				mEntryDOS = SetElement<EmbeddedFileStreamElement>(am.bkj(1512980386) /* "DOS" */, true, null /* no default factory */, value);
			}
		}

		/// <summary>
		/// EMBEDDED FILE TYPE ENTRY "Mac"; The embedded file stream for the Mac entry. A PDF version 1.3 feature. This entry is obsolescent and its use is no longer recommended.
		/// </summary>
		public EmbeddedFileStreamElement EntryMac
		{
			get
			{
				if (mEntryMac == null) mEntryMac = GetElement<EmbeddedFileStreamElement>(am.bkj(1512980408) /* "Mac" */, true, null /* no default factory */);
				return mEntryMac;
			}
			set
			{
				mEntryMac = SetElement<EmbeddedFileStreamElement>(am.bkj(1512980408) /* "Mac" */, true, null /* no default factory */, value);
			}
		}

		/// <summary>
		/// EMBEDDED FILE TYPE ENTRY "Unix"; The embedded file stream for the Unix entry. A PDF version 1.3 feature. This entry is obsolescent and its use is no longer recommended.
		/// </summary>
		public EmbeddedFileStreamElement EntryUnix
		{
			get
			{
				if (mEntryUnix == null) mEntryUnix = GetElement<EmbeddedFileStreamElement>(am.bkj(1512980406) /* "Unix" */, true, null /* no default factory */);
				return mEntryUnix;
			}
			set
			{
				mEntryUnix = SetElement<EmbeddedFileStreamElement>(am.bkj(1512980406) /* "Unix" */, true, null /* no default factory */, value);
			}
		}

		/// <summary>
		/// Clears the element's underlying cache. All the element's cached children are destroyed but not unassigned, and new elements will be created on subsequent queries for cached children.
		/// This method is commonly called when a page has been flattened.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			mEntryF = null;
			mEntryUF = null;
			mEntryDOS = null;
			mEntryMac = null;
			mEntryUnix = null;
		}

		#endregion
	}
}
