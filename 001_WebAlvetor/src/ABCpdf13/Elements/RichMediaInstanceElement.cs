using System;
using System.Diagnostics;
using System.Collections.Generic;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements
{

	///<summary>
	/// Element corresponding to the dictionary object RichMediaInstance.
	///</summary>
	///<remarks>
	///0 related warning(s).
	///<br/>
	///<br/>
	///This element uses the following entry elements where they are available:
	/// - <see cref="EntryParams">Params</see>
	/// - <see cref="EntryAsset">Asset</see>
	/// - <see cref="EntryType">Type</see>
	/// - <see cref="EntrySubtype">Subtype</see>
	///</remarks>
	public class RichMediaInstanceElement: Element
	{
		/// <summary>
		/// Cached wrapper for the Params entry, filled lazily by the getter and reset to null by
		/// ClearCache so a changed dictionary is read again.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected RichMediaParamsElement mEntryParams = null;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected FileSpecificationElement mEntryAsset = null;

		///<summary>
		/// Create a new RichMediaInstanceElement.
		///</summary>
		public RichMediaInstanceElement()
		{
			// Instance dictionaries default to indirect objects; the relation constructor can
			// switch this with CreationOptions.Direct.
			Indirect = true;
		}

		///<summary>
		/// Create an RichMediaInstanceElement from an atom and a document.  Normally, only the library
		/// itself will need to call this constructor.
		///</summary>
		///<param name="atom">The atom to create the RichMediaInstanceElement from.</param>
		///<param name="host">The document in which to create the RichMediaInstanceElement.</param>
		public RichMediaInstanceElement(Atom atom, IndirectObject host): this()
		{
			// Assign fails when the atom is not a dictionary, so a wrapper is never left pointing
			// at a non-dictionary value.
			if (!Assign(atom, host))
			{
				throw new ArgumentException(Text._0Parameter1AtomCannotBeAssignedToElement2_3E4);
			}

		}

		///<summary>
		/// Create an RichMediaInstanceElement from an indirect object. This element will represent the
		/// object indicated, regardless of the dictionary type. Normally, only the library itself will
		/// need to call this constructor.
		///</summary>
		///<param name="obj">The indirect object to create the RichMediaInstanceElement from.</param>
		public RichMediaInstanceElement(IndirectObject obj): this()
		{
			if (!Assign(obj))
			{
				throw new ArgumentException(Text._0Parameter1AtomCannotBeAssignedToElement2_3E4);
			}

		}

		///<summary>
		/// Creates a related RichMediaInstanceElement.
		///</summary>
		///<param name="relation">The previous RichMediaInstanceElement.</param>
		///<param name="options">State of the RichMediaInstanceElement (indirect or direct), generally
		///<see cref="CreationOptions.Default">Default</see>.</param>
		public RichMediaInstanceElement(Element relation, CreationOptions options = CreationOptions.Default): this()
		{
			// Default leaves Indirect as the parameterless constructor set it; only Indirect or
			// Direct override it.
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;

			// The new dictionary is created in the same host as the relation, so entries can refer
			// to objects of that document.
			Create(relation.Host);
		}


		#region Overridden Methods

		///<summary>
		/// Assign the RichMediaInstanceElement to an atom.  Normally, only the library itself will need
		/// to call this method.
		///</summary>
		///<param name="atom">The atom to assign the RichMediaInstanceElement to, or null to assign it to
		///nothing.</param>
		///<param name="host">The indirect object context of the element (compulsory when atom not
		///null).</param>
		public override bool Assign(Atom atom, IndirectObject host)
		{
			// The base assignment must succeed first, and the atom it stores must be a dictionary;
			// any other atom type is rejected.
			return base.Assign(atom, host) && Atom is WebAlvetor.ABCpdf13.Atoms.DictAtom;
		}

		///<summary>
		/// Shallow clone the RichMediaInstanceElement, ensuring compatibility with indirect and direct.
		///</summary>
		public override object Clone()
		{
			return Clone<RichMediaInstanceElement>(this, Indirect);
		}

		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// Subtype and Asset are required here, added after the base class's own required
			// entries.
			entries.AddRange(new string[] { Text.Subtype, Text.Asset });
		}

		public override PDFVersion GetEntryVersion(string entry)
		{
			// A version known to the base class wins; the switch below only covers entries the
			// base class reports as None.
			PDFVersion res = base.GetEntryVersion(entry);
			if (res != PDFVersion.None)
				return res;

			switch (entry)
			{
				case Text.Type:
					res = PDFVersion.PDF17Extension3;
					break;
				case Text.Subtype:
					res = PDFVersion.PDF17Extension3;
					break;
				case Text.Params:
					res = PDFVersion.PDF17Extension3;
					break;
				case Text.Asset:
					res = PDFVersion.PDF17Extension3;
					break;
			}

			// Entries not listed here return None, meaning no version requirement is reported for
			// them.
			return res;
		}

		///<summary>
		/// Validate the RichMediaInstanceElement.
		/// The Validation parameter is a <see cref="Validation">Validation</see> object in which to
		/// collect any exceptions and warnings.
		///</summary>
		public override void Validate(Validation validation)
		{
			try
			{
				if (validation.Start(this))
				{
					base.Validate(validation);

					// Set so nested checks can report through this validation, and cleared in
					// finally even when an entry throws.
					ValidationContext = validation;

					// Type
					validation.Start(Text.Type);
					string str1 = EntryType;
					// Type is optional, so null is accepted; only a present value other than
					// RichMediaInstance is reported.
					if (str1 != Text.RichMediaInstance && str1 != null)
						validation.ReportIncorrectEntryValue(str1);

					// Subtype
					validation.Start(Text.Subtype);
					string str2 = EntrySubtype;
					// A missing Subtype is reported once as missing; null then passes the value
					// check below, so it is not reported twice.
					if (str2 == null)
						validation.ReportMissingRequiredEntry();
					if (str2 != Text.Flash && str2 != Text.Shockwave && str2 != Text.RealMedia && str2 != Text.SVG && str2 != null)
						validation.ReportIncorrectEntryValue(str2);

					// Params
					validation.Start(Text.Params);
					RichMediaParamsElement ele3 = EntryParams;
					if (ele3 != null)
					{
						ele3.Validate(validation);
					}

					// Asset
					validation.Start(Text.Asset);
					FileSpecificationElement ele4 = EntryAsset;
					if (ele4 == null)
						validation.ReportMissingRequiredEntry();
					if (ele4 != null)
					{
						// Asset must be an indirect reference; a direct file specification is
						// reported but still validated.
						if (ele4.Ref == null && ValidationContext != null)
							ValidationContext.ReportNotIndirectObject();
						ele4.Validate(validation);
					}
				}
			}
			catch (Exception excp)
			{
				// Exceptions from entry reads are collected as validation results rather than
				// thrown to the caller.
				validation.ReportException(this, excp);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		#endregion

		#region Entry Properties

		///<summary>
		/// Entry Type.
		///</summary>
		public string EntryType
		{
			set
			{
				SetName(Text.Type, value);
			}
			get
			{
				return GetName(Text.Type);
			}
		}

		///<summary>
		/// Entry Subtype.
		///</summary>
		public string EntrySubtype
		{
			set
			{
				SetName(Text.Subtype, value);
			}
			get
			{
				return GetName(Text.Subtype);
			}
		}

		///<summary>
		/// Entry Params.
		///</summary>
		public RichMediaParamsElement EntryParams
		{
			set
			{
				mEntryParams = SetElement(Text.Params, false, null, value);
			}
			get
			{
				if (mEntryParams == null)
				{
					mEntryParams = GetElement<RichMediaParamsElement>(Text.Params, false, null);
				}
				return mEntryParams;
			}
		}

		///<summary>
		/// Entry Asset.
		///</summary>
		public FileSpecificationElement EntryAsset
		{
			set
			{
				// Asset is stored indirectly, and the file specification factory builds the
				// wrapper.
				mEntryAsset = SetElement(Text.Asset, true, ElementFactories.FileSpecificationFactory, value);
			}
			get
			{
				if (mEntryAsset == null)
				{
					mEntryAsset = GetElement<FileSpecificationElement>(Text.Asset, true, ElementFactories.FileSpecificationFactory);
				}
				return mEntryAsset;
			}
		}

		#endregion

		#region Cache Management

		public override void ClearCache()
		{
			base.ClearCache();
			// Dropping cached wrappers forces the next getter to re-read the dictionary.
			mEntryParams = null;
			mEntryAsset = null;
		}

		#endregion

		#region Factory

		private static class FactoryStore
		{
			public static Element.Factory Default = null;
		}

		#endregion

	}
}
