/*
 * Wraps a dictionary atom as a typed field element and exposes each of its entries through an
 * Entry property that reads from and writes to the underlying DictAtom. Name, string and number
 * entries are read again on every access. Entries that become child elements (Parent, Kids, V, DV,
 * AA, RV, Opt) are built once and cached in protected fields until ClearCache drops them. Validate
 * checks the entries in a fixed order through those same properties and passes on to the widget
 * annotation and to child fields. GetEntryVersion asks the base class first, then the widget, and
 * only then uses its own table.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Diagnostics;
using WebAlvetor.ABCpdf12;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;
using WebAlvetor.ABCpdf12.Targets;

namespace WebAlvetor.ABCpdf12.Elements
{
	public class FieldElement : Element
	{
		/// <summary>
		/// Cache for EntryParent. Null means the entry has not been read yet or is absent, so the
		/// getter looks in the dictionary again.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected FieldElement mEntryParent;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<FieldElement> mEntryKids;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryV;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryDV;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected FormFieldAdditionalActionsElement mEntryAA;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryRV;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<Element> mEntryOpt;

		/// <summary>
		/// Field elements start out indirect. The CreationOptions constructor changes this only for
		/// Indirect or Direct, so Default keeps the element indirect.
		/// </summary>
		public FieldElement()
			: base()
		{
			Indirect = true;
		}

		/// <summary>
		/// Throws ArgumentException when Assign rejects the atom; the override below rejects
		/// anything that is not a dictionary.
		/// </summary>
		public FieldElement(Atom atom, IndirectObject host)
			: this()
		{
			if (!Assign(atom, host))
				throw new ArgumentException(am.bkj(1512992882));
		}

		public FieldElement(IndirectObject obj)
			: this()
		{
			if (!Assign(obj))
				throw new ArgumentException(am.bkj(1512992830));
		}

		public FieldElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this()
		{
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;
			// Only the host of relation is used; relation is not otherwise stored or linked.
			Create(relation.Host);
		}

		public override bool Assign(Atom atom, IndirectObject host)
		{
			// The dictionary test runs only after base.Assign succeeds, and a non-dictionary atom
			// makes the result false.
			return base.Assign(atom, host) && (Atom as DictAtom) != null;
		}

		public override object Clone()
		{
			return Clone<FieldElement>(this, Indirect);
		}

		internal override void GetRequiredEntries(List<string> entries)
		{
			// This class's required keys are appended after the base class's, so the list builds
			// up along the inheritance chain.
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[]
				{
					am.bkj(1513010832),
					am.bkj(1512976456),
					am.bkj(1512965796),
					am.bkj(1513010233),
				});
		}

		public override PDFVersion GetEntryVersion(string entry)
		{
			// A non-zero version from the base class wins. Otherwise the widget annotation's
			// answer is used, and only after that this class's table. An entry unknown to all
			// three falls through every branch and returns 0. For example, the key read by EntryQ
			// yields PDF10 when the base and the widget both answer 0.
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != 0)
				return version;

			WidgetAnnotationElement widgetElement = WidgetAnnotationElement;
			if (widgetElement != null)
			{
				version = widgetElement.GetEntryVersion(entry);
				if (version != 0)
					return version;
			}

			// The keys read by EntryFT, EntryParent, EntryKids, EntryT, EntryFf, EntryV, EntryDV,
			// EntryDA, EntryQ and EntryMaxLen map to PDF10. EntryTU and EntryTM map to PDF13,
			// EntryAA to PDF12, EntryDS and EntryRV to PDF15, and EntryOpt to PDF14.
			if (entry == am.bkj(1513010832)
				|| entry == am.bkj(1512976456)
				|| entry == am.bkj(1512965796)
				|| entry == am.bkj(1512991442)
				|| entry == am.bkj(1512992682)
				|| entry == am.bkj(1512991402)
				|| entry == am.bkj(1512998212)
				|| entry == am.bkj(1513010233)
				|| entry == am.bkj(1513010179)
				|| entry == am.bkj(1513010230))
				version = PDFVersion.PDF10;
			else if (entry == am.bkj(1513011918)
				|| entry == am.bkj(1512998731))
				version = PDFVersion.PDF13;
			else if (entry == am.bkj(1512990803))
				version = PDFVersion.PDF12;
			else if (entry == am.bkj(1513011559)
				|| entry == am.bkj(1513010384))
				version = PDFVersion.PDF15;
			else if (entry == am.bkj(1512980459))
				version = PDFVersion.PDF14;

			return version;
		}

		public override void Validate(Element.Validation validation)
		{
			try
			{
				// Returning here still runs the finally block, so Finish is called and
				// ValidationContext is cleared even when Start declines this element.
				if (!validation.Start(this))
					return;
				base.Validate(validation);
				// Set after base.Validate so the child arrays below can borrow it. The finally
				// block resets it, so the context does not outlive this call.
				ValidationContext = validation;

				// When a widget annotation is present, it is validated before any of this field's
				// own entries.
				var widgetElement = WidgetAnnotationElement;
				if (widgetElement != null)
					widgetElement.Validate(validation);

				validation.Start(am.bkj(1513010832));
				var entryFT = EntryFT;
				// An absent value (null) is accepted. Any other value outside the four listed
				// names is reported, and validation goes on to the next entry.
				if (entryFT != am.bkj(1513010790)
					&& entryFT != am.bkj(1513010793)
					&& entryFT != am.bkj(1513010812)
					&& entryFT != am.bkj(1513009901)
					&& entryFT != null)
					validation.ReportIncorrectEntryValue(entryFT);
				validation.Start(am.bkj(1512976456));
				var entryParent = EntryParent;
				if (entryParent != null)
					entryParent.Validate(validation);
				validation.Start(am.bkj(1512965796));
				var entryKids = EntryKids;
				if (entryKids != null)
				{
					int entryKidsCount = entryKids.Count;
					try
					{
						// After the getter has run, entryKids and mEntryKids are the same cached
						// array, so the context is set on the array being walked. Null items are
						// skipped.
						mEntryKids.ValidationContext = ValidationContext;
						for (int entryKidsR = 0; entryKidsR < entryKidsCount; entryKidsR++)
						{
							var entryKidsE = entryKids[entryKidsR];
							if (entryKidsE != null) entryKidsE.Validate(validation);
						}
					}
					finally
					{
						mEntryKids.ValidationContext = null;
					}
				}
				validation.Start(am.bkj(1512991442));
				var entryT = EntryT;
				validation.Start(am.bkj(1513011918));
				var entryTU = EntryTU;
				validation.Start(am.bkj(1512998731));
				var entryTM = EntryTM;
				validation.Start(am.bkj(1512992682));
				var entryFf = EntryFf;
				validation.Start(am.bkj(1512991402));
				var entryV = EntryV;
				if (entryV != null && (entryV.Atom as NameAtom) != null)
				{
					var entryVAtom = entryV.Atom as NameAtom;
					var entryVAtomText = entryVAtom.Text;
				}
				if (entryV != null && entryV.GetType().IsGenericType && entryV.GetType().GetGenericTypeDefinition() == typeof(AtomicArrayElement<>))
				{
					var entryVT = entryV as AtomicArrayElement<string>;
					if (entryVT != null)
					{
						int entryVTCount = entryVT.Count;
						for (int entryVTR = 0; entryVTR < entryVTCount; entryVTR++)
						{
							var entryVTE = entryVT[entryVTR];
						}
					}
				}
				// V is validated as whichever element type the EntryV getter chose for it.
				if (entryV != null) entryV.Validate(validation);
				validation.Start(am.bkj(1512998212));
				var entryDV = EntryDV;
				if (entryDV != null && (entryDV.Atom as NameAtom) != null)
				{
					var entryDVAtom = entryDV.Atom as NameAtom;
					var entryDVAtomText = entryDVAtom.Text;
				}
				if (entryDV != null && entryDV.GetType().IsGenericType && entryDV.GetType().GetGenericTypeDefinition() == typeof(AtomicArrayElement<>))
				{
					var entryDVT = entryDV as AtomicArrayElement<string>;
					if (entryDVT != null)
					{
						int entryDVTCount = entryDVT.Count;
						for (int entryDVTR = 0; entryDVTR < entryDVTCount; entryDVTR++)
						{
							var entryDVTE = entryDVT[entryDVTR];
						}
					}
				}
				if (entryDV != null) entryDV.Validate(validation);
				validation.Start(am.bkj(1512990803));
				var entryAA = EntryAA;
				if (entryAA != null)
					entryAA.Validate(validation);
				validation.Start(am.bkj(1513010233));
				var entryDA = EntryDA;
				validation.Start(am.bkj(1513010179));
				var entryQ = EntryQ;
				// EntryQ is nullable, so an absent entry makes both comparisons false and nothing
				// is reported. Values such as -1 or 3 are reported, while 0, 1 and 2 pass.
				if (entryQ < 0)
				{
					validation.ReportIncorrectEntryValue(entryQ.ToString());
				}
				if (entryQ > 2)
				{
					validation.ReportIncorrectEntryValue(entryQ.ToString());
				}
				validation.Start(am.bkj(1513011559));
				var entryDS = EntryDS;
				validation.Start(am.bkj(1513010384));
				var entryRV = EntryRV;
				if (entryRV != null && (entryRV.Atom as StringAtom) != null)
				{
					var entryRVAtom = entryRV.Atom as StringAtom;
					var entryRVAtomText = entryRVAtom.Text;
				}
				if (entryRV != null) entryRV.Validate(validation);
				validation.Start(am.bkj(1512980459));
				var entryOpt = EntryOpt;
				if (entryOpt != null)
				{
					int entryOptCount = entryOpt.Count;
					try
					{
						mEntryOpt.ValidationContext = ValidationContext;
						for (int entryOptR = 0; entryOptR < entryOptCount; entryOptR++)
						{
							var entryOptE = entryOpt[entryOptR];
							if (entryOptE != null) entryOptE.Validate(validation);
						}
					}
					finally
					{
						mEntryOpt.ValidationContext = null;
					}
				}
				validation.Start(am.bkj(1513010230));
				var entryMaxLen = EntryMaxLen;
			}
			catch (Exception x)
			{
				// Any exception, including one thrown by a getter on malformed data, is reported
				// against this element instead of propagating. The entries after the failing one
				// are then not checked.
				validation.ReportException(this, x);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		public WidgetAnnotationElement WidgetAnnotationElement
		{
			get
			{
				// This class keeps no copy, so each access calls GetWidgetElement again.
				return GetWidgetElement();
			}
		}
		public string EntryFT
		{
			get
			{
				// Read from the dictionary on each access; name, string and number entries are
				// never cached.
				string _result = GetName(am.bkj(1513010832));
				return _result;
			}
			set
			{
				SetName(am.bkj(1513010832), value);
			}
		}
		public FieldElement EntryParent
		{
			get
			{
				// Built once through FieldElementFromAtom and kept until ClearCache. A missing
				// entry leaves the field null, so later reads repeat the lookup.
				if (mEntryParent == null)
					mEntryParent = GetElement<FieldElement>(am.bkj(1512976456), false, ElementFactories.FieldElementFromAtom);
				FieldElement _result = mEntryParent;
				return _result;
			}
			set
			{
				// The cache is replaced with the return value of SetElement rather than with value
				// itself.
				mEntryParent = SetElement<FieldElement>(am.bkj(1512976456), false, ElementFactories.FieldElementFromAtom, value);
			}
		}
		public ArrayElement<FieldElement> EntryKids
		{
			get
			{
				if (mEntryKids == null)
					mEntryKids = GetArrayElement<FieldElement>(am.bkj(1512965796), true, false, false, ElementFactories.FieldElementFromAtom);
				ArrayElement<FieldElement> _result = mEntryKids;
				return _result;
			}
			set
			{
				mEntryKids = SetArrayElement<FieldElement>(am.bkj(1512965796), true, false, false, ElementFactories.FieldElementFromAtom, value);
			}
		}
		public string EntryT
		{
			get
			{
				string _result = GetString(am.bkj(1512991442));
				return _result;
			}
			set
			{
				SetString(am.bkj(1512991442), value);
			}
		}
		public string EntryTU
		{
			get
			{
				string _result = GetString(am.bkj(1513011918));
				return _result;
			}
			set
			{
				SetString(am.bkj(1513011918), value);
			}
		}
		public string EntryTM
		{
			get
			{
				string _result = GetString(am.bkj(1512998731));
				return _result;
			}
			set
			{
				SetString(am.bkj(1512998731), value);
			}
		}
		public int? EntryFf
		{
			get
			{
				int? _result = GetNum(am.bkj(1512992682));
				return _result;
			}
			set
			{
				SetNum(am.bkj(1512992682), value);
			}
		}
		public Element EntryV
		{
			get
			{
				if (mEntryV == null)
				{
					// vAtom holds the raw atom and v its resolved target. A reference is therefore
					// followed for the type test, but a name value is wrapped from the original
					// atom.
					Atom vAtom = DictAtom[am.bkj(1512991402)];
					Atom v = Host.Resolve(vAtom);
					if (v != null)
					{
						// The kind of the resolved atom picks the wrapper. A name becomes a plain
						// Element, and an array or string becomes an atomic string array. An
						// explicit null atom leaves the cache null. A dictionary holding any of
						// the three tested keys becomes a SignatureElement, and anything else is
						// read as a StreamElement. An absent entry also leaves the cache null, so
						// each read re-examines the dictionary.
						if (v as NameAtom != null)
							mEntryV = new Element(vAtom, Host);
						else if (v as ArrayAtom != null || v as StringAtom != null)
							mEntryV = GetAtomicArrayElement<string>(am.bkj(1512991402), true, AtomicTypes.Strings);
						else if (v as NullAtom != null)
							mEntryV = null;
						else if (v as DictAtom != null && (((DictAtom)v)[am.bkj(1512994790)] != null || ((DictAtom)v)[am.bkj(1513011110)] != null || ((DictAtom)v)[am.bkj(1513010317)] != null))
						{
							mEntryV = GetElement<SignatureElement>(am.bkj(1512991402), false, (Element.Factory)null);
						}
						else
							mEntryV = GetElement<StreamElement>(am.bkj(1512991402), false, (Element.Factory)null);
					}
				}
				Element _result = mEntryV;
				return _result;
			}
			set
			{
				// The branches test the given element in order: name atom, atomic string array,
				// explicit null atom, SignatureElement, StreamElement, then any other element. A
				// null value ends in the last branch, which passes a null element to SetElement.
				if (value != null && value.Atom as NameAtom != null)
					mEntryV = SetElement<Element>(am.bkj(1512991402), false, ElementFactories.AutodetectFactory, value);
				else if (value as AtomicArrayElement<string> != null)
					mEntryV = SetAtomicArrayElement<string>(am.bkj(1512991402), AtomicTypes.Strings, value as AtomicArrayElement<string>, (IList<string>)value);
				else if (value != null && value.Atom as NullAtom != null)
					mEntryV = SetElement<Element>(am.bkj(1512991402), false, (Element.Factory)null, value);
				else if (value as SignatureElement != null)
					mEntryV = SetElement<SignatureElement>(am.bkj(1512991402), false, (Element.Factory)null, value as SignatureElement);
				else if (value as StreamElement != null)
					mEntryV = SetElement<StreamElement>(am.bkj(1512991402), false, (Element.Factory)null, value as StreamElement);
				else if (value != null)
					mEntryV = SetElement<Element>(am.bkj(1512991402), false, ElementFactories.AutodetectFactory, value);
				else
					mEntryV = SetElement<Element>(am.bkj(1512991402), false, (Element.Factory)null, (Element)null);
			}
		}
		public Element EntryDV
		{
			get
			{
				if (mEntryDV == null)
				{
					// Same resolution and type choice as EntryV, applied to the key that EntryDV
					// reads.
					Atom vAtom = DictAtom[am.bkj(1512998212)];
					Atom v = Host.Resolve(vAtom);
					if (v != null)
					{
						if (v as NameAtom != null)
							mEntryDV = new Element(vAtom, Host);
						else if (v as ArrayAtom != null || v as StringAtom != null)
							mEntryDV = GetAtomicArrayElement<string>(am.bkj(1512998212), true, AtomicTypes.Strings);
						else if (v as NullAtom != null)
							mEntryDV = null;
						else if (v as DictAtom != null && (((DictAtom)v)[am.bkj(1512994790)] != null || ((DictAtom)v)[am.bkj(1513011110)] != null || ((DictAtom)v)[am.bkj(1513010317)] != null))
						{
							mEntryDV = GetElement<SignatureElement>(am.bkj(1512998212), false, (Element.Factory)null);
						}
						else
							mEntryDV = GetElement<StreamElement>(am.bkj(1512998212), false, (Element.Factory)null);
					}
				}
				Element _result = mEntryDV;
				return _result;
			}
			set
			{
				// Mirrors the EntryV setter for the key that EntryDV writes.
				if (value != null && value.Atom as NameAtom != null)
					mEntryDV = SetElement<Element>(am.bkj(1512998212), false, ElementFactories.AutodetectFactory, value);
				else if (value as AtomicArrayElement<string> != null)
					mEntryDV = SetAtomicArrayElement<string>(am.bkj(1512998212), AtomicTypes.Strings, value as AtomicArrayElement<string>, (IList<string>)value);
				else if (value != null && value.Atom as NullAtom != null)
					mEntryDV = SetElement<Element>(am.bkj(1512998212), false, (Element.Factory)null, value);
				else if (value as SignatureElement != null)
					mEntryDV = SetElement<SignatureElement>(am.bkj(1512998212), false, (Element.Factory)null, value as SignatureElement);
				else if (value as StreamElement != null)
					mEntryDV = SetElement<StreamElement>(am.bkj(1512998212), false, (Element.Factory)null, value as StreamElement);
				else if (value != null)
					mEntryDV = SetElement<Element>(am.bkj(1512998212), false, ElementFactories.AutodetectFactory, value);
				else
					mEntryDV = SetElement<Element>(am.bkj(1512998212), false, (Element.Factory)null, (Element)null);
			}
		}
		public FormFieldAdditionalActionsElement EntryAA
		{
			get
			{
				if (mEntryAA == null)
					mEntryAA = GetElement<FormFieldAdditionalActionsElement>(am.bkj(1512990803), false, (Element.Factory)null);
				FormFieldAdditionalActionsElement _result = mEntryAA;
				if (_result != null)
				{
					FormFieldAdditionalActionsElement entryAA = _result;
					// When this field has a widget annotation or an Owner, each get assigns a
					// fresh set of ten accepted keys to SomeEntriesOK. Reading the property
					// therefore changes state on the element it returns.
					if (WidgetAnnotationElement != null || Owner != null)
					{
						entryAA.SomeEntriesOK = new HashSet<string>()
						{
							am.bkj(1512994373),
							am.bkj(1512994397),
							am.bkj(1512994389),
							am.bkj(1512994349),
							am.bkj(1512994451),
							am.bkj(1512994408),
							am.bkj(1512994401),
							am.bkj(1512994430),
							am.bkj(1512994423),
							am.bkj(1512994380),
						};
					}
				}
				return _result;
			}
			set
			{
				// Assigning does not set SomeEntriesOK; that happens on the next get.
				mEntryAA = SetElement<FormFieldAdditionalActionsElement>(am.bkj(1512990803), false, (Element.Factory)null, value);
			}
		}
		public string EntryDA
		{
			get
			{
				string _result = GetString(am.bkj(1513010233));
				return _result;
			}
			set
			{
				SetString(am.bkj(1513010233), value);
			}
		}
		public int? EntryQ
		{
			get
			{
				int? _result = GetNum(am.bkj(1513010179));
				return _result;
			}
			set
			{
				SetNum(am.bkj(1513010179), value);
			}
		}
		public string EntryDS
		{
			get
			{
				string _result = GetString(am.bkj(1513011559));
				return _result;
			}
			set
			{
				SetString(am.bkj(1513011559), value);
			}
		}
		public Element EntryRV
		{
			get
			{
				if (mEntryRV == null)
				{
					Atom vAtom = DictAtom[am.bkj(1513010384)];
					Atom v = Host.Resolve(vAtom);
					if (v != null)
					{
						// A string value is wrapped as a plain Element over the unresolved atom.
						// Any other non-null value is read as a TextStreamElement.
						if (v as StringAtom != null)
							mEntryRV = new Element(vAtom, Host);
						else
							mEntryRV = GetElement<TextStreamElement>(am.bkj(1513010384), true, (Element.Factory)null);
					}
				}
				Element _result = mEntryRV;
				return _result;
			}
			set
			{
				// String atoms go through the autodetect factory. A TextStreamElement or any other
				// element is stored with the second argument true, and a null value with it false.
				if (value != null && value.Atom as StringAtom != null)
					mEntryRV = SetElement<Element>(am.bkj(1513010384), false, ElementFactories.AutodetectFactory, value);
				else if (value as TextStreamElement != null)
					mEntryRV = SetElement<TextStreamElement>(am.bkj(1513010384), true, (Element.Factory)null, value as TextStreamElement);
				else if (value != null)
					mEntryRV = SetElement<Element>(am.bkj(1513010384), true, ElementFactories.AutodetectFactory, value);
				else
					mEntryRV = SetElement<Element>(am.bkj(1513010384), false, (Element.Factory)null, (Element)null);
			}
		}
		public ArrayElement<Element> EntryOpt
		{
			get
			{
				if (mEntryOpt == null)
					mEntryOpt = GetArrayElement<Element>(am.bkj(1512980459), false, false, false, (Element.Factory)null);
				ArrayElement<Element> _result = mEntryOpt;
				return _result;
			}
			set
			{
				mEntryOpt = SetArrayElement<Element>(am.bkj(1512980459), false, false, false, (Element.Factory)null, value);
			}
		}
		public int? EntryMaxLen
		{
			get
			{
				int? _result = GetNum(am.bkj(1513010230));
				return _result;
			}
			set
			{
				SetNum(am.bkj(1513010230), value);
			}
		}

		public override void ClearCache()
		{
			// Drops every cached child element so that the next get rebuilds it from the
			// dictionary. Without this call, after the dictionary changes outside these setters,
			// the getters keep returning the earlier wrappers.
			base.ClearCache();
			mEntryParent = null;
			mEntryKids = null;
			mEntryV = null;
			mEntryDV = null;
			mEntryAA = null;
			mEntryRV = null;
			mEntryOpt = null;
		}
	}
}
