using System.Diagnostics;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements
{
	///<summary>Element representing a PDF form field's additional actions.</summary>
	public class FormFieldAdditionalActionsElement : Element
	{

		#region protected

		#region entries

		///<summary>Field to support <see cref="EntryK"/>.</summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected JavaScriptActionElement mEntryK;

		///<summary>Field to support <see cref="EntryF"/>.</summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected JavaScriptActionElement mEntryF;

		///<summary>Field to support <see cref="EntryV"/>.</summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected JavaScriptActionElement mEntryV;

		///<summary>Field to support <see cref="EntryC"/>.</summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected JavaScriptActionElement mEntryC;

		#endregion

		#endregion

		///<summary>Constructs a new <see cref="FormFieldAdditionalActionsElement"/>.</summary>
		public FormFieldAdditionalActionsElement()
		{
		}

		/// <summary>Constructs a new <see cref="FormFieldAdditionalActionsElement"/> from an atom and host.</summary>
		/// <param name="atom">The atom container.</param>
		/// <param name="host">The host of the PDF document where this element will be created.</param>
		public FormFieldAdditionalActionsElement(Atom atom, IndirectObject host)
			: this()
		{
			// Construction fails with an exception unless the atom is a dictionary.
			if (!Assign(atom, host))
			{
				throw new System.ArgumentException(StringTable.Get(1512992882));
			}
		}

		/// <summary>Constructs a new <see cref="FormFieldAdditionalActionsElement"/> from an indirect object.</summary>
		/// <param name="obj">The indirect PDF object.</param>
		public FormFieldAdditionalActionsElement(IndirectObject obj)
			: this()
		{
			if (!Assign(obj))
			{
				throw new System.ArgumentException(StringTable.Get(1512992830));
			}
		}

		/// <summary>Constructs a new <see cref="FormFieldAdditionalActionsElement"/> from a close relation.</summary>
		/// <param name="relation">The close relation.</param>
		/// <param name="options"><see cref="CreationOptions.Direct"/> if the element is to be stored directly rather than in its own indirect object. <see cref="CreationOptions.Indirect"/> if stored indirectly.</param>
		public FormFieldAdditionalActionsElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this()
		{
			// Unlike the font elements, the parameterless constructor leaves Indirect unset, so
			// Default keeps whatever the base class starts with.
			if (options == Elements.CreationOptions.Indirect)
				Indirect = true;
			if (options == Elements.CreationOptions.Direct)
				Indirect = false;
			// The element is created in the relation's document, so the relation must not be null.
			Create(relation.Host);
		}

		#region async

		#endregion

		#region public

		///<inheritdoc/>
		public override bool Assign(Atom atom, IndirectObject host)
		{
			// The dictionary test reads the Atom that base.Assign has just set. False means the
			// atom is unusable for this type.
			return base.Assign(atom, host) && Atom is DictAtom;
		}

		///<inheritdoc/>
		public override object Clone()
		{
			return Element.Clone(this, Indirect);
		}

		///<inheritdoc/>
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion res = base.GetEntryVersion(entry);
			// Keys known to the base class keep its version. Of the rest, only the four action
			// keys map to PDF13, and all others return None.
			if (res != PDFVersion.None) return res;
			if (entry == StringTable.Get(1512981740)
				|| entry == StringTable.Get(1512980394)
				|| entry == StringTable.Get(1512991402)
				|| entry == StringTable.Get(1512994742))
				res = PDFVersion.PDF13;
			return res;
		}

		///<inheritdoc/>
		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this))
				{
					return;
				}
				base.Validate(validation);
				// This is set after base.Validate, so the base class runs without this context.
				ValidationContext = validation;
				// Each Start must precede its entry's validation so reports attach to the right
				// key. No key is required, so absence is never reported.
				validation.Start(StringTable.Get(1512981740));
				JavaScriptActionElement entryK = EntryK;
				// Each action is validated only if present. Its own Validate checks its contents.
				entryK?.Validate(validation);
				validation.Start(StringTable.Get(1512980394));
				JavaScriptActionElement entryF = EntryF;
				entryF?.Validate(validation);
				validation.Start(StringTable.Get(1512991402));
				JavaScriptActionElement entryV = EntryV;
				entryV?.Validate(validation);
				validation.Start(StringTable.Get(1512994742));
				JavaScriptActionElement entryC = EntryC;
				entryC?.Validate(validation);
			}
			catch (System.Exception e)
			{
				// An exception stops the remaining action checks and is recorded against this
				// element, not thrown.
				validation.ReportException(this, e);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		#region entries

		///<summary><c>/K</c>.</summary>
		public JavaScriptActionElement EntryK
		{
			// The action is cached after the first successful read. A missing key returns null and
			// is looked up again on each access.
			get { return this.mEntryK ??= GetElement<JavaScriptActionElement>(StringTable.Get(1512981740), false); }
			// The getter and setter both pass false. Keep them matched so a set value reads back
			// the same way.
			set { this.mEntryK = SetElement(StringTable.Get(1512981740), false, null, value); }
		}

		///<summary><c>/F</c>.</summary>
		public JavaScriptActionElement EntryF
		{
			get { return this.mEntryF ??= GetElement<JavaScriptActionElement>(StringTable.Get(1512980394), false); }
			set { this.mEntryF = SetElement(StringTable.Get(1512980394), false, null, value); }
		}

		///<summary><c>/V</c>.</summary>
		public JavaScriptActionElement EntryV
		{
			get { return this.mEntryV ??= GetElement<JavaScriptActionElement>(StringTable.Get(1512991402), false); }
			set { this.mEntryV = SetElement(StringTable.Get(1512991402), false, null, value); }
		}

		///<summary><c>/C</c>.</summary>
		public JavaScriptActionElement EntryC
		{
			get { return this.mEntryC ??= GetElement<JavaScriptActionElement>(StringTable.Get(1512994742), false); }
			set { this.mEntryC = SetElement(StringTable.Get(1512994742), false, null, value); }
		}

		#endregion

		#endregion

		#region ICloneable

		#endregion

		///<inheritdoc/>
		public override void ClearCache()
		{
			base.ClearCache();
			// Each cached action must be cleared here, or stale elements survive a change to the
			// underlying dictionary.
			this.mEntryK = null;
			this.mEntryF = null;
			this.mEntryV = null;
			this.mEntryC = null;
		}

	}

}
