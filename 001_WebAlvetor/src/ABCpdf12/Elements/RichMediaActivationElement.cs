/*
 * Wraps a dictionary that ties together an animation, a view, a configuration, a presentation and
 * an array of script file specifications, plus Type and Condition names. The element-valued
 * entries are created lazily through GetElement or GetArrayElement and cached in fields until
 * ClearCache. Validate checks the two names against fixed sets of accepted values. It also
 * requires View and Configuration to be indirect objects and validates each nested element in
 * turn.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;
namespace WebAlvetor.ABCpdf12.Elements
{
	/// <summary>
	/// A PDF Rich Media Activation Dictionary.
	/// </summary>
	public class RichMediaActivationElement: Element
	{
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected RichMediaAnimationElement mEntryAnimation;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected D3DViewElement mEntryView;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected RichMediaConfigElement mEntryConfiguration;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected RichMediaPresentationElement mEntryPresentation;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected ArrayElement<FileSpecificationElement> mEntryScripts;
		public RichMediaActivationElement(): base()
		{
		}
		public RichMediaActivationElement(Atom atom, IndirectObject host): this()
		{
			if(!Assign(atom, host))
				throw new ArgumentException(am.bkj(1512992882));
		}
		public RichMediaActivationElement(IndirectObject obj): this()
		{
			if(!Assign(obj))
				throw new ArgumentException(am.bkj(1512992830));
		}
		public RichMediaActivationElement(Element relation, CreationOptions options = CreationOptions.Default): this()
		{
			if(options == CreationOptions.Indirect)
				Indirect = true;
			if(options == CreationOptions.Direct)
				Indirect = false;
			Create(relation.Host);
		}		
		public override bool Assign(Atom atom, IndirectObject host)
		{
			// Accepts only dictionary atoms beyond the base checks, so the atom constructor throws
			// ArgumentException otherwise.
			return base.Assign(atom, host) && Atom is DictAtom;
		}		
		public override object Clone()
		{
			return Element.Clone(this, Indirect);
		}		
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion ver = base.GetEntryVersion(entry);
			// Every one of the seven entries listed below maps to PDF17Extension3; any other key
			// returns the base result of 0.
			if(ver != 0)
				return ver;
			switch (entry)
			{
				case "Type":
				case "Condition":
				case "Animation":
				case "View":
				case "Configuration":
				case "Presentation":
				case "Scripts":
					{
						ver = PDFVersion.PDF17Extension3;
						break;
					}
			}
			return ver;
		}
		/// <exclude />
		public override void Validate(Validation validation)
		{
			try
			{
				// Returning here still goes through finally, so Finish(this) runs and the context
				// is cleared.
				if(!validation.Start(this))
					return;
				base.Validate(validation);
				ValidationContext = validation;
				// Type
				validation.Start(am.bkj(1512978064));
				string type = EntryType;
				// An absent Type is accepted; only a present value that differs from the single
				// accepted name is reported.
				if(type != am.bkj(1513012519) && type != null)
					validation.ReportIncorrectEntryValue(type);
				// Condition
				validation.Start(am.bkj(1513021341));
				string condition = EntryCondition;
				// Condition may be absent or one of three accepted names; any other value produces
				// a single incorrect-value report.
				if(condition != am.bkj(1512998406) && condition != am.bkj(1512994401) && condition != am.bkj(1512994423) && condition != null)
					validation.ReportIncorrectEntryValue(condition);
				// Animation
				validation.Start(am.bkj(1513021293));
				RichMediaAnimationElement animation = EntryAnimation;
				if(animation != null)
					animation.Validate(validation);
				// View
				validation.Start(am.bkj(1512991901));
				D3DViewElement view = EntryView;
				if(view != null)
				{
					// A view with no Ref is reported as not being an indirect object, yet it is
					// still validated afterwards.
					if(view.Ref == null && ValidationContext != null)
						ValidationContext.ReportNotIndirectObject();
					view.Validate(validation);
				}
				// Configuration
				validation.Start(am.bkj(1513021309));
				RichMediaConfigElement configuration = EntryConfiguration;
				if(configuration != null)
				{
					// Configuration gets the same indirect-object check as View and is also
					// validated even after a report.
					if(configuration.Ref == null && ValidationContext != null)
						ValidationContext.ReportNotIndirectObject();
					configuration.Validate(validation);
				}
				// Presentation
				validation.Start(am.bkj(1513021249));
				RichMediaPresentationElement presentation = EntryPresentation;
				if(presentation != null)
					presentation.Validate(validation);
				// Scripts
				validation.Start(am.bkj(1513021268));
				ArrayElement<FileSpecificationElement> scripts = EntryScripts;
				if(scripts != null)
				{
					int scriptsCount = scripts.Count;
					try
					{
						// mEntryScripts is the same object as scripts, cached by the getter just
						// above; finally clears its context even if a script's validation throws.
						mEntryScripts.ValidationContext = ValidationContext;
						for(var i = 0; i < scriptsCount; i++)
						{
							var val = scripts[i];
							if(val != null)
								val.Validate(validation);
						}
					}						
					finally
					{
						mEntryScripts.ValidationContext = null;
					}
				}
			}
			catch(Exception ex)
			{
				// Any exception is reported against this element, and the remaining sections are
				// skipped.
				validation.ReportException(this, ex);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		public string EntryType
		{
			get
			{
				return GetName(am.bkj(1512978064));
			}
			set
			{
				SetName(am.bkj(1512978064), value);
			}
		}
		public string EntryCondition
		{
			get
			{
				return GetName(am.bkj(1513021341));
			}
			set
			{
				SetName(am.bkj(1513021341), value);
			}
		}
		public RichMediaAnimationElement EntryAnimation
		{
			get
			{
				if(mEntryAnimation == null)
					mEntryAnimation = GetElement<RichMediaAnimationElement>(am.bkj(1513021293), false, null);
				return mEntryAnimation;
			}
			set
			{
				mEntryAnimation = SetElement(am.bkj(1513021293), false, null, value);
			}
		}
		public D3DViewElement EntryView
		{
			get
			{
				// View and Configuration pass true as the second GetElement argument while
				// Animation and Presentation pass false; these two are also the entries Validate
				// requires to be indirect.
				if(mEntryView == null)
					mEntryView = GetElement<D3DViewElement>(am.bkj(1512991901), true, null);
				return mEntryView;
			}
			set
			{
				mEntryView = SetElement(am.bkj(1512991901), true, null, value);
			}
		}
		public RichMediaConfigElement EntryConfiguration
		{
			get
			{
				if(mEntryConfiguration == null)
					mEntryConfiguration = GetElement<RichMediaConfigElement>(am.bkj(1513021309), true, null);
				return mEntryConfiguration;
			}
			set
			{
				mEntryConfiguration = SetElement(am.bkj(1513021309), true, null, value);
			}
		}
		public RichMediaPresentationElement EntryPresentation
		{
			get
			{
				if(mEntryPresentation == null)
					mEntryPresentation = GetElement<RichMediaPresentationElement>(am.bkj(1513021249), false, null);
				return mEntryPresentation;
			}
			set
			{
				mEntryPresentation = SetElement(am.bkj(1513021249), false, null, value);
			}
		}
		public ArrayElement<FileSpecificationElement> EntryScripts
		{
			get
			{
				if(mEntryScripts == null)
					mEntryScripts = GetArrayElement<FileSpecificationElement>(am.bkj(1513021268), true, false, false, ElementFactories.FileSpecificationFactory);
				return mEntryScripts;
			}
			set
			{
				mEntryScripts = SetArrayElement(am.bkj(1513021268), true, false, false, ElementFactories.FileSpecificationFactory, value);
			}
		}
		public override void ClearCache()
		{
			base.ClearCache();
			// Clears all five cached wrappers so the getters rebuild them from the atom.
			mEntryAnimation = null;
			mEntryView = null;
			mEntryConfiguration = null;
			mEntryPresentation = null;
			mEntryScripts = null;
		}
	}
}
