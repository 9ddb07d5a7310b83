using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements
{

	/// <summary>
	/// <para>See PDF Reference for full details.</para>
	/// </summary>
	public class OutputProfilesElement : Element
	{
		/// <summary>
		/// Initializes an empty OutputProfilesElement.
		/// </summary>
		public OutputProfilesElement()
		{
		}
		/// <summary>
		/// Initializes an OutputProfilesElement based on an existing <see cref="Atom"/>.
		/// </summary>
		/// <param name="atom"><see cref="Atom"/> to assign.</param>
		/// <param name="host"><see cref="IndirectObject"/> that will contain this element.</param>
		public OutputProfilesElement(Atom atom, IndirectObject host) : this()
		{
			// Assign fails either when the base class rejects the atom or when the atom is not a
			// dictionary, and both cases are reported here as an argument error.
			if (!Assign(atom, host))
			{
				throw new ArgumentException(StringTable.Get(1512992882));
			}
		}
		/// <summary>
		/// Initalizes an OutputProfilesElement based on an existing <see cref="IndirectObject"/>.
		/// </summary>
		/// <param name="obj"><see cref="IndirectObject"/> to assign.</param>
		public OutputProfilesElement(IndirectObject obj) : this()
		{
			if (!Assign(obj))
			{
				throw new ArgumentException(StringTable.Get(1512992830));
			}
		}
		/// <summary>
		/// <para>Public constructor.</para>
		/// <para>The new element's container is tied to that of its <i>relation</i>.</para>
		/// </summary>
		/// <param name="relation"><see cref="Element"/> that will contain this element.</param>
		/// <param name="options"><para>Whether the new object will be <see cref="CreationOptions.Indirect"/> or <see cref="CreationOptions.Direct"/>.</para>
		/// <para><see cref="CreationOptions.Default"/>: type based on the properties of the host's container.</para></param>
		public OutputProfilesElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			// Only the Indirect and Direct options are applied. Any other option, including
			// Default, leaves Indirect as it was, so the base class decides.
			if (options == CreationOptions.Indirect)
			{
				Indirect = true;
			}
			if (options == CreationOptions.Direct)
			{
				Indirect = false;
			}
			// The element is created in the relation's host container, so the new element and its
			// relation share the same indirect object.
			Create(relation.Host);
		}
		/// <summary>
		/// <para>Assigns this <see cref="Element"/> to an existing <see cref="Atom"/> with a given parent.</para>
		/// <para>This is useful when using one of the constructors that does not initialize the element.</para>
		/// </summary>
		/// <param name="atom"><see cref="Atom"/> to use.</param>
		/// <param name="host"><see cref="IndirectObject"/> that will contain this element.</param>
		/// <returns></returns>
		public override bool Assign(Atom atom, IndirectObject host)
		{
			// The type check follows base.Assign, so Atom has already been set when it is tested.
			// If the atom is not a dictionary this returns false, but the base assignment has
			// already taken place.
			return base.Assign(atom, host) && (Atom is DictAtom);
		}
		/// <summary>
		/// <para>Makes a deep copy of the element.</para>
		/// <para>The copy will inherit the same indirect/direct options, but will have no <see cref="Atom"/> and no container.</para>
		/// </summary>
		/// <returns></returns>
		public override object Clone()
		{
			return Element.Clone<OutputProfilesElement>(this, Indirect);
		}
		/// <summary>
		/// <para>Useful for automatically creating new elements.</para>
		/// <para>This method is used internally.</para>
		/// </summary>
		/// <param name="entries">A list of required entries.</param>
		internal override void GetRequiredEntries(List<string> entries)
		{
			// The base entries come first and these two are added after them. Duplicates are not
			// removed.
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[]
			{
				StringTable.Get(1513010805),
				StringTable.Get(1513019982)
			});
		}
		/// <summary>
		/// Determines the minimum PDF version associated with this element.
		/// </summary>
		/// <param name="entry"><see cref="Entries"/> affecting the PDF version.</param>
		/// <returns></returns>
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion result;
			// Any version from the base class other than None is returned unchanged. The checks
			// below only run when the base reports None.
			if ((result = base.GetEntryVersion(entry)) != PDFVersion.None)
			{
				return result;
			}
			// All six entries of this dictionary need PDF 2.0. An unknown entry falls through and
			// keeps the base result.
			if (!(entry == StringTable.Get(1513010805)))
			{
				if (!(entry == StringTable.Get(1513020053)))
				{
					if (!(entry == StringTable.Get(1513020025)))
					{
						if (!(entry == StringTable.Get(1513019982)))
						{
							if (!(entry == StringTable.Get(1513019998)))
							{
								if (entry == StringTable.Get(1513019948))
								{
									result = PDFVersion.PDF20;
								}
							}
							else
							{
								result = PDFVersion.PDF20;
							}
						}
						else
						{
							result = PDFVersion.PDF20;
						}
					}
					else
					{
						result = PDFVersion.PDF20;
					}
				}
				else
				{
					result = PDFVersion.PDF20;
				}
			}
			else
			{
				result = PDFVersion.PDF20;
			}
			return result;
		}
		/// <summary>
		/// Recursively validates this element and all its children.
		/// </summary>
		/// <param name="validation"><see cref="Validation"/> to accumulate the results.</param>
		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this))
				{
					return;
				}
				base.Validate(validation);
				// The context is set before the entries are read, so any problem found while
				// reading is reported against the current entry.
				this.ValidationContext = validation;
				// Each Start call names the entry that later reports refer to. The getter on the
				// next line is read only so that problems in it surface under that name.
				validation.Start(StringTable.Get(1513010805));
				string entryCheckSum = this.EntryCheckSum;
				validation.Start(StringTable.Get(1513020053));
				IList<string> entryColorantTable = this.EntryColorantTable;
				if (entryColorantTable != null)
				{
					int count = entryColorantTable.Count;
					try
					{
						// The cached array receives the context for the duration of the loop. The
						// finally block clears it, even if an item throws.
						this.mEntryColorantTable.ValidationContext = this.ValidationContext;
						for (int i = 0; i < count; i++)
						{
							// Each colorant is read only to trigger the string conversion check.
							// The value itself is discarded.
							string text = entryColorantTable[i];
						}
					}
					finally
					{
						this.mEntryColorantTable.ValidationContext = null;
					}
				}
				validation.Start(StringTable.Get(1513020025));
				string entryICCVersion = this.EntryICCVersion;
				validation.Start(StringTable.Get(1513019982));
				string entryProfileCS = this.EntryProfileCS;
				validation.Start(StringTable.Get(1513019998));
				string entryProfileName = this.EntryProfileName;
				validation.Start(StringTable.Get(1513019948));
				ArrayElement<FileSpecificationElement> entryURLs = this.EntryURLs;
				if (entryURLs != null)
				{
					int count2 = entryURLs.Count;
					try
					{
						// The getter on the line above has filled mEntryURLs, so it refers to the
						// same array that is iterated here.
						this.mEntryURLs.ValidationContext = this.ValidationContext;
						for (int i = 0; i < count2; i++)
						{
							FileSpecificationElement fileSpecificationElement = entryURLs[i];
							// Empty slots are skipped rather than reported. Only file
							// specifications that are present get validated recursively.
							if (fileSpecificationElement != null)
							{
								fileSpecificationElement.Validate(validation);
							}
						}
					}
					finally
					{
						this.mEntryURLs.ValidationContext = null;
					}
				}
			}
			catch (Exception ex)
			{
				// An exception stops the remaining entries from being checked. It is recorded as a
				// validation result and is not rethrown.
				validation.ReportException(this, ex);
			}
			finally
			{
				// This runs on every path, including an early return from Start. Because of that,
				// Finish is called even when Start refused this element.
				this.ValidationContext = null;
				validation.Finish(this);
			}
		}
		/// <summary>
		/// <para>Checksum of the profile.ValuesA text string.</para>
		/// </summary>
		public string EntryCheckSum
		{
			get
			{
				return this.GetString(StringTable.Get(1513010805));
			}
			set
			{
				this.SetString(StringTable.Get(1513010805), value);
			}
		}
		/// <summary>
		/// <para>Entry in the array is the name of the colorant (for example, Cyan, Magenta and Yellow, as opposed to the process representation, such as C, M and Y)To.OutputIntent.N==1ColorantTableYOne entry for each colorant in the profile. For example, in the case of an Separation colorspace operating in DeviceN group/page, one of the color components A ColorSpace Separation has three entries, Full Tone; Pantone 802; and Pantone 361.When the list of colorants is known by the color management module (for example, 'prtr' profiles), the entries in this table may be derived from the actual colorant names in the profile.ValuesAn array of strings. Each value must be a PDF name object.</para>
		/// <para>Note: This method returns a strongly typed array of <see cref="string"/>.</para>
		/// <para>A cast to <c>string</c> is performed on each entry.</para>
		/// </summary>
		public IList<string> EntryColorantTable
		{
			get
			{
				// The array wrapper is cached after the first read, and later writes go through
				// the cached copy. ClearCache is what forces a fresh read from the dictionary.
				if (this.mEntryColorantTable == null)
				{
					this.mEntryColorantTable = base.GetAtomicArrayElement<string>(StringTable.Get(1513020053), false, AtomicTypes.Names);
				}
				return this.mEntryColorantTable;
			}
			set
			{
				// The setter passes the current cached wrapper and stores whatever wrapper is
				// returned, which keeps the cache in step with the dictionary.
				this.mEntryColorantTable = base.SetAtomicArrayElement<string>(StringTable.Get(1513020053), AtomicTypes.Names, this.mEntryColorantTable, value);
			}
		}
		/// <summary>
		/// <para>Identifier for the version of the ICC profile format used to represent the profile. 2.4.ValuesA text string.</para>
		/// </summary>
		public string EntryICCVersion
		{
			get
			{
				return this.GetString(StringTable.Get(1513020025));
			}
			set
			{
				this.SetString(StringTable.Get(1513020025), value);
			}
		}
		/// <summary>
		/// <para>String identifying the colour model of this profile, which shall be the model specified in the profile itself. RGB, CMYKA text string, as defined in the PDF Reference.</para>
		/// </summary>
		public string EntryProfileCS
		{
			get
			{
				return this.GetString(StringTable.Get(1513019982));
			}
			set
			{
				this.SetString(StringTable.Get(1513019982), value);
			}
		}
		/// <summary>
		/// <para>Human readable name for this profile. It may be displayed by viewers in the user interface. FOGRA27ValuesA text string.</para>
		/// </summary>
		public string EntryProfileName
		{
			get
			{
				return this.GetString(StringTable.Get(1513019998));
			}
			set
			{
				this.SetString(StringTable.Get(1513019998), value);
			}
		}
		/// <summary>
		/// <para>URLs where the matching profile in ICC form may be obtained from various vendors.ValuesAn array of file specification elements.</para>
		/// </summary>
		public ArrayElement<FileSpecificationElement> EntryURLs
		{
			get
			{
				if (this.mEntryURLs == null)
				{
					// The wrapper is cached until ClearCache runs or the setter replaces it.
					this.mEntryURLs = base.GetArrayElement<FileSpecificationElement>(StringTable.Get(1513019948), false, false, false, ElementFactories.FileSpecificationFactory);
				}
				return this.mEntryURLs;
			}
			set
			{
				this.mEntryURLs = base.SetArrayElement<FileSpecificationElement>(StringTable.Get(1513019948), false, false, false, ElementFactories.FileSpecificationFactory, value);
			}
		}
		/// <summary>
		/// <para>Explicitly frees up all the memory used by the element's cache.</para>
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			// Dropping the cached wrappers makes the next getter rebuild them from the underlying
			// dictionary.
			this.mEntryColorantTable = null;
			this.mEntryURLs = null;
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<string> mEntryColorantTable;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<FileSpecificationElement> mEntryURLs;
		private static class FactoryHolder
		{
			public static Element.Factory Factory;
		}
	}
}
