using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf12.Objects;
using WebAlvetor.ABCpdf12.Atoms;

namespace WebAlvetor.ABCpdf12.Elements
{
	/// <summary>
	/// The Usage Application Element class.
	/// </summary>

	public class UsageApplicationElement : Element
	{
		#region Public Elements

		/// <summary>
		/// Create a new empty <see cref="UsageApplicationElement" />.
		/// </summary>

		public UsageApplicationElement()
		{
		}

		/// <summary>
		/// Create an <see cref="UsageApplicationElement" /> from an <see cref="Atoms.Atom" /> and a host.
		/// </summary>

		/// <param name="atom">The Atom.</param>
		/// <param name="host">The iteam host.</param>

		public UsageApplicationElement(Atoms.Atom atom, Objects.IndirectObject host)
			: this()
		{
			if (!Assign(atom, host))
				throw new ArgumentException(am.bkj(1512992882));
		}

		/// <summary>
		/// Create an <see cref="UsageApplicationElement" /> from an <see cref="Objects.IndirectObject" />.
		/// </summary>

		/// <param name="obj">The parent object.</param>

		public UsageApplicationElement(Objects.IndirectObject obj)
			: this()
		{
			if (!Assign(obj))
				throw new ArgumentException(am.bkj(1512992830));
		}

		/// <summary>
		/// Create an <see cref="UsageApplicationElement" /> from an existing <see cref="Elements.Element" />
		/// to provide a host context.
		/// </summary>

		/// <param name="relation">An existing <see cref="Elements.Element" /> providing a host context.</param>
		/// <param name="options">The creation direct/indirect option.</param>

		public UsageApplicationElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this()
		{
			if (options == CreationOptions.Indirect)
				Indirect = true;
			else if (options == CreationOptions.Direct)
				Indirect = false;
			Create(relation.Host);
		}

		/// <summary>
		/// Assign an <see cref="Atoms.Atom" /> and host to the <see cref="UsageApplicationElement" />.
		/// </summary>

		/// <param name="atom">The <see cref="Atoms.Atom" /> to assign.</param>
		/// <param name="host">The host or null.</param>

		/// <returns>True if assigned.</returns>

		public override bool Assign(Atoms.Atom atom, Objects.IndirectObject host)
		{
			// Only a dictionary atom is accepted; any other atom makes Assign return false and the
			// constructors throw.
			return base.Assign(atom, host) && Atom is DictAtom;
		}

		#endregion

		#region Protected Elements

		/// <summary>
		/// The cached version of the <see cref="EntryOCGs" />.
		/// </summary>

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<OptionalContentGroupElement> mEntryOCGs;

		/// <summary>
		/// The cached version of the <see cref="EntryCategory" />.
		/// </summary>

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<string> mEntryCategory;

		#endregion

		#region Internal Features

		/// <summary>
		/// Clone the <see cref="UsageApplicationElement" />. 
		/// </summary>

		/// <returns>A clone of the <see cref="UsageApplicationElement" />.</returns>

		public override object Clone()
		{
			return Clone<UsageApplicationElement>(this, Indirect);
		}

		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);

			entries.AddRange(new string[]
			{
				am.bkj(1512998501), am.bkj(1513006981),
			});
		}

		/// <summary>
		/// Get the version of PDF at which the entry was introduced.
		/// </summary>

		/// <param name="entry">The entry name.</param>

		/// <returns>The version.</returns>

		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != 0)
				return version;

			if (entry == am.bkj(1512998501)) version = PDFVersion.PDF10;
			else if (entry == am.bkj(1513006201)) version = PDFVersion.PDF10;
			else if (entry == am.bkj(1513006981)) version = PDFVersion.PDF10;

			return version;
		}

		/// <summary>
		/// Validate the <see cref="Elements.Element" />.
		/// </summary>
		/// <param name="validation">The validation object.</param>

		public override void Validate(Elements.Validation validation)
		{
			try
			{
				if (!validation.Start(this))
					return;
				base.Validate(validation);
				ValidationContext = validation;


				// Event... required.

				validation.Start(am.bkj(1512998501));
				// A missing Event is reported once as missing; only a value that is present but
				// outside the three allowed names counts as incorrect.
				var evt = EntryEvent;
				if (evt == null)
					validation.ReportMissingRequiredEntry();

				// For validation...

				if (evt != am.bkj(1512991901) && evt != am.bkj(1513006551) && evt != am.bkj(1513006576) && evt != null)
					validation.ReportIncorrectEntryValue(evt);


				// OCGs...

				validation.Start(am.bkj(1513006201));
				// OCGs is optional, so an absent array is not reported, and each group that is
				// present is validated in turn.
				var ocgs = EntryOCGs;
				if (ocgs != null)
				{
					var count = ocgs.Count;
					try
					{
						// mEntryOCGs is filled by the EntryOCGs getter just above, so it is not
						// null inside this block.
						mEntryOCGs.ValidationContext = ValidationContext;
						for (int i = 0; i < count; i++)
						{
							var ocg = ocgs[i];
							if (ocg != null)
								ocg.Validate(validation);
						}
					}
					finally
					{
						mEntryOCGs.ValidationContext = null;
					}
				}


				// Category... required.

				validation.Start(am.bkj(1513006981));
				// Category is required, but its items are names, so the loop only reads each one
				// and relies on a thrown exception to surface a bad item.
				var category = EntryCategory;
				if (category == null)
					validation.ReportMissingRequiredEntry();
				
				// For validation...

				if (category != null)
				{
					var count = category.Count;
					try
					{
						// The context is set for the reads below and cleared in the finally block
						// even if an item fails.
						mEntryCategory.ValidationContext = ValidationContext;
						for (int i = 0; i < count; i++)
						{
							var cat = category[i];
						}
					}
					finally
					{
						mEntryCategory.ValidationContext = null;
					}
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

		#endregion

		#region Public Features

		#region The Event

		/// <summary>
		/// The event.
		/// </summary>

		public string EntryEvent
		{
			get { return GetName(am.bkj(1512998501)); }
			set { SetName(am.bkj(1512998501), value); }
		}

		#endregion

		#region The OCGs

		/// <summary>
		/// An array of Optional Content Groups.
		/// </summary>

		public ArrayElement<OptionalContentGroupElement> EntryOCGs
		{
			get 
			{ 
				// No factory is passed, so items are wrapped as OptionalContentGroupElement.
				if (mEntryOCGs == null)
					mEntryOCGs = GetArrayElement<OptionalContentGroupElement>(am.bkj(1513006201), false, false, false, null);
				return mEntryOCGs; 
			}
			set 
			{ 
				mEntryOCGs = SetArrayElement<OptionalContentGroupElement>(am.bkj(1513006201), false, false, false, null, value);
			}
		}

		#endregion

		#region The Category

		/// <summary>
		/// An array of Names.
		/// </summary>

		public IList<string> EntryCategory
		{
			get 
			{ 
				if (mEntryCategory == null)
					mEntryCategory = GetAtomicArrayElement<string>(am.bkj(1513006981), false, AtomicTypes.Names);
				return mEntryCategory; 
			}
			set 
			{ 
				// The current cache is passed in so the setter can reuse or replace the wrapper;
				// the field then holds whatever comes back.
				mEntryCategory = SetAtomicArrayElement<string>(am.bkj(1513006981), AtomicTypes.Names, mEntryCategory, value);
			}
		}

		#endregion

		/// <summary>
		/// Clear cached <see cref="Atoms.Atom" /> and <see cref="Elements.Element" /> values.
		/// </summary>

		public override void ClearCache()
		{
			base.ClearCache();
			// Both cached arrays are dropped so the next read reflects the underlying dictionary.
			mEntryOCGs = null;
			mEntryCategory = null;
		}

		#endregion
	}
}
