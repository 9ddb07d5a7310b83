using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements
{
	/// <summary>
	/// Summary description for CIDSystemInfoElement.
	/// </summary>
	public class CIDSystemInfoElement : Element
	{
		#region Constructors

		/// <summary>Creates an empty <see cref="CIDSystemInfoElement"/>.</summary>
		public CIDSystemInfoElement()
		{
		}

		/// <summary>
		/// Returns an element specified by an <see cref="Atom"/>.
		/// </summary>
		/// <param name="atom">The specifying <see cref="Atom"/>.</param>
		/// <param name="host">The parent <see cref="IndirectObject"/>.</param>
		public CIDSystemInfoElement(Atom atom, IndirectObject host) : this()
		{
			// The constructor throws when Assign rejects the atom, for example when the atom is
			// not a dictionary.
			if (!Assign(atom, host))
			{
				throw new ArgumentException(am.bkj(1512992882));
			}
		}

		/// <summary>
		/// Returns an element specified by an <see cref="IndirectObject"/>.
		/// </summary>
		/// <param name="obj">The specifying <see cref="IndirectObject"/>.</param>
		public CIDSystemInfoElement(IndirectObject obj) : this()
		{
			if (!Assign(obj))
			{
				throw new ArgumentException(am.bkj(1512992830));
			}
		}

		/// <summary>Creates a new <see cref="CIDSystemInfoElement"/> and associates it with relation.</summary>
		/// <param name="relation">An element to associate with the new <see cref="CIDSystemInfoElement"/> (generally a <see cref="Doc"/>).</param>
		/// <param name="options">Specifies whether the object should be created <see cref="CreationOptions.Default"/>, explicitly <see cref="CreationOptions.Indirect"/> or <see cref="CreationOptions.Direct"/>.</param>
		public CIDSystemInfoElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect)
			{
				Indirect = true;
			}
			if (options == CreationOptions.Direct)
			{
				Indirect = false;
			}
			// No indirect flag is set by the parameterless constructor here.
			// CreationOptions.Default therefore keeps whatever the base class chooses.
			Create(relation.Host);
		}

		#endregion Constructors

		#region Overrides

		/// <summary>
		/// Assigns the element to a new Host, and <see cref="Atom"/>.  Never typically called
		/// explicitly, it is called internally in the creation process, and from containing
		/// elements who need to set their child's <see cref="IndirectObject"/>.
		/// </summary>
		/// <param name="atom">The source <see cref="Atom"/> of the element.</param>
		/// <param name="host">The host <see cref="IndirectObject"/> of the element.</param>
		/// <returns><c>true</c> if the provided Atom and Host are of valid and supported types.</returns>
		public override bool Assign(Atom atom, IndirectObject host)
		{
			// Only dictionary atoms are accepted. A false result makes the Atom-based constructor
			// throw.
			return base.Assign(atom, host) && Atom is DictAtom;
		}

		/// <summary>Deep clones the element.</summary>
		/// <returns>The cloned element.</returns>
		public override object Clone()
		{
			return Clone<CIDSystemInfoElement>(this, Indirect);
		}

		#endregion Overrides

		#region Implementation

		/// <summary>
		/// Registry, ordering and supplement keys are appended after any keys the base class
		/// requires.
		/// </summary>
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[]{
				am.bkj(1512991286), 
				am.bkj(1512991233), 
				am.bkj(1512991248)
			});
		}

		#endregion Implementation

		#region Versioning

		/// <summary>Determines which PDF version a given object key was required.</summary>
		/// <param name="entry">String containing the object key to test against (case-sensitive).</param>
		/// <returns>Returns a <see cref="PDFVersion"/> enumeration indicating the earliest version of the PDF specification that included the entry.</returns>
		public override PDFVersion GetEntryVersion(string entry)
		{
			// A non-None answer from the base class always wins. Otherwise each listed key gives
			// PDF10.
			PDFVersion ver = base.GetEntryVersion(entry);
			if (ver != PDFVersion.None)
			{
				return ver;
			}
			if (entry == am.bkj(1512991286)
				|| entry == am.bkj(1512991233)
				|| entry == am.bkj(1512991248))
			{
				ver = PDFVersion.PDF10;
			}
			return ver;
		}

		#endregion Versioning

		#region Validation

		/// <summary>Validates this <see cref="Element"/>.</summary>
		/// <param name="validation">An Element of type <see cref="Validation"/> to track validation results and progress.</param>
		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this))
				{
					return;
				}
				base.Validate(validation);
				// The context is cleared in finally, so it never stays set after this call returns
				// or throws.
				ValidationContext = validation;

				#region Required entries
				validation.Start(am.bkj(1512991286));
				{
					string tmpString = EntryRegistry;
					#region Required output
					if (tmpString == null)
					{
						validation.ReportMissingRequiredEntry();
					}
					#endregion Required output
				}

				validation.Start(am.bkj(1512991233));
				{
					string tmpString = EntryOrdering;
					#region Required output
					if (tmpString == null)
					{
						validation.ReportMissingRequiredEntry();
					}
					#endregion Required output
				}

				validation.Start(am.bkj(1512991248));
				{
					// A supplement of 0 is a valid value. Only a null value, meaning the entry is
					// absent, is reported as missing.
					int? dummy_Required_Number = EntrySupplement;
					#region Required output
					if (dummy_Required_Number == null)
					{
						validation.ReportMissingRequiredEntry();
					}
					#endregion Required output
				}
				#endregion Required entries
			}
			catch (Exception ex)
			{
				// An exception while reading an entry is reported against this element instead of
				// being propagated.
				validation.ReportException(this, ex);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		#endregion Validation

		#region Entries

		/// <summary>
		/// Required. A string identifying the issuer of the character collection.
		/// </summary>
		public string EntryRegistry
		{
			get
			{
				return GetString(am.bkj(1512991286));
			}
			set
			{
				SetString(am.bkj(1512991286), value);
			}
		}

		/// <summary>
		/// Required. A string that uniquely names the character collection within the 
		/// specified registry.
		/// </summary>
		public string EntryOrdering
		{
			get
			{
				return GetString(am.bkj(1512991233));
			}
			set
			{
				SetString(am.bkj(1512991233), value);
			}
		}

		/// <summary>
		/// Required. The supplement number of the character collection. An original character 
		/// collection has a supplement number of 0. Whenever additional CIDs are assigned in 
		/// a later version of the character collection, the supplement number is increased. 
		/// A font that is using (referencing) only the original CIDs of a character collection 
		/// should specify a supplement number of 0; this allows an interpreter that has only 
		/// the original character collection to use the font.
		/// This Is stored as a <see cref="Nullable{Int32}"/>.
		/// </summary>
		public int? EntrySupplement
		{
			get
			{
				return GetNum(am.bkj(1512991248));
			}
			set
			{
				SetNum(am.bkj(1512991248), value);
			}
		}
		#endregion Entries

		#region Entries Cache

		/// <summary>Clears any element caches that may have been created. Remember to call your base class's <b>ClearCache</b> method from each overridden method.</summary>
		public override void ClearCache()
		{
			base.ClearCache();
		}
		#endregion Entries Cache
	}
}
