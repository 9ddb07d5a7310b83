/*
 * Wraps a PDF stream object that holds 3D artwork and exposes its dictionary entries as typed
 * properties. Each constructor chains to the default one, so the element starts out indirect, and
 * then either binds to an existing atom or object or creates a new stream in the host document.
 * The complex entries are read lazily into protected fields, and ClearCache empties those fields
 * so the next read goes back to the dictionary. Validate checks the entries in a fixed order
 * against the validation object and always finishes by clearing ValidationContext and calling
 * Finish.
 */
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Diagnostics;

namespace WebAlvetor.ABCpdf13.Elements
{
	/// <summary>
	/// PDF Stream representing 3D artwork.
	/// </summary>
	public class D3DStreamElement : Element
	{		
		#region Constructors

		/// <summary>
		/// Returns new instance of D3DStreamElement class.
		/// </summary>
		public D3DStreamElement() : base()
		{
			// Every other constructor runs this one first, so elements are indirect unless the
			// relation constructor is given CreationOptions.Direct.
			Indirect = true;
		}
		
		/// <summary>
		/// Returns new instance of D3DStreamElement class.
		/// </summary>
		/// <param name="atom">Atom reference.</param>
		/// <param name="host">Host object from which reference was obtained.</param>
		public D3DStreamElement(Atom atom, IndirectObject host) : this()
		{
			// Assign returns false when the atom does not resolve to a stream object, and the
			// constructor then throws instead of leaving a half-bound element.
			if(!Assign(atom, host))
				throw new ArgumentException("Cannot assign atom to D3DStreamElement");
		}
		
		/// <summary>
		/// Returns new instance of D3DStreamElement class.
		/// </summary>
		/// <param name="obj">IndirectObject reference.</param>
		public D3DStreamElement(IndirectObject obj) : this()
		{
			if(!Assign(obj))
				throw new ArgumentException("Cannot assign IndirectObject to D3DStreamElement");
		}
		
		/// <summary>
		/// Returns new instance of D3DStreamElement class.
		/// </summary>
		/// <param name="relation">Host element.</param>
		/// <param name="options">Element creation options.</param>
		public D3DStreamElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			// With CreationOptions.Default neither branch runs, so Indirect keeps the true set by
			// the default constructor.
			if(options == Element.CreationOptions.Indirect)
				Indirect = true;
			if(options == Element.CreationOptions.Direct)
				Indirect = false;
			// The new stream is created in the relation's host, so it belongs to the same document
			// as the element it relates to.
			Create(relation.Host);
		}
		
		/// <summary>
		/// Creates instance of element in host document.
		/// </summary>
		/// <param name="host">Host document.</param>
		protected override void Create(IndirectObject host)
		{
			// The result of Assign is ignored here, because a freshly created StreamObject always
			// meets the stream check in Assign.
			Assign(new StreamObject(host.Soup));
		}
		#endregion
		
		#region Object

		/// <summary>
		/// Assigns Atom or IndirectObject to D3DStreamElement.
		/// </summary>
		/// <param name="atom">Atom reference.</param>
		/// <param name="host">Host object from which reference was obtained.</param>
		/// <returns>True on success, otherwise false.</returns>
		public override bool Assign(Atom atom, IndirectObject host)
		{
			// The type check runs only if the base assignment succeeded. A plain dictionary that
			// is not a stream fails, which makes the constructors throw.
			return base.Assign(atom, host) && (Object is StreamObject);
		}

		/// <summary>
		/// Clones D3DStreamElement.
		/// </summary>
		/// <returns>New instance of D3DStreamElement.</returns>
		public override object Clone()
		{
			// The clone keeps this element's current indirect or direct setting.
			return Clone<D3DStreamElement>(this,Indirect);
		}
		#endregion
		
		#region Attributes

		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// The base list comes first, so these two names are appended after any entries the
			// base class requires.
			entries.AddRange(new string[] { "Subtype", "ColorSpace" });
		}

		/// <summary>
		/// Get entry version.
		/// </summary>
		/// <param name="entry">Entry name or empty string.</param>
		/// <returns>The first PDFVersion at which given entry became effective, PDFVersion.Unspecified if entry is unknown.</returns>
		public override PDFVersion GetEntryVersion(string entry)
		{
			// Lookup order is the base class, then the wrapped stream, then the local table. For
			// "AN" the first two return Unspecified, so the table gives PDF17.
			var ver = base.GetEntryVersion(entry);
			if(ver != PDFVersion.Unspecified)
				return ver;
			var subel = StreamElement;
			if (subel!=null) {
				ver = subel.GetEntryVersion(entry);
				if (ver != PDFVersion.Unspecified) return ver;
			}
			switch(entry) {
				case "Type": ver = PDFVersion.PDF10; break;
				case "Subtype": ver = PDFVersion.PDF10; break;
				case "VA": ver = PDFVersion.PDF10; break;
				case "DV": ver = PDFVersion.PDF10; break;
				case "Resources": ver = PDFVersion.PDF10; break;
				case "OnInstantiate": ver = PDFVersion.PDF10; break;
				case "AN": ver = PDFVersion.PDF17; break;
				case "ColorSpace": ver = PDFVersion.PDF10; break;
			}
			// An entry missing from all three sources falls through the switch and keeps
			// Unspecified.
			return ver;
		}

		/// <summary>
		/// Validate element according to specification.
		/// </summary>
		/// <param name="validation">Validation object.</param>
		public override void Validate(Validation validation)
		{
			try {
			// This return still runs the finally block, so Finish is called and the context is
			// cleared even when validation is skipped.
			if(!validation.Start(this)) return;
			base.Validate(validation);
			// This is set after base validation so the checks below, such as the OnInstantiate
			// check, can report through it.
			ValidationContext = validation;

			var streamel = StreamElement;
			if (streamel!=null) streamel.Validate(validation);
			// A missing stream is reported as a missing required entry, and checking then goes on
			// with the dictionary entries.
			if (streamel == null) validation.ReportMissingRequiredEntry();
			validation.Start("Type");
			var _0e1 = EntryType;
			// Type is optional: null passes, and only a value other than "3DStream" is reported.
			if (!"3DStream".Equals(_0e1) && _0e1 != null) validation.ReportIncorrectEntryValue(_0e1);
			validation.Start("Subtype");
			var _0e2 = EntrySubtype;
			if (_0e2 == null) validation.ReportMissingRequiredEntry();
			// Null was already reported above, so only a non-null value other than "3DV" or "3DM"
			// is reported here.
			if(!"3DV".Equals(_0e2) && !"3DM".Equals(_0e2) && _0e2 != null) validation.ReportIncorrectEntryValue(_0e2);
			validation.Start("VA");
			var _0e3 = EntryVA;
			if (_0e3 != null) {
				var _0e3n = _0e3.Count;
				try {
					// EntryVA above filled mEntryVA, and its context is set only for this loop and
					// reset in the finally block even if a view throws.
					mEntryVA.ValidationContext = ValidationContext;
					for(var _0e3i = 0; _0e3i<_0e3n; _0e3i++) {
						var _0e3v = _0e3[_0e3i];
						if (_0e3v != null) _0e3v.Validate(validation);
					}
				} finally {
					mEntryVA.ValidationContext = null;
				}
			}
			validation.Start("DV");
			var _0e4 = EntryDV;
			// Numeric and string DV values are accepted without checking their content. Only name
			// values are tested against a fixed set.
			if(_0e4 != null && _0e4.Atom is NumAtom) { var _0e4x = (_0e4.Atom as NumAtom).Num; }
			if(_0e4 != null && _0e4.Atom is NameAtom) {
				var _0e4x = (_0e4.Atom as NameAtom).Text;
				if(!"DEFAULTNONE".Equals(_0e4x) && !"DEFAULTVIEW".Equals(_0e4x) && !"DEFAULTUSER".Equals(_0e4x) && _0e4x != null) validation.ReportIncorrectEntryValue(_0e4x);
			}
			if(_0e4 != null && _0e4.Atom is StringAtom) { var _0e4x = (_0e4.Atom as StringAtom).Text; }
			if (_0e4 != null && _0e4 != null) _0e4.Validate(validation);
			validation.Start("Resources");
			var _0e5 = EntryResources;
			if (_0e5 != null) _0e5.Validate(validation);
			validation.Start("OnInstantiate");
			var _0e6 = EntryOnInstantiate;
			if (_0e6 != null) {
				// OnInstantiate must be an indirect object. A direct stream is reported but is
				// still validated below.
				if (_0e6.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
				_0e6.Validate(validation);
			}
			validation.Start("AN");
			var _0e7 = EntryAN;
			if (_0e7 != null) _0e7.Validate(validation);
			validation.Start("ColorSpace");
			var _0e8 = EntryColorSpace;
			if (_0e8 != null) _0e8.Validate(validation);
			} catch (Exception ex) {
				// Any exception is reported against this element rather than passed on, so the
				// caller's validation run continues.
				validation.ReportException(this, ex);
			} finally {
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		#endregion
		#region Properties

		/// <summary>
		/// Stream element.
		/// </summary>
		public StreamElement StreamElement {
			// This is not cached, so it is fetched again on every access and ClearCache does not
			// touch it.
			get { return GetStreamElement(); }
		}

		/// <summary>
		/// Entry Type.
		/// </summary>
		public string EntryType {
			// Name entries are read straight from the dictionary on each access and need no cache
			// field.
			get { return GetName("Type"); }
			set { SetName("Type", value); }
		}

		/// <summary>
		/// Entry Subtype.
		/// </summary>
		public string EntrySubtype {
			get { return GetName("Subtype"); }
			set { SetName("Subtype", value); }
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<D3DViewElement> mEntryVA;
		/// <summary>
		/// Entry VA.
		/// </summary>
		public ArrayElement<D3DViewElement> EntryVA {
			get {
				// A missing entry leaves the field null, so the lookup runs again on the next
				// access.
				if(mEntryVA == null)
					mEntryVA = GetArrayElement<D3DViewElement>("VA", false, false, false);
				return mEntryVA;
			}
			set { mEntryVA = SetArrayElement<D3DViewElement>("VA", false, false, false, null, value); }
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryDV;
		/// <summary>
		/// Entry DV.
		/// </summary>
		public Element EntryDV {
			get {
				if(mEntryDV == null) {
					// The raw atom is wrapped while its resolved value picks the type. For
					// example, a reference to a number becomes a plain Element around the
					// reference.
					var atom = DictAtom["DV"];
					var deref = Host.Resolve(atom);
					if(deref != null) {
						if(deref is NumAtom)
							mEntryDV = new Element(atom, Host);
						else if(deref is NameAtom)
							mEntryDV = new Element(atom, Host);
						else if(deref is StringAtom)
							mEntryDV = new Element(atom, Host);
						else
							mEntryDV = GetElement<D3DViewElement>("DV", false);
					}
				}
				return mEntryDV;
			}
			set {
				// Numbers, names, strings and other non-view elements go through the autodetect
				// factory, a D3DViewElement is stored with no factory, and null removes the entry.
				if(value != null && value.Atom is NumAtom)
					mEntryDV = SetElement<Element>("DV", false, ElementFactories.AutodetectFactory, value);
			else
				if(value != null && value.Atom is NameAtom)
					mEntryDV = SetElement<Element>("DV", false, ElementFactories.AutodetectFactory, value);
			else
				if(value != null && value.Atom is StringAtom)
					mEntryDV = SetElement<Element>("DV", false, ElementFactories.AutodetectFactory, value);
			else
				if(value is D3DViewElement)
					mEntryDV = SetElement<D3DViewElement>("DV", false, null, value as D3DViewElement);
			else
				if(value != null)
					mEntryDV = SetElement<Element>("DV", false, ElementFactories.AutodetectFactory, value);
			else
					mEntryDV = SetElement<Element>("DV", false, null, null);
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected NameTreeNodeElement<Element> mEntryResources;
		/// <summary>
		/// Entry Resources.
		/// </summary>
		public NameTreeNodeElement<Element> EntryResources {
			get {
				if(mEntryResources == null) {
					mEntryResources = GetElement<NameTreeNodeElement<Element>>("Resources", false);
					if(mEntryResources != null)
						mEntryResources.ElementFactory = null;
				}
				return mEntryResources;
			}
			set { mEntryResources = SetElement<NameTreeNodeElement<Element>>("Resources", false, null, value); }
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected StreamElement mEntryOnInstantiate;
		/// <summary>
		/// Entry OnInstantiate.
		/// </summary>
		public StreamElement EntryOnInstantiate {
			get {
				if(mEntryOnInstantiate == null)
					mEntryOnInstantiate = GetElement<StreamElement>("OnInstantiate", true);
				return mEntryOnInstantiate;
			}
			set { mEntryOnInstantiate = SetElement<StreamElement>("OnInstantiate", true, null, value); }
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected D3DAnimationStyleElement mEntryAN;
		/// <summary>
		/// Entry AN.
		/// </summary>
		public D3DAnimationStyleElement EntryAN {
			get {
				if(mEntryAN == null)
					mEntryAN = GetElement<D3DAnimationStyleElement>("AN", false);
				return mEntryAN;
			}
			set { mEntryAN = SetElement<D3DAnimationStyleElement>("AN", false, null, value); }
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ColorSpaceElement mEntryColorSpace;
		/// <summary>
		/// Entry ColorSpace.
		/// </summary>
		public ColorSpaceElement EntryColorSpace {
			get {
				if(mEntryColorSpace == null)
					mEntryColorSpace = GetElement<ColorSpaceElement>("ColorSpace", false, ElementFactories.ColorSpaceFactory);
				return mEntryColorSpace;
			}
			set { mEntryColorSpace = SetElement<ColorSpaceElement>("ColorSpace", false, ElementFactories.ColorSpaceFactory, value); }
		}
		#endregion


		#region Element cache
		#pragma warning disable 1591

		/// <summary>
		/// All six cached entry fields are reset, so the next access to each rereads the current
		/// dictionary.
		/// </summary>
		public override void ClearCache() {
			base.ClearCache();
			mEntryVA = null;
			mEntryDV = null;
			mEntryResources = null;
			mEntryOnInstantiate = null;
			mEntryAN = null;
			mEntryColorSpace = null;
		}
		#pragma warning restore 1591
		#endregion
	}
}
