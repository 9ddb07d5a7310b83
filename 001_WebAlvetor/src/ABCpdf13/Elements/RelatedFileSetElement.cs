/*
 * Wraps a PDF dictionary whose five entries each hold an array of elements, and exposes each array
 * through a property that builds its wrapper on first read and caches it. A protected field holds
 * each wrapper until a setter replaces it or ClearCache drops it. Validate visits the five arrays
 * in a fixed order and lends this element's ValidationContext to each array while its items
 * validate. GetEntryVersion maps each entry key to PDF version flags when the base class gives no
 * answer.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using WebAlvetor.ABCpdf13;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Encryption;
using WebAlvetor.ABCpdf13.Objects;
using WebAlvetor.ABCpdf13.Operators;
namespace WebAlvetor.ABCpdf13.Elements {
	public class RelatedFileSetElement : Element {

		#region properties

	#region property EntryF {
		/// <summary>
		/// Gets or sets the EntryF property.
		/// </summary>
		/// <value>This type is > ArrayElement | Element</value>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<Element> mEntryF;
		/// <summary>
		/// The first get builds the wrapper from the dictionary entry and caches it in mEntryF.
		/// Later gets return that same wrapper until the setter or ClearCache replaces it. If
		/// GetArrayElement yields null, nothing is cached and the next get looks the entry up
		/// again.
		/// </summary>
		public ArrayElement<Element> EntryF {
			get {
				if (mEntryF == null) {
					mEntryF = GetArrayElement<Element>(am.bkj(1512980394), false, false, false, ElementFactories.RelatedFileSetFactory);
				}
				return mEntryF;
			}
			set {
				// The cache takes SetArrayElement's return value rather than value itself, so
				// later gets hand out whatever wrapper that call produced.
				mEntryF = SetArrayElement<Element>(am.bkj(1512980394), false, false, false, ElementFactories.RelatedFileSetFactory, value);
			}
		}
	#endregion //EntryF

	#region property EntryUF {
		/// <summary>
		/// Gets or sets the EntryUF property.
		/// </summary>
		/// <value>This type is > ArrayElement | Element</value>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<Element> mEntryUF;
		/// <summary>
		/// Same lazy caching as EntryF, under this entry's own key; EntryDOS, EntryMac and
		/// EntryUnix below follow it too.
		/// </summary>
		public ArrayElement<Element> EntryUF {
			get {
				if (mEntryUF == null) {
					mEntryUF = GetArrayElement<Element>(am.bkj(1512980445), false, false, false, ElementFactories.RelatedFileSetFactory);
				}
				return mEntryUF;
			}
			set {
				mEntryUF = SetArrayElement<Element>(am.bkj(1512980445), false, false, false, ElementFactories.RelatedFileSetFactory, value);
			}
		}
	#endregion //EntryUF

	#region property EntryDOS {
		/// <summary>
		/// Gets or sets the EntryDOS property.
		/// </summary>
		/// <value>This type is > ArrayElement | Element</value>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<Element> mEntryDOS;
		public ArrayElement<Element> EntryDOS {
			get {
				if (mEntryDOS == null) {
					mEntryDOS = GetArrayElement<Element>(am.bkj(1512980386), false, false, false, ElementFactories.RelatedFileSetFactory);
				}
				return mEntryDOS;
			}
			set {
				mEntryDOS = SetArrayElement<Element>(am.bkj(1512980386), false, false, false, ElementFactories.RelatedFileSetFactory, value);
			}
		}
	#endregion //EntryDOS

	#region property EntryMac {
		/// <summary>
		/// Gets or sets the EntryMac property.
		/// </summary>
		/// <value>This type is > ArrayElement | Element</value>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<Element> mEntryMac;
		public ArrayElement<Element> EntryMac {
			get {
				if (mEntryMac == null) {
					mEntryMac = GetArrayElement<Element>(am.bkj(1512980408), false, false, false, ElementFactories.RelatedFileSetFactory);
				}
				return mEntryMac;
			}
			set {
				mEntryMac = SetArrayElement<Element>(am.bkj(1512980408), false, false, false, ElementFactories.RelatedFileSetFactory, value);
			}
		}
	#endregion //EntryMac

	#region property EntryUnix {
		/// <summary>
		/// Gets or sets the EntryUnix property.
		/// </summary>
		/// <value>This type is > ArrayElement | Element</value>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<Element> mEntryUnix;
		public ArrayElement<Element> EntryUnix {
			get {
				if (mEntryUnix == null) {
					mEntryUnix = GetArrayElement<Element>(am.bkj(1512980406), false, false, false, ElementFactories.RelatedFileSetFactory);
				}
				return mEntryUnix;
			}
			set {
				mEntryUnix = SetArrayElement<Element>(am.bkj(1512980406), false, false, false, ElementFactories.RelatedFileSetFactory, value);
			}
		}
	#endregion //EntryUnix

		#endregion //properties

		#region object

	#region constructor RelatedFileSetElement
		/// <summary>
		/// Builds an unattached element; the other constructors chain here before binding it to an
		/// atom or creating one.
		/// </summary>
		public RelatedFileSetElement() {
		}
		public RelatedFileSetElement(Atom atom, IndirectObject host) : this() {
			// Assign returns false when the base rejects the pair or the atom is not a dictionary.
			// The constructor turns that into an ArgumentException instead of leaving a half-bound
			// element.
			if (!Assign(atom, host)) {
				throw new ArgumentException(am.bkj(1512992882));
			}
		}
		public RelatedFileSetElement(IndirectObject obj) : this() {
			if (!Assign(obj)) {
				throw new ArgumentException(am.bkj(1512992830));
			}
		}
	#endregion //constructor RelatedFileSetElement
	#region constructor RelatedFileSetElement
		/// <param name="relation">Relative object in the same document for creation.</param>
		/// <param name="options">CreationOption specifying how to create element.</param>
		public RelatedFileSetElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
			// Only Indirect and Direct force the flag; Default or any other option keeps whatever
			// Indirect value the base starts with.
			if (options == CreationOptions.Indirect) {
				Indirect = true;
			}
			if (options == CreationOptions.Direct) {
				Indirect = false;
			}
			// relation is used only for its Host, so the new dictionary is created in the same
			// document; a null relation throws NullReferenceException here.
			Create(relation.Host);
		}
	#endregion //constructor RelatedFileSetElement

	#region method Assign
		/// <param name="atom">Atom of an existing element, or null to use IndirectObject.</param>
		/// <param name="host">IndirectObject containing the atom.</param>
		public override bool Assign(Atom atom, IndirectObject host) {
			// The && short-circuits, so the type test runs only after base assignment succeeds,
			// and both must hold for true.
			return base.Assign(atom, host) && Atom is DictAtom;
		}
	#endregion //method Assign
	#region method Clone

		public override object Clone() {
			// Passes the current Indirect flag, so the copy is indirect exactly when this element
			// is.
			return Element.Clone<RelatedFileSetElement>(this, Indirect);
		}
	#endregion //method Clone

		#endregion //object

		#region validation

	#region method GetEntryVersion
		/// <summary>
		/// The base answer wins. Only when the base returns the default value does this class map
		/// its own keys, and an unknown key falls through to return that default.
		/// </summary>
		public override PDFVersion GetEntryVersion(string entry) {
			PDFVersion version = base.GetEntryVersion(entry);
			//assume self version is correct and supplied above
			if (version != default(PDFVersion)) {
				return version;
			}
			if (entry == am.bkj(1512980394)) {
				version = PDFVersion.PDF13;
			} else if (entry == am.bkj(1512980445)) {
				version = PDFVersion.PDF17;
			} else if (entry == am.bkj(1512980386) || entry == am.bkj(1512980408) || entry == am.bkj(1512980406)) {
				// These three keys get a combined flag value: introduced in 1.3, obsolescent in
				// 1.7 and deprecated in 2.0.
				version = PDFVersion.PDF13 | PDFVersion.PDF17Obsolescent | PDFVersion.PDF20Deprecated;
			}
			return version;
		}
	#endregion //method GetEntryVersion

	#region method Validate
		public override void Validate(Validation validation) {
			try {
				// Returning inside the try still runs the finally block, so Finish(this) is called
				// even when Start declines.
				if (validation.Start(this) == false) {
					return;
				}
				base.Validate(validation);
				// Held only for the rest of this call; the outer finally resets it to null,
				// including when an exception is thrown.
				ValidationContext = validation;
				validation.Start(am.bkj(1512980394));//F
				// Reading the property fills mEntryF, which the block below depends on, because
				// the context is set on the field rather than on the local F.
				IList<Element> F = EntryF;
				if (F != null) {
					// Count is read once before the loop, so the loop covers exactly the items
					// present at that moment.
					int F_i, F_n = F.Count;
					try {
						mEntryF.ValidationContext = ValidationContext;
						for (F_i = 0; F_i < F_n; F_i++) {
							Element item = F[F_i];
							if (item != null) {
								item.Validate(validation);
							}
						}
					} finally {
						// Cleared in finally so that a throwing item leaves no context on the
						// cached array; the exception then reaches the outer catch.
						mEntryF.ValidationContext = null;
					}
				}
				// The remaining four arrays repeat this pattern, each preceded by a Start call
				// with its own key.
				validation.Start(am.bkj(1512980445));//UF
				IList<Element> UF = EntryUF;
				if (UF != null) {
					int UF_i, UF_n = UF.Count;
					try {
						mEntryUF.ValidationContext = ValidationContext;
						for (UF_i = 0; UF_i < UF_n; UF_i++) {
							Element item = UF[UF_i];
							if (item != null) {
								item.Validate(validation);
							}
						}
					} finally {
						mEntryUF.ValidationContext = null;
					}
				}
				validation.Start(am.bkj(1512980386));//DOS
				IList<Element> DOS = EntryDOS;
				if (DOS != null) {
					int DOS_i, DOS_n = DOS.Count;
					try {
						mEntryDOS.ValidationContext = ValidationContext;
						for (DOS_i = 0; DOS_i < DOS_n; DOS_i++) {
							Element item = DOS[DOS_i];
							if (item != null) {
								item.Validate(validation);
							}
						}
					} finally {
						mEntryDOS.ValidationContext = null;
					}
				}
				validation.Start(am.bkj(1512980408));//Mac
				IList<Element> Mac = EntryMac;
				if (Mac != null) {
					int Mac_i, Mac_n = Mac.Count;
					try {
						mEntryMac.ValidationContext = ValidationContext;
						for (Mac_i = 0; Mac_i < Mac_n; Mac_i++) {
							Element item = Mac[Mac_i];
							if (item != null) {
								item.Validate(validation);
							}
						}
					} finally {
						mEntryMac.ValidationContext = null;
					}
				}
				validation.Start(am.bkj(1512980406));//Unix
				IList<Element> Unix = EntryUnix;
				if (Unix != null) {
					int Unix_i, Unix_n = Unix.Count;
					try {
						mEntryUnix.ValidationContext = ValidationContext;
						for (Unix_i = 0; Unix_i < Unix_n; Unix_i++) {
							Element item = Unix[Unix_i];
							if (item != null) {
								item.Validate(validation);
							}
						}
					} finally {
						mEntryUnix.ValidationContext = null;
					}
				}
			} catch (Exception e) {
				// An exception is reported against this element instead of propagating, so it ends
				// the remaining checks here but not the caller's validation run.
				validation.ReportException(this, e);
			} finally {
				ValidationContext = null;
				validation.Finish(this);
			}
		}
	#endregion //method Validate

		#endregion //validation

		#region cache

	#region method ClearCache
		/// After clearing the internal cache, cached elements will be created from scratch when next accessed.
		public override void ClearCache() {
			// Base first, then all five array caches; the next get on each property rebuilds its
			// wrapper from the dictionary.
			base.ClearCache();
			mEntryF = null;
			mEntryUF = null;
			mEntryDOS = null;
			mEntryMac = null;
			mEntryUnix = null;
		}
	#endregion //method ClearCache

		#endregion //cache

		#region class ElementFactories

	#region class FactoryCache
		/// <summary>
		/// Holds one Factory reference shared by all instances.
		/// </summary>
		static private class FactoryCache { public static Element.Factory Factory; }
	#endregion //class FactoryCache

		#endregion //class ElementFactories
	} //class RelatedFileSetElement
} //ns
