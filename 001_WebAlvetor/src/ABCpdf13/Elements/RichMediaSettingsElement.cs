using System;
using System.Diagnostics;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements
{
	///<summary>
	/// Element corresponding to the dictionary object RichMediaSettings.
	///</summary>
	///<remarks>
	///0 related warning(s).
	///<br/>
	///<br/>
	///This element uses the following entry elements where they are available:
	/// - <see cref="EntryActivation">Activation</see>
	/// - <see cref="EntryDeactivation">Deactivation</see>
	/// - <see cref="EntryType">Type</see>
	///</remarks>
	public class RichMediaSettingsElement: Element
	{
		/// <summary>
		/// Cached Activation wrapper, reset by ClearCache.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected RichMediaActivationElement mEntryActivation = null;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected RichMediaDeactivationElement mEntryDeactivation = null;

		///<summary>
		/// Create a new RichMediaSettingsElement.
		///</summary>
		public RichMediaSettingsElement()
		{
		}

		///<summary>
		/// Create an RichMediaSettingsElement from an atom and a document.  Normally, only the library
		/// itself will need to call this constructor.
		///</summary>
		///<param name="atom">The atom to create the RichMediaSettingsElement from.</param>
		///<param name="host">The document in which to create the RichMediaSettingsElement.</param>
		public RichMediaSettingsElement(Atom atom, IndirectObject host): this()
		{
			if (!Assign(atom, host))
			{
				throw new ArgumentException(Text._0Parameter1AtomCannotBeAssignedToElement2_3E4);
			}

		}

		///<summary>
		/// Create an RichMediaSettingsElement from an indirect object. This element will represent the
		/// object indicated, regardless of the dictionary type. Normally, only the library itself will
		/// need to call this constructor.
		///</summary>
		///<param name="obj">The indirect object to create the RichMediaSettingsElement from.</param>
		public RichMediaSettingsElement(IndirectObject obj): this()
		{
			if (!Assign(obj))
			{
				throw new ArgumentException(Text._0Parameter1AtomCannotBeAssignedToElement2_3E4);
			}

		}

		///<summary>
		/// Creates a related RichMediaSettingsElement.
		///</summary>
		///<param name="relation">The previous RichMediaSettingsElement.</param>
		///<param name="options">State of the RichMediaSettingsElement (indirect or direct), generally
		///<see cref="CreationOptions.Default">Default</see>.</param>
		public RichMediaSettingsElement(Element relation, CreationOptions options = CreationOptions.Default): this()
		{
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;

			// The settings dictionary is created in the relation's host document.
			Create(relation.Host);
		}


		#region Overridden Methods

		///<summary>
		/// Assign the RichMediaSettingsElement to an atom.  Normally, only the library itself will need
		/// to call this method.
		///</summary>
		///<param name="atom">The atom to assign the RichMediaSettingsElement to, or null to assign it to
		///nothing.</param>
		///<param name="host">The indirect object context of the element (compulsory when atom not
		///null).</param>
		public override bool Assign(Atom atom, IndirectObject host)
		{
			return base.Assign(atom, host) && Atom is WebAlvetor.ABCpdf13.Atoms.DictAtom;
		}

		///<summary>
		/// Shallow clone the RichMediaSettingsElement, ensuring compatibility with indirect and direct.
		///</summary>
		public override object Clone()
		{
			return Clone<RichMediaSettingsElement>(this, Indirect);
		}

		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion res = base.GetEntryVersion(entry);
			if (res != PDFVersion.None)
				return res;

			switch (entry)
			{
				case Text.Type:
					res = PDFVersion.PDF17Extension3;
					break;
				case Text.Activation:
					res = PDFVersion.PDF17Extension3;
					break;
				case Text.Deactivation:
					res = PDFVersion.PDF17Extension3;
					break;
			}

			return res;
		}

		///<summary>
		/// Validate the RichMediaSettingsElement.
		/// The Validation parameter is a <see cref="Validation">Validation</see> object in which to
		/// collect any exceptions and warnings.
		///</summary>
		public override void Validate(Validation validation)
		{
			try
			{
				if (validation.Start(this))
				{
					base.Validate(validation);

					ValidationContext = validation;

					// Type
					validation.Start(Text.Type);
					string str1 = EntryType;
					// Type may be omitted; a present value must be RichMediaSettings.
					if (str1 != Text.RichMediaSettings && str1 != null)
						validation.ReportIncorrectEntryValue(str1);

					// Activation
					validation.Start(Text.Activation);
					RichMediaActivationElement ele2 = EntryActivation;
					// Activation and Deactivation are optional and only validated when present.
					if (ele2 != null)
					{
						ele2.Validate(validation);
					}

					// Deactivation
					validation.Start(Text.Deactivation);
					RichMediaDeactivationElement ele3 = EntryDeactivation;
					if (ele3 != null)
					{
						ele3.Validate(validation);
					}
				}
			}
			catch (Exception excp)
			{
				validation.ReportException(this, excp);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		#endregion

		#region Entry Properties

		///<summary>
		/// Entry Type.
		///</summary>
		public string EntryType
		{
			set
			{
				SetName(Text.Type, value);
			}
			get
			{
				return GetName(Text.Type);
			}
		}

		///<summary>
		/// Entry Activation.
		///</summary>
		public RichMediaActivationElement EntryActivation
		{
			set
			{
				// Both sub-dictionaries are stored as direct entries.
				mEntryActivation = SetElement(Text.Activation, false, null, value);
			}
			get
			{
				if (mEntryActivation == null)
				{
					mEntryActivation = GetElement<RichMediaActivationElement>(Text.Activation, false, null);
				}
				return mEntryActivation;
			}
		}

		///<summary>
		/// Entry Deactivation.
		///</summary>
		public RichMediaDeactivationElement EntryDeactivation
		{
			set
			{
				mEntryDeactivation = SetElement(Text.Deactivation, false, null, value);
			}
			get
			{
				if (mEntryDeactivation == null)
				{
					mEntryDeactivation = GetElement<RichMediaDeactivationElement>(Text.Deactivation, false, null);
				}
				return mEntryDeactivation;
			}
		}

		#endregion

		#region Cache Management

		public override void ClearCache()
		{
			base.ClearCache();
			// Clearing both caches makes the getters re-read the entries on next access.
			mEntryActivation = null;
			mEntryDeactivation = null;
		}

		#endregion

	}
}
