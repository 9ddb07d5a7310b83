/*
 * Wraps a dictionary of four optional entries, each typed as a JavaScript action element and
 * exposed through EntryK, EntryF, EntryV and EntryC. Each action is fetched lazily and cached in a
 * protected field until ClearCache drops it. Validate recurses into whichever of the four are
 * present and requires none of them, and GetEntryVersion tags all four keys as PDF13.
 */
using System;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf14.Elements
{
	#region FormFieldAdditionalActionsElement
	
	public class FormFieldAdditionalActionsElement : WebAlvetor.ABCpdf14.Elements.Element
	{
		#region constructors

		#region FormFieldAdditionalActionsElement()
		
		/// <summary>
		/// Unlike the two font elements, this default constructor does not set Indirect, so the
		/// base class's default applies.
		/// </summary>
		public FormFieldAdditionalActionsElement() :
			base()
		{
		}

		#endregion

		#region FormFieldAdditionalActionsElement(WebAlvetor.ABCpdf14.Atoms.Atom atom, WebAlvetor.ABCpdf14.Objects.IndirectObject host)
		
		public FormFieldAdditionalActionsElement(WebAlvetor.ABCpdf14.Atoms.Atom atom, WebAlvetor.ABCpdf14.Objects.IndirectObject host) :
			this()
		{
			// Throws when Assign fails, which includes the case of an atom that is not a
			// dictionary.
			if (!Assign(atom, host)) throw new ArgumentException(am.bkj(1512992882));
		}

		#endregion

		#region FormFieldAdditionalActionsElement(WebAlvetor.ABCpdf14.Objects.IndirectObject obj)
		
		public FormFieldAdditionalActionsElement(WebAlvetor.ABCpdf14.Objects.IndirectObject obj) :
			this()
		{
			if (!Assign(obj)) throw new ArgumentException(am.bkj(1512992830));
		}

		#endregion

		#region FormFieldAdditionalActionsElement(WebAlvetor.ABCpdf14.Elements.Element relation, WebAlvetor.ABCpdf14.Elements.CreationOptions options)

		public FormFieldAdditionalActionsElement(WebAlvetor.ABCpdf14.Elements.Element relation, WebAlvetor.ABCpdf14.Elements.CreationOptions options = WebAlvetor.ABCpdf14.Elements.CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			// CreationOptions.Default keeps the base indirect setting, and a null relation throws
			// NullReferenceException at relation.Host.
			Create(relation.Host);
		}

		#endregion
	
		#endregion

		#region Overrides

		#region Assign(WebAlvetor.ABCpdf14.Atoms.Atom atom, WebAlvetor.ABCpdf14.Objects.IndirectObject host)
		
		public override bool Assign(WebAlvetor.ABCpdf14.Atoms.Atom atom, WebAlvetor.ABCpdf14.Objects.IndirectObject host)
		{
			// Rejects non-dictionary atoms after the base assignment succeeds, and the
			// constructors above turn a false result into ArgumentException.
			return base.Assign(atom, host) && Atom is DictAtom;
		}

		#endregion

		#region Clone()
		
		public override object Clone()
		{
			return WebAlvetor.ABCpdf14.Elements.Element.Clone(this, Indirect);
		}

		#endregion

		#region GetEntryVersion(string entry)
		
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion ret;
			
			ret = base.GetEntryVersion(entry);

			// The base answer wins. Otherwise each of the four action keys maps to PDF13, and any
			// other key, including null, which fails every string comparison, stays None.
			if (ret != PDFVersion.None) return ret;

			if (entry == am.bkj(1512981740)) ret = PDFVersion.PDF13;
			else if (entry == am.bkj(1512980394)) ret = PDFVersion.PDF13;
			else if (entry == am.bkj(1512991402)) ret = PDFVersion.PDF13;
			else if (entry == am.bkj(1512994742)) ret = PDFVersion.PDF13;

			return ret;
		}

		#endregion

		#region Validate(Validation validation)
		
		public override void Validate(Validation validation)
		{
			try
			{
				// The finally block runs even on this early return, so Finish(this) always
				// follows.
				if (!validation.Start(this)) return;

				base.Validate(validation);

				ValidationContext = validation;

				// Each action is looked up and validated only if present. None is reported as
				// missing, since this class adds no required entries of its own.
				validation.Start(am.bkj(1512981740));

				#region K

				JavaScriptActionElement k;
				if (null != (k = EntryK))
				{
					k.Validate(validation);
				}
 
				#endregion

				validation.Start(am.bkj(1512980394));

				#region F

				JavaScriptActionElement ff;
				if (null != (ff = EntryF))
				{
					ff.Validate(validation);
				}
 
				#endregion

				validation.Start(am.bkj(1512991402));

				#region V

				JavaScriptActionElement v;
				if (null != (v = EntryV))
				{
					v.Validate(validation);
				}
 
				#endregion

				validation.Start(am.bkj(1512994742));

				#region C

				JavaScriptActionElement c;
				if (null != (c = EntryC))
				{
					c.Validate(validation);
				}
 
				#endregion

				return;
			}
			catch (Exception t)
			{
				validation.ReportException(this, t);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		#endregion

		#endregion
		#region typed
		
		#region K
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected JavaScriptActionElement mEntryK;
		public JavaScriptActionElement EntryK
		{
			get
			{
				// A null lookup is not cached, so an absent action is looked up again on each get.
				// The other three accessors follow the same pattern.
				return mEntryK ?? (mEntryK = GetElement<JavaScriptActionElement>(am.bkj(1512981740), false, null));
			}
			set
			{
				// Caches SetElement's result rather than the value passed in.
				mEntryK = SetElement<JavaScriptActionElement>(am.bkj(1512981740), false, null, value);
			}
		}
		#endregion
		#region F
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected JavaScriptActionElement mEntryF;
		public JavaScriptActionElement EntryF
		{
			get
			{
				return mEntryF ?? (mEntryF = GetElement<JavaScriptActionElement>(am.bkj(1512980394), false, null));
			}
			set
			{
				mEntryF = SetElement<JavaScriptActionElement>(am.bkj(1512980394), false, null, value);
			}
		}
		#endregion
		#region V
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected JavaScriptActionElement mEntryV;
		public JavaScriptActionElement EntryV
		{
			get
			{
				return mEntryV ?? (mEntryV = GetElement<JavaScriptActionElement>(am.bkj(1512991402), false, null));
			}
			set
			{
				mEntryV = SetElement<JavaScriptActionElement>(am.bkj(1512991402), false, null, value);
			}
		}
		#endregion
		#region C
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected JavaScriptActionElement mEntryC;
		public JavaScriptActionElement EntryC
		{
			get
			{
				return mEntryC ?? (mEntryC = GetElement<JavaScriptActionElement>(am.bkj(1512994742), false, null));
			}
			set
			{
				mEntryC = SetElement<JavaScriptActionElement>(am.bkj(1512994742), false, null, value);
			}
		}
		#endregion
		#endregion
		#region Cache
		/// <summary>
		/// Clears all four action caches so that later gets read the dictionary again. Any new
		/// cached entry must be cleared here as well.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			mEntryK = null;
			mEntryF = null;
			mEntryV = null;
			mEntryC = null;
		}
		#endregion
	}

	#endregion
}
