using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements
{
	/// <summary>
	/// Represents an Target dictionary from a PDF object model.
	/// </summary>
	public class TargetElement : Element
	{
		/// <summary>
		/// Base constructor. Do not use.
		/// </summary>
		public TargetElement() : base() { }
		/// <summary>
		/// Constructs an TargetElement.
		/// </summary>
		/// <param name="atom">Atom that should be of type DictAtom.</param>
		/// <param name="host">The <see cref="IndirectObject"/> into which the atom will be added.</param>
		public TargetElement(Atom atom, IndirectObject host) : this() { if(!Assign(atom, host)) throw new ArgumentException(am.bkj(1512992882)); }
		/// <summary>
		/// Constructs an TargetElement.
		/// </summary>
		/// <param name="obj">The <see cref="IndirectObject"/> that should have its value set to an object of type DictAtom.</param>
		public TargetElement(IndirectObject obj) : this() { if(!Assign(obj)) throw new ArgumentException(am.bkj(1512992830)); }
		/// <summary>
		/// Constructs an TargetElement
		/// </summary>
		/// <param name="relation">Relation that will be used to locate the containing <see cref="Doc" />.</param>
		/// <param name="options">Should a direct or indirect object be created.</param>
		public TargetElement(Element relation, CreationOptions options = CreationOptions.Default) : this() { if(options == CreationOptions.Indirect) Indirect = true; if(options == CreationOptions.Direct) Indirect = false; Create(relation.Host); }
		/// <inheritdoc/>
		public override bool Assign(Atom atom, IndirectObject host) { return(base.Assign(atom, host) && Atom is DictAtom); }
		/// <inheritdoc/>
		public override object Clone() { return(Element.Clone(this, Indirect)); }
		/// <inheritdoc/>
		internal override void GetRequiredEntries(List<string> entries) { base.GetRequiredEntries(entries); entries.AddRange(new string[] { am.bkj(1512987189) /* EntryR      (R) */, am.bkj(1512993842) /* EntryN      (N) */, am.bkj(1512964928) /* EntryP      (P) */, am.bkj(1512987307) /* EntryA      (A) */ }); }
		/// <inheritdoc/>
		public override PDFVersion GetEntryVersion(string entry)
		{
			// A nonzero version from the base class is returned first. Every entry known here
			// dates from PDF 1.0.
			PDFVersion v = base.GetEntryVersion(entry); if(v != 0) return(v);
			if(entry == am.bkj(1512987189) /* EntryR */
				|| entry == am.bkj(1512993842) /* EntryN */
				|| entry == am.bkj(1512964928) /* EntryP */
				|| entry == am.bkj(1512987307) /* EntryA */
				|| entry == am.bkj(1512991442) /* EntryT */) return(PDFVersion.PDF10);
			return(v);
		}
		/// <inheritdoc/>
		public override void Validate(Validation validation)
		{
			try
			{
				if(!validation.Start(this)) return; base.Validate(validation); ValidationContext = validation;
				// R may only be P or C. A null R is reported just once, as missing.
				validation.Start(am.bkj(1512987189) /* EntryR */); { var u = EntryR; if(u == null) validation.ReportMissingRequiredEntry(); if(u != am.bkj(1512964928) /* P */ && u != am.bkj(1512994742) /* C */ && u != null) validation.ReportIncorrectEntryValue(u); }
				// N is required, yet an absent N is not reported here.
				validation.Start(am.bkj(1512993842) /* EntryN */); { var u = EntryN; }
				// P and A are read as a number or a string, and the values are not checked
				// further.
				validation.Start(am.bkj(1512964928) /* EntryP */); { var u = EntryP; if(u != null && u.Atom is NumAtom) { double g = ((NumAtom)u.Atom).Num; } if(u != null && u.Atom is StringAtom) { string h = ((StringAtom)u.Atom).Text; } }
				validation.Start(am.bkj(1512987307) /* EntryA */); { var u = EntryA; if(u != null && u.Atom is NumAtom) { double g = ((NumAtom)u.Atom).Num; } if(u != null && u.Atom is StringAtom) { string h = ((StringAtom)u.Atom).Text; } }
				validation.Start(am.bkj(1512991442) /* EntryT */); { var u = EntryT; if(u != null) u.Validate(validation); }
			}
			catch(Exception e) { validation.ReportException(this, e); }
			finally { ValidationContext = null; validation.Finish(this); }
		}
		
		/// <summary>
		/// (Required) The relationship between the current document and the target:<br/>
		/// P The target is the parent of the current document.<br/>
		/// C The target is a child of the current document.
		/// </summary>
		public string EntryR { get { return(GetName(am.bkj(1512987189) /* R */)); } set { SetName(am.bkj(1512987189) /* R */, value); } }
		
		/// <summary>
		/// (Required) A text string naming the target.
		/// </summary>
		public string EntryN { get { return(GetString(am.bkj(1512993842) /* N */)); } set { SetString(am.bkj(1512993842) /* N */, value); } }
		
		/// <summary>
		/// (Required) The page that holds the target annotation, given either as a page number or as a string.
		/// </summary>
		public Element EntryP
		{
			get
			{
				if(mEntryP == null)
				{
					// P is cached only when it resolves to a number or a string. Any other type
					// leaves the cache null and returns null, so the lookup runs again on each
					// get.
					var atom = DictAtom[am.bkj(1512964928) /* P */]; var b = Host.Resolve(atom); if(b != null) { if(b is NumAtom) mEntryP = new Element(atom, Host); else if(b is StringAtom) mEntryP = new Element(atom, Host); }
				}
				return(mEntryP);
			}
			set
			{
				// Every non-null value is stored with the autodetect factory, whatever its atom
				// type. A null value removes the entry and clears the cache.
				if(value != null && value.Atom is NumAtom) mEntryP = SetElement<Element>(am.bkj(1512964928) /* P */, false, ElementFactories.AutodetectFactory, value);
				else if(value != null && value.Atom is StringAtom) mEntryP = SetElement<Element>(am.bkj(1512964928) /* P */, false, ElementFactories.AutodetectFactory, value);
				else if(value != null) mEntryP = SetElement<Element>(am.bkj(1512964928) /* P */, false, ElementFactories.AutodetectFactory, value);
				else mEntryP = SetElement<Element>(am.bkj(1512964928) /* P */, false, null, null);
			}
		}
		
		/// <summary>
		/// (Required) The target annotation on the page, given either as an index or as a string.
		/// </summary>
		public Element EntryA
		{
			get
			{
				if(mEntryA == null)
				{
					// A follows the same rule as P: only a numeric or string value is exposed.
					var atom = DictAtom[am.bkj(1512987307) /* A */]; var b = Host.Resolve(atom); if(b != null) { if(b is NumAtom) mEntryA = new Element(atom, Host); else if(b is StringAtom) mEntryA = new Element(atom, Host); }
				}
				return(mEntryA);
			}
			set
			{
				// As with P, any non-null value is stored, even one that the getter would not
				// return afterwards.
				if(value != null && value.Atom is NumAtom) mEntryA = SetElement<Element>(am.bkj(1512987307) /* A */, false, ElementFactories.AutodetectFactory, value);
				else if(value != null && value.Atom is StringAtom) mEntryA = SetElement<Element>(am.bkj(1512987307) /* A */, false, ElementFactories.AutodetectFactory, value);
				else if(value != null) mEntryA = SetElement<Element>(am.bkj(1512987307) /* A */, false, ElementFactories.AutodetectFactory, value);
				else mEntryA = SetElement<Element>(am.bkj(1512987307) /* A */, false, null, null);
			}
		}
		
		/// <summary>
		/// (Optional) A further target dictionary continuing the path to the target.
		/// </summary>
		public TargetElement EntryT { get { if(mEntryT == null) mEntryT = GetElement<TargetElement>(am.bkj(1512991442) /* T */, false, null); return(mEntryT); } set { mEntryT = SetElement<TargetElement>(am.bkj(1512991442) /* T */, false, null, value); } }
		
		/// <inheritdoc/>
		public override void ClearCache() { base.ClearCache(); mEntryP = null; mEntryA = null; mEntryT = null; }
		/// <exclude/>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected Element mEntryP;
		/// <exclude/>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected Element mEntryA;
		/// <exclude/>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected TargetElement mEntryT;
	}
}
