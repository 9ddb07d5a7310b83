/*
 * Wraps a resource dictionary that groups named sub-dictionaries of graphics states, colour
 * spaces, patterns, shadings, XObjects, fonts and properties, along with an array of names. Assign
 * accepts only dictionary atoms. Each entry is exposed as a property whose wrapper is created on
 * first read through a base helper and a per-entry element factory, then cached in a field.
 * ClearCache empties every one of those fields. Validate visits the entries one after another in a
 * fixed order and validates each non-null value it finds.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;
namespace WebAlvetor.ABCpdf12.Elements
{
	public class ResourceElement: Element
	{
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected DictElement<GraphicsStateParameterElement> mEntryExtGState;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected DictElement<ColorSpaceElement> mEntryColorSpace;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected DictElement<PatternElement> mEntryPattern;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected DictElement<ShadingElement> mEntryShading;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected DictElement<XObjectElement> mEntryXObject;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected DictElement<FontElement> mEntryFont;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<string> mEntryProcSet;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected DictElement<Element> mEntryProperties;
		public ResourceElement(): base()
		{
		}
		public ResourceElement(Atom atom, IndirectObject host): this()
		{
			if(!Assign(atom, host))
				throw new ArgumentException(am.bkj(1512992882));
		}
		public ResourceElement(IndirectObject obj): this()
		{
			if(!Assign(obj))
				throw new ArgumentException(am.bkj(1512992830));
		}
		public ResourceElement(Element relation, CreationOptions options = CreationOptions.Default): this()
		{
			if(options == CreationOptions.Indirect)
				Indirect = true;
			if(options == CreationOptions.Direct)
				Indirect = false;
			Create(relation.Host);
		}		
		/// <summary>
		/// On top of the base checks, only a dictionary atom is accepted, so the atom-based
		/// constructor throws ArgumentException for any other kind of atom.
		/// </summary>
		public override bool Assign(Atom atom, IndirectObject host)
		{
			return base.Assign(atom, host) && Atom is DictAtom;
		}		
		public override object Clone()
		{
			return Element.Clone(this, Indirect);
		}		
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion ver = base.GetEntryVersion(entry);
			// A nonzero base result wins. For example, when the base returns 0, asking for Shading
			// yields PDF13 and asking for Properties yields PDF12, while a key not listed here
			// returns 0.
			if(ver != 0)
				return ver;
			switch (entry)
			{
				case "ExtGState":
				case "XObject":
				case "ColorSpace":
				case "Pattern":
					{
						ver = PDFVersion.PDF10;
						break;
					}
				case "Shading":
					{
						ver = PDFVersion.PDF13;
						break;
					}
				case "Font":
					{
						ver = PDFVersion.PDF10;
						break;
					}
				case "ProcSet":
					{
						// ProcSet returns one value that combines the PDF10 version with the
						// PDF20Deprecated flag, so a caller sees both marks together.
						ver = PDFVersion.PDF10 | PDFVersion.PDF20Deprecated;
						break;
					}
				case "Properties":
					{
						ver = PDFVersion.PDF12;
						break;
					}
			}
			return ver;
		}
		/// <exclude />
		public override void Validate(Validation validation)
		{
			try
			{
				// An early return here still runs the finally block, so Finish(this) is always
				// paired with Start.
				if(!validation.Start(this))
					return;
				base.Validate(validation);
				// The context is set only after base.Validate and is cleared in finally, so it is
				// non-null only while this element's own entries are being checked.
				ValidationContext = validation;
				// ExtGState
				validation.Start(am.bkj(1512977546));
				DictElement<GraphicsStateParameterElement> extGState = EntryExtGState;
				if(extGState != null)
				{
					// Each dictionary section walks its key/value pairs and validates only the
					// non-null values; a section whose dictionary is absent is skipped.
					foreach(var val in extGState)
					{
						if(val.Value != null)
							val.Value.Validate(validation);
					}
				}
				// ColorSpace
				validation.Start(am.bkj(1512977562));
				DictElement<ColorSpaceElement> colorSpace = EntryColorSpace;
				if(colorSpace != null)
				{
					foreach(var val in colorSpace)
					{
						if(val.Value != null)
							val.Value.Validate(validation);
					}
				}
				// Pattern
				validation.Start(am.bkj(1512979390));
				DictElement<PatternElement> pattern = EntryPattern;
				if(pattern != null)
				{
					foreach(var val in pattern)
					{
						if(val.Value != null)
							val.Value.Validate(validation);
					}
				}
				// Shading
				validation.Start(am.bkj(1512977515));
				DictElement<ShadingElement> shading = EntryShading;
				if(shading != null)
				{
					foreach(var val in shading)
					{
						if(val.Value != null)
							val.Value.Validate(validation);
					}
				}
				// XObject
				validation.Start(am.bkj(1512967730));
				DictElement<XObjectElement> xobject = EntryXObject;
				if(xobject != null)
				{
					foreach(var val in xobject)
					{
						if(val.Value != null)
							val.Value.Validate(validation);
					}
				}
				// Font
				validation.Start(am.bkj(1512967825));
				DictElement<FontElement> font = EntryFont;
				if(font != null)
				{
					foreach(var val in font)
					{
						if(val.Value != null)
							val.Value.Validate(validation);
					}
				}
				// ProcSet
				validation.Start(am.bkj(1513021315));
				IList<string> procSet = EntryProcSet;
				if(procSet != null)
				{
					int procSetCount = procSet.Count;
					try
					{
						mEntryProcSet.ValidationContext = ValidationContext;
						for(var i = 0; i < procSetCount; i++)
						{
							var val = procSet[i];
						}
					}						
					finally
					{
						mEntryProcSet.ValidationContext = null;
					}
				}
				// Properties
				validation.Start(am.bkj(1513021362));
				DictElement<Element> properties = EntryProperties;
				if(properties != null)
				{
					foreach(var val in properties)
					{
						if(val.Value != null)
							val.Value.Validate(validation);
					}
				}
			}
			catch(Exception ex)
			{
				// An exception in any section is reported against this element, and the sections
				// after it are skipped because the rest of the try body does not run.
				validation.ReportException(this, ex);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		public DictElement<GraphicsStateParameterElement> EntryExtGState
		{
			get
			{
				// ExtGState passes no factory to GetDictElement. Colour spaces use
				// ColorSpaceFactory, Properties uses PrivateObjectFactory, and Pattern, Shading,
				// XObject and Font use AutodetectFactory.
				if(mEntryExtGState == null)
					mEntryExtGState = GetDictElement<GraphicsStateParameterElement>(am.bkj(1512977546), false, null);
				return mEntryExtGState;
			}
			set
			{
				// The cache holds the wrapper that SetDictElement returns, not the value passed
				// in, and the other dictionary setters follow the same pattern.
				mEntryExtGState = SetDictElement(am.bkj(1512977546), false, null, value);
			}
		}
		public DictElement<ColorSpaceElement> EntryColorSpace
		{
			get
			{
				if(mEntryColorSpace == null)
					mEntryColorSpace = GetDictElement<ColorSpaceElement>(am.bkj(1512977562), false, ElementFactories.ColorSpaceFactory);
				return mEntryColorSpace;
			}
			set
			{
				mEntryColorSpace = SetDictElement(am.bkj(1512977562), false, ElementFactories.ColorSpaceFactory, value);
			}
		}
		public DictElement<PatternElement> EntryPattern
		{
			get
			{
				if(mEntryPattern == null)
					mEntryPattern = GetDictElement<PatternElement>(am.bkj(1512979390), false, ElementFactories.AutodetectFactory);
				return mEntryPattern;
			}
			set
			{
				mEntryPattern = SetDictElement(am.bkj(1512979390), false, ElementFactories.AutodetectFactory, value);
			}
		}
		public DictElement<ShadingElement> EntryShading
		{
			get
			{
				if(mEntryShading == null)
					mEntryShading = GetDictElement<ShadingElement>(am.bkj(1512977515), false, ElementFactories.AutodetectFactory);
				return mEntryShading;
			}
			set
			{
				mEntryShading = SetDictElement(am.bkj(1512977515), false, ElementFactories.AutodetectFactory, value);
			}
		}
		public DictElement<XObjectElement> EntryXObject
		{
			get
			{
				if(mEntryXObject == null)
					mEntryXObject = GetDictElement<XObjectElement>(am.bkj(1512967730), false, ElementFactories.AutodetectFactory);
				return mEntryXObject;
			}
			set
			{
				mEntryXObject = SetDictElement(am.bkj(1512967730), false, ElementFactories.AutodetectFactory, value);
			}
		}
		public DictElement<FontElement> EntryFont
		{
			get
			{
				if(mEntryFont == null)
					mEntryFont = GetDictElement<FontElement>(am.bkj(1512967825), false, ElementFactories.AutodetectFactory);
				return mEntryFont;
			}
			set
			{
				mEntryFont = SetDictElement(am.bkj(1512967825), false, ElementFactories.AutodetectFactory, value);
			}
		}
		public IList<string> EntryProcSet
		{
			get
			{
				// ProcSet is kept as an atomic array of names rather than as element wrappers, and
				// is exposed as a plain IList<string>.
				if(mEntryProcSet == null)
					mEntryProcSet = GetAtomicArrayElement<string>(am.bkj(1513021315), false, AtomicTypes.Names);
				return mEntryProcSet;
			}
			set
			{
				// Unlike the dictionary setters, this one also passes the currently cached array
				// to SetAtomicArrayElement along with the new value.
				mEntryProcSet = SetAtomicArrayElement(am.bkj(1513021315), AtomicTypes.Names, mEntryProcSet, value);
			}
		}
		public DictElement<Element> EntryProperties
		{
			get
			{
				if(mEntryProperties == null)
					mEntryProperties = GetDictElement<Element>(am.bkj(1513021362), false, ElementFactories.PrivateObjectFactory);
				return mEntryProperties;
			}
			set
			{
				mEntryProperties = SetDictElement(am.bkj(1513021362), false, ElementFactories.PrivateObjectFactory, value);
			}
		}
		public override void ClearCache()
		{
			// Resets all eight cached wrappers, so each getter reads its entry from the atom again
			// on next access.
			base.ClearCache();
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
