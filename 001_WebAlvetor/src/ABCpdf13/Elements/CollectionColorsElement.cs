using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.IO;

using WebAlvetor.ABCpdf13;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;
using WebAlvetor.ABCpdf13.PdfWrite;
using WebAlvetor.ABCpdf13.Operators;

namespace WebAlvetor.ABCpdf13.Elements
{
	/// <summary>
	/// Typed wrapper over a portfolio colour scheme dictionary; each colour entry is an array of
	/// three numbers in the range 0 to 1.
	/// </summary>
	public class CollectionColorsElement : Element
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryBackground;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryCardBackground;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryCardBorder;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryPrimaryText;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntrySecondaryText;
		public CollectionColorsElement() : base()
		{
		}

		/// <summary>
		/// Throws ArgumentException when the atom is not a dictionary, so a constructed instance
		/// always wraps a DictAtom.
		/// </summary>
		public CollectionColorsElement(Atom atom, IndirectObject host) : this()
		{
			if (!Assign(atom, host))
				throw new ArgumentException(DoradusResourceManager.GetString("ABCpdf13.E_ArgumentIncorrectType"));
		}

		public CollectionColorsElement(IndirectObject obj) : this()
		{
			if (!Assign(obj))
				throw new ArgumentException(DoradusResourceManager.GetString("ABCpdf13.E_ArgumentIncorrectType"));
		}

		/// <summary>
		/// Only Indirect and Direct override the Indirect flag; any other option leaves the default
		/// from the parameterless constructor before Create runs on the relation's host.
		/// </summary>
		public CollectionColorsElement(Element relation, CreationOptions options = CreationOptions.Default) : this() 
		{
			if (options == CreationOptions.Indirect)
				this.Indirect = true;
			if (options == CreationOptions.Direct)
				this.Indirect = false;
			this.Create(relation.Host);
		}

		/// <summary>
		/// Accepts the atom only when the base assignment succeeds and the atom is a dictionary;
		/// both conditions must hold.
		/// </summary>
		public override bool Assign(Atom atom, IndirectObject host)
		{
			return base.Assign(atom, host) && (this.Atom is DictAtom);
		}

		public override object Clone()
		{
			return Element.Clone<CollectionColorsElement>(this, this.Indirect);
		}

		/// <summary>
		/// The base class answers first; a nonzero result from it wins over the entry-specific
		/// versions below, and an unknown entry returns 0.
		/// </summary>
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != 0)
				return version;

			// note: calling function relies on having nothing to fall through to here.
			if (entry == "Type") 
				return PDFVersion.PDF20; 
			if (entry == "EntryBackground") 
				return PDFVersion.PDF17Extension3; 
			if (entry == "EntryCardBackground") 
				return PDFVersion.PDF17Extension3; 
			if (entry == "EntryCardBorder") 
				return PDFVersion.PDF17Extension3; 
			if (entry == "EntryPrimaryText") 
				return PDFVersion.PDF17Extension3; 
			if (entry == "EntrySecondaryText") 
				return PDFVersion.PDF17Extension3; 
			return version;
		}

		/// <summary>
		/// Checks are reported, not thrown: any exception is passed to ReportException, and the
		/// finally block always clears ValidationContext and calls Finish, even when Start returns
		/// false.
		/// </summary>
		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this))
					return;
				base.Validate(validation);

				// Set before the per-entry checks so nested array elements can report into the
				// same validation.
				this.ValidationContext = validation;
				validation.Start("Type");
int i;
				
string entryType = this.EntryType;
switch (entryType)
{
case "CollectionColors": break;
// A missing Type is accepted; only a present value other than CollectionColors is reported.
default: if (entryType!=null)validation.ReportIncorrectEntryValue(entryType); break;
}
				validation.Start("EntryBackground");
IList<double> entryBackground = this.EntryBackground;
if (entryBackground != null)
{
int count1=entryBackground.Count;
// A wrong length is reported but the loop still checks every component present, so an array of 4
// reports the count and then each out-of-range value.
if (count1!=3) validation.ReportIncorrectNumberOfEntries(3, count1);
try {
// The array borrows this context only for the loop; the finally resets it so the element does not
// keep a stale validation after this call.
mEntryBackground.ValidationContext = this.ValidationContext;
for(i=0;i < count1;i++){double cw0=entryBackground[i];
// Each component must be in 0 to 1; for example 1.5 is reported once, and -0.2 is reported once.
if (cw0 < 0.0) validation.ReportIncorrectEntryValue(cw0.ToString());if (cw0 > 1.0) validation.ReportIncorrectEntryValue(cw0.ToString());}
} finally { mEntryBackground.ValidationContext = null;}
}
				validation.Start("EntryCardBackground");
IList<double> entryCardBackground = this.EntryCardBackground;
if (entryCardBackground != null)
{
int count1=entryCardBackground.Count;
if (count1!=3) validation.ReportIncorrectNumberOfEntries(3, count1);
try {
mEntryCardBackground.ValidationContext = this.ValidationContext;
for(i=0;i < count1;i++){double cw0=entryCardBackground[i];
if (cw0 < 0.0) validation.ReportIncorrectEntryValue(cw0.ToString());if (cw0 > 1.0) validation.ReportIncorrectEntryValue(cw0.ToString());}
} finally { mEntryCardBackground.ValidationContext = null;}
}
				validation.Start("EntryCardBorder");
IList<double> entryCardBorder = this.EntryCardBorder;
if (entryCardBorder != null)
{
int count1=entryCardBorder.Count;
if (count1!=3) validation.ReportIncorrectNumberOfEntries(3, count1);
try {
mEntryCardBorder.ValidationContext = this.ValidationContext;
for(i=0;i < count1;i++){double cw0=entryCardBorder[i];
if (cw0 < 0.0) validation.ReportIncorrectEntryValue(cw0.ToString());if (cw0 > 1.0) validation.ReportIncorrectEntryValue(cw0.ToString());}
} finally { mEntryCardBorder.ValidationContext = null;}
}
				validation.Start("EntryPrimaryText");
IList<double> entryPrimaryText = this.EntryPrimaryText;
if (entryPrimaryText != null)
{
int count1=entryPrimaryText.Count;
if (count1!=3) validation.ReportIncorrectNumberOfEntries(3, count1);
try {
mEntryPrimaryText.ValidationContext = this.ValidationContext;
for(i=0;i < count1;i++){double cw0=entryPrimaryText[i];
if (cw0 < 0.0) validation.ReportIncorrectEntryValue(cw0.ToString());if (cw0 > 1.0) validation.ReportIncorrectEntryValue(cw0.ToString());}
} finally { mEntryPrimaryText.ValidationContext = null;}
}
				validation.Start("EntrySecondaryText");
IList<double> entrySecondaryText = this.EntrySecondaryText;
if (entrySecondaryText != null)
{
int count1=entrySecondaryText.Count;
if (count1!=3) validation.ReportIncorrectNumberOfEntries(3, count1);
try {
mEntrySecondaryText.ValidationContext = this.ValidationContext;
for(i=0;i < count1;i++){double cw0=entrySecondaryText[i];
if (cw0 < 0.0) validation.ReportIncorrectEntryValue(cw0.ToString());if (cw0 > 1.0) validation.ReportIncorrectEntryValue(cw0.ToString());}
} finally { mEntrySecondaryText.ValidationContext = null;}
}
			}
			catch(Exception e)
			{
				validation.ReportException(this, e);
			}
			finally
			{
				this.ValidationContext = null;
				validation.Finish(this);
			}
		}
		/// <summary>
		/// - V20/0.0?  <see cref="Atoms.NameAtom"/> Corresponding Type: Name
		///
		/// (Required)
		/// The family of colors chosen by the user.The values recognized and required for validation by Acrobat are: "Default", "Grayscale", "CMYK", and "Rainbow". However, users may create new color families with RGB values.
		/// </summary>
		public string EntryType
		{
			get { return this.GetName("Type"); }
			set { this.SetName("Type", value); }
		}

		/// <summary>
		/// - V17Extension3/PDFVersion.PDF17Extension3?  <see cref="Atoms.ArrayAtom"/> of <see cref="double"/> s Corresponding Type: Array [Double] Corresponding WriteAtom Count: 3
		///
		/// (Optional; if absent or the value is null, it assumes Cool Gray 11c (Default)
		/// The color and transparency of the background. If the view is transparent then this color is blended with the RGB of the renderer behind it.
		/// </summary>
		public IList<double> EntryBackground
		{
			// Read lazily and cached; a null result is not cached, so the dictionary is read again
			// on the next access.
			get
			{
				if (this.mEntryBackground == null)
					this.mEntryBackground = this.GetAtomicArrayElement<double>("EntryBackground", false, WebAlvetor.ABCpdf13.Atoms.AtomicTypes.Numbers); 
				return this.mEntryBackground;
			}
			set
			{
				// The setter replaces the cached wrapper with the one returned for the new value,
				// keeping the cache in step with the dictionary.
				this.mEntryBackground = this.SetAtomicArrayElement<double>("EntryBackground", WebAlvetor.ABCpdf13.Atoms.AtomicTypes.Numbers, this.mEntryBackground, value);
			}
		}

		/// <summary>
		/// - V17Extension3/PDFVersion.PDF17Extension3?  <see cref="Atoms.ArrayAtom"/> of <see cref="double"/> s Corresponding Type: Array [Double] Corresponding WriteAtom Count: 3
		///
		/// (Optional, always non-transparent, if absent or the value is null it assumes the value of EntryBackground.
		/// The color and transparency of the background for cards.
		/// </summary>
		public IList<double> EntryCardBackground
		{
			get
			{
				if (this.mEntryCardBackground == null)
					this.mEntryCardBackground = this.GetAtomicArrayElement<double>("EntryCardBackground", false, WebAlvetor.ABCpdf13.Atoms.AtomicTypes.Numbers); 
				return this.mEntryCardBackground;
			}
			set
			{
				this.mEntryCardBackground = this.SetAtomicArrayElement<double>("EntryCardBackground", WebAlvetor.ABCpdf13.Atoms.AtomicTypes.Numbers, this.mEntryCardBackground, value);
			}
		}

		/// <summary>
		/// - V17Extension3/PDFVersion.PDF17Extension3?  <see cref="Atoms.ArrayAtom"/> of <see cref="double"/> s Corresponding Type: Array [Double] Corresponding WriteAtom Count: 3
		///
		/// (Optional, Always non-transparent, if absent or the value is null it assumes the value of EntryPrimaryText.
		/// The color and transparency of the border for cards.
		/// </summary>
		public IList<double> EntryCardBorder
		{
			get
			{
				if (this.mEntryCardBorder == null)
					this.mEntryCardBorder = this.GetAtomicArrayElement<double>("EntryCardBorder", false, WebAlvetor.ABCpdf13.Atoms.AtomicTypes.Numbers); 
				return this.mEntryCardBorder;
			}
			set
			{
				this.mEntryCardBorder = this.SetAtomicArrayElement<double>("EntryCardBorder", WebAlvetor.ABCpdf13.Atoms.AtomicTypes.Numbers, this.mEntryCardBorder, value);
			}
		}

		/// <summary>
		/// - V17Extension3/PDFVersion.PDF17Extension3?  <see cref="Atoms.ArrayAtom"/> of <see cref="double"/> s Corresponding Type: Array [Double] Corresponding WriteAtom Count: 3
		///
		/// (Optional, if absent or the value is null it assumes White.
		/// The primary text color of card labels in the full view.
		/// </summary>
		public IList<double> EntryPrimaryText
		{
			get
			{
				if (this.mEntryPrimaryText == null)
					this.mEntryPrimaryText = this.GetAtomicArrayElement<double>("EntryPrimaryText", false, WebAlvetor.ABCpdf13.Atoms.AtomicTypes.Numbers); 
				return this.mEntryPrimaryText;
			}
			set
			{
				this.mEntryPrimaryText = this.SetAtomicArrayElement<double>("EntryPrimaryText", WebAlvetor.ABCpdf13.Atoms.AtomicTypes.Numbers, this.mEntryPrimaryText, value);
			}
		}

		/// <summary>
		/// - V17Extension3/PDFVersion.PDF17Extension3?  <see cref="Atoms.ArrayAtom"/> of <see cref="double"/> s Corresponding Type: Array [Double] Corresponding WriteAtom Count: 3
		///
		///  (Optional, if absent or the value is null it assumes the value of EntryPrimaryText.
		///  The secondary text color of card labels in the full view.
		/// </summary>
		public IList<double> EntrySecondaryText
		{
			get
			{
				if (this.mEntrySecondaryText == null)
					this.mEntrySecondaryText = this.GetAtomicArrayElement<double>("EntrySecondaryText", false, WebAlvetor.ABCpdf13.Atoms.AtomicTypes.Numbers); 
				return this.mEntrySecondaryText;
			}
			set
			{
				this.mEntrySecondaryText = this.SetAtomicArrayElement<double>("EntrySecondaryText", WebAlvetor.ABCpdf13.Atoms.AtomicTypes.Numbers, this.mEntrySecondaryText, value);
			}
		}
		/// <summary>
		/// Drops every cached array wrapper so the next property read goes back to the underlying
		/// dictionary.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
					this.mEntryBackground = null;
		this.mEntryCardBackground = null;
		this.mEntryCardBorder = null;
		this.mEntryPrimaryText = null;
		this.mEntrySecondaryText = null;

		}
	}
}
