using System;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;
namespace WebAlvetor.ABCpdf11.Elements
{
	/// <summary>Represents a Collection split element.</summary>
	public class CollectionSplitElement : Element
	{
		/// <summary>Creates a new instance.</summary>
		public CollectionSplitElement()
		{
		}
		/// <summary>Creates a new instance.</summary>
		/// <param name="atom">Underlying <see cref="WebAlvetor.ABCpdf11.Atoms"/> atom.</param>
		/// <param name="host">Host <see cref="IndirectObject"/> object.</param>
		public CollectionSplitElement(Atom atom, IndirectObject host) : this()
		{
			if (!Assign(atom, host)) throw new ArgumentException(am.GetString(1512992882));
		}
		/// <summary>Creates a new instance.</summary>
		/// <param name="obj">Underlying <see cref="WebAlvetor.ABCpdf11.Objects"/> object.</param>
		public CollectionSplitElement(IndirectObject obj) : this()
		{
			if (!Assign(obj)) throw new ArgumentException(am.GetString(1512992830));
		}
		/// <summary>Creates a new instance.</summary>
		/// <param name="relation">Relation used to determine the host object.</param>
		/// <param name="options">Indirection to use when creating underlying object.</param>
		public CollectionSplitElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}
		/// <summary>Assigns the underlying atom and host.</summary>
		public override bool Assign(Atom atom, IndirectObject host)
		{
			return base.Assign(atom, host) && Atom is DictAtom;
		}
		/// <summary>Returns a deep copy of the element.</summary>
		public override object Clone()
		{
			return Clone<CollectionSplitElement>(this, Indirect);
		}
		/// <summary>Returns the version the specified entry requires.</summary>
		public override PDFVersion GetEntryVersion(string entry)
		{
			var v = base.GetEntryVersion(entry);
			if (v != default(PDFVersion)) return v;
			// Type maps to PDF20 here while D and P map to PDF17Extension3, so this element's
			// entries differ in required version.
			if (entry == am.GetString(1512978064)) { v = PDFVersion.PDF20; }
			else if (entry == am.GetString(1512992185)) { v = PDFVersion.PDF17Extension3; }
			else if (entry == am.GetString(1512992137)) { v = PDFVersion.PDF17Extension3; }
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
				ValidationContext = validation;
				//	Type
				validation.Start(am.GetString(1512978064));
				var entryType = EntryType;
				if (entryType != am.GetString(1512992152) && entryType != null) validation.ReportIncorrectEntryValue(entryType);
				//	D
				validation.Start(am.GetString(1512992185));
				var entryD = EntryDirection;
				// D must be one of three names when present; an absent entry is not reported.
				if (entryD != am.GetString(1512991810) && entryD != am.GetString(1512991402) && entryD != am.GetString(1512993842) && entryD != null) validation.ReportIncorrectEntryValue(entryD);
				//	P
				validation.Start(am.GetString(1512992137));
				// Read only to trigger any conversion errors, which are caught and reported below.
				var entryP = EntryPosition;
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
		public string EntryDirection
		{
			get { return GetName(am.GetString(1512992185)); }
			set { SetName(am.GetString(1512992185), value); }
		}
		public double? EntryPosition
		{
			// A missing entry yields null rather than zero.
			get { return GetReal(am.GetString(1512992137)); }
			set { SetReal(am.GetString(1512992137), value); }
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
