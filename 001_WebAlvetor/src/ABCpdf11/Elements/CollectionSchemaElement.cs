using System;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;
namespace WebAlvetor.ABCpdf11.Elements
{
	/// <summary>Represents a Collection schema element.</summary>
	public class CollectionSchemaElement : Element
	{
		/// <summary>Creates a new instance.</summary>
		public CollectionSchemaElement()
		{
			// Unlike the other collection wrappers, this schema dictionary accepts entries beyond
			// the declared ones, so validation will not flag arbitrary field keys.
			AnyEntryOK = true;
		}
		/// <summary>Creates a new instance.</summary>
		/// <param name="atom">Underlying <see cref="WebAlvetor.ABCpdf11.Atoms"/> atom.</param>
		/// <param name="host">Host <see cref="IndirectObject"/> object.</param>
		public CollectionSchemaElement(Atom atom, IndirectObject host) : this()
		{
			if (!Assign(atom, host)) throw new ArgumentException(am.GetString(1512992882));
		}
		/// <summary>Creates a new instance.</summary>
		/// <param name="obj">Underlying <see cref="WebAlvetor.ABCpdf11.Objects"/> object.</param>
		public CollectionSchemaElement(IndirectObject obj) : this()
		{
			if (!Assign(obj)) throw new ArgumentException(am.GetString(1512992830));
		}
		/// <summary>Creates a new instance.</summary>
		/// <param name="relation">Relation used to determine the host object.</param>
		/// <param name="options">Indirection to use when creating underlying object.</param>
		public CollectionSchemaElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			// Default leaves Indirect at whatever the parameterless constructor set; only the
			// explicit options override it.
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}
		/// <summary>Assigns the underlying atom and host.</summary>
		public override bool Assign(Atom atom, IndirectObject host)
		{
			// The base assignment runs first, so Atom is the newly assigned atom; any
			// non-dictionary atom makes this return false and the constructors throw.
			return base.Assign(atom, host) && Atom is DictAtom;
		}
		/// <summary>Returns a deep copy of the element.</summary>
		public override object Clone()
		{
			return Clone<CollectionSchemaElement>(this, Indirect);
		}
		/// <summary>Returns the version the specified entry requires.</summary>
		public override PDFVersion GetEntryVersion(string entry)
		{
			// Entries known to the base class take precedence; only an unset (default) version
			// falls through to this class's own entry.
			var v = base.GetEntryVersion(entry);
			if (v != default(PDFVersion)) return v;
			if (entry == am.GetString(1512978064)) v = PDFVersion.PDF10;
			return v;
		}
		/// <summary>Validates that the element meets basic PDF reference manual conformance.</summary>
		/// <param name="validation">Current validation object.</param>
		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this)) return;
				//	base
				base.Validate(validation);
				// Set only after base validation, and cleared in finally so a thrown exception
				// never leaves a stale context on the element.
				ValidationContext = validation;
				//	Type
				validation.Start(am.GetString(1512978064));
				var entryType = EntryType;
				// A missing Type entry is allowed; only a present but different name is reported.
				if (entryType != am.GetString(1512992205) && entryType != null) validation.ReportIncorrectEntryValue(entryType);
			}
			catch (Exception exc)
			{
				validation.ReportException(this, exc);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		public string EntryType
		{
			get { return GetName(am.GetString(1512978064)); }
			set { SetName(am.GetString(1512978064), value); }
		}
		#region Object Model
		/// <summary>Clears any cached computations associated with this element.</summary>
		public override void ClearCache()
		{
			base.ClearCache();
		}
		#endregion
	}
}
