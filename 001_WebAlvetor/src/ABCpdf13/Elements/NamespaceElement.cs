using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf13.Resources;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;


namespace WebAlvetor.ABCpdf13.Elements
{
	/// <summary>
	/// Contains information about a namespace.
	/// </summary>
	public class NamespaceElement : Element
	{
		#region Constructors

		/// <summary>
		/// Creates a new instance of an element from an atom at the given host.  The
		/// atom must be resolved.
		/// </summary>
		/// <param name="atom">The element's atom</param>
		/// <param name="host">The element's host</param>
		/// <exception cref="System.ArgumentException">The atom is not appropriate for this type of element</exception>
		/// <exception cref="System.NullReferenceException">The host is unresolved</exception>
		public NamespaceElement(Atom atom, IndirectObject host) : this()
		{
			// The atom must be suitable for this element; see Assign, which requires a dictionary.
			if (!Assign(atom, host))
				throw new ArgumentException(DecrypterInternal.bkj(1512992882));
		}

		/// <summary>
		/// Creates a new instance of an element from the atom of an existing indirect
		/// dictionary object.
		/// </summary>
		/// <param name="obj">The object whose atom will form the new element</param>
		/// <exception cref="System.ArgumentException">The atom is not appropriate for this type of element</exception>
		/// <exception cref="System.NullReferenceException">The host is unresolved</exception>
		public NamespaceElement(IndirectObject obj) : this()
		{
			if (!Assign(obj))
				throw new ArgumentException(DecrypterInternal.bkj(1512992830));
		}

		/// <summary>
		/// Creates a new instance of an element with the given host.
		/// </summary>
		/// <param name="relation">The object that will own the new element</param>
		/// <param name="options">Optional creation options</param>
		public NamespaceElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;
			// The new element is created in the same host as the relation, after the direct or
			// indirect choice has been made.
			Create(relation.Host);
		}

		/// <summary>
		/// Creates a new instance of an element.
		/// </summary>
		public NamespaceElement()
		{
			// Namespace dictionaries default to indirect objects.
			Indirect = true;
		}

		#endregion //Constructors

		#region Methods

		/// <summary>
		/// Assigns an atom to this element.
		/// </summary>
		/// <param name="atom">The atom to assign</param>
		/// <param name="host">The element's host</param>
		/// <returns>True if the atom is valid for this element</returns>
		/// <exception cref="System.NullReferenceException">The host is unresolved</exception>
		public override bool Assign(Atom atom, IndirectObject host)
		{
			// The base assignment must succeed and the atom must also be a dictionary; other atom
			// kinds are refused.
			return base.Assign(atom, host) && (Atom is DictAtom);
		}

		/// <summary>
		/// Returns a copy of this element.  The source element's host contains the
		/// new element's host so indirect elements can only be cloned within the
		/// same host.  Use Create and SetElement to copy across hosts.
		/// </summary>
		public override object Clone()
		{
			return Clone<NamespaceElement>(this, Indirect);
		}

		#endregion //Methods

		#region Internal

		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// Only NS is required; Type, Schema and RoleMapNS are optional.
			entries.AddRange(new[] { DecrypterInternal.bkj(1512991429) });
		}

		#endregion //Internal

		#region Version

		/// <summary>
		/// Gets the minimum version of the entry.
		/// </summary>
		/// <param name="entry">The entry's key</param>
		/// <returns>The minimum effected version of the entry</returns>
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != PDFVersion.None)
				return version;

			// All four entries of this dictionary are reported as PDF 2.0 unless the base class
			// already knows the key.
			if (entry == DecrypterInternal.bkj(1512978064)) return PDFVersion.PDF20;
			if (entry == DecrypterInternal.bkj(1512991429)) return PDFVersion.PDF20;
			if (entry == DecrypterInternal.bkj(1512991848)) return PDFVersion.PDF20;
			if (entry == DecrypterInternal.bkj(1513007043)) return PDFVersion.PDF20;
			return PDFVersion.None;
		}

		///<summary>
		/// Validates this element.
		///</summary>
		///<param name="validation">The validation context</param>
		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this))
					return;
				base.Validate(validation);
				ValidationContext = validation;

				validation.Start(DecrypterInternal.bkj(1512978064)); //Type
				string type = EntryType;
				// Type is optional, so null is accepted; any other value must match the one fixed
				// name.
				if (type != DecrypterInternal.bkj(1513007059) && type != null) validation.ReportIncorrectEntryValue(type);

				validation.Start(DecrypterInternal.bkj(1512991429)); //NS
				// NS is required, and only its presence is checked, not its form.
				if (EntryNS == null)
					validation.ReportMissingRequiredEntry();

				validation.Start(DecrypterInternal.bkj(1512991848)); //Schema
				FileSpecificationElement schema = EntrySchema;
				if (schema != null)
					schema.Validate(validation);

				validation.Start(DecrypterInternal.bkj(1513007043)); //RoleMapNS
				Element roleMapNS = EntryRoleMapNS;
				// The RoleMapNS value is checked as a general element, because the getter builds
				// it with no type-specific factory.
				if (roleMapNS != null)
					roleMapNS.Validate(validation);

			}
			catch (Exception exception)
			{
				// Errors from reading entries are reported against this element instead of being
				// thrown.
				validation.ReportException(this, exception);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		#endregion //Version

		#region Entries

		/// <summary>
		/// (Optional). The name of the datatype of this object...
		/// </summary>
		public string EntryType { get { return GetName(DecrypterInternal.bkj(1512978064)); } set { SetName(DecrypterInternal.bkj(1512978064), value); } }

		/// <summary>
		/// Gets/sets the namespace identifier of the structure's namespace. This identifier should be an XML namespace name...
		/// </summary>
		public string EntryNS { get { return GetString(DecrypterInternal.bkj(1512991429)); } set { SetString(DecrypterInternal.bkj(1512991429), value); } }

		/// <summary>
		/// (Optional) A file specification that identifies the schema in which the structure namespace is defined...
		/// </summary>
		public FileSpecificationElement EntrySchema { get { if (mEntrySchema == null) mEntrySchema = GetElement<FileSpecificationElement>(DecrypterInternal.bkj(1512991848), false, ElementFactories.FileSpecificationFactory); return mEntrySchema; } set { mEntrySchema = SetElement<FileSpecificationElement>(DecrypterInternal.bkj(1512991848), false, ElementFactories.FileSpecificationFactory, value); } }

		/// <summary>
		/// (Optional; PDF 2.0) A dictionary that shall map structure types...
		/// </summary>
		public Element EntryRoleMapNS { get { if (mEntryRoleMapNS == null) mEntryRoleMapNS = GetElement<Element>(DecrypterInternal.bkj(1513007043), true, null); return mEntryRoleMapNS; } set { mEntryRoleMapNS = SetElement<Element>(DecrypterInternal.bkj(1513007043), true, null, value); } }

		#endregion //Entries

		#region Internal

		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected FileSpecificationElement mEntrySchema;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected Element mEntryRoleMapNS;

		/// <summary>
		/// The cached Schema and RoleMapNS wrappers are dropped so the next access reads them again
		/// from the dictionary.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			mEntrySchema = null;
			mEntryRoleMapNS = null;
		}

		#endregion //Internal

	}

}
