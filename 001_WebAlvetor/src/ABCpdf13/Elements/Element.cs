/*
 * Wraps one PDF value: an atom, the indirect object that hosts it, and the reference it was
 * reached through, if any. Constructors, Create, Clone and FromAtom all route through Assign,
 * which sets the host, the reference and the resolved atom that every accessor reads. Dictionary
 * getters resolve the stored entry through the host and return null for a missing or wrongly typed
 * value. When a ValidationContext is set, they also report type mismatches and mark references as
 * seen. Setters write new atoms into the dictionary or array, and null removes the entry. Validate
 * checks each dictionary key against the PDF version that allows it, and EntryMetadata caches its
 * wrapped child until ClearCache.
 */
namespace WebAlvetor.ABCpdf13.Elements {
	using System;
	using System.Diagnostics;

	using ABCpdf13;
	using ABCpdf13.Atoms;
	using ABCpdf13.Objects;
	using System.IO;
	using System.Collections.Generic;

	/// <summary>
	/// Equality is delegated to Atom.NativeSame, while ordering and hashing use the atom's
	/// unwrapped native pointer, so two wrappers built separately around the same atom compare as
	/// the same.
	/// </summary>
	[DebuggerDisplay("{DebugValue,nq}")]
	public class Element: ICloneable, IEquatable<Element>, IComparable<Element> {

		#region Core

		/// <summary>
		/// Indirect object whose Resolve and ResolveObj turn references into values; Assign sets it
		/// and never leaves it null.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private IndirectObject mHost;

		/// <summary>
		/// Reference the element was assigned through, or null when the atom was given inline;
		/// RefOrAtom uses it so parents keep storing the reference.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private RefAtom mRef;

		/// <summary>
		/// Resolved value: the given atom, the host's own atom when the reference points at the
		/// host, or whatever the host resolves the reference to.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Atom mAtom;

		/// <summary>
		/// Read by Create and Clone to choose between a new indirect object added to the soup and
		/// an inline atom.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool mIndirect;

		/// <summary>
		/// When true, GetEntryVersion accepts every dictionary key as PDF 1.0.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool mAnyEntryOK;

		/// <summary>
		/// Keys accepted as PDF 1.0 when AnyEntryOK is false; null means none.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private HashSet<string> mSomeEntriesOK;

		/// <summary>
		/// Set on a second view of this element's object (stream, field or widget). A non-null
		/// owner skips key validation and Seen in Validate, and GetFieldElement and
		/// GetWidgetElement return null for it.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Element mOwner;

		/// <summary>
		/// Null keeps the getters silent; when set, they report type errors and mark references as
		/// seen.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Validation mValidationContext;

		#endregion

		#region Protected Variables

		/// <summary>
		/// Lazy cache behind EntryMetadata, cleared by ClearCache.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected MetadataStreamElement mEntryMetadata;

		#endregion

		#region Construction

		/// <summary>
		/// Needed by the new() constraint in FromAtom and Clone; leaves all three core fields null,
		/// so the typed atom views throw until Assign runs.
		/// </summary>
		public Element() {
		}

		/// <summary>
		/// Assign itself throws on a null host or atom; this throws when the atom does not resolve.
		/// </summary>
		public Element(Atoms.Atom atom, Objects.IndirectObject host) {
			if (!Assign(atom,host)) throw new ArgumentException(am.bkj(1512992882));
		}

		public Element(IndirectObject obj) {
			if (!Assign(obj)) throw new ArgumentException(am.bkj(1512992830));
		}

		/// <summary>
		/// Default leaves Indirect untouched. Create is virtual and called here, so an override
		/// runs before a derived constructor body.
		/// </summary>
		public Element(Element relation,CreationOptions options=CreationOptions.Default) {
			if (options==CreationOptions.Indirect) Indirect=true;
			if (options==CreationOptions.Direct)   Indirect=false;
			Create(relation.Host);
		}

		#endregion

		#region Internal/Protected Properties

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool Indirect {
			get { return mIndirect; }
			set { mIndirect=value; }
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal bool AnyEntryOK {
			get { return mAnyEntryOK; }
			set { mAnyEntryOK=value; }
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal HashSet<string> SomeEntriesOK {
			get { return mSomeEntriesOK; }
			set { mSomeEntriesOK=value; }
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal Element Owner {
			get { return mOwner; }
			set { mOwner=value; }
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal Validation ValidationContext {
			get { return mValidationContext; }
			set { mValidationContext=value; }
		}

		#endregion

		#region Internal Static Conversion

		/// <summary>
		/// Builds an element for an atom in a host; reference is the dictionary key or array index
		/// it came from, or null.
		/// </summary>
		internal delegate Element Factory(Atom atom,IndirectObject host,object reference);

		/// <summary>
		/// Callers only have to test for null: without a factory, a plain T that fails to resolve
		/// gives null, and with one, any result that is not a T (null included) gives null.
		/// </summary>
		internal static T FromAtom<T>(Factory factory,Atom atom,IndirectObject host,object reference) where T:Element,new() {

			if (factory==null) {
				T copy=new T();
				if (!copy.Assign(atom,host)) return null;
				return copy;
			}

			Element h=factory(atom,host,reference);
			if (!(h is T)) return null;
			return (T)h;
		}

		#endregion

		#region Protected Create

		/// <summary>
		/// Indirect mode builds an object from a fixed string, adds it to the host's soup and lets
		/// Assign(obj) decide reference versus inline. Otherwise a new empty dictionary is used
		/// inline with the given host.
		/// </summary>
		protected virtual void Create(IndirectObject host) {
			if (Indirect) {
				IndirectObject obj=IndirectObject.FromString(am.bkj(1513012827));
				host.Soup.Add(obj);
				Assign(obj);
			} else Assign(new DictAtom(),host);
		}

		#endregion

		#region Internal/Protected Methods

		/// <summary>
		/// A positive ID means a real indirect object, so it is held through a new RefAtom;
		/// otherwise the object's atom is wrapped directly with the object as its own host.
		/// </summary>
		public virtual bool Assign(WebAlvetor.ABCpdf13.Objects.IndirectObject obj) {
			return Assign(obj.ID>0 ? new RefAtom(obj) : obj.Atom,obj);
		}

		/// <summary>
		/// Host is checked before atom, so both null throws the host error. On a dangling
		/// reference, mHost and mRef are already set when this returns false with Atom null.
		/// </summary>
		public virtual bool Assign(Atoms.Atom atom,Objects.IndirectObject host) {
			
			if (host==null) throw new System.NullReferenceException(am.bkj(1513012822));
			if (atom==null) throw new System.NullReferenceException(am.bkj(1513012789));

			mHost=host;
			mRef=atom as RefAtom;
			mAtom=mRef==null ? atom : mRef.ID==mHost.ID ? mHost.Atom : mHost.Resolve(mRef);
			return mAtom!=null;
		}

		#endregion

		#region Internal/Public Properties

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		public IndirectObject Host {
			get { return mHost; }
		}

		public RefAtom Ref {
			get { return mRef; }
		}

		public Atom Atom {
			get { return mAtom; }
		}

		/// <summary>
		/// What a parent should store: the reference when there is one, so the containing
		/// dictionary or array keeps the indirection.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		public Atom RefOrAtom { get { return mRef==null ? mAtom : mRef; } }

		/// <summary>
		/// Null for inline elements; for a reference, the host itself when the IDs match, otherwise
		/// the host's resolution.
		/// </summary>
		public IndirectObject Object {
			get { return mRef==null ? null : mRef.ID==mHost.ID ? mHost : mHost.ResolveObj(mRef); }
		}

		/// <summary>
		/// Each typed view is a cast of the resolved atom, giving null when the type differs.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		public DictAtom DictAtom {
			get { ThrowIfUnassigned(); return mAtom as DictAtom; }
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		public ArrayAtom ArrayAtom {
			get { ThrowIfUnassigned(); return mAtom as ArrayAtom; }
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		public NameAtom NameAtom {
			get { ThrowIfUnassigned(); return mAtom as NameAtom; }
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		public NumAtom NumAtom {
			get { ThrowIfUnassigned(); return mAtom as NumAtom; }
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		public StringAtom StringAtom {
			get { ThrowIfUnassigned(); return mAtom as StringAtom; }
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		public BoolAtom BoolAtom {
			get { ThrowIfUnassigned(); return mAtom as BoolAtom; }
		}

		/// <summary>
		/// Passes if any one field is set, so after a failed Assign the views return null instead
		/// of throwing.
		/// </summary>
		private void ThrowIfUnassigned() {
			if (mAtom==null && mRef==null && mHost==null) throw new ArgumentException(am.bkj(1513013224));
		}

		/// <summary>
		/// Keeps the runtime type name after its last dot; for example,
		/// WebAlvetor.ABCpdf13.Elements.FieldElement gives FieldElement, which is then wrapped
		/// between two fixed strings.
		/// </summary>
		private protected string GetTypeLabel() {
			string s=GetType().ToString();
			int pos=s.LastIndexOf('.');
			if (pos>=0) s=s.Substring(pos+1);
			return am.bkj(1512993793)+s+am.bkj(1513013065);
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// T is inferred as Element here, so the result is a base Element unless a derived class
		/// overrides Clone.
		/// </summary>
		public virtual object Clone() {
			return Clone(this,Indirect);
		}


		/// <summary>
		/// With a reference, only the reference atom is cloned and no new indirect object is made.
		/// An inline atom is cloned and, if indirect, put in a new soup object reached by a new
		/// RefAtom. The clone always shares the original's host.
		/// </summary>
		protected static T Clone<T>(T element,bool indirect) where T:Element,new() {
			Atom atom=null;
			if (element!=null && element.Ref!=null) {
				atom=element.Ref.Clone();
			}
			else if (element!=null && element.Atom!=null) {
				if (indirect) {
					IndirectObject obj=new IndirectObject();
					obj.Atom=element.Atom.Clone();
					element.Host.Soup.Add(obj);
					atom=new RefAtom(obj);
				}
				else atom=element.Atom.Clone();
			}
			// Reached for a null element or one with neither reference nor atom, which keeps the
			// element.Host access below from running on null.
			if (atom==null) return null;
			T clone=new T();
			clone.Assign(atom,element.Host);
			return clone;
		}

		public override bool Equals(object other) {
			return Equals(other as Element);
		}

		/// <summary>
		/// A null other is unequal, whatever this element holds.
		/// </summary>
		public bool Equals(Element other) {
			return other==null ? false : Atom.NativeSame(Atom,other.Atom);
		}

		/// <summary>
		/// Orders by pointer value, and a null other counts as zero. For example, p1 0x20 and p2
		/// 0x10 gives 1, and swapping them gives -1. The &lt;= branch sees only unequal pointers
		/// because equality returned earlier.
		/// </summary>
		public int CompareTo(Element other) {
			var p1=GetUnwrappedAtom(this.Atom);
			var p2=other==null ? IntPtr.Zero : GetUnwrappedAtom(other.Atom);
			if (p1==p2) return 0;
			if (p1.ToInt64()<=p2.ToInt64()) return -1;
			return 1;
		}

		/// <summary>
		/// Uses the same pointer as CompareTo; an element without an atom hashes as IntPtr.Zero.
		/// </summary>
		public override int GetHashCode() {
			return GetUnwrappedAtom(this.Atom).GetHashCode();
		}

		internal static IntPtr GetUnwrappedAtom(Atom atom) {
			return atom==null ? IntPtr.Zero : atom.UnwrappedAtom;
		}

		#endregion

		#region Internal Methods

		/// <summary>
		/// Pattern shared by the dictionary getters: a non-dictionary reports the expected type (a
		/// fixed label stands in when Atom is null) and gives null. The entry is resolved through
		/// the host and a reference entry is marked seen before the type check. Missing or dangling
		/// entries give null without a report, and a wrong type is reported and gives null.
		/// </summary>
		internal string GetName(string name) {
			if (DictAtom==null) {
				if (ValidationContext!=null) ValidationContext.ReportIncorrectItemType(typeof(DictAtom).Name,Atom==null ? am.bkj(1512991438) : Atom.GetType().Name,Atom);
				return null;
			}
			Atom oElement=DictAtom[name];
			Atom atom=Host.Resolve(oElement);
			if (ValidationContext!=null) ValidationContext.Seen(oElement as RefAtom);
			if (atom==null) return null; // empty - skip validation since element is optional
			if (atom is NameAtom) return ((NameAtom)atom).Text;
			if (ValidationContext!=null) ValidationContext.ReportIncorrectItemType(typeof(NameAtom).Name,atom.GetType().Name,atom);
			return null;
		}

		/// <summary>
		/// An out-of-range index or null array gives null without a report; for example, index 3 of
		/// a three-item array. Unlike the dictionary form, this never calls Seen.
		/// </summary>
		internal string GetName(ArrayAtom array,int index) {
			int n=array==null ? 0 : array.Count;
			if (index<0 || index>=n) return null;
			Atom atom=Host.Resolve(array[index]);
			if (atom==null) return null;
			if (atom is NameAtom) return ((NameAtom)atom).Text;
			if (ValidationContext!=null) ValidationContext.ReportIncorrectItemType(typeof(NameAtom).Name,atom.GetType().Name,atom);
			return null;
		}

		/// <summary>
		/// Dictionary setters share this rule: null removes the key, anything else stores a new
		/// inline atom. They require DictAtom to be non-null.
		/// </summary>
		internal void SetName(string name,string value) {
			if (value==null) DictAtom.Remove(name);
			else DictAtom[name]=new NameAtom(value);
		}

		/// <summary>
		/// Array setters write null into the slot instead of removing it.
		/// </summary>
		internal void SetName(ArrayAtom array,int index,string value) {
			if (value==null) array[index]=null;
			else array[index]=new NameAtom(value);
		}

		/// <summary>
		/// Same steps as GetName, returning NumAtom.Num.
		/// </summary>
		internal int? GetNum(string name) {
			if (DictAtom==null) {
				if (ValidationContext!=null) ValidationContext.ReportIncorrectItemType(typeof(DictAtom).Name,Atom==null ? am.bkj(1512991438) : Atom.GetType().Name,Atom);
				return null;
			}
			Atom oElement=DictAtom[name];
			Atom atom=Host.Resolve(oElement);
			if (ValidationContext!=null) ValidationContext.Seen(oElement as RefAtom);
			if (atom==null) return null; // empty - skip validation since element is optional
			if (atom is NumAtom) return ((NumAtom)atom).Num;
			if (ValidationContext!=null) ValidationContext.ReportIncorrectItemType(typeof(NumAtom).Name,atom.GetType().Name,atom);
			return null;
		}

		internal int? GetNum(ArrayAtom array,int index) {
			int n=array==null ? 0 : array.Count;
			if (index<0 || index>=n) return null;
			Atom atom=Host.Resolve(array[index]);
			if (atom==null) return null;
			if (atom is NumAtom) return ((NumAtom)atom).Num;
			if (ValidationContext!=null) ValidationContext.ReportIncorrectItemType(typeof(NumAtom).Name,atom.GetType().Name,atom);
			return null;
		}

		internal void SetNum(string name,int? value) {
			if (value==null) DictAtom.Remove(name);
			else DictAtom[name]=new NumAtom(value.Value);
		}

		internal void SetNum(ArrayAtom array,int index,int? value) {
			if (value==null) array[index]=null;
			else array[index]=new NumAtom(value.Value);
		}

		/// <summary>
		/// Reads the same NumAtom type as GetNum, through its Real property.
		/// </summary>
		internal double? GetReal(string name) {
			if (DictAtom==null) {
				if (ValidationContext!=null) ValidationContext.ReportIncorrectItemType(typeof(DictAtom).Name,Atom==null ? am.bkj(1512991438) : Atom.GetType().Name,Atom);
				return null;
			}
			Atom oElement=DictAtom[name];
			Atom atom=Host.Resolve(oElement);
			if (ValidationContext!=null) ValidationContext.Seen(oElement as RefAtom);
			if (atom==null) return null; // empty - skip validation since element is optional
			if (atom is NumAtom) return ((NumAtom)atom).Real;
			if (ValidationContext!=null) ValidationContext.ReportIncorrectItemType(typeof(NumAtom).Name,atom.GetType().Name,atom);
			return null;
		}

		internal double? GetReal(ArrayAtom array,int index) {
			int n=array==null ? 0 : array.Count;
			if (index<0 || index>=n) return null;
			Atom atom=Host.Resolve(array[index]);
			if (atom==null) return null;
			if (atom is NumAtom) return ((NumAtom)atom).Real;
			if (ValidationContext!=null) ValidationContext.ReportIncorrectItemType(typeof(NumAtom).Name,atom.GetType().Name,atom);
			return null;
		}

		internal void SetReal(string name,double? value) {
			if (value==null) DictAtom.Remove(name);
			else DictAtom[name]=new NumAtom(value.Value);
		}

		internal void SetReal(ArrayAtom array,int index,double? value) {
			if (value==null) array[index]=null;
			else array[index]=new NumAtom(value.Value);
		}

		internal string GetString(string name) {
			if (DictAtom==null) {
				if (ValidationContext!=null) ValidationContext.ReportIncorrectItemType(typeof(DictAtom).Name,Atom==null ? am.bkj(1512991438) : Atom.GetType().Name,Atom);
				return null;
			}
			Atom oElement=DictAtom[name];
			Atom atom=Host.Resolve(oElement);
			if (ValidationContext!=null) ValidationContext.Seen(oElement as RefAtom);
			if (atom==null) return null; // empty - skip validation since element is optional
			if (atom is StringAtom) return ((StringAtom)atom).Text;
			if (ValidationContext!=null) ValidationContext.ReportIncorrectItemType(typeof(StringAtom).Name,atom.GetType().Name,atom);
			return null;
		}

		internal void SetString(string name,string value) {
			if (value==null) DictAtom.Remove(name);
			else DictAtom[name]=new StringAtom(value);
		}

		internal bool? GetBool(string name) {
			if (DictAtom==null) {
				if (ValidationContext!=null) ValidationContext.ReportIncorrectItemType(typeof(DictAtom).Name,Atom==null ? am.bkj(1512991438) : Atom.GetType().Name,Atom);
				return null;
			}
			Atom oElement=DictAtom[name];
			Atom atom=Host.Resolve(oElement);
			if (ValidationContext!=null) ValidationContext.Seen(oElement as RefAtom);
			if (atom==null) return null; // empty - skip validation since element is optional
			if (atom is BoolAtom) return ((BoolAtom)atom).Truth;
			if (ValidationContext!=null) ValidationContext.ReportIncorrectItemType(typeof(BoolAtom).Name,atom.GetType().Name,atom);
			return null;
		}

		internal void SetBool(string name,bool? value) {
			if (value==null) DictAtom.Remove(name);
			else DictAtom[name]=new BoolAtom(value.Value);
		}

		#endregion

		#region Internal Generic Element Methods

		/// <summary>
		/// The raw entry goes to FromAtom unresolved, so a reference stays a reference in the
		/// wrapper and can be written back by SetElement. An inline value in an indirect slot is
		/// reported but still wrapped. The key name is passed to the factory as reference.
		/// </summary>
		internal T GetElement<T>(string name,bool indirect,Factory factory) where T:Element,new() {
			if (DictAtom==null) {
				if (ValidationContext!=null) ValidationContext.ReportIncorrectItemType(typeof(DictAtom).Name,Atom==null ? am.bkj(1512991438) : Atom.GetType().Name,Atom);
				return null;
			}
			Atom atom=DictAtom[name];
			if (atom==null) return null; // if we're not required, an element with a null atom is OK
			if (indirect && !(atom is RefAtom) && ValidationContext!=null) ValidationContext.ReportNotIndirectObject();
			T e=FromAtom<T>(factory,atom,Host,name);
			if (e==null && ValidationContext!=null) ValidationContext.ReportIncorrectItemType(typeof(T).Name,null,atom);
			return e;
		}

		/// <summary>
		/// Indirect slots accept only elements held by reference, and storing RefOrAtom keeps that
		/// reference. Returns the argument so property setters can cache it, as EntryMetadata does.
		/// </summary>
		internal T SetElement<T>(string name,bool indirect,Factory factory,T element) where T:Element,new() {
			if (DictAtom==null) return null;
			if (indirect && element!=null && element.Ref==null) throw new ArgumentException(am.bkj(1513013057));
			if (element!=null) DictAtom[name]=element.RefOrAtom;
			else DictAtom.Remove(name);
			return element;
		}

		#endregion

		#region Internal Generic Array Element Methods

		/// <summary>
		/// The index is not range-checked here. Start scopes each report to the index before it is
		/// made.
		/// </summary>
		internal T GetElement<T>(int index,bool indirect,Factory factory) where T:Element,new() {
			if (ArrayAtom==null) return null;
			Atom atom=ArrayAtom[index];
			if (atom==null) return null; // if we're not required, an element with a null atom is OK
			if (indirect && !(atom is RefAtom) && ValidationContext!=null) {
				ValidationContext.Start(index);
				ValidationContext.ReportNotIndirectObject();
			}
			T e=FromAtom<T>(factory,atom,Host,index);
			if (e==null && ValidationContext!=null) {
				ValidationContext.Start(index);
				ValidationContext.ReportIncorrectItemType(typeof(T).Name,null,atom);
			}
			return e;
		}

		/// <summary>
		/// Null removes the slot here, unlike the scalar array setters, which write a null into it.
		/// </summary>
		internal T SetElement<T>(int index,bool indirect,Factory factory,T element) where T:Element,new() {
			if (ArrayAtom==null) return null;
			if (indirect && element!=null && element.Ref==null) throw new ArgumentException(am.bkj(1513013057));
			if (element!=null) ArrayAtom[index]=element.RefOrAtom;
			else ArrayAtom.RemoveAt(index);
			return element;
		}
	
		#endregion

		#region Internal Generic DictElement Methods

		/// <summary>
		/// The child dictionary is read as inline and factory-less; indirect and factory apply to
		/// its items.
		/// </summary>
		internal DictElement<T> GetDictElement<T>(string name,bool indirect,Factory factory) where T:Element,new() {
			DictElement<T> element=GetElement<DictElement<T>>(name,false,null);
			if (element!=null) {
				element.ElementFactory=factory;
				element.ElementsIndirect=indirect;
			}
			return element;
		}

		internal DictElement<T> SetDictElement<T>(string name,bool indirect,Factory factory,DictElement<T> element) where T:Element,new() {
			SetElement<DictElement<T>>(name,false,null,element);
			if (element!=null) {
				element.ElementFactory=factory;
				element.ElementsIndirect=indirect;
			}
			return element;
		}

		#endregion

		#region Internal Generic ArrayElement Methods

		/// <summary>
		/// A non-array value is accepted only with allowSingular: it is wrapped in a new one-item
		/// array, and a DictUpdate records that the key should later hold that array. The
		/// dictionary itself is unchanged until SetArrayElement commits the update. For example, a
		/// single value read this way appears as a one-item array while the dictionary still holds
		/// the single value.
		/// </summary>
		internal ArrayElement<T> GetArrayElement<T>(string name,bool indirect,bool allowSingular,bool allowNullable,Factory factory) where T:Element,new() {
			if (DictAtom==null) {
				if (ValidationContext!=null) ValidationContext.ReportIncorrectItemType(typeof(DictAtom).Name,Atom==null ? am.bkj(1512991438) : Atom.GetType().Name,Atom);
				return null;
			}
			Atom oElement=DictAtom[name];
			if (oElement==null) return null; // if we're not required, an element with a null atom is OK
			Atom oData=Host.Resolve(oElement);
			if (oData==null) return null; // if we're not required, an element with a null atom is OK
			ArrayAtom oArray=oData as ArrayAtom;
			// Only a real array is marked seen; a wrapped singular value is not.
			if (ValidationContext!=null && oArray!=null) ValidationContext.Seen(oElement as RefAtom);
			DictUpdate update=null;
			if (oArray==null) {
				if (!allowSingular) return null;
				oArray=new ArrayAtom();
				oArray.Add(oElement);
				update=new DictUpdate(DictAtom,name,oArray);
			}
			ArrayElement<T> value=new ArrayElement<T>(oArray,Host);
			if (value==null && ValidationContext!=null) ValidationContext.ReportIncorrectItemType(typeof(T).Name,null,oElement);
			value.DictUpdate=update;
			value.Nullable=allowNullable;
			value.ElementFactory=factory;
			value.ElementsIndirect=indirect;
			return value;
		}

		/// <summary>
		/// A pending DictUpdate is handed to DictUpdate.Commit and replaced by its result before
		/// the element is stored. The item settings are reapplied afterwards, so they match the
		/// arguments of this call.
		/// </summary>
		internal ArrayElement<T> SetArrayElement<T>(string name,bool indirect,bool allowSingular,bool allowNullable,Factory factory,ArrayElement<T> element) where T:Element,new() {
			if (DictAtom==null) return null;
			if (element!=null) element.DictUpdate=DictUpdate.Commit(element.DictUpdate);
			if (element!=null) DictAtom[name]=element.RefOrAtom;
			else               DictAtom.Remove(name);
			if (element!=null) {
				element.Nullable=allowNullable;
				element.ElementFactory=factory;
				element.ElementsIndirect=indirect;
			}
			return element;
		}
	
		#endregion

		#region Internal Generic AtomicArrayElement Methods

		/// <summary>
		/// Same singular handling as GetArrayElement, except that the resolved value goes into the
		/// one-item array; types is stored on the wrapper.
		/// </summary>
		internal AtomicArrayElement<T> GetAtomicArrayElement<T>(string name,bool allowSingular,AtomicTypes types) {
			if (DictAtom==null) {
				if (ValidationContext!=null) ValidationContext.ReportIncorrectItemType(typeof(DictAtom).Name,Atom==null ? am.bkj(1512991438) : Atom.GetType().Name,Atom);
				return null;
			}
			Atom oElement=DictAtom[name];
			if (oElement==null) return null; // if we're not required, an element with a null atom is OK
			Atom oData=Host.Resolve(oElement);
			if (oData==null) return null; // if we're not required, an element with a null atom is OK
			ArrayAtom oArray=oData as ArrayAtom;
			if (ValidationContext!=null && oArray!=null) ValidationContext.Seen(oElement as RefAtom);
			DictUpdate update=null;
			if (oArray==null) {
				if (!allowSingular) return null;
				oArray=new ArrayAtom();
				oArray.Add(oData);
				update=new DictUpdate(DictAtom,name,oArray);
			}
			AtomicArrayElement<T> value=new AtomicArrayElement<T>(oArray,Host);
			if (value==null && ValidationContext!=null) ValidationContext.ReportIncorrectItemType(typeof(T).Name,null,oElement);
			if (ValidationContext!=null) ValidationContext.Seen(oElement as RefAtom);
			value.DictUpdate=update;
			value.AtomicTypes=types;
			return value;
		}

		/// <summary>
		/// Rewrites the whole array from items. An existing element has its update committed and
		/// its contents cleared first. Null items removes the key and returns null, so callers must
		/// drop their cached wrapper. Without an element, a new empty array is stored under name
		/// before filling. For example, two items on an element of three leave two.
		/// </summary>
		internal AtomicArrayElement<T> SetAtomicArrayElement<T>(string name,AtomicTypes types,AtomicArrayElement<T> element,IList<T> items) {
			if (DictAtom==null) return null;
			if (element!=null) element.DictUpdate=DictUpdate.Commit(element.DictUpdate);
			if (element!=null) element.Clear();
			if (items==null) {
				DictAtom.Remove(name);
				return null; // if we're resetting, the element must be nulled
			}
			if (element==null) {
				ArrayAtom oArray=new ArrayAtom();
				DictAtom[name]=oArray;
				element=new AtomicArrayElement<T>(oArray,Host);
				element.AtomicTypes=types;
			}
			foreach (T item in items) element.Add(item);
			return element;
		}

		#endregion

		#region Internal Stream/Field/Widget Accessor Methods

		/// <summary>
		/// Offered only when the dictionary holds a particular key. The view shares this element's
		/// atom and host and is marked owned, so Validate does not recheck the keys. A failed
		/// Assign is tolerated for cross-reference stream elements.
		/// </summary>
		internal StreamElement GetStreamElement() {
			if (DictAtom==null || DictAtom[am.bkj(1512997131)]==null) return null;
			StreamElement result=new StreamElement();
			if (!result.Assign(RefOrAtom,Host) && !(this is CrossReferenceStreamElement)) return null;
			result.Owner=this;
			return result;
		}

		/// <summary>
		/// An owned view gets null, so a field or widget view cannot make further views; the
		/// factory decides whether the dictionary qualifies.
		/// </summary>
		internal FieldElement GetFieldElement() {
			if (Owner!=null) return null;
			if (DictAtom==null) return null;
			FieldElement result=FromAtom<FieldElement>(ElementFactories.LeafFieldFromAtom,RefOrAtom,Host,null);
			if (result!=null) result.Owner=this;
			return result;
		}

		internal WidgetAnnotationElement GetWidgetElement() {
			if (Owner!=null) return null;
			if (DictAtom==null) return null;
			WidgetAnnotationElement result=FromAtom<WidgetAnnotationElement>(ElementFactories.WidgetFromAtom,RefOrAtom,Host,null);
			if (result!=null) result.Owner=this;
			return result;
		}

		#endregion

		#region Validation

		#region Public/Protected/Internal

		/// <summary>
		/// A key like ABCD_Extra has an underscore at index 4 and counts as private; Abc_X does
		/// not, unless it starts with the fixed prefix. GetEntryVersion accepts private keys as PDF
		/// 1.0.
		/// </summary>
		internal bool GetEntryIsPrivateName(string entry) {
			if (entry.Length>=5 && entry[4]=='_') return true; // YYYY_entry pattern
			if (entry.StartsWith(am.bkj(1513013053))) return true;
			return false;
		}

		/// <summary>
		/// Starts the recursive scan with a depth budget of 100.
		/// </summary>
		internal bool GetEntryHasReferences(string name) {
			if (DictAtom==null) {
				if (ValidationContext!=null) ValidationContext.ReportIncorrectItemType(typeof(DictAtom).Name,Atom==null ? am.bkj(1512991438) : Atom.GetType().Name,Atom);
				return false;	
			}
			return GetAtomHasReferences(DictAtom[name],100);
		}

		/// <summary>
		/// Any RefAtom nested inside arrays or dictionaries gives true. Each level costs one from
		/// depth, so starting at 100, a value reached 101 levels down throws instead of returning.
		/// </summary>
		internal bool GetAtomHasReferences(Atom atom,int depth) {
			if (depth<0) throw new Exception(am.bkj(1513026664));
			if (atom is RefAtom) return true;
			if (atom is ArrayAtom) {
				foreach (Atom oElement in (ArrayAtom)atom) if (GetAtomHasReferences(oElement,depth-1)) return true;
			}
			else if (atom is DictAtom) {
				foreach (var kv in (DictAtom)atom) if (GetAtomHasReferences(kv.Value,depth-1)) return true;
			}
			return false;
		}

		/// <summary>
		/// Hook for subclasses to add mandatory keys; the base element requires none.
		/// </summary>
		internal virtual void GetRequiredEntries(List<string> entries) {
		}

		/// <summary>
		/// None marks an unknown key, which Validate reports. Subclasses extend this for their own
		/// keys and fall back here.
		/// </summary>
		public virtual PDFVersion GetEntryVersion(string entry) {
			if (entry==am.bkj(1512990833)) return PDFVersion.PDF14; // EntryMetadata
			if (AnyEntryOK || (SomeEntriesOK!=null && SomeEntriesOK.Contains(entry))) return PDFVersion.PDF10;
			if (GetEntryIsPrivateName(entry)) return PDFVersion.PDF10;
			return PDFVersion.None;
		}

		/// <summary>
		/// Even when Start returns false, finally still runs Seen and Finish, keeping them paired.
		/// Exceptions are reported, not rethrown.
		/// </summary>
		public virtual void Validate(Validation validation) {
			try {
				if (!validation.Start(this)) return;
				// common validation tasks
				if (Owner==null && DictAtom!=null) {
					// we validate all dictionary keys here, because this may not be inherited in all classes
					// expected approach is that validated classes should take care only dictionary entries defined by ISO 32000 for its dictionary
					foreach (var kv in DictAtom) {
						PDFVersion version=GetEntryVersion(kv.Key);
						if (version==PDFVersion.None) validation.ReportUnknownEntryName(kv.Key);
						else validation.ReportEntryVersion(kv.Key,version);
					}
					// Goes through the cached property, so an earlier read's wrapper is reused
					// until ClearCache.
					MetadataStreamElement metadata=EntryMetadata;
					if (metadata!=null) metadata.Validate(validation);
				}
			}
			catch (Exception ex) {
				validation.ReportException(this,ex);
			}
			finally {
				if (Owner==null) validation.Seen(Ref);
				validation.Finish(this);
			}
		}

		#endregion

		#endregion
	
		/// <summary>
		/// Call after the dictionary changes other than through the EntryMetadata setter; otherwise
		/// the getter keeps returning the earlier wrapper.
		/// </summary>
		public virtual void ClearCache() {
			mEntryMetadata=null;
		}

		#region Shared Element

		/// <summary>
		/// Metadata must be indirect: the getter reports an inline value, and the setter throws for
		/// an element without a reference. Setting null removes the key and empties the cache.
		/// </summary>
		public MetadataStreamElement EntryMetadata {
			get { 
				if (mEntryMetadata==null) mEntryMetadata=GetElement<MetadataStreamElement>(am.bkj(1512990833),true,null);
				return mEntryMetadata;
			}
			set {
				mEntryMetadata=SetElement(am.bkj(1512990833),true,null,value);
			}
		}

		#endregion
	}
}
