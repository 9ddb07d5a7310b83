/*
 * Wraps an action dictionary whose transition entry is a dictionary handled by TransitionElement.
 * The transition wrapper is looked up on first read and cached in mEntryTrans until it is set
 * again or ClearCache runs. Validate checks that the S entry equals the same string used as the
 * transition key, then passes the transition dictionary to TransitionElement.Validate.
 * GetRequiredEntries and GetEntryVersion add this class's two keys to the ones the base action
 * reports.
 */
#pragma warning disable 1591
using System;
using System.Diagnostics;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;
using WebAlvetor.ABCpdf12;
using System.Collections.Generic;
namespace WebAlvetor.ABCpdf12.Elements
{
	public class TransitionActionElement : ActionElement
	{
		#region Entries
		#region EntryTrans
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected TransitionElement mEntryTrans;
		public TransitionElement EntryTrans
		{
			get
			{
				if (mEntryTrans == null)
					mEntryTrans = GetElement<TransitionElement>(am.bkj(1512993131), false, null);
				return mEntryTrans;
			}
			set
			{
				mEntryTrans = SetElement<TransitionElement>(am.bkj(1512993131), false, null, value);
			}
		}
		#endregion
		#endregion

		#region Construction
		public TransitionActionElement() : base()
		{
		}

		public TransitionActionElement(Atoms.Atom atom, IndirectObject host) : this()
		{
			// Throws when the atom cannot be bound, so a constructed instance always has an
			// assigned atom.
			if (!Assign(atom, host))
				throw new ArgumentException(am.bkj(1512992882));
		}

		public TransitionActionElement(IndirectObject obj) : this()
		{
			if (!Assign(obj))
				throw new ArgumentException(am.bkj(1512992830));
		}

		public TransitionActionElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			// With CreationOptions.Default, Indirect keeps the value the base constructor gave it;
			// the new element is created in the same host as relation.
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;
			Create(relation.Host);
		}

		public override Object Clone()
		{
			return Element.Clone(this, Indirect);
		}
		#endregion
		#region Requirements
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			entries.AddRange(new [] { am.bkj(1512988249),
        am.bkj(1512993131) }
			);
		}
    public override PDFVersion GetEntryVersion(string entry)
    {
      PDFVersion version = base.GetEntryVersion(entry);
      // A nonzero base answer wins, so only keys the base does not know reach the checks below; a
      // key matched by neither returns 0.
      if (version != 0)
        return version;
			
			if (entry == am.bkj(1512988249))
				version = PDFVersion.PDF10;
			else if (entry == am.bkj(1512993131))
				version = PDFVersion.PDF10;
			return version;
    }

    public override void Validate(Validation validation)
    {
      try
			{
				if (!validation.Start(this))
					return;
				base.Validate(validation);
				
				ValidationContext = validation;
				
				validation.Start(am.bkj(1512988249));
				{
					string S = EntryS;
					if (S == null)
						validation.ReportMissingRequiredEntry();
					// S must be exactly the string also used as the transition entry key; a null S
					// was already reported as missing, so it is excluded here to avoid a second
					// report.
					if (S != am.bkj(1512993131) && S != null)
						validation.ReportIncorrectEntryValue(S);
				}
				validation.Start(am.bkj(1512993131));
				{
					TransitionElement Trans = EntryTrans;
					if (Trans == null)
						validation.ReportMissingRequiredEntry();
					if (Trans != null)
						Trans.Validate(validation);
				}
			}
			catch (Exception ex)
			{
				validation.ReportException(this, ex);
			}
      finally
      {
				// Runs even when Start returned false and the method left early, so Finish is
				// always paired with the Start call and the context never outlives this pass.
				ValidationContext = null;
        validation.Finish(this);
      }
    }

    #endregion
    
    #region Cache
    public override void ClearCache()
    {
			base.ClearCache();
			// Dropping the cached wrapper makes the next EntryTrans read go back to the
			// dictionary.
			mEntryTrans = null;
    }
	#endregion
	}
}
