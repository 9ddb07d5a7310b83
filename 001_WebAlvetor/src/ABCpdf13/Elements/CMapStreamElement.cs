using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements
{
	/// <summary>
	/// Summary description for CMapStreamElement.
	/// </summary>
	public class CMapStreamElement : Element
	{
		#region Constructors

		/// <summary>Creates an empty <see cref="CMapStreamElement"/>.</summary>
		public CMapStreamElement()
		{
			// A CMap stream is indirect by default. Only CreationOptions.Direct in the other
			// constructor clears this.
			Indirect = true;
		}

		/// <summary>
		/// Returns an element specified by an <see cref="Atom"/>.
		/// </summary>
		/// <param name="atom">The specifying <see cref="Atom"/>.</param>
		/// <param name="host">The parent <see cref="IndirectObject"/>.</param>
		public CMapStreamElement(Atom atom, IndirectObject host) : this()
		{
			if (!Assign(atom, host))
			{
				throw new ArgumentException(am.bkj(1512992882));
			}
		}

		/// <summary>
		/// Returns an element specified by an <see cref="IndirectObject"/>.
		/// </summary>
		/// <param name="obj">The specifying <see cref="IndirectObject"/>.</param>
		public CMapStreamElement(IndirectObject obj) : this()
		{
			if (!Assign(obj))
			{
				throw new ArgumentException(am.bkj(1512992830));
			}
		}

		/// <summary>Creates a new <see cref="CMapStreamElement"/> and associates it with relation.</summary>
		/// <param name="relation">An element to associate with the new <see cref="CMapStreamElement"/> (generally a <see cref="Doc"/>).</param>
		/// <param name="options">Specifies whether the object should be created <see cref="CreationOptions.Default"/>, explicitly <see cref="CreationOptions.Indirect"/> or <see cref="CreationOptions.Direct"/>.</param>
		public CMapStreamElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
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

		#endregion Constructors

		#region Overrides

		/// <summary>
		/// Creates the element if it doesn't already exist.  Any caches will be created empty, and any
		/// required <see cref="Atom"/>s or sub-elements will be created too.
		/// </summary>
		/// <param name="host">The host <see cref="IndirectObject"/> of the <see cref="Atom"/> or <see cref="Element"/> created by this creation.</param>
		protected override void Create(IndirectObject host)
		{
			// The new object is always a stream object in the host's soup. This satisfies the
			// stream check in Assign below.
			Assign(new StreamObject(host.Soup));
		}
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
			// Only stream objects are accepted. Any other object makes Assign return false, and
			// the constructors throw.
			return base.Assign(atom, host) && Object is StreamObject;
		}

		/// <summary>Deep clones the element.</summary>
		/// <returns>The cloned element.</returns>
		public override object Clone()
		{
			return Clone<CMapStreamElement>(this, Indirect);
		}

		#endregion Overrides

		#region Implementation

		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[]{
				am.bkj(1512978064), 
				am.bkj(1512991713), 
				am.bkj(1512991344)
			});
		}

		#endregion Implementation

		#region Versioning

		/// <summary>Determines which PDF version a given object key was required.</summary>
		/// <param name="entry">String containing the object key to test against (case-sensitive).</param>
		/// <returns>Returns a <see cref="PDFVersion"/> enumeration indicating the earliest version of the PDF specification that included the entry.</returns>
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion ver = base.GetEntryVersion(entry);
			if (ver != PDFVersion.None)
			{
				return ver;
			}
			// Keys belonging to the stream dictionary itself are checked against the stream
			// element before this type's own list. A non-None answer from either source is
			// returned.
			StreamElement streamEle = StreamElement;
			if (streamEle != null)
			{
				ver = streamEle.GetEntryVersion(entry);
				if (ver != PDFVersion.None)
				{
					return ver;
				}
			}
			if (entry == am.bkj(1512978064)
				|| entry == am.bkj(1512991713)
				|| entry == am.bkj(1512991344)
				|| entry == am.bkj(1512991728)
				|| entry == am.bkj(1512991692))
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
				ValidationContext = validation;

				#region Stream methods
				// The stream part is validated before the dictionary entries. A CMap without a
				// stream is reported as missing a required entry.
				StreamElement str_ele = StreamElement;
				if (str_ele != null)
				{
					str_ele.Validate(validation);
				}

				#region Required output
				if (str_ele == null)
				{
					validation.ReportMissingRequiredEntry();
				}
				#endregion Required output
				#endregion Stream methods

				#region Required entries
				validation.Start(am.bkj(1512978064));
				{
					string tmpString = EntryType;
					#region Required output
					if (tmpString == null)
					{
						validation.ReportMissingRequiredEntry();
					}
					#endregion Required output

					#region Additional properties
					// Only one Type name is accepted. A null value was already reported as
					// missing.
					if ((tmpString != am.bkj(1512991710)) && tmpString != null)
					{
						validation.ReportIncorrectEntryValue(tmpString);
					}
					#endregion Additional properties
				}

				validation.Start(am.bkj(1512991713));
				{
					string tmpString = EntryCMapName;
					#region Required output
					if (tmpString == null)
					{
						validation.ReportMissingRequiredEntry();
					}
					#endregion Required output
				}

				validation.Start(am.bkj(1512991344));
				{
					// The CIDSystemInfo entry is typed as a plain Element here, so it is validated
					// through its generic Validate method.
					Element tmpElement = EntryCIDSystemInfo;
					#region Required output
					if (tmpElement == null)
					{
						validation.ReportMissingRequiredEntry();
					}
					#endregion Required output

					#region Additional properties
					if (tmpElement != null)
					{
						tmpElement.Validate(validation);
					}
					#endregion Additional properties
				}
				#endregion Required entries

				#region Optional entries
				validation.Start(am.bkj(1512991728));
				{
					int? dummy_Optional_Number = EntryWMode;
				}

				validation.Start(am.bkj(1512991692));
				{
					Element tmpElement = EntryUseCMap;
					#region Optional output
					if ((tmpElement != null) && (tmpElement.Atom is NameAtom))
					{
						string tmpString = ((NameAtom)tmpElement.Atom).Text;
					}
					if (tmpElement != null)
					{
						tmpElement.Validate(validation);
					}
					#endregion Optional output
				}
				#endregion Optional entries
			}
			catch (Exception ex)
			{
				// Exceptions are reported against this element so that validation of the rest of
				// the document continues.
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
		/// Gets the <see cref="StreamElement"/> associated with this <see cref="CMapStreamElement"/>.
		/// </summary>
		public StreamElement StreamElement
		{
			get
			{
				return GetStreamElement();
			}
		}

		/// <summary>
		/// Required. The name Type, which shall be CMap for a CMap stream. 
		/// This is stored as a <see cref="String"/>.
		/// Typically the value is <c>"CMap"</c>.
		/// </summary>
		public string EntryType
		{
			get
			{
				return GetName(am.bkj(1512978064));
			}
			set
			{
				SetName(am.bkj(1512978064), value);
			}
		}

		/// <summary>
		/// Required. The name of this CMap. For embedded CMaps, the name shall exactly 
		/// match the value of the CMapName in the embedded CMap.
		/// </summary>
		public string EntryCMapName
		{
			get
			{
				return GetName(am.bkj(1512991713));
			}
			set
			{
				SetName(am.bkj(1512991713), value);
			}
		}

		/// <summary>
		/// Required. A dictionary containing entries that define the character collection of the CIDFont or 
		/// CMap (see "Font Descriptors" and "CMaps Referencing Character Collections"). 
		/// </summary>
		public Element EntryCIDSystemInfo
		{
			get
			{
				if (mEntryCIDSystemInfo == null)
				{
					// The entry is cached after the first read. ClearCache drops it.
					mEntryCIDSystemInfo = GetElement<Element>(am.bkj(1512991344), false);
				}
				return mEntryCIDSystemInfo;
			}
			set
			{
				mEntryCIDSystemInfo = SetElement<Element>(am.bkj(1512991344), false, null, value);
			}
		}

		/// <summary>
		/// Optional. A code indicating whether the CMap specifies a font with horizontal or vertical writing mode.
		/// This Is stored as a <see cref="Nullable{Int32}"/>.
		/// </summary>
		public int? EntryWMode
		{
			get
			{
				return GetNum(am.bkj(1512991728));
			}
			set
			{
				SetNum(am.bkj(1512991728), value);
			}
		}

		/// <summary>
		/// Optional. A CMap stream or a name (see also "Embedded CMap Files") specifying a CMap from 
		/// which this CMap shall inherit mappings. Mappings in this CMap shall supersede those in the 
		/// UseCMap.
		/// </summary>
		public Element EntryUseCMap
		{
			get
			{
				if (mEntryUseCMap == null)
				{
					// The value may be either a name or a stream,
					// so check what the entry resolves to.
					Atom atom = DictAtom[am.bkj(1512991692)];
					// The raw atom may be a reference. It is resolved only to choose between name
					// and stream, and an absent entry leaves the cache null.
					Atom result = Host.Resolve(atom);
					if (result != null)
					{
						if (result is NameAtom)
						{
							mEntryUseCMap = new Element(atom, Host);
						}
						else
						{
							mEntryUseCMap = GetElement<StreamElement>(am.bkj(1512991692), true);
						}
					}
				}
				return mEntryUseCMap;
			}
			set
			{
				// Names are stored directly, and streams and other non-null values with the
				// indirect flag set. Null is passed on to SetElement.
				if ((value != null) && (value.Atom is NameAtom))
				{
					mEntryUseCMap = SetElement<Element>(am.bkj(1512991692), false, ElementFactories.AutodetectFactory, value);
				}
				else if (value is StreamElement)
				{
					mEntryUseCMap = SetElement<StreamElement>(am.bkj(1512991692), true, null, value as StreamElement);
				}
				else
				{
					if (value != null)
					{
						mEntryUseCMap = SetElement<Element>(am.bkj(1512991692), true, ElementFactories.AutodetectFactory, value);
					}
					else
					{ 
						mEntryUseCMap = SetElement<Element>(am.bkj(1512991692), false, null, null);
					}
				}
			}
		}

		#endregion Entries

		#region Entries Cache

		/// <summary>Clears any element caches that may have been created. Remember to call your base class's <b>ClearCache</b> method from each overridden method.</summary>
		public override void ClearCache()
		{
			// The base caches are cleared first. Any new cached entry field must be cleared here
			// too.
			base.ClearCache();
			mEntryCIDSystemInfo = null;
			mEntryUseCMap = null;
		}

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected Element mEntryCIDSystemInfo;

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected Element mEntryUseCMap;

		#endregion Entries Cache
	}
}
