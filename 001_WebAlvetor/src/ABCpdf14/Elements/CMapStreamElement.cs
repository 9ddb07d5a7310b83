using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements
{
	/// <summary>
	/// A <c>Element</c> wrapper around a PDF CMapStream.
	/// </summary>
	public class CMapStreamElement : Element
	{
		// special entries
		/// <summary>
		/// CIDSystemInfo
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected Element mEntryCIDSystemInfo = null;

		/// <summary>
		/// UseCMap
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected Element mEntryUseCMap = null;

		/// <summary>
		/// Create an empty indirect CMapStreamElement.
		/// </summary>
		public CMapStreamElement() : base()
		{
			// CMap streams default to indirect, since a stream cannot be stored directly in a
			// dictionary.
			Indirect = true;
		}

		/// <summary>
		/// Create a new CMapStreamElement from an existing atom and associated indirect object.
		/// </summary>
		/// <param name="atom">An existing atom in the indirect object</param>
		/// <param name="host">The indirect object that the atom belongs to</param>
		public CMapStreamElement(Atom atom, IndirectObject host) : this()
		{
			// Assign fails unless the atom belongs to a stream object, so non-stream input makes
			// construction throw.
			if (!Assign(atom, host)) throw new ArgumentException(am._("CtorBadAssign"));
		}

		/// <summary>
		/// Create a new CMapStreamElement from an existing indirect object.
		/// </summary>
		/// <param name="obj">The indirect object containing the element's data</param>
		public CMapStreamElement(IndirectObject obj) : this()
		{
			if (!Assign(obj)) throw new ArgumentException(am._("CtorBadAssignObj"));
		}

		/// <summary>
		/// Create a new CMapStreamElement.
		/// </summary>
		/// <remarks>
		/// If no options are specified, the element will be created using the <see cref="CreationOptions">creation options</see> 
		/// set on the element's relative.
		/// </remarks>
		/// <param name="relation">The relation in which to create the element</param>
		/// <param name="options">Optional settings to use when creating the element</param>
		public CMapStreamElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			// Only explicit Indirect or Direct changes the indirect default from this().
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;

			Create(relation.Host);
		}

		/// <internal />
		protected override void Create(IndirectObject host)
		{
			// A fresh stream object is always made in the host's soup, so every created CMap is
			// backed by a stream.
			Assign(new StreamObject(host.Soup));
		}

		/// <internal />
		public override bool Assign(Atom atom, IndirectObject host)
		{
			// Requiring a StreamObject keeps StreamElement and the stream-based checks valid for
			// any assigned instance.
			return(base.Assign(atom, host) && Object is StreamObject);
		}

		/// <summary>
		/// Create a new CMapStreamElement as a duplicate of an existing element.
		/// </summary>
		/// <returns>Returns the new CMapStreamElement</returns>
		public override object Clone()
		{
			return Element.Clone(this, Indirect);
		}

		/// <internal />
		override internal void GetRequiredEntries(List<string> entries)
		{
			// Base entries are added first, then Type, CMapName and CIDSystemInfo.
			base.GetRequiredEntries(entries);

			entries.AddRange(new string[] {
				"Type",
				"CMapName",
				"CIDSystemInfo",
			});
		}

		/// <summary>
		/// Returns the version of the PDF specification in which an entry was last changed.
		/// </summary>
		/// <param name="entry">The name of the entry</param>
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != PDFVersion.None) return(version);
			// The stream's own entries, such as length and filters, get their versions from the
			// stream wrapper before the CMap switch is used.
			StreamElement stream = StreamElement;
			if (stream != null)
			{
				version = stream.GetEntryVersion(entry);
				if (version != PDFVersion.None) return(version);
			}
			switch (entry)
			{
				case "Type": version = PDFVersion.PDF10; break;
				case "CMapName": version = PDFVersion.PDF10; break;
				case "CIDSystemInfo": version = PDFVersion.PDF10; break;
				case "WMode": version = PDFVersion.PDF10; break;
				case "UseCMap": version = PDFVersion.PDF10; break;
			}
			return(version);
		}


		/// <summary>
		/// Check a CMapStreamElement for standards compliance.
		/// </summary>
		/// <param name="validation">Used to guide and report the validation process</param>
		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;

				StreamElement stream = StreamElement;
				if (stream != null) stream.Validate(validation);
				// A missing underlying stream is reported as a missing required entry before any
				// dictionary entries are checked.
				if (stream == null) validation.ReportMissingRequiredEntry();

				validation.Start("Type"); 
				string entry_type = EntryType;
				if (entry_type == null) validation.ReportMissingRequiredEntry(); 
				// Type must be CMap when present; a missing Type is reported only once, as
				// missing.
				if (entry_type != "CMap" && entry_type != null) validation.ReportIncorrectEntryValue(entry_type); 

				validation.Start("CMapName"); 
				if (EntryCMapName == null) validation.ReportMissingRequiredEntry(); 

				validation.Start("CIDSystemInfo"); 
				// CIDSystemInfo is wrapped as a plain Element here, so only generic validation
				// applies to it.
				Element entry_cidsysteminfo = EntryCIDSystemInfo;
				if (entry_cidsysteminfo == null) validation.ReportMissingRequiredEntry(); 
				if (entry_cidsysteminfo != null) entry_cidsysteminfo.Validate(validation);

				validation.Start("WMode"); 
				// WMode is read without any range check.
				int? entry_wmode = EntryWMode;
				// no range checking defined
				
				validation.Start("UseCMap"); 
				Element entry_usecmap = EntryUseCMap;
				// A UseCMap given as a name has no allowed-value list, so any name passes.
				if (entry_usecmap != null && entry_usecmap.Atom is NameAtom)
				{
					string name = ((NameAtom)entry_usecmap.Atom).Text;
					// no range checking defined
				}
				if (entry_usecmap != null && entry_usecmap is Element) ((Element)entry_usecmap).Validate(validation);
			}
			catch (System.Exception e)
			{
				validation.ReportException(this, e);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}


		/// <summary>
		/// Gets the underlying stream of the element.
		/// </summary>
		/// <value>
		/// A <c><see cref="StreamElement"/></c> representing the underlying stream of the element.
		/// </value>
		public StreamElement StreamElement
		{
			get
			{
				return(GetStreamElement());
			}
		}


		/// <summary>
		/// Gets or sets the Type.
		/// </summary>
		/// <value>
		/// A <c>System.String</c> representing the Type.
		/// </value>
		/// <remarks>
		/// The type of PDF object that this dictionary describes; shall be CMap for a CMap stream.
		/// </remarks>
		/// <remarks>
		/// <note type="PDFRef">PDFRef6 9.7.5.2<newline />PDFRef5 5.6.4</note>
		/// </remarks>
		public string EntryType
		{
			get
			{
				return(GetName("Type"));
			}
			set
			{
				SetName("Type", value);
			}
		}


		/// <summary>
		/// Gets or sets the CMapName.
		/// </summary>
		/// <value>
		/// A <c>System.String</c> representing the CMapName.
		/// </value>
		/// <remarks>
		/// The name of the CMap.
		/// </remarks>
		/// <remarks>
		/// <note type="PDFRef">PDFRef6 9.7.5.2<newline />PDFRef5 5.6.4</note>
		/// </remarks>
		public string EntryCMapName
		{
			get
			{
				return(GetName("CMapName"));
			}
			set
			{
				SetName("CMapName", value);
			}
		}


		/// <summary>
		/// Gets or sets the CIDSystemInfo.
		/// </summary>
		/// <value>
		/// A <c><see cref="Element"/></c> representing the CIDSystemInfo.
		/// </value>
		public Element EntryCIDSystemInfo
		{
			get
			{
				// The wrapper is cached after the first read; ClearCache rebuilds it.
				if (mEntryCIDSystemInfo == null) mEntryCIDSystemInfo = GetElement<Element>("CIDSystemInfo", false, null);
				return(mEntryCIDSystemInfo);
			}
			set
			{
				mEntryCIDSystemInfo = SetElement<Element>("CIDSystemInfo", false, null, value);
			}
		}


		/// <summary>
		/// Gets or sets the WMode.
		/// </summary>
		/// <value>
		/// A <c>System.Nullable&lt;int&gt;</c> representing the WMode.
		/// </value>
		/// <remarks>
		/// <para>The writing mode for characters in the CMap.</para>
		/// <para>The W entry is ignored when this value is present in a vertical CMap.</para>
		/// </remarks>
		/// <remarks>
		/// <note type="PDFRef">PDFRef6 9.7.5.2<newline />PDFRef5 5.6.4</note>
		/// </remarks>
		public int? EntryWMode
		{
			get
			{
				return(GetNum("WMode"));
			}
			set
			{
				SetNum("WMode", value);
			}
		}


		/// <summary>
		/// Gets or sets the UseCMap.
		/// </summary>
		/// <value>
		/// A <c><see cref="Element"/></c> representing the UseCMap.
		/// </value>
		/// <remarks>
		/// <para>A CMap or CMap stream specifying a set of CMap mappings to be used in constructing this CMap.</para>
		/// <para>If this entry is present, then the CMap that it represents shall be used as the basis for this CMap.</para>
		/// </remarks>
		/// <remarks>
		/// <note type="PDFRef">PDFRef6 9.7.5.3<newline />PDFRef5 5.6.4</note>
		/// </remarks>
		public Element EntryUseCMap
		{
			get
			{
				if (mEntryUseCMap == null)
				{
					// UseCMap may be a name or a stream, so the resolved atom decides the wrapper,
					// while the unresolved atom is what gets wrapped.
					Atom original = DictAtom["UseCMap"];
					Atom resolved = Host.Resolve(original);
					if (resolved != null)
					{
						if (resolved is NameAtom) mEntryUseCMap = new Element(original, Host);
						else mEntryUseCMap = GetElement<StreamElement>("UseCMap", true, null);
					}
				}
				return(mEntryUseCMap);
			}
			set
			{
				// Names are stored direct, streams and other elements indirect, and null removes
				// the entry.
				if (value != null && value.Atom is NameAtom)
				{
					mEntryUseCMap = SetElement<Element>("UseCMap", false, ElementFactories.AutodetectFactory, value);
					return;
				}
				if (value is StreamElement)
				{
					mEntryUseCMap = SetElement<StreamElement>("UseCMap", true, null, (StreamElement)value);
					return;
				}
				if (value != null)
				{
					mEntryUseCMap = SetElement<Element>("UseCMap", true, ElementFactories.AutodetectFactory, value);
					return;
				}
				mEntryUseCMap = SetElement<Element>("UseCMap", false, null, null);
			}
		}


		// Clear cache

		/// <summary>
		/// Clears the element's internal cache.
		/// </summary>
		/// <remarks>
		/// Only required if atoms are being added to or removed from the element's underlying dictionary externally.
		/// </remarks>
		public override void ClearCache()
		{
			base.ClearCache();
			// Both lazily cached wrappers are reset so the next reads reflect the dictionary.
			mEntryCIDSystemInfo = null;
			mEntryUseCMap = null;
		}

	}
}
