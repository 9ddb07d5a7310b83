/*
 * Exposes a PDF dictionary of floating window parameters as typed properties and checks it against
 * its rules. Each property reads and writes one dictionary key through the Element base helpers.
 * The two array properties, D and TT, keep a wrapper in a field that is built on first read and
 * dropped by ClearCache. Validate walks the keys in a fixed order and calls validation.Start for
 * each key before checking it, so each report falls under that key. GetEntryVersion and
 * GetRequiredEntries feed the base class's version and required-entry checks.
 */
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements {

	/// <summary>
	/// Floating Window Parameters Dictionary Element.
	/// </summary>
	public class FloatingWindowParametersElement : Element {
		//
		// Constructor
		//

		public FloatingWindowParametersElement() { }
		/// <summary>
		/// Throws ArgumentException when Assign rejects the pair, including when the atom is not a
		/// dictionary, so a constructed instance always wraps a dictionary.
		/// </summary>
		public FloatingWindowParametersElement( Atom atom, IndirectObject host )
			: this() {
			if( !Assign( atom, host ) ) {
				throw new System.ArgumentException( am.bkj(1512992882) );
			}
		}
		public FloatingWindowParametersElement( IndirectObject obj )
			: this() {
			if( !Assign( obj ) ) {
				throw new System.ArgumentException( am.bkj(1512992830) );
			}
		}
		/// <summary>
		/// Default leaves Indirect as the parameterless constructor set it, and only Indirect or
		/// Direct overrides it; a null relation throws NullReferenceException when Host is read.
		/// </summary>
		public FloatingWindowParametersElement( Element relation, CreationOptions options = CreationOptions.Default )
			: this() {
			if( options == CreationOptions.Indirect ) {
				Indirect = true;
			}
			if( options == CreationOptions.Direct ) {
				Indirect = false;
			}
			Create( relation.Host );
		}

		//
		// -- Overrides --
		//

		/// <summary>
		/// Associate the element with the provided atom and host
		/// </summary>
		/// <param name="atom">Atom the element should use for its underlying data</param>
		/// <param name="host">Document that should be associated with that data</param>
		/// <returns><c>true</c> upon success</returns>
		public override bool Assign( Atom atom, IndirectObject host ) {
			// The dictionary test runs only after base.Assign succeeds, and it checks the Atom
			// property as it stands then.
			return base.Assign( atom, host ) && ( Atom as DictAtom ) != null;
		}
		public override object Clone() {
			return Element.Clone( this, Indirect );
		}

		internal override void GetRequiredEntries( System.Collections.Generic.List<string> entries ) {
			base.GetRequiredEntries( entries );
			// Appends the D key to whatever keys the base class already lists as required.
			entries.AddRange( new string[] { am.bkj(1512994389) } );
		}
		/// <summary>
		/// A version from the base class wins; otherwise each of the nine keys listed here maps to
		/// PDF10, and any other key gives NoCheck.
		/// </summary>
		public override PDFVersion GetEntryVersion( string entry ) {
			var v = base.GetEntryVersion( entry );
			if( v != PDFVersion.NoCheck ) {
				return v;
			}

			if( entry == am.bkj(1512978064)
				|| entry == am.bkj(1512994389)
				|| entry == am.bkj(1513010644)
				|| entry == am.bkj(1512964928)
				|| entry == am.bkj(1512994265)
				|| entry == am.bkj(1512991442)
				|| entry == am.bkj(1513010605)
				|| entry == am.bkj(1512987189)
				|| entry == am.bkj(1513010618) ) {
				return PDFVersion.PDF10;
			}
			return PDFVersion.NoCheck;
		}
		public override void Validate( Validation validation ) {
			try {
				// When Start declines the element, the early return still runs the finally block,
				// so Finish is called and the context is cleared on every path.
				if( !validation.Start( this ) ) {
					return;
				}
				base.Validate( validation );
				this.ValidationContext = validation;
				validation.Start( am.bkj(1512978064) ); // Type
				var vType = this.EntryType;
				// A missing Type passes, and only a present value other than the expected name is
				// reported.
				if( vType != am.bkj(1513012235) && vType != null ) {
					validation.ReportIncorrectEntryValue( vType );
				}

				// D
				validation.Start( am.bkj(1512994389) );
				var vD = this.EntryD;
				if( vD == null ) {
					validation.ReportMissingRequiredEntry(); // required entry
				}
				if( vD != null ) {
					// Count and sign are checked separately: [3, 4, 5] reports 2 expected and 3
					// found, then still checks all three items; [100, -5] passes the count but
					// reports "-5".
					var N = vD.Count;
					if( N != 2 ) {
						validation.ReportIncorrectNumberOfEntries( 2, N );
					}
					try {
						// The array wrapper borrows this element's context only for the loop, and
						// the finally block detaches it even if an item read throws.
						this.mEntryD.ValidationContext = this.ValidationContext;
						for( int i = 0; i < N; i++ ) {
							var vD_i = vD[ i ];
							if( vD_i < 0 ) {
								validation.ReportIncorrectEntryValue( vD_i.ToString() );
							}
						}
					} finally {
						this.mEntryD.ValidationContext = null;
					}
				}

				// RT
				validation.Start( am.bkj(1513010644) );
				var vRT = this.EntryRT;

				// P
				validation.Start( am.bkj(1512964928) );
				var vP = this.EntryP;

				// O
				validation.Start( am.bkj(1512994265) );
				var vO = this.EntryO;

				// T
				validation.Start( am.bkj(1512991442) );
				var vT = this.EntryT;

				// UC
				validation.Start( am.bkj(1513010605) );
				var vUC = this.EntryUC;

				// R
				validation.Start( am.bkj(1512987189) );
				var vR = this.EntryR;

				// TT
				validation.Start( am.bkj(1513010618) );
				var vTT = this.EntryTT;
				if( vTT != null ) {
					var N = vTT.Count;
					try {
						this.mEntryTT.ValidationContext = this.ValidationContext;
						for( int i = 0; i < N; i++ ) {
							var vTT_i = vTT[ i ];
						}
					} finally {
						this.mEntryTT.ValidationContext = null;
					}
				}

				return;
			} catch( System.Exception ex ) {
				// Failures while reading entries are reported against this element instead of
				// propagating to the caller.
				validation.ReportException( this, ex );
			} finally {
				this.ValidationContext = null;
				validation.Finish( this );
			}
		}
		//
		// Inner Class Members
		//

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<int> mEntryD;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<string> mEntryTT;

		/// <summary>
		/// Type
		/// </summary>
		public string EntryType {
			get {
				return GetName( am.bkj(1512978064) );
			}
			set {
				SetName( am.bkj(1512978064), value );
			}
		}

		/// <summary>
		/// D
		/// <para>Required. Array of 2 non-negative numbers.</para>
		/// </summary>
		public System.Collections.Generic.IList<int> EntryD {
			get {
				// The wrapper is fetched once and reused; ClearCache resets it so the next read
				// fetches it again.
				if( this.mEntryD == null ) {
					this.mEntryD = GetAtomicArrayElement<int>( am.bkj(1512994389), false, AtomicTypes.Numbers );
				}
				return this.mEntryD;
			}
			set {
				// The field takes the wrapper returned by the helper, so later reads see the new
				// array without another fetch.
				this.mEntryD = SetAtomicArrayElement<int>( am.bkj(1512994389), AtomicTypes.Numbers, mEntryD, value );
			}
		}

		/// <summary>
		/// RT
		/// </summary>
		public int? EntryRT {
			get {
				return GetNum( am.bkj(1513010644) );
			}
			set {
				SetNum( am.bkj(1513010644), value );
			}
		}

		/// <summary>
		/// P
		/// </summary>
		public int? EntryP {
			get {
				return GetNum( am.bkj(1512964928) );
			}
			set {
				SetNum( am.bkj(1512964928), value );
			}
		}

		/// <summary>
		/// O
		/// </summary>
		public int? EntryO {
			get {
				return GetNum( am.bkj(1512994265) );
			}
			set {
				SetNum( am.bkj(1512994265), value );
			}
		}

		/// <summary>
		/// T
		/// </summary>
		public bool? EntryT {
			get {
				return GetBool( am.bkj(1512991442) );
			}
			set {
				SetBool( am.bkj(1512991442), value );
			}
		}

		/// <summary>
		/// UC
		/// </summary>
		public bool? EntryUC {
			get {
				return GetBool( am.bkj(1513010605) );
			}
			set {
				SetBool( am.bkj(1513010605), value );
			}
		}

		/// <summary>
		/// R
		/// </summary>
		public int? EntryR {
			get {
				return GetNum( am.bkj(1512987189) );
			}
			set {
				SetNum( am.bkj(1512987189), value );
			}
		}

		/// <summary>
		/// TT
		/// </summary>
		public System.Collections.Generic.IList<string> EntryTT {
			get {
				if( this.mEntryTT == null ) {
					this.mEntryTT = GetAtomicArrayElement<string>( am.bkj(1513010618), false, AtomicTypes.Strings );
				}
				return this.mEntryTT;
			}
			set {
				this.mEntryTT = SetAtomicArrayElement<string>( am.bkj(1513010618), AtomicTypes.Strings, mEntryTT, value );
			}
		}
		/// <summary>
		/// Drops both cached array wrappers after the base cache is cleared, forcing them to be
		/// rebuilt from the dictionary on the next read.
		/// </summary>
		public override void ClearCache() {
			base.ClearCache();
			this.mEntryD = null;
			this.mEntryTT = null;
		}
	}
}
