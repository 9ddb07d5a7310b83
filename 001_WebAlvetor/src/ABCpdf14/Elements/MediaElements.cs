/*
 * Wraps PDF dictionary objects for media criteria, media durations, media offsets (a base type
 * with frame, marker and time variants) and media permissions. Each class binds only to a DictAtom
 * and exposes dictionary entries as properties that read and write through Element helpers keyed
 * by am.bkj strings. Nested element and array entries are cached in fields until a setter replaces
 * them or ClearCache drops them. GetEntryVersion asks the base class first, then maps each known
 * entry to PDF10. Validate walks the entries in order between validation.Start and Finish, reports
 * missing required entries and values outside the allowed set, recurses into nested elements, and
 * reports any exception instead of throwing it.
 */
#pragma warning disable CS1591
using System;
using System.Diagnostics; 
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;
using WebAlvetor.ABCpdf14;  
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
namespace WebAlvetor.ABCpdf14.Elements {
	/// <summary>
	/// Dictionary with four nullable boolean entries (A, C, O, S), an integer R, two untyped
	/// elements D and Z, an array V of SoftwareIdentifierElement, a name array P and a string array
	/// L; none of them is listed as required.
	/// </summary>
	public class MediaCriteriaElement : Element {
		/// <summary>
		/// Cache for EntryD; null means it has not been read yet, was cleared, or the entry was
		/// absent at the last read.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryD = null;
		/// <summary>
		/// Cache for EntryZ, filled and reset the same way as mEntryD.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryZ = null;
		/// <summary>
		/// Cache for EntryV; Validate also sets its ValidationContext while the items are checked.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<SoftwareIdentifierElement> mEntryV = null;
		/// <summary>
		/// Cache for EntryP, which is read as a name array (AtomicTypes.Names).
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<string> mEntryP = null;
		/// <summary>
		/// Cache for EntryL, which is read as a string array (AtomicTypes.Strings), unlike the
		/// names in EntryP.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<string> mEntryL = null;
		public MediaCriteriaElement() {
		}
		/// <summary>
		/// Binds to an existing atom and throws ArgumentException when Assign returns false, for
		/// example when the atom is not a dictionary.
		/// </summary>
		public MediaCriteriaElement(Atom atom, IndirectObject host) : this() {
			if (!Assign(atom, host)) {
				throw new ArgumentException(am.bkj(1512992882));
			}
		}
		/// <summary>
		/// Binds to an indirect object and throws ArgumentException when Assign(obj) returns false.
		/// </summary>
		public MediaCriteriaElement(IndirectObject obj) : this() {
			if (!Assign(obj)) {
				throw new ArgumentException(am.bkj(1512992830));
			}
		}
		/// <summary>
		/// Creates a new object in relation's host; a null relation throws at relation.Host.
		/// Default leaves Indirect unchanged, and Indirect or Direct set it before Create runs.
		/// </summary>
		public MediaCriteriaElement(Element relation,CreationOptions options=CreationOptions.Default) : this() {
			if (options==CreationOptions.Indirect) {
				Indirect=true;
			}
			if (options==CreationOptions.Direct) {
				Indirect=false;
			}
			Create(relation.Host);
		}
		/// <summary>
		/// The &amp;&amp; short-circuits, so the DictAtom test runs only after the base has
		/// accepted the atom; any other atom kind makes Assign return false and makes the
		/// constructors throw.
		/// </summary>
		public override bool Assign(Atom atom,IndirectObject host) {
			return base.Assign(atom,host) && Atom is DictAtom;
		}
		/// <summary>
		/// Passes the current Indirect flag, so the copy is direct or indirect just like this
		/// element.
		/// </summary>
		public override object Clone() {
			return Clone<MediaCriteriaElement>(this, Indirect);
		}
		/// <summary>
		/// A non-default base answer wins. Otherwise each of the eleven known keys maps to PDF10,
		/// and an unknown key falls through to return default(PDFVersion).
		/// </summary>
		public override PDFVersion GetEntryVersion(string entry) {
			//simple entries
			PDFVersion result=base.GetEntryVersion(entry);
			if (result!=default(PDFVersion)) {
				return result;
			}
			if (entry==am.bkj(1512978064)) {
				result=PDFVersion.PDF10;
			} else if (entry==am.bkj(1512987307)) {
				result=PDFVersion.PDF10;
			} else if (entry==am.bkj(1512994742)) {
				result=PDFVersion.PDF10;
			} else if (entry==am.bkj(1512994265)) {
				result=PDFVersion.PDF10;
			} else if (entry==am.bkj(1512988249)) {
				result=PDFVersion.PDF10;
			} else if (entry==am.bkj(1512987189)) {
				result=PDFVersion.PDF10;
			} else if (entry==am.bkj(1512994389)) {
				result=PDFVersion.PDF10;
			} else if (entry==am.bkj(1513005666)) {
				result=PDFVersion.PDF10;
			} else if (entry==am.bkj(1512991402)) {
				result=PDFVersion.PDF10;
			} else if (entry==am.bkj(1512964928)) {
				result=PDFVersion.PDF10;
			} else if (entry==am.bkj(1512998431)) {
				result=PDFVersion.PDF10;
			}
			return result;
		}
		/// <summary>
		/// If Start(this) returns false the early return still runs the finally block, so
		/// Finish(this) is always paired with Start(this).
		/// </summary>
		public override void Validate(Validation validation) {
			try {
				if(!validation.Start(this)) {
					return;
				}
				base.Validate(validation);
				// Set after base.Validate so this element's checks run with the context in place;
				// the finally block clears it again.
				ValidationContext=validation;
				//entries are treated in the same order as the structure definitions
				validation.Start(am.bkj(1512978064)); //entry Type
				{
					// Type is optional: null passes, and any other value must equal the single
					// allowed name.
					string value=EntryType;
					if (!(value==am.bkj(1513010140)) && value!=null) {
						validation.ReportIncorrectEntryValue(value);
					}
				}
				validation.Start(am.bkj(1512987307)); //entry A
				// A, C, O, S and R are only read, with no value check; if a getter throws, the
				// catch below reports it and the remaining entries are skipped.
				bool? EntryARetVal=EntryA;
				validation.Start(am.bkj(1512994742)); //entry C
				bool? EntryCRetVal=EntryC;
				validation.Start(am.bkj(1512994265)); //entry O
				bool? EntryORetVal=EntryO;
				validation.Start(am.bkj(1512988249)); //entry S
				bool? EntrySRetVal=EntryS;
				validation.Start(am.bkj(1512987189)); //entry R
				int? EntryRRetVal=EntryR;
				// D and Z are untyped elements and are not required, so an absent entry is not
				// reported and a present one validates itself.
				validation.Start(am.bkj(1512994389)); //entry D
				{
					Element value=EntryD;
					if (value!=null) {
						value.Validate(validation);
					}
				}
				validation.Start(am.bkj(1513005666)); //entry Z
				{
					Element value=EntryZ;
					if (value!=null) {
						value.Validate(validation);
					}
				}
				validation.Start(am.bkj(1512991402)); //entry V
				{
					// value is the same object as mEntryV, because the EntryV getter stores into
					// and returns that field. This is why the context can be set through the
					// field.
					ArrayElement<SoftwareIdentifierElement> value=EntryV;
					if (value!=null) {
						int n=value.Count;
						// The array carries the context only while its items are checked; the
						// finally resets it even if an item's Validate throws. Null items are
						// skipped.
						mEntryV.ValidationContext=ValidationContext;
						try {
							for (int i=0;i<n;++i) {
								SoftwareIdentifierElement item=value[i];
								if (item != null) {
									item.Validate(validation);
								}
							}
						} finally {
							mEntryV.ValidationContext=null;
						}
					}
				}
				// Each name is read by index under the array's ValidationContext, and no value
				// check is applied to it.
				validation.Start(am.bkj(1512964928)); //entry P
				{
					IList<string> value=EntryP;
					if (value!=null) {
						int n=value.Count;
						mEntryP.ValidationContext=ValidationContext;
						try {
							for (int i=0;i<n;++i) {
								string item=value[i];
							}
						} finally {
							mEntryP.ValidationContext=null;
						}
					}
				}
				// Same pattern as P, applied to the string array L.
				validation.Start(am.bkj(1512998431)); //entry L
				{
					IList<string> value=EntryL;
					if (value!=null) {
						int n=value.Count;
						mEntryL.ValidationContext=ValidationContext;
						try {
							for (int i=0;i<n;++i) {
								string item=value[i];
							}
						} finally {
							mEntryL.ValidationContext=null;
						}
					}
				}
			} catch (Exception exc) {
				// The exception is reported against this element and not rethrown, so validation
				// of the caller's other elements goes on.
				validation.ReportException(this,exc);
			} finally {
				// The context is cleared before Finish so that nothing is left attached to this
				// element after validation, whichever path left the try.
				ValidationContext=null;
				validation.Finish(this);
			}
		}
		#region entries
		public string EntryType {
			get {
				return GetName(am.bkj(1512978064));
			}
			set {
				SetName(am.bkj(1512978064),value);
			}
		}
		/// <summary>
		/// The boolean and numeric entries are read and written directly on the dictionary each
		/// time, without caching, unlike the element entries further down.
		/// </summary>
		public bool? EntryA {
			get {
				return GetBool(am.bkj(1512987307));
			}
			set {
				SetBool(am.bkj(1512987307),value);
			}
		}
		public bool? EntryC {
			get {
				return GetBool(am.bkj(1512994742));
			}
			set {
				SetBool(am.bkj(1512994742),value);
			}
		}
		public bool? EntryO {
			get {
				return GetBool(am.bkj(1512994265));
			}
			set {
				SetBool(am.bkj(1512994265),value);
			}
		}
		public bool? EntryS {
			get {
				return GetBool(am.bkj(1512988249));
			}
			set {
				SetBool(am.bkj(1512988249),value);
			}
		}
		/// <summary>
		/// R is read through GetNum as a nullable int.
		/// </summary>
		public int? EntryR {
			get {
				return GetNum(am.bkj(1512987189));
			}
			set {
				SetNum(am.bkj(1512987189),value);
			}
		}
		/// <summary>
		/// Lazy load. A null result is not cached, so every later get repeats the lookup until the
		/// entry exists. The setter keeps whatever SetElement returns.
		/// </summary>
		public Element EntryD {
			get {
				if (mEntryD==null) {
					mEntryD=GetElement<Element>(am.bkj(1512994389),false,null);
				}
				return mEntryD;
			}
			set {
				mEntryD=SetElement<Element>(am.bkj(1512994389),false,null,value);
			}
		}
		public Element EntryZ {
			get {
				if (mEntryZ==null) {
					mEntryZ=GetElement<Element>(am.bkj(1513005666),false,null);
				}
				return mEntryZ;
			}
			set {
				mEntryZ=SetElement<Element>(am.bkj(1513005666),false,null,value);
			}
		}
		/// <summary>
		/// The three false flags and the null argument are passed through to GetArrayElement as
		/// they stand; the result is cached like EntryD.
		/// </summary>
		public ArrayElement<SoftwareIdentifierElement> EntryV {
			get {
				if (mEntryV==null) {
					mEntryV=GetArrayElement<SoftwareIdentifierElement>(am.bkj(1512991402),false,false,false,null);
				}
				return mEntryV;
			}
			set {
				mEntryV=SetArrayElement<SoftwareIdentifierElement>(am.bkj(1512991402),false,false,false,null,value);
			}
		}
		/// <summary>
		/// Exposed as IList&lt;string&gt; although the cache holds an AtomicArrayElement. The
		/// setter passes the current cache along with the new list and keeps the object
		/// SetAtomicArrayElement returns.
		/// </summary>
		public IList<string> EntryP {
			get {
				if (mEntryP==null) {
					mEntryP=GetAtomicArrayElement<string>(am.bkj(1512964928), false, AtomicTypes.Names);
				}
				return mEntryP;
			}
			set {
				mEntryP=SetAtomicArrayElement(am.bkj(1512964928), AtomicTypes.Names, mEntryP, value);
			}
		}
		/// <summary>
		/// Same as EntryP but typed as AtomicTypes.Strings.
		/// </summary>
		public IList<string> EntryL {
			get {
				if (mEntryL==null) {
					mEntryL=GetAtomicArrayElement<string>(am.bkj(1512998431), false, AtomicTypes.Strings);
				}
				return mEntryL;
			}
			set {
				mEntryL=SetAtomicArrayElement(am.bkj(1512998431), AtomicTypes.Strings, mEntryL, value);
			}
		}
#endregion
		/// <summary>
		/// Drops every cached child so the next get rereads the dictionary. A new cached field must
		/// be reset here too, or it would survive a cache clear.
		/// </summary>
		public override void ClearCache() {
			base.ClearCache();
			mEntryD=null;
			mEntryZ=null;
			mEntryV=null;
			mEntryP=null;
			mEntryL=null;
		}
	} // MediaCriteria
	/// <summary>
	/// Dictionary with an optional Type, a required name S limited to three values, and a
	/// TimespanElement T, which is cached.
	/// </summary>
	public class MediaDurationElement : Element {
		/// <summary>
		/// Cache for EntryT, null until the first successful get or a set.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected TimespanElement mEntryT = null;
		public MediaDurationElement() {
		}
		public MediaDurationElement(Atom atom, IndirectObject host) : this() {
			if (!Assign(atom, host)) {
				throw new ArgumentException(am.bkj(1512992882));
			}
		}
		public MediaDurationElement(IndirectObject obj) : this() {
			if (!Assign(obj)) {
				throw new ArgumentException(am.bkj(1512992830));
			}
		}
		public MediaDurationElement(Element relation,CreationOptions options=CreationOptions.Default) : this() {
			if (options==CreationOptions.Indirect) {
				Indirect=true;
			}
			if (options==CreationOptions.Direct) {
				Indirect=false;
			}
			Create(relation.Host);
		}
		public override bool Assign(Atom atom,IndirectObject host) {
			return base.Assign(atom,host) && Atom is DictAtom;
		}
		public override object Clone() {
			return Clone<MediaDurationElement>(this, Indirect);
		}
		/// <summary>
		/// Base entries stay first in the list; S and T are appended after them.
		/// </summary>
		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[]{
				am.bkj(1512988249),//subtype
				am.bkj(1512991442),//t
			});
		}
		/// <summary>
		/// Only Type, S and T are known here; any other key gets the base answer or the default.
		/// </summary>
		public override PDFVersion GetEntryVersion(string entry) {
			//simple entries
			PDFVersion result=base.GetEntryVersion(entry);
			if (result!=default(PDFVersion)) {
				return result;
			}
			if (entry==am.bkj(1512978064)) {
				result=PDFVersion.PDF10;
			} else if (entry==am.bkj(1512988249)) {
				result=PDFVersion.PDF10;
			} else if (entry==am.bkj(1512991442)) {
				result=PDFVersion.PDF10;
			}
			return result;
		}
		public override void Validate(Validation validation) {
			try {
				if(!validation.Start(this)) {
					return;
				}
				base.Validate(validation);
				ValidationContext=validation;
				//entries are treated in the same order as the structure definitions
				validation.Start(am.bkj(1512978064)); //entry Type
				{
					string value=EntryType;
					if (!(value==am.bkj(1513010100)) && value!=null) {
						validation.ReportIncorrectEntryValue(value);
					}
				}
				// S is required: null reports a missing entry, and a present value must equal one
				// of three allowed names, otherwise it is reported as incorrect.
				validation.Start(am.bkj(1512988249)); //entry S
				{
					string value=EntryS;
					if (value==null) {
						validation.ReportMissingRequiredEntry();
					} else {
						if (!(value==am.bkj(1512993850))&& !(value==am.bkj(1512980394))&& !(value==am.bkj(1512991442))) {
							validation.ReportIncorrectEntryValue(value);
						}
					}
				}
				// T is validated only when present. This block does not report it as missing,
				// although GetRequiredEntries lists it.
				validation.Start(am.bkj(1512991442)); //entry T
				{
					TimespanElement value=EntryT;
					if (value!=null) {
						value.Validate(validation);
					}
				}
			} catch (Exception exc) {
				validation.ReportException(this,exc);
			} finally {
				ValidationContext=null;
				validation.Finish(this);
			}
		}
		#region entries
		public string EntryType {
			get {
				return GetName(am.bkj(1512978064));
			}
			set {
				SetName(am.bkj(1512978064),value);
			}
		}
		public string EntryS {
			get {
				return GetName(am.bkj(1512988249));
			}
			set {
				SetName(am.bkj(1512988249),value);
			}
		}
		/// <summary>
		/// Lazy-loaded and cached the same way as EntryD in MediaCriteriaElement.
		/// </summary>
		public TimespanElement EntryT {
			get {
				if (mEntryT==null) {
					mEntryT=GetElement<TimespanElement>(am.bkj(1512991442),false,null);
				}
				return mEntryT;
			}
			set {
				mEntryT=SetElement<TimespanElement>(am.bkj(1512991442),false,null,value);
			}
		}
#endregion
		/// <summary>
		/// Runs the base clear first, then drops the T cache.
		/// </summary>
		public override void ClearCache() {
			base.ClearCache();
			mEntryT=null;
		}
	} // MediaDuration
	/// <summary>
	/// Base type for the frame, marker and time offsets. It holds only Type and S, and the
	/// subclasses inherit its Assign check that the atom is a DictAtom.
	/// </summary>
	public class MediaOffsetElement : Element {
		public MediaOffsetElement() {
		}
		public MediaOffsetElement(Atom atom, IndirectObject host) : this() {
			if (!Assign(atom, host)) {
				throw new ArgumentException(am.bkj(1512992882));
			}
		}
		public MediaOffsetElement(IndirectObject obj) : this() {
			if (!Assign(obj)) {
				throw new ArgumentException(am.bkj(1512992830));
			}
		}
		public MediaOffsetElement(Element relation,CreationOptions options=CreationOptions.Default) : this() {
			if (options==CreationOptions.Indirect) {
				Indirect=true;
			}
			if (options==CreationOptions.Direct) {
				Indirect=false;
			}
			Create(relation.Host);
		}
		public override bool Assign(Atom atom,IndirectObject host) {
			return base.Assign(atom,host) && Atom is DictAtom;
		}
		public override object Clone() {
			return Clone<MediaOffsetElement>(this, Indirect);
		}
		/// <summary>
		/// S is the only required entry at this level; the subclasses call this and then add their
		/// own keys.
		/// </summary>
		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[]{
				am.bkj(1512988249),//subtype
			});
		}
		public override PDFVersion GetEntryVersion(string entry) {
			//simple entries
			PDFVersion result=base.GetEntryVersion(entry);
			if (result!=default(PDFVersion)) {
				return result;
			}
			if (entry==am.bkj(1512978064)) {
				result=PDFVersion.PDF10;
			} else if (entry==am.bkj(1512988249)) {
				result=PDFVersion.PDF10;
			}
			return result;
		}
		public override void Validate(Validation validation) {
			try {
				if(!validation.Start(this)) {
					return;
				}
				base.Validate(validation);
				ValidationContext=validation;
				//entries are treated in the same order as the structure definitions
				validation.Start(am.bkj(1512978064)); //entry Type
				{
					string value=EntryType;
					// The subclasses check Type against this same allowed value.
					if (!(value==am.bkj(1513005690)) && value!=null) {
						validation.ReportIncorrectEntryValue(value);
					}
				}
				validation.Start(am.bkj(1512988249)); //entry S
				{
					string value=EntryS;
					if (value==null) {
						validation.ReportMissingRequiredEntry();
					} else {
						// S may take any of three values. Each subclass narrows it to one of them,
						// and that value is the same am.bkj argument as the key of the subclass's
						// extra entry (F, M or T).
						if (!(value==am.bkj(1512991442))&& !(value==am.bkj(1512980394))&& !(value==am.bkj(1512994750))) {
							validation.ReportIncorrectEntryValue(value);
						}
					}
				}
			} catch (Exception exc) {
				validation.ReportException(this,exc);
			} finally {
				ValidationContext=null;
				validation.Finish(this);
			}
		}
		#region entries
		public string EntryType {
			get {
				return GetName(am.bkj(1512978064));
			}
			set {
				SetName(am.bkj(1512978064),value);
			}
		}
		public string EntryS {
			get {
				return GetName(am.bkj(1512988249));
			}
			set {
				SetName(am.bkj(1512988249),value);
			}
		}
#endregion
		/// <summary>
		/// Holds no cache of its own, so this only forwards to the base.
		/// </summary>
		public override void ClearCache() {
			base.ClearCache();
		}
	} // MediaOffset
	/// <summary>
	/// Frame offset: S is fixed to a single value, and F is a required integer.
	/// </summary>
	public class MediaOffsetFrameElement : MediaOffsetElement {
		public MediaOffsetFrameElement() {
		}
		public MediaOffsetFrameElement(Atom atom, IndirectObject host) : this() {
			if (!Assign(atom, host)) {
				throw new ArgumentException(am.bkj(1512992882));
			}
		}
		public MediaOffsetFrameElement(IndirectObject obj) : this() {
			if (!Assign(obj)) {
				throw new ArgumentException(am.bkj(1512992830));
			}
		}
		public MediaOffsetFrameElement(Element relation,CreationOptions options=CreationOptions.Default) : this() {
			if (options==CreationOptions.Indirect) {
				Indirect=true;
			}
			if (options==CreationOptions.Direct) {
				Indirect=false;
			}
			Create(relation.Host);
		}
		public override object Clone() {
			return Clone<MediaOffsetFrameElement>(this, Indirect);
		}
		/// <summary>
		/// The base call already contributes S, and this adds S and F after it.
		/// </summary>
		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[]{
				am.bkj(1512988249),//subtype
				am.bkj(1512980394),//f
			});
		}
		/// <summary>
		/// The base here is MediaOffsetElement, whose chain already answers Type and S; only F is
		/// new.
		/// </summary>
		public override PDFVersion GetEntryVersion(string entry) {
			//simple entries
			PDFVersion result=base.GetEntryVersion(entry);
			if (result!=default(PDFVersion)) {
				return result;
			}
			if (entry==am.bkj(1512978064)) {
				result=PDFVersion.PDF10;
			} else if (entry==am.bkj(1512988249)) {
				result=PDFVersion.PDF10;
			} else if (entry==am.bkj(1512980394)) {
				result=PDFVersion.PDF10;
			}
			return result;
		}
		public override void Validate(Validation validation) {
			try {
				if(!validation.Start(this)) {
					return;
				}
				// base.Validate runs all of MediaOffsetElement's checks, including its own
				// Start/Finish pair and its finally that clears ValidationContext. That is why the
				// context is set again on the next line.
				base.Validate(validation);
				ValidationContext=validation;
				//entries are treated in the same order as the structure definitions
				validation.Start(am.bkj(1512978064)); //entry Type
				{
					string value=EntryType;
					if (!(value==am.bkj(1513005690)) && value!=null) {
						validation.ReportIncorrectEntryValue(value);
					}
				}
				validation.Start(am.bkj(1512988249)); //entry S
				{
					// Checked again after the base's three-way check. A value the base accepts,
					// such as the marker value, is still reported here unless it equals the frame
					// value.
					string value=EntryS;
					if (value==null) {
						validation.ReportMissingRequiredEntry();
					} else {
						if (!(value==am.bkj(1512980394))) {
							validation.ReportIncorrectEntryValue(value);
						}
					}
				}
				validation.Start(am.bkj(1512980394)); //entry F
				{
					// F is checked only for presence; no range is enforced on the integer.
					int? value=EntryF;
					if (value==null) {
						validation.ReportMissingRequiredEntry();
					}
				}
			} catch (Exception exc) {
				validation.ReportException(this,exc);
			} finally {
				ValidationContext=null;
				validation.Finish(this);
			}
		}
		#region entries
		/// <summary>
		/// F is read through GetNum as a nullable int and is not cached.
		/// </summary>
		public int? EntryF {
			get {
				return GetNum(am.bkj(1512980394));
			}
			set {
				SetNum(am.bkj(1512980394),value);
			}
		}
#endregion
		public override void ClearCache() {
			base.ClearCache();
		}
	} // MediaOffsetFrame
	/// <summary>
	/// Marker offset: S is fixed to a single value, and M is a required string.
	/// </summary>
	public class MediaOffsetMarkerElement : MediaOffsetElement {
		public MediaOffsetMarkerElement() {
		}
		public MediaOffsetMarkerElement(Atom atom, IndirectObject host) : this() {
			if (!Assign(atom, host)) {
				throw new ArgumentException(am.bkj(1512992882));
			}
		}
		public MediaOffsetMarkerElement(IndirectObject obj) : this() {
			if (!Assign(obj)) {
				throw new ArgumentException(am.bkj(1512992830));
			}
		}
		public MediaOffsetMarkerElement(Element relation,CreationOptions options=CreationOptions.Default) : this() {
			if (options==CreationOptions.Indirect) {
				Indirect=true;
			}
			if (options==CreationOptions.Direct) {
				Indirect=false;
			}
			Create(relation.Host);
		}
		public override object Clone() {
			return Clone<MediaOffsetMarkerElement>(this, Indirect);
		}
		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[]{
				am.bkj(1512988249),//subtype
				am.bkj(1512994750),//m
			});
		}
		public override PDFVersion GetEntryVersion(string entry) {
			//simple entries
			PDFVersion result=base.GetEntryVersion(entry);
			if (result!=default(PDFVersion)) {
				return result;
			}
			if (entry==am.bkj(1512978064)) {
				result=PDFVersion.PDF10;
			} else if (entry==am.bkj(1512988249)) {
				result=PDFVersion.PDF10;
			} else if (entry==am.bkj(1512994750)) {
				result=PDFVersion.PDF10;
			}
			return result;
		}
		public override void Validate(Validation validation) {
			try {
				if(!validation.Start(this)) {
					return;
				}
				base.Validate(validation);
				ValidationContext=validation;
				//entries are treated in the same order as the structure definitions
				validation.Start(am.bkj(1512978064)); //entry Type
				{
					string value=EntryType;
					if (!(value==am.bkj(1513005690)) && value!=null) {
						validation.ReportIncorrectEntryValue(value);
					}
				}
				validation.Start(am.bkj(1512988249)); //entry S
				{
					// As in the frame variant, the base's broader S check runs first, and this
					// narrower one can still report a value the base accepted.
					string value=EntryS;
					if (value==null) {
						validation.ReportMissingRequiredEntry();
					} else {
						if (!(value==am.bkj(1512994750))) {
							validation.ReportIncorrectEntryValue(value);
						}
					}
				}
				validation.Start(am.bkj(1512994750)); //entry M
				{
					// M is checked only for presence; any string passes.
					string value=EntryM;
					if (value==null) {
						validation.ReportMissingRequiredEntry();
					}
				}
			} catch (Exception exc) {
				validation.ReportException(this,exc);
			} finally {
				ValidationContext=null;
				validation.Finish(this);
			}
		}
		#region entries
		/// <summary>
		/// M is read with GetString, while S is read with GetName.
		/// </summary>
		public string EntryM {
			get {
				return GetString(am.bkj(1512994750));
			}
			set {
				SetString(am.bkj(1512994750),value);
			}
		}
#endregion
		public override void ClearCache() {
			base.ClearCache();
		}
	} // MediaOffsetMarker
	/// <summary>
	/// Time offset: S is fixed to a single value, and T is a required TimespanElement, cached in
	/// mEntryT.
	/// </summary>
	public class MediaOffsetTimeElement : MediaOffsetElement {
		/// <summary>
		/// Cache for EntryT, reset by ClearCache and replaced by the setter.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected TimespanElement mEntryT = null;
		public MediaOffsetTimeElement() {
		}
		public MediaOffsetTimeElement(Atom atom, IndirectObject host) : this() {
			if (!Assign(atom, host)) {
				throw new ArgumentException(am.bkj(1512992882));
			}
		}
		public MediaOffsetTimeElement(IndirectObject obj) : this() {
			if (!Assign(obj)) {
				throw new ArgumentException(am.bkj(1512992830));
			}
		}
		public MediaOffsetTimeElement(Element relation,CreationOptions options=CreationOptions.Default) : this() {
			if (options==CreationOptions.Indirect) {
				Indirect=true;
			}
			if (options==CreationOptions.Direct) {
				Indirect=false;
			}
			Create(relation.Host);
		}
		public override object Clone() {
			return Clone<MediaOffsetTimeElement>(this, Indirect);
		}
		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[]{
				am.bkj(1512988249),//subtype
				am.bkj(1512991442),//t
			});
		}
		public override PDFVersion GetEntryVersion(string entry) {
			//simple entries
			PDFVersion result=base.GetEntryVersion(entry);
			if (result!=default(PDFVersion)) {
				return result;
			}
			if (entry==am.bkj(1512978064)) {
				result=PDFVersion.PDF10;
			} else if (entry==am.bkj(1512988249)) {
				result=PDFVersion.PDF10;
			} else if (entry==am.bkj(1512991442)) {
				result=PDFVersion.PDF10;
			}
			return result;
		}
		public override void Validate(Validation validation) {
			try {
				if(!validation.Start(this)) {
					return;
				}
				base.Validate(validation);
				ValidationContext=validation;
				//entries are treated in the same order as the structure definitions
				validation.Start(am.bkj(1512978064)); //entry Type
				{
					string value=EntryType;
					if (!(value==am.bkj(1513005690)) && value!=null) {
						validation.ReportIncorrectEntryValue(value);
					}
				}
				validation.Start(am.bkj(1512988249)); //entry S
				{
					string value=EntryS;
					if (value==null) {
						validation.ReportMissingRequiredEntry();
					} else {
						// Accepts only the one value that also serves as the T key, narrowing the
						// base's three-way check.
						if (!(value==am.bkj(1512991442))) {
							validation.ReportIncorrectEntryValue(value);
						}
					}
				}
				validation.Start(am.bkj(1512991442)); //entry T
				{
					// Unlike MediaDurationElement, a missing T is reported here; a present T is
					// then validated recursively.
					TimespanElement value=EntryT;
					if (value==null) {
						validation.ReportMissingRequiredEntry();
					}
					if (value!=null) {
						value.Validate(validation);
					}
				}
			} catch (Exception exc) {
				validation.ReportException(this,exc);
			} finally {
				ValidationContext=null;
				validation.Finish(this);
			}
		}
		#region entries
		/// <summary>
		/// Lazy load; a null lookup is not cached, so later gets try again.
		/// </summary>
		public TimespanElement EntryT {
			get {
				if (mEntryT==null) {
					mEntryT=GetElement<TimespanElement>(am.bkj(1512991442),false,null);
				}
				return mEntryT;
			}
			set {
				mEntryT=SetElement<TimespanElement>(am.bkj(1512991442),false,null,value);
			}
		}
#endregion
		/// <summary>
		/// MediaOffsetElement.ClearCache runs first, then the T cache is dropped.
		/// </summary>
		public override void ClearCache() {
			base.ClearCache();
			mEntryT=null;
		}
	} // MediaOffsetTime
	/// <summary>
	/// Dictionary with an optional Type and a string entry TF. No entry is required, and nothing is
	/// cached.
	/// </summary>
	public class MediaPermissionsElement : Element {
		public MediaPermissionsElement() {
		}
		public MediaPermissionsElement(Atom atom, IndirectObject host) : this() {
			if (!Assign(atom, host)) {
				throw new ArgumentException(am.bkj(1512992882));
			}
		}
		public MediaPermissionsElement(IndirectObject obj) : this() {
			if (!Assign(obj)) {
				throw new ArgumentException(am.bkj(1512992830));
			}
		}
		public MediaPermissionsElement(Element relation,CreationOptions options=CreationOptions.Default) : this() {
			if (options==CreationOptions.Indirect) {
				Indirect=true;
			}
			if (options==CreationOptions.Direct) {
				Indirect=false;
			}
			Create(relation.Host);
		}
		public override bool Assign(Atom atom,IndirectObject host) {
			return base.Assign(atom,host) && Atom is DictAtom;
		}
		public override object Clone() {
			return Clone<MediaPermissionsElement>(this, Indirect);
		}
		/// <summary>
		/// Type and TF map to PDF10 when the base gives no answer.
		/// </summary>
		public override PDFVersion GetEntryVersion(string entry) {
			//simple entries
			PDFVersion result=base.GetEntryVersion(entry);
			if (result!=default(PDFVersion)) {
				return result;
			}
			if (entry==am.bkj(1512978064)) {
				result=PDFVersion.PDF10;
			} else if (entry==am.bkj(1513005640)) {
				result=PDFVersion.PDF10;
			}
			return result;
		}
		public override void Validate(Validation validation) {
			try {
				if(!validation.Start(this)) {
					return;
				}
				base.Validate(validation);
				ValidationContext=validation;
				//entries are treated in the same order as the structure definitions
				validation.Start(am.bkj(1512978064)); //entry Type
				{
					string value=EntryType;
					// Type may be null; a present value must equal this class's own allowed name.
					if (!(value==am.bkj(1513009827)) && value!=null) {
						validation.ReportIncorrectEntryValue(value);
					}
				}
				validation.Start(am.bkj(1513005640)); //entry TF
				// TF is only read, with no value check; an exception from the read is reported by
				// the catch.
				string EntryTFRetVal=EntryTF;
			} catch (Exception exc) {
				validation.ReportException(this,exc);
			} finally {
				ValidationContext=null;
				validation.Finish(this);
			}
		}
		#region entries
		public string EntryType {
			get {
				return GetName(am.bkj(1512978064));
			}
			set {
				SetName(am.bkj(1512978064),value);
			}
		}
		/// <summary>
		/// TF is read and written as a string object through GetString and SetString.
		/// </summary>
		public string EntryTF {
			get {
				return GetString(am.bkj(1513005640));
			}
			set {
				SetString(am.bkj(1513005640),value);
			}
		}
#endregion
		/// <summary>
		/// There are no cached fields here, so only the base cache is cleared.
		/// </summary>
		public override void ClearCache() {
			base.ClearCache();
		}
	} // MediaPermissions
} // WebAlvetor.ABCpdf14.Elements
#pragma warning restore CS1591
