using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;
using WebAlvetor.ABCpdf12.Internal;

#pragma warning disable 1591

namespace WebAlvetor.ABCpdf12.Elements {
	/// <summary>
	/// Represents AP (Appearance) dictionary.
	/// </summary>
	/// <remarks>
	/// <para>
	/// The N (Normal), R (Rollover), and D (Down) entries of this dictionary are used to specify the annotation's 
	/// appearance streams to be used for different appearance states. Each value is either a stream or a dictionary.
	/// </para>
	/// <para>
	/// If the value is a dictionary rather than a stream, the annotation being represented has some 
	/// states that share the same appearance and others that have individual appearances. The keys in 
	/// the dictionary come from the /AS entry.
	/// </para>
	/// </remarks>
	public class AppearanceElement : Element {
		#region Constructors

		/// <summary>
		/// Initializes a new <see cref="AppearanceElement"/> instance.
		/// </summary>
		public AppearanceElement() : base() {
		}

		/// <summary>
		/// Initializes a new <see cref="AppearanceElement"/> instance from an existing atom.
		/// </summary>
		/// <param name="atom">An atom to assign to this element.</param>
		/// <param name="host">The host object (<see cref="IndirectObject"/> or <see cref="Doc"/> object).</param>
		public AppearanceElement(Atom atom, IndirectObject host) : this() {
			// A non-dictionary atom cannot represent AP, so construction fails here rather than
			// producing an element that would break later.
			if (!Assign(atom, host)) {
				throw new ArgumentException(Tx.Get("Cannot create {0} instance from the provided {2} object.", "AppearanceElement", "atom"));
			}
		}

		/// <summary>
		/// Initializes a new <see cref="AppearanceElement"/> instance from an indirect object.
		/// </summary>
		/// <param name="obj">The indirect object to assign.</param>
		public AppearanceElement(IndirectObject obj) : this() {
			if (!Assign(obj)) {
				throw new ArgumentException(Tx.Get("Cannot create {0} instance from the provided {1} object.", "AppearanceElement", "IndirectObject"));
			}
		}

		/// <summary>
		/// Initializes a new <see cref="AppearanceElement"/> instance.
		/// </summary>
		/// <param name="relation">An element which belongs to the target document.</param>
		/// <param name="options">Creation options.</param>
		public AppearanceElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this() {
			if (options == CreationOptions.Indirect) {
				Indirect = true;
			}
			if (options == CreationOptions.Direct) {
				Indirect = false;
			}

			// Any Indirect choice must already be made before Create builds the element in the
			// relation's host.
			Create(relation.Host);
		} // AppearanceElement

		/// <summary>
		/// Assigns a new value to this instance.
		/// </summary>
		/// <param name="atom">An atom to assign to this element.</param>
		/// <param name="host">The host object (<see cref="IndirectObject"/> or <see cref="Doc"/> object).</param>
		/// <returns><c>true</c> if the value has been successfully assigned, <c>false</c> otherwise.</returns>
		public override bool Assign(Atom atom, IndirectObject host) {
			if (!base.Assign(atom, host)) {
				return false;
			}

			if (Atom is DictAtom) {
				return true;
			} else {
				return false;
			}
		} // Assign

		/// <summary>
		/// Creates a copy of the element.
		/// </summary>
		/// <returns>The copy of the element.</returns>
		public override object Clone() {
			return Element.Clone<AppearanceElement>(this, Indirect);
		} // Clone

		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries(entries);
			// N is the only required entry of an appearance dictionary; R and D may be absent.
			entries.AddRange(new string[] { "N" });
		} // GetRequiredEntries

		/// <summary>
		/// Returns the PDF specification version for the specified entry.
		/// </summary>
		/// <param name="entry">The entry name.</param>
		/// <returns>The PDF specification version if the entry or <see cref="PDFVersion.None"/> if not.</returns>
		public override PDFVersion GetEntryVersion(string entry) {
			PDFVersion version = base.GetEntryVersion(entry);

			if (version != PDFVersion.None) {
				return version;
			}

			switch (entry) {
				case "N": return PDFVersion.PDF10;
				case "R": return PDFVersion.PDF10;
				case "D": return PDFVersion.PDF10;
			}

			return PDFVersion.None;
		} // GetEntryVersion

		#endregion

		#region Validation

		/// <summary>
		/// Validates the element as per ISO 32000 and ISO 24517.
		/// </summary>
		/// <param name="validation">An object representing the validation process.</param>
		public override void Validate(Validation validation) {
			try {
				if (!validation.Start(this)) {
					return;
				}

				base.Validate(validation);
				ValidationContext = validation;

				validation.Start("N");
				// The getter yields null when N is missing or not a dictionary, and in that case
				// only the required entry check reports the problem.
				Element entryN = EntryN;
				if (entryN != null) {
					if (entryN != null) {
						entryN.Validate(validation);
					}
				}

				validation.Start("R");
				Element entryR = EntryR;
				if (entryR != null) {
					if (entryR != null) {
						entryR.Validate(validation);
					}
				}

				validation.Start("D");
				Element entryD = EntryD;
				if (entryD != null) {
					if (entryD != null) {
						entryD.Validate(validation);
					}
				}
			}
			catch (Exception exception) {
				validation.ReportException(this, exception);
			}
			finally {
				ValidationContext = null;
				validation.Finish(this);
			}
		} // Validate

		#endregion

		#region Entry access

		private static class Factories {
			public static Factory ContentFactory;
		}


		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected Element mEntryN;

		/// <summary>
		/// Gets and sets the value of the <c>N</c> entry.
		/// </summary>
		/// <remarks>
		/// The annotation's normal appearance. 
		/// </remarks>
		public Element EntryN {
			get {
				if (mEntryN == null) {
					// The entry may be an indirect reference, so it is resolved before its type is
					// inspected.
					var atom = DictAtom["N"];
					var obj = Host.Resolve(atom);

					// A value that is not a dictionary, or is absent, caches null, and so the
					// lookup runs again on every later read.
					if (!(obj is DictAtom)) {
						mEntryN = null;
					} else if (((DictAtom)obj).Contains("BBox")) {
						mEntryN = GetElement<FormXObjectElement>("N", true, ElementFactories.AutodetectFactory);
					} else {
						mEntryN = GetDictElement<FormXObjectElement>("N", true, ElementFactories.AutodetectFactory);
					}
				}
				return mEntryN;
			}
			set {
				// The branch picks the setter that matches the runtime type; a subtype has to be
				// tested before the general Element case or it would be stored without its
				// specific handling.
				if (value is FormXObjectElement) {
					mEntryN = SetElement<FormXObjectElement>("N", true, ElementFactories.AutodetectFactory, (FormXObjectElement)value);
				} else if (value is DictElement<FormXObjectElement>) {
					mEntryN = SetDictElement<FormXObjectElement>("N", true, ElementFactories.AutodetectFactory, (DictElement<FormXObjectElement>)value);
				} else if (value != null) {
					mEntryN = SetElement<Element>("N", true, ElementFactories.AutodetectFactory, value);
				} else {
					// A null value removes the entry and clears the cache.
					mEntryN = SetElement<Element>("N", true, null, null);
				}
			}
		} // EntryN

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected Element mEntryR;

		/// <summary>
		/// Gets and sets the value of the <c>R</c> entry.
		/// </summary>
		/// <remarks>
		/// The annotation's rollover appearance. 
		/// </remarks>
		public Element EntryR {
			get {
				if (mEntryR == null) {
					var atom = DictAtom["R"];
					var obj = Host.Resolve(atom);

					if (!(obj is DictAtom)) {
						mEntryR = null;
					} else if (((DictAtom)obj).Contains("BBox")) {
						mEntryR = GetElement<FormXObjectElement>("R", true, ElementFactories.AutodetectFactory);
					} else {
						mEntryR = GetDictElement<FormXObjectElement>("R", true, ElementFactories.AutodetectFactory);
					}
				}
				return mEntryR;
			}
			set {
				if (value is FormXObjectElement) {
					mEntryR = SetElement<FormXObjectElement>("R", true, ElementFactories.AutodetectFactory, (FormXObjectElement)value);
				} else if (value is DictElement<FormXObjectElement>) {
					mEntryR = SetDictElement<FormXObjectElement>("R", true, ElementFactories.AutodetectFactory, (DictElement<FormXObjectElement>)value);
				} else if (value != null) {
					mEntryR = SetElement<Element>("R", true, ElementFactories.AutodetectFactory, value);
				} else {
					mEntryR = SetElement<Element>("R", true, null, null);
				}
			}
		} // EntryR

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected Element mEntryD;

		/// <summary>
		/// Gets and sets the value of the <c>D</c> entry.
		/// </summary>
		/// <remarks>
		/// The annotation's down appearance. 
		/// </remarks>
		public Element EntryD {
			get {
				if (mEntryD == null) {
					var atom = DictAtom["D"];
					var obj = Host.Resolve(atom);

					if (!(obj is DictAtom)) {
						mEntryD = null;
					} else if (((DictAtom)obj).Contains("BBox")) {
						mEntryD = GetElement<FormXObjectElement>("D", true, ElementFactories.AutodetectFactory);
					} else {
						mEntryD = GetDictElement<FormXObjectElement>("D", true, ElementFactories.AutodetectFactory);
					}
				}
				return mEntryD;
			}
			set {
				if (value is FormXObjectElement) {
					mEntryD = SetElement<FormXObjectElement>("D", true, ElementFactories.AutodetectFactory, (FormXObjectElement)value);
				} else if (value is DictElement<FormXObjectElement>) {
					mEntryD = SetDictElement<FormXObjectElement>("D", true, ElementFactories.AutodetectFactory, (DictElement<FormXObjectElement>)value);
				} else if (value != null) {
					mEntryD = SetElement<Element>("D", true, ElementFactories.AutodetectFactory, value);
				} else {
					mEntryD = SetElement<Element>("D", true, null, null);
				}
			}
		} // EntryD

		public override void ClearCache() {
			base.ClearCache();
			mEntryN = null;
			mEntryR = null;
			mEntryD = null;
		}

		#endregion
	} // AppearanceElement
} // WebAlvetor.ABCpdf12.Elements
