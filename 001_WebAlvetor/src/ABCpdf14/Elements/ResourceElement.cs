using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
using em = WebAlvetor.ABCpdf14.Elements.EntryNames;

namespace WebAlvetor.ABCpdf14.Elements
{
	/// <summary>
	/// A resource element.
	/// </summary>
	public class ResourceElement : Element
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected DictElement<GraphicsStateParameterElement> mEntryExtGState;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected DictElement<ColorSpaceElement> mEntryColorSpace;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected DictElement<PatternElement> mEntryPattern;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected DictElement<ShadingElement> mEntryShading;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected DictElement<XObjectElement> mEntryXObject;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected DictElement<FontElement> mEntryFont;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<string> mEntryProcSet;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected DictElement<Element> mEntryProperties;

		/// <summary>
		/// Constructs a new instance of the class.
		/// </summary>
		public ResourceElement() : base() {}
		/// <summary>
		/// Constructs a new instance of the class.
		/// </summary>
		/// <param name="atom">The atom to initialize with.</param>
		/// <param name="host">The host object from which the atom is drawn.</param>
		/// <exception cref = "ArgumentException">Throws if the atom is not compatible with this object type.</exception>
		/// <exception cref = "IndirectObjectHostNotFoundException">Throws if the atom is an IndirectAtom not owned by the host or the host cannot be resolved.</exception>
		/// <exception cref = "IndirectObjectZombieException">Throws if the atom is an IndirectAtom targeting a zombie object.</exception>
		public ResourceElement(Atom atom, IndirectObject host) : this() { if (!Assign(atom, host)) throw new ArgumentException(am._("InvalidAtom")); }
		/// <summary>
		/// Constructs a new instance of the class.
		/// </summary>
		/// <param name="obj">The indirect object to initialize with.</param>
		/// <exception cref = "ArgumentException">Throws if the atom is not compatible with this object type.</exception>
		public ResourceElement(IndirectObject obj) : this() { if (!Assign(obj)) throw new ArgumentException(am._("InvalidAtom")); }
		/// <summary>
		/// Manually constructs a new instance of the class.
		/// <para>Construction logic is conditional on options provided.</para>
		/// </summary>
		/// <param name="relation">An element to which this element is related.</param>
		/// <param name="options">Creation options.</param>
		/// <seealso cref="CreationOptions"/>
		public ResourceElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}

		/// <summary>
		/// Assigns element to atom and host.
    /// </summary>
    /// <param name="atom">Source atom.</param>
    /// <param name="host">Source host.</param>
    /// <returns>Whether assigned.</returns>
    public override bool Assign(Atom atom, IndirectObject host)
    {
      // Assignment fails for any atom that is not a dictionary, which makes the atom constructor
      // throw ArgumentException.
      return base.Assign(atom, host) && Atom is DictAtom;
    }

		/// <summary>
		/// Clones the element, with all its properties.
		/// </summary>
		/// <returns>A cloned copy of this element.</returns>
		public override object Clone() { return Element.Clone(this, Indirect); }

		/// <summary>
		/// Returns which version of PDF an entry was introduced.
    /// </summary>
    /// <param name="entry">Entry name.</param>
    /// <returns>Returns <see cref="PDFVersion"/>.</returns>
		public override PDFVersion GetEntryVersion(string entry)
		{
			var version = base.GetEntryVersion(entry);
			// Base-class entries win; this switch only covers names the base left Unspecified, and
			// unknown names stay Unspecified.
			if (version != PDFVersion.None) return version;
			switch(entry)
			{
				case("ExtGState"): return PDFVersion.PDF10;
				case("ColorSpace"): return PDFVersion.PDF10;
				case("Pattern"): return PDFVersion.PDF10;
				// Shading resources are the only ones here reported as later than PDF 1.0 apart
				// from Properties.
				case("Shading"): return PDFVersion.PDF13;
				case("XObject"): return PDFVersion.PDF10;
				case("Font"): return PDFVersion.PDF10;
				// The flags are combined, so ProcSet reports both its PDF 1.0 origin and its
				// deprecation in PDF 2.0.
				case("ProcSet"): return PDFVersion.PDF10 | PDFVersion.PDF20Deprecated;
				case("Properties"): return PDFVersion.PDF12; 
			}
			return version;
		}

		/// <summary>
		/// Checks all properties of this element - used internally when saving.
    /// </summary>
    /// <param name="validation">A validation context.</param>
		public override void Validate(Validation validation)
		{
			try
			{
				// If this element was already started the method returns early, yet the finally
				// block still calls Finish.
				if (!validation.Start(this)) return;
				base.Validate(validation);
				// The context is set after base validation so the base class runs with its own
				// context rather than this one.
				ValidationContext = validation;
				validation.Start("ExtGState");
				var entryExtGState = EntryExtGState;
				if (entryExtGState != null) {
					// Each named resource is validated in turn; null values are skipped without a
					// report.
					foreach (var pair in entryExtGState)
            if (pair.Value != null) pair.Value.Validate(validation);
				}
				validation.Start("ColorSpace");
				var entryColorSpace = EntryColorSpace;
				if (entryColorSpace != null) {
					foreach (var pair in entryColorSpace)
            if (pair.Value != null) pair.Value.Validate(validation);
				}
				validation.Start("Pattern");
				var entryPattern = EntryPattern;
				if (entryPattern != null) {
					foreach (var pair in entryPattern)
            if (pair.Value != null) pair.Value.Validate(validation);
				}
				validation.Start("Shading");
				var entryShading = EntryShading;
				if (entryShading != null) {
					foreach (var pair in entryShading)
            if (pair.Value != null) pair.Value.Validate(validation);
				}
				validation.Start("XObject");
				var entryXObject = EntryXObject;
				if (entryXObject != null) {
					foreach (var pair in entryXObject)
            if (pair.Value != null) pair.Value.Validate(validation);
				}
				validation.Start("Font");
				var entryFont = EntryFont;
				if (entryFont != null) {
					foreach (var pair in entryFont)
            if (pair.Value != null) pair.Value.Validate(validation);
				}
				validation.Start("ProcSet");
				var entryProcSet = EntryProcSet;
				if (entryProcSet != null) {
					int numProcSet = entryProcSet.Count;
					try
					{
						// ProcSet holds plain names, so the loop only reads each item; a read that
						// throws is caught below and reported as an exception.
						mEntryProcSet.ValidationContext = ValidationContext;
            // ReSharper disable once ForCanBeConvertedToForeach
            for (int i = 0; i < numProcSet; i++)
						{
              // ReSharper disable once UnusedVariable
							var procSetValue = entryProcSet[i];
						}
					}
					finally
					{
						// The finally block resets the array context even when an item read
						// throws.
						mEntryProcSet.ValidationContext = null;
					}
				}
				validation.Start("Properties");
				var entryProperties = EntryProperties;
				if (entryProperties != null) {
					foreach (var pair in entryProperties)
            if (pair.Value != null) pair.Value.Validate(validation);
				}
			}
			catch(Exception exception)
			{
				validation.ReportException(this, exception);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		/// <summary>
		/// The EntryExtGState dictionary object that maps resource names to corresponding values.
		/// </summary>
		public DictElement<GraphicsStateParameterElement> EntryExtGState 
		{
			get 
			{
        // Each dictionary is read lazily and cached; ClearCache resets every field so the next
        // access rebuilds from the atom.
        mEntryExtGState ??= GetDictElement<GraphicsStateParameterElement>(em.ExtGState, false, null);
				return mEntryExtGState;
			}
			set
			{
				mEntryExtGState = SetDictElement(em.ExtGState, false, null, value);
			}
		}

		/// <summary>
		/// The EntryColorSpace dictionary object that maps resource names to corresponding values.
		/// </summary>
		public DictElement<ColorSpaceElement> EntryColorSpace 
		{
			get 
			{
        // Colour spaces use their own factory because an entry may not be a plain dictionary the
        // autodetect path expects.
        mEntryColorSpace ??= GetDictElement<ColorSpaceElement>(em.ColorSpace, false, ElementFactories.ColorSpaceFactory);
				return mEntryColorSpace;
			}
			set
			{
				mEntryColorSpace = SetDictElement(em.ColorSpace, false, ElementFactories.ColorSpaceFactory, value);
			}
		}

		/// <summary>
		/// The EntryPattern dictionary object that maps resource names to corresponding values.
		/// </summary>
		public DictElement<PatternElement> EntryPattern 
		{
			get 
			{
        mEntryPattern ??= GetDictElement<PatternElement>(em.Pattern, false, ElementFactories.AutodetectFactory);
				return mEntryPattern;
			}
			set
			{
				mEntryPattern = SetDictElement(em.Pattern, false, ElementFactories.AutodetectFactory, value);
			}
		}

		/// <summary>
		/// The EntryShading dictionary object that maps resource names to corresponding values.
		/// </summary>
		public DictElement<ShadingElement> EntryShading 
		{
			get 
			{
        // Autodetect picks the concrete subclass from the stored object, so callers may get a
        // derived shading type.
        mEntryShading ??= GetDictElement<ShadingElement>(em.Shading, false,
            ElementFactories.AutodetectFactory);
				return mEntryShading;
			}
			set
			{
				mEntryShading = SetDictElement(em.Shading, false, ElementFactories.AutodetectFactory, value);
			}
		}

		/// <summary>
		/// The EntryXObject dictionary object that maps resource names to corresponding values.
		/// </summary>
		public DictElement<XObjectElement> EntryXObject 
		{
			get 
			{
        mEntryXObject ??= GetDictElement<XObjectElement>(em.XObject, false, ElementFactories.AutodetectFactory);
				return mEntryXObject;
			}
			set
			{
				mEntryXObject = SetDictElement(em.XObject, false, ElementFactories.AutodetectFactory, value);
			}
		}

		/// <summary>
		/// The EntryFont dictionary object that maps resource names to corresponding values.
		/// </summary>
		public DictElement<FontElement> EntryFont 
		{
			get 
			{
        mEntryFont ??= GetDictElement<FontElement>(em.Font, false, ElementFactories.AutodetectFactory);
				return mEntryFont;
			}
			set
			{
				mEntryFont = SetDictElement(em.Font, false, ElementFactories.AutodetectFactory, value);
			}
		}

		/// <summary>
		/// The EntryProcSet entry is an array of names designating procedure sets.
		/// </summary>
		public IList<string> EntryProcSet 
		{
			get 
			{
        // Only names are accepted for ProcSet items.
        mEntryProcSet ??= GetAtomicArrayElement<string>(em.ProcSet, false, AtomicTypes.Names);

				return mEntryProcSet;
			}
			set
			{
				// The current cached list is passed in so the setter can reuse or replace it when
				// writing the new names.
				mEntryProcSet = SetAtomicArrayElement<string>(em.ProcSet, AtomicTypes.Names,mEntryProcSet, value);
			}
		}

		/// <summary>
		/// The EntryProperties dictionary is the properties resource, which contains named
		/// properties lists that can be used by MP and DP operators.
		/// </summary>
		public DictElement<Element> EntryProperties 
		{
			get 
			{
        // Property lists have no fixed schema, so a private-object factory wraps them as generic
        // elements.
        mEntryProperties ??= GetDictElement<Element>(em.Properties, false, ElementFactories.PrivateObjectFactory);
				return mEntryProperties;
			}
			set
			{
				mEntryProperties = SetDictElement(em.Properties, false, ElementFactories.PrivateObjectFactory, value);
			}
		}
		/// <summary>
		/// Clears any cached content.
    /// <para>Elements cache objects internally to help with performance, for example an element that needs a font object will hold onto it so that other elements can reuse it.</para>
    /// <para>Calling this method clears the cache and forces elements to regenerate on demand.</para>
    /// <para>Elements that had identical underlying content will continue to share a new instance created on demand.</para>
    /// <para>Element <c>Count</c> is unaffected, <see cref="Doc.ObjectSoup"/> is unchanged.</para>
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			// Every cached child is dropped so none can outlive a change to the underlying
			// dictionary.
			mEntryExtGState = null;
			mEntryColorSpace = null;
			mEntryPattern = null;
			mEntryShading = null;
			mEntryXObject = null;
			mEntryFont = null;
			mEntryProcSet = null;
			mEntryProperties = null;
		}
	}
}
