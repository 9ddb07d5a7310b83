using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;
namespace WebAlvetor.ABCpdf11.Elements
{
	/// <summary>Represents a <see cref="WebAlvetor.ABCpdf11.Elements.FieldTypes.Combo"/> PDF form field element.</summary>
	public class ComboFieldElement : FieldElement
	{
		/// <summary>Creates a new instance.</summary>
		public ComboFieldElement()
		{
			// Fields default to indirect objects; Direct creation options can still override this.
			Indirect = true;
		}
		/// <summary>Creates a new instance.</summary>
		/// <param name="atom">Underlying <see cref="WebAlvetor.ABCpdf11.Atoms"/> atom.</param>
		/// <param name="host">Host <see cref="IndirectObject"/> object.</param>
		public ComboFieldElement(Atom atom, IndirectObject host) : this()
		{
			if (!Assign(atom, host)) throw new ArgumentException(am.GetString(1512992882));
		}
		/// <summary>Creates a new instance.</summary>
		/// <param name="obj">Underlying <see cref="WebAlvetor.ABCpdf11.Objects"/> object.</param>
		public ComboFieldElement(IndirectObject obj) : this()
		{
			if (!Assign(obj)) throw new ArgumentException(am.GetString(1512992830));
		}
		/// <summary>Creates a new instance.</summary>
		/// <param name="relation">Relation used to determine the host object.</param>
		/// <param name="options">Indirection to use when creating underlying object.</param>
		public ComboFieldElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}
		/// <summary>Returns a deep copy of the element.</summary>
		public override object Clone()
		{
			return Clone<ComboFieldElement>(this, Indirect);
		}
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[] { am.GetString(1512993850) });
		}
		/// <summary>Returns the version the specified entry requires.</summary>
		public override PDFVersion GetEntryVersion(string entry)
		{
			var v = base.GetEntryVersion(entry);
			if (v != default(PDFVersion)) return v;
			if (entry == am.GetString(1512992074)) { v = PDFVersion.PDF10; }
			else if (entry == am.GetString(1512993850)) { v = PDFVersion.PDF14; }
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
				//	TI
				validation.Start(am.GetString(1512992074));
				// TI is read only so a non-numeric value throws and gets reported.
				var entryTI = EntryTI;
				//	I
				validation.Start(am.GetString(1512993850));
				var entryI = EntryI;
				if (entryI != null)
				{
					int c = entryI.Count;
					try
					{
						mEntryI.ValidationContext = ValidationContext;
						// Items are read only so the wrapper can report bad entries under this
						// element's validation context.
						for (int i = 0; i < c; i++) { var item = entryI[i]; }
					}
					finally
					{
						mEntryI.ValidationContext = null;
					}
				}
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
		public int? EntryTI
		{
			get { return GetNum(am.GetString(1512992074)); }
			set { SetNum(am.GetString(1512992074), value); }
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected AtomicArrayElement<int> mEntryI = null;
		public IList<int> EntryI
		{
			get
			{
				if (this.mEntryI == null) this.mEntryI = GetAtomicArrayElement<int>(am.GetString(1512993850), false, AtomicTypes.Numbers);
				return this.mEntryI;
			}
			set { this.mEntryI = SetAtomicArrayElement<int>(am.GetString(1512993850), AtomicTypes.Numbers, this.mEntryI, value); }
		}
		#region Object Model
		/// <summary>Clears any cached computations associated with this element.</summary>
		public override void ClearCache()
		{
			base.ClearCache();
			mEntryI = null;
		}
		#endregion
	}
}
