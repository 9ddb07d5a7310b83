/*
 * Wraps a dictionary that lists pages, a device colorant given as either a name or a string, and
 * an optional array of color spaces. The three entries are cached lazily in the protected fields
 * and released by ClearCache. Validate requires the pages array and validates each page in it. It
 * then requires the colorant and reads its text, and finally validates each color space item when
 * that array is present. During the array loops, the cached array wrappers carry this element's
 * ValidationContext and are reset in finally blocks. GetEntryVersion maps its three keys to PDF10
 * when the base gives None.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements {
	///<summary>Separation dictionary.</summary>
	public class SeparationElement : Element {
		#region Private fields (3) 

		/*[Cached]*/
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<PageObjectElement> mEntryPages;
		/*[Cached]*/
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryDeviceColorant;
		/*[Cached]*/
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<ColorSpaceElement> mEntryColorSpace;

		#endregion Private fields 

		#region Constructors (4) 

		/// <summary>Construct empty element.</summary>
		public SeparationElement() {
		}

		/// <summary>Construct element using atom and host.</summary>
		/// <param name="atom">Atom.</param>
		/// <param name="host">Host.</param>
		public SeparationElement(Atom atom, IndirectObject host) : this() {
			// Because of the Assign override, a non-dictionary atom makes this constructor throw.
			if (!Assign(atom, host))
				throw new ArgumentException(StringTable.Get(1512992882));
		}

		/// <summary>Construct element using indirect object.</summary>
		/// <param name="obj">Indirect object.</param>
		public SeparationElement(IndirectObject obj) : this() {
			// The indirect-object overload also throws when assignment fails.
			if (!Assign(obj))
				throw new ArgumentException(StringTable.Get(1512992830));
		}

		/// <summary>Construct element in the same document as a related element.</summary>
		/// <param name="relation">Related element.</param>
		/// <param name="options">Creation options.</param>
		public SeparationElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
			// The checks are independent, but at most one can match; Default changes nothing.
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;
			// The relation's host places the new dictionary in the same document, so relation must
			// be non-null.
			Create(relation.Host);
		}

		#endregion Constructors 

		#region Public methods (4) 

		/// <summary>Make this a validated clone of another element.</summary>
		/// <param name="atom">Atom.</param>
		/// <param name="host">Host.</param>
		public override bool Assign(Atom atom, IndirectObject host) {
			// A base success alone is not enough: the atom must also be a dictionary, or the
			// method returns false.
			if (base.Assign(atom, host) && Atom is DictAtom) {
				return true;
			}
			return false;
		}

		/// <summary>Create a clone of this element.</summary>
		public override object Clone() {
			// The current Indirect flag is passed through, so a clone keeps this element's direct
			// or indirect form.
			return Element.Clone(this, Indirect);
		}

		/// <summary>Flag required entries.</summary>
		/// <param name="entries">Entries.</param>
		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries(entries);
			// The pages key and the device colorant key are added after the base required keys;
			// the color space key stays optional.
			entries.AddRange(new string[] { StringTable.Get(1512991566), StringTable.Get(1513020768) });
		}

		/// <summary>Determine PDF version compatibility for an entry.</summary>
		/// <param name="entry">Entry.</param>
		public override PDFVersion GetEntryVersion(string entry) {
			// Inherited keys keep the base answer; only unresolved keys reach the local checks.
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != PDFVersion.None) {
				return version;
			}

			if (entry == StringTable.Get(1512991566)) return PDFVersion.PDF10;
			if (entry == StringTable.Get(1513020768)) return PDFVersion.PDF10;
			if (entry == StringTable.Get(1512977562)) return PDFVersion.PDF10;
			// Any other key returns None from the base call.
			return version;
		}

		/// <summary>Validate an element.</summary>
		/// <param name="validation">Validation.</param>
		public override void Validate(Validation validation) {
			try {
				// Returning here still runs the finally block, so Finish and the context reset
				// always follow Start.
				if (!validation.Start(this))
					return;
				base.Validate(validation);
				ValidationContext = validation;
				validation.Start(StringTable.Get(1512991566));
				// A missing pages array is reported, and because it is null the loop below never
				// runs.
				ArrayElement<PageObjectElement> ae_Pages = EntryPages;
				if (ae_Pages is null) {
					validation.ReportMissingRequiredEntry();
				}
				if (ae_Pages is not null) {
					PageObjectElement e_Pages;
					try {
						// mEntryPages was filled by the EntryPages getter just above, so it is the
						// same object as ae_Pages and can take the context.
						mEntryPages.ValidationContext = ValidationContext;
						int l_Count = ae_Pages.Count;
						for (int i = 0; i < l_Count; i++) {
							// Null items are skipped without a report; each non-null page
							// validates itself.
							if ((e_Pages = ae_Pages[i]) != null) {
								e_Pages.Validate(validation);
							}
						}
					} finally {
						// The finally block clears the array's context even if a page's Validate
						// throws.
						mEntryPages.ValidationContext = null;
					}
				}
				validation.Start(StringTable.Get(1513020768));
				// The getter also returns null when the entry resolves to something other than a
				// name or a string, so a wrongly typed colorant is reported as missing.
				if (EntryDeviceColorant is null) {
					validation.ReportMissingRequiredEntry();
				}
				// The getter is called again here, but it returns the cached wrapper from the line
				// above.
				if (EntryDeviceColorant is Element e_DeviceColorant) {
					// The text is read and discarded, so that an error while reading it reaches
					// the catch block and gets reported.
					if (e_DeviceColorant is not null && e_DeviceColorant.Atom is NameAtom ename_DeviceColorant) {
						_ = ename_DeviceColorant.Text;
					}
					if (e_DeviceColorant is not null && e_DeviceColorant.Atom is StringAtom estr_DeviceColorant) {
						_ = estr_DeviceColorant.Text;
					}
				}
				validation.Start(StringTable.Get(1512977562));
				// The color space array is optional: when it is absent, the type pattern fails and
				// the loop is skipped.
				if (EntryColorSpace is ArrayElement<ColorSpaceElement> ae_ColorSpace) {
					ColorSpaceElement e_ColorSpace;
					try {
						// The cached field is the same array as ae_ColorSpace, so the context is
						// set on the object being iterated.
						mEntryColorSpace.ValidationContext = ValidationContext;
						int l_Count = ae_ColorSpace.Count;
						for (int i = 0; i < l_Count; i++) {
							if ((e_ColorSpace = ae_ColorSpace[i]) != null) {
								e_ColorSpace.Validate(validation);
							}
						}
					} finally {
						mEntryColorSpace.ValidationContext = null;
					}
				}
			} catch (Exception e) {
				// An exception ends the remaining checks for this dictionary and is recorded
				// instead of propagated.
				validation.ReportException(this, e);
			} finally {
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		#endregion Public methods 

		#region Public properties (3) 

		/// <summary>Pages entry.</summary>
		public ArrayElement<PageObjectElement> EntryPages {
			get {
				if (mEntryPages is null)
					mEntryPages = GetArrayElement<PageObjectElement>(StringTable.Get(1512991566), true, false, false, null);
				// Only a non-null array is cached, so an absent pages entry is looked up again on
				// each read.
				return mEntryPages;
			}
			set {
				mEntryPages = SetArrayElement<PageObjectElement>(StringTable.Get(1512991566), true, false, false, null, value);
			}
		}

		/// <summary>Device colorant entry.</summary>
		public Element EntryDeviceColorant {
			get {
				if (mEntryDeviceColorant is null) {
					// The raw atom is kept for wrapping, and only its resolved form decides the
					// type.
					Atom atom = DictAtom[StringTable.Get(1513020768)];
					// For example, an entry that resolves to a NameAtom is wrapped, while one that
					// resolves to a number leaves the field null.
					Atom atom_result = Host.Resolve(atom);
					if (atom_result is not null) {
						if (atom_result is NameAtom) {
							// The element wraps the unresolved atom, not atom_result, and both
							// accepted types build it the same way.
							mEntryDeviceColorant = new Element(atom, Host);
						} else if (atom_result is StringAtom) {
							mEntryDeviceColorant = new Element(atom, Host);
						}
					}
				}
				return mEntryDeviceColorant;
			}
			set {
				// Any non-null value reaches the same SetElement call with AutodetectFactory,
				// whatever its atom type.
				if (value is not null && value.Atom is NameAtom) {
					mEntryDeviceColorant = SetElement<Element>(StringTable.Get(1513020768), false, ElementFactories.AutodetectFactory, value);
					return;
				}
				if (value is not null && value.Atom is StringAtom) {
					mEntryDeviceColorant = SetElement<Element>(StringTable.Get(1513020768), false, ElementFactories.AutodetectFactory, value);
					return;
				}
				if (value is not null) {
					mEntryDeviceColorant = SetElement<Element>(StringTable.Get(1513020768), false, ElementFactories.AutodetectFactory, value);
					return;
				}
				// A null value passes a null factory and a null element, and the field stores
				// whatever SetElement returns.
				mEntryDeviceColorant = SetElement<Element>(StringTable.Get(1513020768), false, null, null);
			}
		}

		/// <summary>Color space entry.</summary>
		public ArrayElement<ColorSpaceElement> EntryColorSpace {
			get {
				if (mEntryColorSpace is null)
					mEntryColorSpace = GetArrayElement<ColorSpaceElement>(StringTable.Get(1512977562), false, false, false, ElementFactories.ColorSpaceFactory);
				return mEntryColorSpace;
			}
			set {
				mEntryColorSpace = SetArrayElement<ColorSpaceElement>(StringTable.Get(1512977562), false, false, false, ElementFactories.ColorSpaceFactory, value);
			}
		}

		#endregion Public properties 

		#region Internal methods (1) 

		/// <summary>Clear cached entries.</summary>
		public override void ClearCache() {
			base.ClearCache();
			// Clearing all three fields makes the next property reads rebuild their wrappers from
			// the dictionary.
			mEntryPages = null;
			mEntryDeviceColorant = null;
			mEntryColorSpace = null;
		}

		#endregion Internal methods 
	}

}
