using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements {

/// <summary>
/// Typed view over a signature reference dictionary. The class chosen for the transform parameters
/// depends on the transform-method entry.
/// </summary>
public class SignatureReferenceElement : Element {

	/// <summary>
	/// A dictionary that can be used to pass information relevant to the transform method.
	/// </summary>
	protected Element mEntryTransformParams;

	/// <summary>
	/// An indirect reference to the object containing the data to be signed. 
	/// </summary>
	protected Element mEntryData;

	/// <summary>
	/// Create an empty Signature Field Reference.
	/// </summary>
	public SignatureReferenceElement() {
	}

	public SignatureReferenceElement(Atom atom, IndirectObject host): this() {
		if(!Assign(atom,host)) { throw new ArgumentException(Monsters.Lookup(1512992882)); }
	}

	/// <summary>
	/// Create a Signature Field Reference object from an object.
	/// </summary>
	/// <param name="obj">The object.</param>
	public SignatureReferenceElement(IndirectObject obj): this() {
		if(!Assign(obj)) { throw new ArgumentException(Monsters.Lookup(1512992830)); }
	}

	/// <summary>
	/// Create a Signature Field Reference from an element containing a Signature Field Reference
	/// reference. Use this constructor to create a <c>SignatureReferenceElement</c> from a
	/// dictionary entry referring to a signature field reference.
	/// </summary>
	/// <param name="relation">An element containing a signature field reference reference.</param>
	/// <param name="options"><c>CreationOptions</c> controlling the creation of a new document object if <b>relation</b> has no reference.</param>
	/// <remarks>This constructor will populate this Signature Field Reference with the object referred to by the reference contained in <b>relation</b> if a 
	/// reference can be found by calling the <c>GetRef</c> method, otherwise a new Signature Field Reference will be created. To force the creation of a new 
	/// object set <b>options</b> to <c>CreationOptions.MustCreateNew</c>.</remarks>
	/// <seealso cref="CreationOptions"/>
	public SignatureReferenceElement(Element relation, CreationOptions options=CreationOptions.Default): this() {
		if(options==CreationOptions.Indirect) {
			Indirect=true;
		}
		if(options==CreationOptions.Direct) {
			Indirect=false;
		}
		Create(relation.Host);
	}

	/// <summary>
	/// Assigns the specified object. This method is called indirectly when the element is created from an Atom.
	/// </summary>
	/// <param name="atom">The Atom.</param>
	/// <param name="host">The IndirectObject host.</param>
	/// <returns>True is successful, otherwise False.</returns>
	public override bool Assign(Atom atom,IndirectObject host) {
		return base.Assign(atom,host) && Atom is DictAtom;
	}

	/// <summary>
	/// Clone a Signature Field Reference (returns a deep clone).
	/// </summary>
	/// <returns>A clone.</returns>
	public override Object Clone() {
		return Element.Clone(this,Indirect);
	}

	/// <summary>
	/// Get a list of the required entries for this Signature Field Reference.
	/// </summary>
	/// <param name="entries">A list of entries to which the required entry names should be appended.</param>
	/// <seealso cref="Element.GetRequiredEntries"/>
	internal override void GetRequiredEntries(List<String> entries) {
		base.GetRequiredEntries(entries);
		entries.AddRange(new String[]{Monsters.Lookup(1513018216),Monsters.Lookup(1512998307)});
	}

	/// <summary>
	/// This is the factory for the parameters entry. It resolves the atom, and only dictionaries
	/// get a method-specific subclass. A non-dictionary atom, or a missing or unknown method, falls
	/// back to the generic parameters type.
	/// </summary>
	private TransformParametersElement CreateTransformParams(Atom atom,IndirectObject host,Object context) {
		if(host.Resolve(atom) is DictAtom) {
			String method=EntryTransformMethod;
			if(method==Monsters.Lookup(1513019513)) {
				return new DocMDPTransformParametersElement(atom,host);
			}
			// Two method names map to the same parameter type.
			if(method==Monsters.Lookup(1513018226) || method==Monsters.Lookup(1513019466)) {
				return new UrTransformParametersElement(atom,host);
			}
			if(method==Monsters.Lookup(1513018187)) {
				return new FieldMDPTransformParametersElement(atom,host);
			}
		}
		return new TransformParametersElement(atom,host);
	}

	/// <summary>
	/// Get the PDF version for an entry of this Signature Field Reference.
	/// </summary>
	/// <param name="entry">The entry being considered.</param>
	/// <returns>A PDF version for this Signature Field Reference entry,</returns>
	/// <see cref="PDFVersion"/>
	public override PDFVersion GetEntryVersion(String entry) {
		PDFVersion result=base.GetEntryVersion(entry);
		if(result!=PDFVersion.Unknown) { return result; }
		// handle dictionary entries and extend as required
		if(entry==Monsters.Lookup(1512978064)) {
			result=PDFVersion.PDF10;
		}
		else if(entry==Monsters.Lookup(1513018216)) {
			result=PDFVersion.PDF10;
			// When the transform method is that one name, the deprecation flag is added to PDF10.
			if(EntryTransformMethod==Monsters.Lookup(1513018226)) {
				result|=PDFVersion.PDF20Deprecated;
			}
		}
		else if(entry==Monsters.Lookup(1513011633)) {
			result=PDFVersion.PDF10;
		}
		else if(entry==Monsters.Lookup(1512998307)) {
			result=PDFVersion.PDF10;
		}
		else if(entry==Monsters.Lookup(1513017938)) {
			result=PDFVersion.PDF12;
			String s1=EntryDigestMethod;
			// An absent digest method is flagged deprecated along with the two listed names. In
			// effect, only a present name outside that list avoids the flag.
			if(s1==null || s1==Monsters.Lookup(1512998085) || s1==Monsters.Lookup(1513018335)) {
				result|=PDFVersion.PDF20Deprecated;
			}
		}
		return result;
	}

	/// <summary>
	/// Validates this Signature Field Reference.
	/// </summary>
	/// <param name="validation">Validation to be used.</param>
	/// <seealso cref="Validation"/>
	public override void Validate(Validation validation) {
		try {
			if(!validation.Start(this)) { return; }
			base.Validate(validation);
			// validate dictionary entries
			ValidationContext=validation;
			validation.Start(Monsters.Lookup(1512978064));
			String s0;
			s0=EntryType;
			if(s0==Monsters.Lookup(1513012477) || s0==null) {}
			else { validation.ReportIncorrectEntryValue(s0); }
			validation.Start(Monsters.Lookup(1513018216));
			s0=EntryTransformMethod;
			// A missing method is reported once as missing. Null then passes the allowed-values
			// test.
			if(s0==null) { validation.ReportMissingRequiredEntry(); }
			// One of the two names that the factory maps to the same type is not accepted here, so
			// it is reported as incorrect.
			if(s0==Monsters.Lookup(1513019513) || s0==Monsters.Lookup(1513018226) || s0==Monsters.Lookup(1513018187) || s0==null) {}
			else { validation.ReportIncorrectEntryValue(s0); }
			validation.Start(Monsters.Lookup(1513011633));
			Element e1=EntryTransformParams;
			if(e1!=null) {
				e1.Validate(validation);
			}
			validation.Start(Monsters.Lookup(1512998307));
			Element e2=EntryData;
			// The data object is only marked as seen, not validated. This keeps validation from
			// walking into the signed content.
			if(e2!=null && ValidationContext!=null) {
				ValidationContext.Seen(e2.Ref);
			}
			validation.Start(Monsters.Lookup(1513017938));
			s0=EntryDigestMethod;
			if(s0==Monsters.Lookup(1512998085) || s0==Monsters.Lookup(1513018335) || s0==null) {}
			else { validation.ReportIncorrectEntryValue(s0); }
		}
		catch(Exception ex) { validation.ReportException(this,ex); }
		finally {
			ValidationContext=null;
			validation.Finish(this);
		}
	}

	/// <summary>
	/// Gets or sets the type.
	/// </summary>
	/// <value>The name, or <b>null</b> if the value does not exist.</value>
	public String EntryType {
		get {
			return GetName(Monsters.Lookup(1512978064));
		}
		set {
			SetName(Monsters.Lookup(1512978064),value);
		}
	}

	/// <summary>
	/// Gets or sets the transform method.
	/// </summary>
	/// <value>The name, or <b>null</b> if the value does not exist.</value>
	public String EntryTransformMethod {
		get {
			return GetName(Monsters.Lookup(1513018216));
		}
		set {
			SetName(Monsters.Lookup(1513018216),value);
		}
	}

	/// <summary>
	/// Gets or sets the transform params.
	/// </summary>
	/// <value>The object, or <b>null</b> if the element does not exist.</value>
	public Element EntryTransformParams {
		get {
			if(mEntryTransformParams==null) {
				// The factory reads TransformMethod when the element is first built. If the method
				// changes afterwards, ClearCache must be called so the parameters are rebuilt with
				// the matching type.
				mEntryTransformParams=GetElement<Element>(Monsters.Lookup(1513011633),false,new Factory(CreateTransformParams));
			}
			return mEntryTransformParams;
		}
		set {
			// The setter passes no factory, so the type of the assigned value is kept as given.
			mEntryTransformParams=SetElement<Element>(Monsters.Lookup(1513011633),false,null,value);
		}
	}

	/// <summary>
	/// Gets or sets the data.
	/// </summary>
	/// <value>The object, or <b>null</b> if the element does not exist.</value>
	public Element EntryData {
		get {
			if(mEntryData==null) {
				mEntryData=GetElement<Element>(Monsters.Lookup(1512998307),false,null);
			}
			return mEntryData;
		}
		set {
			mEntryData=SetElement<Element>(Monsters.Lookup(1512998307),false,null,value);
		}
	}

	/// <summary>
	/// Gets or sets the digest method.
	/// </summary>
	/// <value>The name, or <b>null</b> if the value does not exist.</value>
	public String EntryDigestMethod {
		get {
			return GetName(Monsters.Lookup(1513017938));
		}
		set {
			SetName(Monsters.Lookup(1513017938),value);
		}
	}

	/// <summary>
	/// Clear cached state for this Signature Field Reference.
	/// </summary>
	public override void ClearCache() {
		base.ClearCache();
		mEntryTransformParams=null;
		mEntryData=null;
	}
}
}
