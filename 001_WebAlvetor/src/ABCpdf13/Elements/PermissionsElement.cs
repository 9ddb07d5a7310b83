using System;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements {
	/// <summary>
	/// Wrapper <see cref="Element"/> for PermissionsElement dictionary.
	/// <para>The PermissionsElement dictionary contains user access permissions for various kinds of operations on the document.
	/// Certain permissions may be granted by a signature added to the document catalog.</para>
	/// </summary>
	public class PermissionsElement : Element {
		#region protected lazy loaded entries
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected SignatureElement mEntryDocMDP;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected SignatureElement mEntryUR;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected SignatureElement mEntryUR3;
		#endregion
		#region constructors/destructors
		/// <summary>
		/// Constructor.
		/// </summary>
		public PermissionsElement() : base () {}
		/// <summary>
		/// Constructor. Creates element from passed atom.
		/// </summary>
		/// <param name="atom">inner dictionary atom</param>
		/// <param name="host">host indirect object</param>
		public PermissionsElement(Atom atom, IndirectObject host) : this() { 
			// Assign rejects anything that is not a dictionary, so a wrapper is never built around
			// a mismatched atom; the caller gets an exception instead.
			if (!Assign(atom, host)) throw new ArgumentException("Incorrect atom or host type.");
		}
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="obj">indirect dictionary object</param>
		public PermissionsElement(IndirectObject obj) : this() { if (!Assign(obj)) throw new ArgumentException("Incorrect indirect object type."); }
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="relation">related markup element</param>
		/// <param name="options">creation options</param>
		public PermissionsElement(Element relation, CreationOptions options=CreationOptions.Default) : this() {
			// Default leaves Indirect as the base constructor set it; only the explicit Indirect
			// or Direct options override it, and they must be applied before Create so the new
			// dictionary is made in the requested form.
			if (options==CreationOptions.Indirect) Indirect=true;
			if (options==CreationOptions.Direct) Indirect=false;
			Create(relation.Host);
		}
		#endregion
		/// <summary>
		/// Attempts to assign element to the specified atom.
		/// <para>There are two possible options for assigned atom - indirect dictionary or direct dictionary if not indirect only option has been set.</para>
		/// <para>If assignment fails it may be because element type is not compatible with actual atom dictionary type.</para>
		/// </summary>
		/// <param name="atom">atom</param>
		/// <param name="host">host indirect object</param>
		/// <returns>true if assignment succeeds</returns>
		public override bool Assign(Atom atom, IndirectObject host) {
			// The base assignment runs first so Atom is populated before the type test; a
			// non-dictionary atom makes the whole assignment fail.
			return base.Assign(atom,host) && Atom is DictAtom;
		}
		/// <summary>
		/// Returns a clone of the Element.
		/// </summary>
		/// <returns>clone of the Element</returns>
		public override object Clone() {
			return Clone<PermissionsElement>(this,Indirect);
		}
		/// <summary>
		/// Retrieves PDF version when specific entry has been added.
		/// </summary>
		/// <param name="entry">entry key</param>
		/// <returns>PDF version</returns>
		public override PDFVersion GetEntryVersion(string entry) {
			// Entries known to the base element take precedence; only keys the base reports as
			// NotSet fall through to the switch below.
			PDFVersion result = base.GetEntryVersion(entry);
			if (result!=PDFVersion.NotSet) return result;
			switch (entry) {
				case "DocMDP": result=PDFVersion.PDF10; break;
				// UR and UR3 carry the PDF20Deprecated flag alongside their introducing version,
				// so a validator can report them as deprecated under PDF 2.0.
				case "UR": result=PDFVersion.PDF15|PDFVersion.PDF20Deprecated; break;
				case "UR3": result=PDFVersion.PDF16|PDFVersion.PDF20Deprecated; break;
			}
			// Unknown keys return NotSet rather than throwing.
			return result;
		}
		/// <summary>
		/// Validates <see cref="PermissionsElement"/> against indicated <see cref="PDFVersion"/>.
		/// <seealso cref="Validation"/>
		/// </summary>
		/// <param name="validation">validation context</param>
		public override void Validate(Validation validation) {
			try { 
				// If Start declines this element, nothing is validated; the finally block still
				// calls Finish.
				if (!validation.Start(this)) return;
				base.Validate(validation);
				// ValidationContext is set only for the duration of this call and is always
				// cleared in finally, so report calls outside validation see null.
				ValidationContext=validation;
				validation.Start("DocMDP");
				SignatureElement entryDocMDP=EntryDocMDP;
				if (entryDocMDP!=null) {
					// DocMDP must be stored as an indirect reference; a direct dictionary has no
					// Ref and is reported, but its content is still validated.
					if (entryDocMDP.Ref==null && ValidationContext!=null) ValidationContext.ReportNotIndirectObject();
					entryDocMDP.Validate(validation);
				}
				// UR is not validated here; only DocMDP and UR3 are checked.
				validation.Start("UR3");
				SignatureElement entryUR3=EntryUR3;
				if (entryUR3!=null) {
					entryUR3.Validate(validation);
				}
			} catch (Exception exc) { validation.ReportException(this,exc); 
				} finally { ValidationContext=null; validation.Finish(this); }
		}
		#region header dictionary entries
		/// <summary>
		/// Gets or sets DocMDP key of the element.
		/// <para>(Optional; PDF 1.5) A signature dictionary (see below) containing a transform method of DocMDP and a <see cref="PermissionsElement"/> key of P.
		/// <para>Shall be indirect reference.</para></para>
		/// </summary>
		public SignatureElement EntryDocMDP {
			// DocMDP is read with the indirect flag set, matching the rule that this entry shall
			// be an indirect reference; UR and UR3 are read without it.
			get { return mEntryDocMDP??=GetElement<SignatureElement>("DocMDP",true,null); }
			set { mEntryDocMDP=SetElement<SignatureElement>("DocMDP",true,null,value); }
		}
		/// <summary>
		/// Gets or sets UR key of the element.
		/// <para>(Optional; PDF 1.5) A signature dictionary (see below) containing a signature reference dictionary whose TransformMethod shall be UR.
		/// Cannot be used with <see cref="EntryUR3"/>.</para>
		/// </summary>
		public SignatureElement EntryUR {
			get { return mEntryUR??=GetElement<SignatureElement>("UR",false,null); }
			set { mEntryUR=SetElement<SignatureElement>("UR",false,null,value); }
		}
		/// <summary>
		/// Gets or sets UR3 key of the element.
		/// <para>(Optional; PDF 1.7) A signature dictionary (see below) containing a signature reference dictionary whose TransformMethod shall be UR3.
		/// Cannot be used with <see cref="EntryUR"/>.</para>
		/// </summary>
		public SignatureElement EntryUR3 {
			get { return mEntryUR3??=GetElement<SignatureElement>("UR3",false,null); }
			set { mEntryUR3=SetElement<SignatureElement>("UR3",false,null,value); }
		}
		#endregion
		/// <summary>
		/// Clears cache.
		/// <para>Each time lazy-loaded entry is accessed value is read from underlying dictionary and new CLR object is created.</para>
		/// <para>This method clears all cached values so their state is re-read into fresh objects.</para>
		/// </summary>
		public override void ClearCache() {
			base.ClearCache();
			// Dropping the cached wrappers makes the next property access re-read the dictionary
			// and build fresh objects.
			mEntryDocMDP=null; //Element
			mEntryUR=null; //Element
			mEntryUR3=null; //Element
		}
	}
}
