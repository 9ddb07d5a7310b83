using System;

namespace WebAlvetor.ABCpdf13.Elements
{
    /// <summary>Class implementing a generic document Collection Subitem structure as described in section 2.3.5.5, "Collection Item Dictionaries", of PDF
    /// 1.7 Extension Level 3.
    /// </summary>
    public class CollectionSubItemElement : Element
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public CollectionSubItemElement()
        {
        }

        /// <summary>
        /// Constructor. Creates an CollectionSubItemElement with the specified atom and host.
        /// </summary>
        /// <param name="atom">The atom representing, or containing, this element</param>
        /// <param name="host">The host document that this element belongs to</param>
        /// <remarks>
        /// Atom and host must be such that the created element can access its parent, if it has one.
        /// </remarks>
        public CollectionSubItemElement(Atoms.Atom atom, Objects.IndirectObject host)
            : this()
        {
            // When Assign rejects the atom the constructor throws.
            if (!Assign(atom, host))
                throw new System.ArgumentException(am.bkj(1512992882));
        }

        /// <summary>
        /// Constructor. Creates an CollectionSubItemElement from the specified indirect object.
        /// </summary>
        /// <param name="obj">An indirect object from which to create the element</param>
        public CollectionSubItemElement(Objects.IndirectObject obj)
            : this()
        {
            if (!Assign(obj))
                throw new System.ArgumentException(am.bkj(1512992830));
        }

        /// <summary>
        /// Constructor. Creates an CollectionSubItemElement with the specified relation element, optionally being indirect.
        /// </summary>
        /// <param name="relation">A relation element; it can be any element deriving from WebAlvetor.ABCpdf13.Elements.Element but is commonly a WebAlvetor.ABCpdf13.Elements.SpecialElement.</param>
        /// <param name="options">Creation options, if this is WebAlvetor.ABCpdf13.Elements.CreationOptions.Indirect the created element is indirect.</param>
        public CollectionSubItemElement(Element relation, CreationOptions options = CreationOptions.Default)
            : this()
        {
            if (options == Elements.CreationOptions.Indirect)
                Indirect = true;
            if (options == Elements.CreationOptions.Direct)
                Indirect = false;
            Create(relation.Host);
        }

        /// <summary>Assign a CollectionSubItemElement to the implementing object. Called by implementing class's constructor.</summary>
        /// <param name="atom">The pdf atom (could be a pdf dictionary (DictAtom) or reference to a dictionary (RefAtom))</param>
        /// <param name="host">The pdf object (file) to which this element belongs</param>
        public override bool Assign(Atoms.Atom atom, Objects.IndirectObject host)
        {
            // Only a dictionary atom is accepted once the base Assign succeeds.
            return base.Assign(atom, host) && Atom is Atoms.DictAtom;
        }

        /// <summary>
        /// Deep copy CollectionSubItemElement. By default the copy is direct, even if the original is indirect. Override ElementsOptions.CloneBehaviorMode
        /// to alter behavior so that cloning an indirect element reurns an inidrect element.</summary>
        /// <returns>A new CollectionSubItemElement</returns>
        public override object Clone()
        {
            return Element.Clone<CollectionSubItemElement>(this, Indirect);
        }

        /// <inheritdoc/>
        public override PDFVersion GetEntryVersion(string entry)
        {
            var version = base.GetEntryVersion(entry);
            if (version != PDFVersion.Undefined)
                return version;
            // Keys not listed here stay Undefined.
            if (entry == am.bkj(1512978064)) version = PDFVersion.PDF10;
            else if (entry == am.bkj(1512994389)) version = PDFVersion.PDF10;
            else if (entry == am.bkj(1512964928)) version = PDFVersion.PDF10;
            return version;
        }

        /// <inheritdoc/>
        public override void Validate(Validation validation)
        {
            try
            {
                if (!validation.Start(this))
                    return;
                base.Validate(validation);
                ValidationContext = validation;
                validation.Start(am.bkj(1512978064));
                string s0 = EntryType;
                if (s0 != am.bkj(1512992098) && s0 != null)
                    validation.ReportIncorrectEntryValue(s0);
                validation.Start(am.bkj(1512994389));
                Element e1 = EntryD;
                // Both type checks run independently. Each value is read but never compared
                // against anything.
                if ((e1 != null) && (e1.Atom is Atoms.NumAtom))
                {
                    double d2 = ((Atoms.NumAtom)e1.Atom).Real;
                }
                if ((e1 != null) && (e1.Atom is Atoms.StringAtom))
                {
                    string s3 = ((Atoms.StringAtom)e1.Atom).Text;
                }
                // The P entry is read only, so a malformed string surfaces solely through the
                // catch.
                validation.Start(am.bkj(1512964928));
                string s4 = EntryP;
            }
            catch (Exception exception)
            {
                validation.ReportException(this, exception);
            }
            finally
            {
                ValidationContext = null;
                validation.Finish(this);
            }
        }

        /// <summary>The Type entry in the dictionary. This entry's value is always Literals.CollectionSubitem.</summary>
        public string EntryType
        {
            get
            {
                return GetName(am.bkj(1512978064));
            }
            set
            {
                SetName(am.bkj(1512978064), value);
            }
        }

        /// <summary>Typed representation of D from PDF 1.7 Extension Level 3 Specification</summary>
        public Element EntryD
        {
            get
            {
                if (mEntryD == null)
                {
                    // The unresolved atom is kept for the element, so a reference stays a
                    // reference. The resolved atom is used only for the type test.
                    Atoms.Atom atomResult = DictAtom[am.bkj(1512994389)];
                    Atoms.Atom atom0 = Host.Resolve(atomResult);
                    if (atom0 != null)
                    {
                        // Any other atom type leaves the cache null, so the getter returns null
                        // and looks the entry up again on every call.
                        if (atom0 is Atoms.NumAtom)
                            mEntryD = new Element(atomResult, Host);
                        else if (atom0 is Atoms.StringAtom)
                            mEntryD = new Element(atomResult, Host);
                    }
                }
                return mEntryD;
            }
            set
            {
                // Every non-null value takes the same SetElement path, whatever its atom type.
                if ((value != null) && (value.Atom is Atoms.NumAtom))
                {
                    mEntryD = SetElement<Element>(am.bkj(1512994389), false, ElementFactories.AutodetectFactory, value);
                    return;
                }
                if ((value != null) && (value.Atom is Atoms.StringAtom))
                {
                    mEntryD = SetElement<Element>(am.bkj(1512994389), false, ElementFactories.AutodetectFactory, value);
                    return;
                }
                if (value != null)
                {
                    mEntryD = SetElement<Element>(am.bkj(1512994389), false, ElementFactories.AutodetectFactory, value);
                    return;
                }
                // A null value goes through SetElement with no factory and no element.
                mEntryD = SetElement<Element>(am.bkj(1512994389), false, (Element.Factory)null, (Element)null);
            }
        }

        /// <summary>Typed representation of P from PDF 1.7 Extension Level 3 Specification</summary>
        public string EntryP
        {
            get
            {
                return GetString(am.bkj(1512964928));
            }
            set
            {
                SetString(am.bkj(1512964928), value);
            }
        }

        /// <inheritdoc/>
        public override void ClearCache()
        {
            base.ClearCache();
            // Clearing the cache forces the next EntryD read to look at the dictionary again.
            mEntryD = null;
        }
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected Element mEntryD;
    }
}
