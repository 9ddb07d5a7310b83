using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;

using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Operations;

namespace WebAlvetor.ABCpdf14.Elements
{
	/// <summary>Specifies the user for whom content is applicable.
	/// Element class representing the User Optional Content Usage Element (/User).</summary>
	public class OptionalContentUsageUserElement : Element
	{
        /// <summary>
        /// The cached array wrapper is hidden from the debugger, so inspecting the element does not
        /// show it.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
		#region property data protected mEntryName as AtomicArrayElement

		protected AtomicArrayElement<string> mEntryName;

		#endregion property data protected mEntryName as AtomicArrayElement

		/// <summary>Create an empty OptionalContentUsageUserElement</summary>
		public OptionalContentUsageUserElement() : base() { }

		/// <summary>Create an OptionalContentUsageUserElement to wrap the given generic Atom</summary>
		/// <param name="atom">value for new OptionalContentUsageUserElement</param>
		/// <param name="host">host for new OptionalContentUsageUserElement</param>
		public OptionalContentUsageUserElement(Atom atom, IndirectObject host) : this() { if (!Assign(atom, host)) { throw new ArgumentException(am._("ElementCreationNotAtomStream")); } }

		/// <summary>Create an OptionalContentUsageUserElement to wrap the given generic IndirectObject</summary>
		/// <param name="obj">value for new OptionalContentUsageUserElement</param>
		public OptionalContentUsageUserElement(IndirectObject obj) : this() { if (!Assign(obj)) { throw new ArgumentException(am._("ElementCreationNotAtomOrIndirect")); } }

		/// <summary>Create element in given relation</summary>
		/// <param name="relation">relation in which to create element</param>
		/// <param name="options">element creation options</param>
		public OptionalContentUsageUserElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			// create options
			if (options == CreationOptions.Indirect) { Indirect = true; }
			// Direct clears the flag only when asked; Default keeps the constructor's setting.
			if (options == CreationOptions.Direct) { Indirect = false; }

			// create element in given relation
			Create(relation.Host);
		}

		/// <summary>Overridden. Assign OptionalContentUsageUserElement to atom</summary>
		/// <param name="atom">atom to which OptionalContentUsageUserElement will be assigned</param>
		/// <param name="host">host of atom in which OptionalContentUsageUserElement is assigned</param>
		/// <returns>true if atom valid</returns>
		public override bool Assign(Atom atom, IndirectObject host)
		{
			// A non-dictionary atom fails assignment, so the constructor throws.
			return base.Assign(atom, host) && Atom is DictAtom;
		}

		/// <summary>Create an independent duplicate of an OptionalContentUsageUserElement instance.</summary>
		/// <remarks>
		///	This method allows you to obtain an independent copy of an item. For convenience, it returns
		///	the result as an object, which means you won't need to cast it unless you are passing it to
		///	a method with a fully-specified signature.
		///	
		///	Because the copy is independent, changes made to one will have no impact on the other.
		///	
		///	If 'clone' flag is set when an item is added to a Doc object, then this method will be used
		///	to ensure that a copy of the item is added rather than the original item and avoid accidental
		///	reuse of objects which should not be shared.
		/// </remarks>
		/// <returns>A clone of the OptionalContentUsageUserElement</returns>
		public override object Clone()
		{
			// The copy keeps this instance's direct or indirect form.
			return Element.Clone(this, Indirect);
		}

		/// <summary>Overridden. Get a list of required dictionary entries.</summary>
		/// <param name="entries">list of required dictionary entries</param>
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// Both Type and Name are required, and Validate reports each one when it is missing.
			entries.AddRange(new string[] { SRData.IntName_P_Type, SRData.IntName_P_Name });
		}

		/// <summary>
		/// Entry type
		/// </summary>
		public string EntryType { get { return GetName(SRData.IntName_P_Type); } set { SetName(SRData.IntName_P_Type, value); } }

		#region property data public EntryName as IList<string> (GENERIC defn)

		/// <summary>
		/// Entry name
		/// </summary>
		public IList<string> EntryName
		{
			get
			{
				// The wrapper is created on first access and reused until ClearCache resets it to
				// null.
				if (mEntryName == null) { mEntryName = GetAtomicArrayElement<string>(SRData.IntName_P_Name, true, AtomicTypes.Strings); }
				return mEntryName;
			}
			set
			{
				// The setter stores the returned wrapper, so the cache and the dictionary stay in
				// step.
				mEntryName = SetAtomicArrayElement(SRData.IntName_P_Name, AtomicTypes.Strings, mEntryName, value);
			}
		}

		#endregion property data public EntryName as IList<string> (GENERIC defn)

		/// <summary>Overridden. Get the earliest PDF Version in which a particular dictionary entry was defined.</summary>
		/// <param name="entry">dictionary entry</param>
		/// <returns>earliest PDF Version in which entry defined</returns>
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion version = base.GetEntryVersion(entry);
			// Nonzero base versions take precedence.
			if (version != 0) return version;
			
			if (entry == SRData.IntName_P_Type) { version = PDFVersion.PDF10; }
			if (entry == SRData.IntName_P_Name) { version = PDFVersion.PDF10; }

			return version;
		}

		/// <summary>Overridden. Validate OptionalContentUsageUserElement.</summary>
		/// <param name="validation">validation activity</param>
		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this)) { return; }
				base.Validate(validation);

				ValidationContext = validation;
				validation.Start(SRData.IntName_P_Type); 
				{
					string type = EntryType;
					// A missing type is reported once; the value check below skips null.
					if (type == null) validation.ReportMissingRequiredEntry();
					// A present type must be one of the three listed names.
					if (type != SRData.IntName_V_Ind && type != SRData.IntName_V_Org && type != SRData.IntName_V_Ttl && type != null) validation.ReportIncorrectEntryValue(type);
				}
				validation.Start(SRData.IntName_P_Name); IList<string> name = EntryName;
				// Null here means the Name array could not be obtained; a present but empty array
				// is not reported.
				if (name == null) validation.ReportMissingRequiredEntry();
				if (name != null)
				{
					int nameCount = name.Count;
					try
					{
						// The getter above filled mEntryName, so it is non-null here; it is given
						// the validation context only while items are read, and the finally block
						// clears it.
						mEntryName.ValidationContext = ValidationContext;
						for (int i = 0; i < nameCount; ++i)
						{
							// Reading each item lets the array wrapper report bad items through
							// the context it was given.
							var nameItem = name[i];
						}
					} finally { mEntryName.ValidationContext = null; } 
				}
			}
			catch (Exception ex)
			{
				validation.ReportException(this, ex);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		/// <summary>Clear the cache objects </summary>
		/// <remarks>Element property accessors use cache objects to access sub-elements and arrays. If underlying PDF objects are changed
		/// by some other code, this method should be called to clear the cached values.</remarks>
		public override void ClearCache()
		{
			// clear base cache
			base.ClearCache();
			// The cached array is dropped so the next access reads the dictionary again after
			// outside changes.
			mEntryName = null;
		}
	}
}
