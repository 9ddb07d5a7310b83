using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements
{
	/// <summary>
	/// Typed wrapper for an action dictionary that changes the visibility of optional content
	/// groups. It requires EntryState and the action-type entry.
	/// </summary>
	public class SetOcgStateActionElement : ActionElement
	{
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected ArrayElement<Element> mEntryState = null;
		/// <summary>
		/// Per-type slot for an element factory. It is declared here but never read or written in
		/// this class.
		/// </summary>
		static private class FactoryHolder
		{
			public static Element.Factory Factory;
		}

		public SetOcgStateActionElement()
			: base()
		{}

		/// <summary>
		/// Wraps an existing atom inside its host object. Throws ArgumentException when Assign
		/// rejects the atom, so a constructed instance is always bound.
		/// </summary>
		public SetOcgStateActionElement(Atom atom, IndirectObject host)
			: this()
		{
			if(!Assign(atom, host))
			{
				throw new ArgumentException(am.bkj(1512992882));
			}
		}

		/// <summary>
		/// Wraps an existing indirect object. Throws ArgumentException when Assign rejects the
		/// object.
		/// </summary>
		public SetOcgStateActionElement(IndirectObject obj)
			: this()
		{
			if(!Assign(obj))
			{
				throw new ArgumentException(am.bkj(1512992830));
			}
		}

		/// <summary>
		/// Creates a new, empty dictionary in the relation's host. With CreationOptions.Default the
		/// Indirect setting from the base constructor is left unchanged.
		/// </summary>
		public SetOcgStateActionElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this()
		{
			if(options == CreationOptions.Indirect)
				Indirect = true;
			if(options == CreationOptions.Direct)
				Indirect = false;
			Create(relation.Host);
		}
		
		/// <summary>
		/// Copy an element and optionally all of its children (recursive).
		/// </summary>
		/// <returns>
		/// A cloned copy of this element.
		/// </returns>
		public override object Clone()
		{
			return Clone<SetOcgStateActionElement>(this, Indirect);		
		}

		/// <summary>
		/// Populate the list with required entries.
		/// </summary>
		/// <param name="entries">A list</param>
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// The base class's required entries come first and this type's two are appended.
			// Duplicates are not filtered out.
			entries.AddRange(new string[] {am.bkj(1512988249), am.bkj(1513020789)});
		}
		
		/// <summary>
		/// Lookup the static minimum version associated with an entry. This may return "any" depending on circumstance (eg inline images).
		/// A value of zero means there is no special version requirement.
		/// </summary>
		/// <param name="entry">The entry name</param>
		/// <returns>The minimum version of PDF to use</returns>
		public override PDFVersion GetEntryVersion(string entry)
		{
			// A version from the base class takes precedence, so entries it knows are never
			// reclassified here.
			var v = base.GetEntryVersion(entry);
			if(v != PDFVersion.None)
				return v;
			if(entry == am.bkj(1512988249)) return PDFVersion.PDF10;
			if(entry == am.bkj(1513020789)) return PDFVersion.PDF10;
			if(entry == am.bkj(1513020737)) return PDFVersion.PDF10;
			return PDFVersion.None;
		}

		/// <summary>
		/// Test validity of element.
		/// </summary>
		/// <param name="validation">The validation context</param>
		public override void Validate(Validation validation)
		{
			try {
				// Start returns false when this element should not be visited, for example when it
				// has already been visited. In that case the finally block still runs Finish.
				if(!validation.Start(this)) return;
				base.Validate(validation);
				// Set after base.Validate so that the base class's own validation cannot clear
				// this context before the entries below use it.
				ValidationContext = validation;

				#region PDF11
				validation.Start(am.bkj(1512988249));	// S
				var oEntryS = EntryS;
				if(oEntryS == null)
					validation.ReportMissingRequiredEntry();
				// Only one value is accepted. A missing entry is reported once, as missing, and
				// not also as incorrect.
				if(oEntryS != am.bkj(1512994504) && oEntryS != null)
					validation.ReportIncorrectEntryValue(oEntryS);
				#endregion

				#region PDF11
				validation.Start(am.bkj(1513020789));	// State
				var oEntryState = EntryState;
				if(oEntryState == null)
					validation.ReportMissingRequiredEntry();
				if(oEntryState != null)
				{
					int oEntryState_length = oEntryState.Count;
					try {
						// EntryState reassigns mEntryState just above, so the field refers to the
						// same array that is being iterated here.
						mEntryState.ValidationContext = ValidationContext;
						for(int oEntryState_i = 0; oEntryState_i < oEntryState_length; ++oEntryState_i)
						{
							Element oEntryState_u = oEntryState[oEntryState_i];
							// Null array members are skipped without any report.
							if(oEntryState_u != null)
								oEntryState_u.Validate(validation);
						}
					}
					finally {
						// Cleared in finally so that an exception from a member still leaves the
						// array without a stale context.
						mEntryState.ValidationContext = null;
					}
				}
				#endregion

				#region PDF11
				validation.Start(am.bkj(1513020737));	// PreserveRB
				var oEntryPreserveRB = EntryPreserveRB;
				#endregion
			}
			catch(Exception exception) {
				// Any exception is recorded against this element instead of being thrown, so
				// validation of the remaining elements continues.
				validation.ReportException(this, exception);
			}
			finally {
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		
		/// <summary>
		/// State: An array identifying which of the OCGs shall have their state altered and what action to apply to each one.
		/// The following keywords shall appear before the group(s) they apply to until either a new visibility state keyword is found or the array ends:
		/// <c>ON</c> Turns on a group’s visibility state.
		/// <c>OFF</c> Turns off a group’s visibility state.
		/// <c>Toggle</c> 	Toggles a group’s visibility state.
		/// </summary>
		public ArrayElement<Element> EntryState {
			// Unlike the other array properties, this getter re-reads the array on every call and
			// overwrites the cache with the result.
			get {return 
				mEntryState = GetArrayElement<Element>(am.bkj(1513020789), false, false, false, null);
			}
			set {
				mEntryState = SetArrayElement<Element>(am.bkj(1513020789), false, false, false, null, value);
			}
		}

		/// <summary>
		/// PreserveRB: If true, indicates that radio button behavior shall be preserved when OCGs are turned on with ON, OFF, or Toggle. When false, turning on any member of the Radio Button set shall cause previously on members to be off, overriding any RBGroups in the Optional Content Properties dictionary. Default value: true.
		/// </summary>
		public bool? EntryPreserveRB {
			get {return 
				GetBool(am.bkj(1513020737));
			}
			set {
				SetBool(am.bkj(1513020737), value);
			}
		}
		
		/// <summary>
		/// Drops the cached wrapper so the next read rebuilds it from the underlying dictionary.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			this.mEntryState = null;
		}
	}
}
