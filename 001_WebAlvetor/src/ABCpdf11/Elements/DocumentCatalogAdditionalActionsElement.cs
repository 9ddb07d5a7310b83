using System;
#nullable enable

#pragma warning disable 1591
namespace WebAlvetor.ABCpdf11.Elements {
#pragma warning restore 1591

	/// <summary>
	/// Represents a document catalog additional actions element.
	/// </summary>
	public class DocumentCatalogAdditionalActionsElement : Element {
		#region Caches


		/// <summary>
		/// Each cache holds the wrapper created on first read; ClearCache must reset every one of
		/// these fields.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		/// <summary>
		/// Cache for the EntryWC entry.
		/// </summary>
		protected JavaScriptActionElement? mEntryWC;

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		/// <summary>
		/// Cache for the EntryWS entry.
		/// </summary>
		protected JavaScriptActionElement? mEntryWS;

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		/// <summary>
		/// Cache for the EntryDS entry.
		/// </summary>
		protected JavaScriptActionElement? mEntryDS;

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		/// <summary>
		/// Cache for the EntryWP entry.
		/// </summary>
		protected JavaScriptActionElement? mEntryWP;

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		/// <summary>
		/// Cache for the EntryDP entry.
		/// </summary>
		protected JavaScriptActionElement? mEntryDP;

		#endregion

		/// <summary>
		/// Creates a document catalog additional actions element.
		/// </summary>
		public DocumentCatalogAdditionalActionsElement() : base() {
		}

		/// <summary>
		/// Creates a document catalog additional actions element from the supplied atom.
		/// </summary>
		/// <param name="atom">The atom to parse the document catalog additional actions element from. This can either 
		/// be a dictionary atom or a reference atom to a dictionary atom.</param>
		/// <param name="host">The PDF document that the atom relates to. This is used to resolve references 
		/// for modification and can be null if no modification is required.</param>
		public DocumentCatalogAdditionalActionsElement(WebAlvetor.ABCpdf11.Atoms.Atom atom, WebAlvetor.ABCpdf11.Objects.IndirectObject? host) : this() {
			// Assign also rejects atoms that are not dictionaries, so non-dictionary input throws
			// here.
			if (!Assign(atom, host))
				throw new ArgumentException(am.bkj(1512992882));
		}

		/// <summary>
		/// Create a document catalog additional actions from the supplied indirect object. If the indirect object 
		/// contains more than 1 object it will only be used if it is a dictionary.
		/// </summary>
		public DocumentCatalogAdditionalActionsElement(WebAlvetor.ABCpdf11.Objects.IndirectObject obj) : this() {
			if (!Assign(obj))
				throw new ArgumentException(am.bkj(1512992830));
		}

		/// <summary>
		/// Creates a new copy of document catalog additional actions relation, and inserts it into the relation's PDF document.
		/// </summary>
		/// <param name="relation">An related element that helps to define the destination of the copied non-root 
		/// objects. The element's <see cref="Element.Host" qualifyHint="false"/> property cannot be null.</param>
		public DocumentCatalogAdditionalActionsElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;

			// Throws if relation is null, since Host is read without a check.
			Create(relation.Host);
		}

		/// <summary>
		/// Assigns an atom to the current element. This should be done very carefully since the 
		/// object will be left in an inconsistent state, primarily used by Doc.Objects.
		/// </summary>
		public override bool Assign(WebAlvetor.ABCpdf11.Atoms.Atom atom, WebAlvetor.ABCpdf11.Objects.IndirectObject? host) {
			// Succeeds only when the base accepts the atom and the resolved atom is a dictionary.
			return base.Assign(atom, host) && Atom is WebAlvetor.ABCpdf11.Atoms.DictAtom;
		}

		/// <summary>
		/// Create a copy of the current element
		/// </summary>
		public override object Clone() {
			return Element.Clone<DocumentCatalogAdditionalActionsElement>(this, Indirect);
		}

		/// <summary>
		/// Get the minimum PDF version that a named entry can be exported into PDF from.
		/// </summary>
		public override PDFVersion GetEntryVersion(string entry) {
			// Base-class entries win; zero means the entry is not a base entry.
			var res = base.GetEntryVersion(entry);
			if (res != 0)
				return res;

			// All five action entries in this dictionary share the same minimum version, PDF 1.4.
			if (entry == am.bkj(1513011601))
				return PDFVersion.PDF14;

			if (entry == am.bkj(1513011566))
				return PDFVersion.PDF14;

			if (entry == am.bkj(1513011559))
				return PDFVersion.PDF14;

			if (entry == am.bkj(1513011580))
				return PDFVersion.PDF14;

			if (entry == am.bkj(1512966652))
				return PDFVersion.PDF14;

			return 0;
		}

		/// <summary>
		/// Implements the Validate method specified in the <see cref="Element"/> object, applicable element 
		/// levels are published below.
		/// </summary>
		public override void Validate(Validation validation) {
			try {
				if (!validation.Start(this))
					return;

				base.Validate(validation);
				ValidationContext = validation;

				// Each action is validated only when present, since every entry here is optional.
				validation.Start(am.bkj(1513011601));
				{
					JavaScriptActionElement? element = EntryWC;
					if (element != null)
						element.Validate(validation);
				}

				validation.Start(am.bkj(1513011566));
				{
					JavaScriptActionElement? element = EntryWS;
					if (element != null)
						element.Validate(validation);
				}

				validation.Start(am.bkj(1513011559));
				{
					JavaScriptActionElement? element = EntryDS;
					if (element != null)
						element.Validate(validation);
				}

				validation.Start(am.bkj(1513011580));
				{
					JavaScriptActionElement? element = EntryWP;
					if (element != null)
						element.Validate(validation);
				}

				validation.Start(am.bkj(1512966652));
				{
					JavaScriptActionElement? element = EntryDP;
					if (element != null)
						element.Validate(validation);
				}
			} catch (Exception ex) {
				validation.ReportException(this, ex);
			} finally {
				ValidationContext = null;
				// Finish runs on every path so Start and Finish stay paired.
				validation.Finish(this);
			}
		}

		#region Data Accessors

		/// <summary>
		/// Optional. An action that is performed before the document is closed. WC stands for Will Close.
		/// </summary>
		/// <remarks>
		/// <para>An action that is performed before the document is closed. WC stands for Will Close.</para>
		/// <para>This action shall be a JavaScript action ( 12.6.4.16, "JavaScript Actions"); no other action 
		/// types are allowed.</para>
		/// </remarks>
		public JavaScriptActionElement? EntryWC {
			// The element is resolved once and cached; a missing entry leaves the cache null and
			// is looked up again on the next read.
			get {
				if (mEntryWC == null) {
					mEntryWC = GetElement<JavaScriptActionElement>(am.bkj(1513011601), false, null);
				}
				return mEntryWC;
			}
			set {
				// The cache takes the element returned by SetElement rather than the value passed
				// in.
				mEntryWC = SetElement<JavaScriptActionElement>(am.bkj(1513011601), false, null, value);
			}
		}

		/// <summary>
		/// Optional. An action that is performed before the document is saved.
		/// </summary>
		/// <remarks>
		/// <para>An action that is performed before the document is saved.</para>
		/// <para>This action shall be a JavaScript action ( 12.6.4.16, "JavaScript Actions"); no other action 
		/// types are allowed.</para>
		/// </remarks>
		public JavaScriptActionElement? EntryWS {
			get {
				if (mEntryWS == null) {
					// Same lazy cache pattern as EntryWC; a null result is not cached.
					mEntryWS = GetElement<JavaScriptActionElement>(am.bkj(1513011566), false, null);
				}
				return mEntryWS;
			}
			set {
				mEntryWS = SetElement<JavaScriptActionElement>(am.bkj(1513011566), false, null, value);
			}
		}

		/// <summary>
		/// Optional. An action that is performed after the document is saved.
		/// </summary>
		/// <remarks>
		/// <para>An action that is performed after the document is saved.</para>
		/// <para>This action shall be a JavaScript action ( 12.6.4.16, "JavaScript Actions"); no other action 
		/// types are allowed.</para>
		/// </remarks>
		public JavaScriptActionElement? EntryDS {
			get {
				if (mEntryDS == null) {
					// Same lazy cache pattern as EntryWC; a null result is not cached.
					mEntryDS = GetElement<JavaScriptActionElement>(am.bkj(1513011559), false, null);
				}
				return mEntryDS;
			}
			set {
				mEntryDS = SetElement<JavaScriptActionElement>(am.bkj(1513011559), false, null, value);
			}
		}

		/// <summary>
		/// Optional. An action that is performed before the document is printed.
		/// </summary>
		/// <remarks>
		/// <para>An action that is performed before the document is printed.</para>
		/// <para>This action shall be a JavaScript action ( 12.6.4.16, "JavaScript Actions"); no other action 
		/// types are allowed.</para>
		/// </remarks>
		public JavaScriptActionElement? EntryWP {
			get {
				if (mEntryWP == null) {
					// Same lazy cache pattern as EntryWC; a null result is not cached.
					mEntryWP = GetElement<JavaScriptActionElement>(am.bkj(1513011580), false, null);
				}
				return mEntryWP;
			}
			set {
				mEntryWP = SetElement<JavaScriptActionElement>(am.bkj(1513011580), false, null, value);
			}
		}

		/// <summary>
		/// Optional. An action that is performed after the document is printed.
		/// </summary>
		/// <remarks>
		/// <para>An action that is performed after the document is printed.</para>
		/// <para>This action shall be a JavaScript action ( 12.6.4.16, "JavaScript Actions"); no other action 
		/// types are allowed.</para>
		/// </remarks>
		public JavaScriptActionElement? EntryDP {
			get {
				if (mEntryDP == null) {
					// Same lazy cache pattern as EntryWC; a null result is not cached.
					mEntryDP = GetElement<JavaScriptActionElement>(am.bkj(1512966652), false, null);
				}
				return mEntryDP;
			}
			set {
				mEntryDP = SetElement<JavaScriptActionElement>(am.bkj(1512966652), false, null, value);
			}
		}
		#endregion

		/// <summary>
		/// Clears cached properties held in the element. This is useful when sharing elements 
		/// between PDF documents, passing from one PDF document to another. A call to the 
		/// method has the potential to impact performance, so it should be used sparingly.
		/// </summary>
		public override void ClearCache() {
			// Every cached action is dropped so the next read reloads it from the underlying
			// dictionary.
			base.ClearCache();
			this.mEntryWC = null;
			this.mEntryWS = null;
			this.mEntryDS = null;
			this.mEntryWP = null;
			this.mEntryDP = null;
		}
	}
}
