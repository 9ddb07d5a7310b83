/*
 * Wraps a link annotation dictionary from a PDF, giving typed access to its entries and checking
 * them during validation. Element-valued entries (EntryA, EntryDest, EntryPA, EntryQuadPoints,
 * EntryBS) are read from the underlying dictionary on first access and kept in protected fields
 * until a setter replaces them or ClearCache drops them. EntryH is read straight from the
 * dictionary every time. Validate runs base.Validate first, then visits each entry in a fixed
 * order, calling validation.Start for the entry before reading it. GetEntryVersion and
 * GetRequiredEntries extend the base class answers with this subtype's own keys.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements
{
	#region Public Classes

	/// <include file='XmlReference.xml' path='references/class[@name="LinkAnnotationElement"]/*'/> 
	public class LinkAnnotationElement : AnnotationElement
	{
		#region Public Methods

		/// <include file='XmlReference.xml' path='references/method[@name="LinkAnnotationElementMeta_LinkAnnotationElement_None"]/*'/>
		/// <include file='XmlReference.xml' path='references/method[@name="LinkAnnotationElementMeta_LinkAnnotationElement_None"]/example'/>
		public LinkAnnotationElement()
		{
			// New link annotations default to being indirect objects; the relation constructor can
			// override this.
			Indirect = true;
		}

		/// <include file='XmlReference.xml' path='references/method[@name="LinkAnnotationElementMeta_LinkAnnotationElement_Atom_IndirectObject"]/*'/>
		/// <include file='XmlReference.xml' path='references/method[@name="LinkAnnotationElementMeta_LinkAnnotationElement_Atom_IndirectObject"]/example'/>
        public LinkAnnotationElement(Atom atom, IndirectObject host) : this()
		{
			// Assign returns false when the atom cannot be taken as this element, and the
			// constructor turns that into an ArgumentException instead of leaving a half-built
			// element.
			if(!Assign(atom, host)) throw new ArgumentException(am.bkj(1512992882));
		}

		/// <include file='XmlReference.xml' path='references/method[@name="LinkAnnotationElementMeta_LinkAnnotationElement_IndirectObject"]/*'/>
		/// <include file='XmlReference.xml' path='references/method[@name="LinkAnnotationElementMeta_LinkAnnotationElement_IndirectObject"]/example'/>
        public LinkAnnotationElement(IndirectObject obj) : this()
		{
			// Same rule for an existing indirect object: a failed Assign throws rather than
			// handing back an unusable element.
			if(!Assign(obj)) throw new ArgumentException(am.bkj(1512992830));
		}

		/// <include file='XmlReference.xml' path='references/method[@name="LinkAnnotationElementMeta_LinkAnnotationElement_Element_CreationOptions"]/*'/>
		/// <include file='XmlReference.xml' path='references/method[@name="LinkAnnotationElementMeta_LinkAnnotationElement_Element_CreationOptions"]/example'/>
		public LinkAnnotationElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			// With CreationOptions.Default neither branch runs, so Indirect stays true from the
			// parameterless constructor; only the explicit Indirect or Direct option changes it.
			if(options == CreationOptions.Indirect) Indirect = true;
			if(options == CreationOptions.Direct) Indirect = false;
			// The new dictionary is created in the relation's host, so relation must not be null;
			// a null relation throws NullReferenceException when Host is read.
			Create(relation.Host);
		}

		/// <include file='XmlReference.xml' path='references/method[@name="LinkAnnotationElementMeta_Clone"]/*'/>
		/// <include file='XmlReference.xml' path='references/method[@name="LinkAnnotationElementMeta_Clone"]/example'/>
		public override object Clone()
		{
			// The current Indirect flag is passed along, so the copy is created as indirect or
			// direct in the same way as this element.
			return Element.Clone<LinkAnnotationElement>(this, Indirect);
		}
		#endregion

		#region Protected Methods

		/// <exclude/>
		internal override void GetRequiredEntries(List<string> entries)
		{
			// Base entries come first; this subtype then adds one key of its own, the same key
			// that Validate checks under Subtype and reports as missing when absent.
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[]{am.bkj(1512964490)});
		}

		/// <exclude/>
		public override PDFVersion GetEntryVersion(string entry)
		{
			// The base class is asked first and its answer wins whenever it knows the entry, so
			// only entries unknown to the base reach the checks below.
			PDFVersion version = base.GetEntryVersion(entry);
			if(version != PDFVersion.None)
				return version;
			// The keys match those used by the properties: for example, the key read by
			// EntryQuadPoints maps to PDF16 and the one read by EntryH to PDF12. An entry matching
			// none of them keeps the None returned by the base.
			if(entry == am.bkj(1512964490)) version = PDFVersion.PDF10;
			if(entry == am.bkj(1512987307)) version = PDFVersion.PDF11;
			if(entry == am.bkj(1513008451)) version = PDFVersion.PDF10;
			if(entry == am.bkj(1512991810)) version = PDFVersion.PDF12;
			if(entry == am.bkj(1513008478)) version = PDFVersion.PDF13;
			if(entry == am.bkj(1513008471)) version = PDFVersion.PDF16;
			if(entry == am.bkj(1512992600)) version = PDFVersion.PDF16;
			return version;
		}

		/// <include file='XmlReference.xml' path='references/method[@name="LinkAnnotationElementMeta_Validate"]/*'/>
		/// <include file='XmlReference.xml' path='references/method[@name="LinkAnnotationElementMeta_Validate"]/example'/>
		public override void Validate(Validation validation)
		{
			try 
			{
				// When Start declines the element, the early return still passes through the
				// finally block, so Finish is called and ValidationContext is cleared on every
				// path.
				if(!validation.Start(this)) return;
				
				base.Validate(validation);

				// This is set after base.Validate, so the property reads below run with this
				// validation as their context; the finally block resets it to null.
				ValidationContext = validation;

				// Subtype 
				validation.Start(am.bkj(1512964490));
				string? eSubtype = EntrySubtype;
				// An absent Subtype is reported as missing, and a present value other than the
				// expected name is reported as incorrect, so a null value never gets both reports.
				if(eSubtype == null) validation.ReportMissingRequiredEntry();
				if(eSubtype != am.bkj(1512976252) && eSubtype != null) validation.ReportIncorrectEntryValue(eSubtype);

				// A A action that is performed when the link annotation is activated. 
				validation.Start(am.bkj(1512987307));
				ActionElement? eA = EntryA;
				// Only a present action is validated; an absent one is not reported here.
				if(eA != null) eA.Validate(validation);

				// Dest 
				validation.Start(am.bkj(1513008451));
				Element? eDest = EntryDest;
				// The name or string text is read and discarded; if reading it throws, the
				// exception lands in the catch block below and is reported against this
				// annotation.
				if(eDest != null && eDest.Atom is NameAtom) {string dummy = ((NameAtom)eDest.Atom).Text;}
				if(eDest != null && eDest.Atom is StringAtom) {string dummy = ((StringAtom)eDest.Atom).Text;}
				// Whatever EntryDest returned, whether a plain name or string wrapper or a
				// destination element, gets its own Validate call.
				if(eDest != null) eDest.Validate(validation);

				// H The annotation's highlighting mode, the visual effect that shall be used when the mouse button is pressed or held down inside its active area. 
				validation.Start(am.bkj(1512991810));
				string? eH = EntryH;
				// H is accepted when it is absent or equal to one of four names; any other value
				// is reported with its text.
				if(eH != am.bkj(1512993842) && eH != am.bkj(1512993850) && eH != am.bkj(1512994265) && eH != am.bkj(1512964928) && eH != null) validation.ReportIncorrectEntryValue(eH);

				// PA A URI action formerly associated with this annotation. 
				validation.Start(am.bkj(1513008478));
				UriActionElement? ePA = EntryPA;
				if(ePA != null) ePA.Validate(validation);

				// QuadPoints An array of 8 x n numbers specifying the coordinates of n quadrilaterals in default user space that comprise the region in which the link should be activated. 
				validation.Start(am.bkj(1513008471));
				IList<double>? eQuadPoints = EntryQuadPoints;
				if(eQuadPoints != null)
				{
					int eQuadPointsCount = eQuadPoints.Count;
					try
					{
						// The cached array wrapper is the same object as eQuadPoints and carries
						// this validation while each number is read. The finally block clears it
						// even if a read throws.
						mEntryQuadPoints.ValidationContext = ValidationContext;
						for(int eQuadPointsIndex=0; eQuadPointsIndex<eQuadPointsCount; eQuadPointsIndex++) {double dummy = eQuadPoints[eQuadPointsIndex];}
					}
					finally
					{
						mEntryQuadPoints.ValidationContext = null;
					}
				}

				// BS A border style dictionary specifying the width and dash pattern that shall be used in drawing the annotation’s border. 
				validation.Start(am.bkj(1512992600));
				BorderStyleElement? eBS = EntryBS;
				if(eBS != null) eBS.Validate(validation);
			}
			catch(Exception e)
			{
				// Any exception from reading or checking entries is reported against this element
				// instead of escaping Validate, so the checks after the failing one are skipped
				// but the caller continues.
				validation.ReportException(this, e);
			}
			finally 
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		#endregion

		#region Public Properties

		/// <include file='XmlReference.xml' path='references/property[@name="LinkAnnotationElementMeta_EntryA"]/*'/>
		/// <include file='XmlReference.xml' path='references/property[@name="LinkAnnotationElementMeta_EntryA"]/example'/>
		public ActionElement? EntryA
		{
			get 
			{
				if(mEntryA == null)
				{
                    // The lookup runs only while the cache is null, so if it returns null it is
                    // repeated on the next read. The element is built through
                    // ElementFactories.AutodetectFactory rather than as a fixed type.
                    mEntryA = GetElement<ActionElement>(am.bkj(1512987307), required:false, factory: ElementFactories.AutodetectFactory);
				}
				return mEntryA;
			}
			// The cache holds SetElement's return value, so the next get returns it without
			// another lookup.
			set {mEntryA = SetElement<ActionElement>(am.bkj(1512987307), required:false, factory:ElementFactories.AutodetectFactory, obj:value);}
		}

		/// <include file='XmlReference.xml' path='references/property[@name="LinkAnnotationElementMeta_EntryDest"]/*'/>
		/// <include file='XmlReference.xml' path='references/property[@name="LinkAnnotationElementMeta_EntryDest"]/example'/>
		public Element? EntryDest
		{
			get 
			{
				if(mEntryDest == null)
				{
                    // The raw entry is kept alongside its resolved form. The resolved atom decides
                    // the case, but the wrapper is built on the raw atom, so a reference to a name
                    // or string stays a reference.
                    Atom? dictAtom = DictAtom[am.bkj(1513008451)];
                    Atom? resolvedAtom = Host.Resolve(dictAtom);

                    if(resolvedAtom != null)
                    {
                        // A name or string destination gets a plain Element, because only other
                        // values go through the DestinationElement lookup below. The
                        // null-forgiving operator relies on a non-null resolved atom implying a
                        // non-null raw one.
                        if (resolvedAtom is NameAtom) return mEntryDest = new Element(dictAtom!, Host);
                        if (resolvedAtom is StringAtom) return mEntryDest = new Element(dictAtom!, Host);
                    }

                    // Anything else, including an absent entry, goes through GetElement. If that
                    // returns null, the cache stays null and the next read repeats the lookup.
                    mEntryDest = GetElement<DestinationElement>(am.bkj(1513008451), required:false, factory: ElementFactories.AutodetectFactory);
				}
				return mEntryDest;
			}
			set 
			{
                // The cases are tested in order, so an element whose atom is a name or string is
                // stored as a plain Element even when it is a DestinationElement.
                switch(value)
                {
                    case null:
                        mEntryDest = SetElement<Element>(am.bkj(1513008451), required:false, factory:(Factory?)null, obj:null);
                        break;
                    case { Atom: NameAtom _ }:
                        mEntryDest = SetElement<Element>(am.bkj(1513008451), required:false, factory:ElementFactories.AutodetectFactory, obj:value);
                        break;
                    case { Atom: StringAtom _ }:
                        mEntryDest = SetElement<Element>(am.bkj(1513008451), required:false, factory:ElementFactories.AutodetectFactory, obj:value);
                        break;
                    case DestinationElement destinationElement:
                        // Only a DestinationElement whose atom is neither a name nor a string is
                        // stored under the DestinationElement type; every other element falls to
                        // the default case as a plain Element.
                        mEntryDest = SetElement<DestinationElement>(am.bkj(1513008451), required:false, factory:ElementFactories.AutodetectFactory, obj:destinationElement);
                        break;
                    default:
                        mEntryDest = SetElement<Element>(am.bkj(1513008451), required:false, factory:ElementFactories.AutodetectFactory, obj:value);
                        break;
                }		
            }
		}		

		/// <include file='XmlReference.xml' path='references/property[@name="LinkAnnotationElementMeta_EntryH"]/*'/>
		/// <include file='XmlReference.xml' path='references/property[@name="LinkAnnotationElementMeta_EntryH"]/example'/>
		public string? EntryH
		{
			// This entry is not cached, so there is nothing for ClearCache to reset.
			get {return GetName(am.bkj(1512991810));}
			set {SetName(am.bkj(1512991810), value);}
		}

		/// <include file='XmlReference.xml' path='references/property[@name="LinkAnnotationElementMeta_EntryPA"]/*'/>
		/// <include file='XmlReference.xml' path='references/property[@name="LinkAnnotationElementMeta_EntryPA"]/example'/>
		public UriActionElement? EntryPA
		{
			get 
			{
				if(mEntryPA == null)
				{
                    // Unlike EntryA, no factory is passed, so the entry is read as a
                    // UriActionElement directly.
                    mEntryPA = GetElement<UriActionElement>(am.bkj(1513008478), required:false);
				}
				return mEntryPA;
			}
			set {mEntryPA = SetElement<UriActionElement>(am.bkj(1513008478), required:false, factory:null, obj:value);}
		}

		/// <include file='XmlReference.xml' path='references/property[@name="LinkAnnotationElementMeta_EntryQuadPoints"]/*'/>
		/// <include file='XmlReference.xml' path='references/property[@name="LinkAnnotationElementMeta_EntryQuadPoints"]/example'/>
		public IList<double>? EntryQuadPoints
		{
			get 
			{
				if(mEntryQuadPoints == null)
				{
					// The array is read as numbers and wrapped in an AtomicArrayElement, which
					// Validate also uses to attach its context.
					mEntryQuadPoints = GetAtomicArrayElement<double>(am.bkj(1513008471), required:false, type:AtomicTypes.Numbers);
				}
				return mEntryQuadPoints;
			}
			// The current cached wrapper is passed into SetAtomicArrayElement together with the
			// new values, and the returned wrapper becomes the new cache.
			set {mEntryQuadPoints = SetAtomicArrayElement<double>(am.bkj(1513008471), AtomicTypes.Numbers, mEntryQuadPoints, value);}
		}

		/// <include file='XmlReference.xml' path='references/property[@name="LinkAnnotationElementMeta_EntryBS"]/*'/>
		/// <include file='XmlReference.xml' path='references/property[@name="LinkAnnotationElementMeta_EntryBS"]/example'/>
		public BorderStyleElement? EntryBS
		{
			get 
			{
				if(mEntryBS == null)
				{
                    // This is read like EntryPA, without a factory, and cached after the first
                    // non-null result.
                    mEntryBS = GetElement<BorderStyleElement>(am.bkj(1512992600), required:false);
				}
				return mEntryBS;
			}
			set {mEntryBS = SetElement<BorderStyleElement>(am.bkj(1512992600), required:false, factory:null, obj:value);}
		}
		#endregion
		
		#region Private Fields

		/// <include file='XmlReference.xml' path='references/variable[@name="LinkAnnotationElementMeta_mEntryA"]/*'/>
		/// <include file='XmlReference.xml' path='references/variable[@name="LinkAnnotationElementMeta_mEntryA"]/example'/>
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected ActionElement? mEntryA;

		/// <include file='XmlReference.xml' path='references/variable[@name="LinkAnnotationElementMeta_mEntryDest"]/*'/>
		/// <include file='XmlReference.xml' path='references/variable[@name="LinkAnnotationElementMeta_mEntryDest"]/example'/>
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected Element? mEntryDest;

		/// <include file='XmlReference.xml' path='references/variable[@name="LinkAnnotationElementMeta_mEntryPA"]/*'/>
		/// <include file='XmlReference.xml' path='references/variable[@name="LinkAnnotationElementMeta_mEntryPA"]/example'/>
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected UriActionElement? mEntryPA;

		/// <include file='XmlReference.xml' path='references/variable[@name="LinkAnnotationElementMeta_mEntryQuadPoints"]/*'/>
		/// <include file='XmlReference.xml' path='references/variable[@name="LinkAnnotationElementMeta_mEntryQuadPoints"]/example'/>
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<double>? mEntryQuadPoints;

		/// <include file='XmlReference.xml' path='references/variable[@name="LinkAnnotationElementMeta_mEntryBS"]/*'/>
		/// <include file='XmlReference.xml' path='references/variable[@name="LinkAnnotationElementMeta_mEntryBS"]/example'/>
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected BorderStyleElement? mEntryBS;
    #endregion

    #region Internal Methods

    /// <exclude/>
    public override void ClearCache()
		{
			// Base caches are cleared first; then every cached wrapper is dropped, so each getter
			// reads the dictionary again on its next access.
			base.ClearCache();

			mEntryA = null;
			mEntryDest = null;
			mEntryPA = null;
			mEntryQuadPoints = null;
			mEntryBS = null;
		}
		#endregion
	}
	#endregion
}
