using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;
using WebAlvetor.ABCpdf13.Operations;
using WebAlvetor.ABCpdf13.Internal;

namespace WebAlvetor.ABCpdf13.Elements
{
	#pragma warning disable 1591

	/// <summary>
	///An element that represents a Form Data Format (FDF) file's form field dictionary. FDF file form field dictionaries are very similar to ones contained in a PDF's interactive form. 
	///<seealso cref='FDFFieldElement'/> 
	///</summary> 
	public partial class FDFFieldElement : WebAlvetor.ABCpdf13.Elements.Element
	{
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected ArrayElement<FieldElement> mEntryKids;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected Element mEntryV;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected AppearanceElement mEntryAP;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected AppearanceElement mEntryAPRef;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected IconFitElement mEntryIF;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected ArrayElement<Element> mEntryOpt;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected ActionElement mEntryA;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected FormFieldAdditionalActionsElement mEntryAA;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected Element mEntryRV;

		#region Constructors
	
		/// <summary>
		/// Initializes an instance of a FDFFieldElement. 
		/// </summary> 
		public FDFFieldElement()
		{
		}
			
		/// <summary>
		/// Initializes an instance of a FDFFieldElement. 
		/// </summary> 
		/// <param name = 'atom'>An atom containing the PDF dictionary comprising this element, normally retrieved from Doc.ResolveAtom or another Element.GetAtom method.</param> 
		/// <param name = 'host'>An indirect object relative to the atom, normally retrieved from Doc.ResolveAtom or another Element.GetHost method.</param> 
		/// <exception cref='System.ArgumentException'>The supplied atom is not a valid DictAtom.</exception> 
		public FDFFieldElement(Atom atom, IndirectObject host) : this()
		{
			if (!Assign(atom, host))
			{ 
				throw new ArgumentException(Messages.ClassAtomInvalid);
			}
		}
			
		/// <summary>
		/// Initializes an instance of a FDFFieldElement. 
		/// </summary> 
		/// <param name = 'obj'>An indirect object containing an atom that represents a valid PDF dictionary comprising this element, normally retrieved from Doc.ResolveAtom or another Element.GetAtom method.</param> 
		/// <exception cref='System.ArgumentException'>The supplied atom is not a valid DictAtom.</exception> 
		public FDFFieldElement(IndirectObject obj) : this()
		{
			if (!Assign(obj))
			{ 
				throw new ArgumentException(Messages.ClassAtomInvalid);
			}
		}

		/// <summary>
		/// Initializes an instance of a FDFFieldElement from an existing element.
		/// </summary> 
		/// <param name = 'relation'>The element to relate the new element to.</param> 
		/// <param name = 'options'>Options affecting how the element is created and assigned.</param> 
		/// <exception cref='System.ArgumentException'>The supplied element is from a different document.</exception>
		public FDFFieldElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			// Default changes neither flag, so Indirect keeps its initial value. The flag is set
			// before Create so that Create sees it.
			if (options == CreationOptions.Indirect)
			{
				Indirect = true;
			}
			if (options == CreationOptions.Direct)
			{
				Indirect = false;
			}
			// The new dictionary is created through relation's host, so it belongs to the same
			// document as relation.
			Create(relation.Host);
		}
		#endregion
	
		#pragma warning restore 1591
		/// <inheritdoc/>
		/// <exception cref='System.ArgumentException'>The supplied atom is not a DictAtom.</exception> 
		///<seealso cref='Element.Assign(WebAlvetor.ABCpdf13.Atoms.Atom, WebAlvetor.ABCpdf13.Objects.IndirectObject)'/>
		public override bool Assign(Atom atom, IndirectObject host) 
		{
			// Base assignment must succeed and the atom must be a dictionary. The constructors
			// turn false into an ArgumentException.
			return (base.Assign(atom, host)) && (Atom is DictAtom);
		}
	
		/// <inheritdoc/>
		///<seealso cref='Element.Clone'/>
		public override object Clone()
		{ 
			// The current Indirect setting is passed on, so the copy keeps the same direct or
			// indirect form.
			return Element.Clone(this, Indirect);
		}
	
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// T is the required entry for this type, and Validate reports it when it is absent.
			entries.AddRange(new string[] {ekT});
		}

		/// <inheritdoc/>
		///<seealso cref='Element.GetEntryVersion'/>
		public override PDFVersion GetEntryVersion(string entry)
		{
			var version = base.GetEntryVersion(entry);
			// A version other than None from the base class wins. Only keys the base leaves at None
			// are refined here. For example, RV yields PDF15, while an unlisted key stays None.
			if (version != PDFVersion.None) return version;

			switch (entry)
			{
				case ekKids:
				case ekT:
				case ekV:
				case ekFf:
				case ekSetFf:
				case ekClrFf:
				case ekF:
				case ekSetF :
				case ekClrF:
				case ekAP:
				case ekOpt:
				case ekA:
				case ekAA: version = PDFVersion.PDF10; break;
				case ekAPRef:
				case ekIF: version = PDFVersion.PDF13; break;
				case ekRV: version = PDFVersion.PDF15; break;
			} 

			return version;
		}
			
		/// <inheritdoc/>
		///<seealso cref='Validation.Fixup(WebAlvetor.ABCpdf13.Elements.Element,WebAlvetor.ABCpdf13.Delegates.ElementDelegate,WebAlvetor.ABCpdf13.Delegates.ElementDelegate)'/>
		///<seealso cref='Element.Validate'/>
		public override void Validate(Validation validation)
		{
			try
			{
				// Even when Start declines this element and returns early, the finally block still
				// calls Finish and clears ValidationContext.
				if (!validation.Start(this)) return;
				base.Validate(validation);
				// The context is set after base validation has run. The finally block clears it on
				// every path, including after an exception.
				ValidationContext = validation;
				validation.Start(ekKids);
				var entryKids = EntryKids;
				if (entryKids != null)
				{
					int countKids = entryKids.Count;
					try
					{
						// Reading EntryKids above has filled mEntryKids, so this field is the
						// array being iterated. Its context is cleared in finally even if a child
						// throws.
						mEntryKids.ValidationContext = ValidationContext;
						// The count is read once before the loop. Null items are skipped, not
						// reported.
						for (int kidsItem = 0; kidsItem < countKids; kidsItem++)
						{
							var arrayElement = entryKids[kidsItem];
							if (arrayElement != null)
							{
								arrayElement.Validate(validation);
							}
						}
					}
					finally
					{
						mEntryKids.ValidationContext = null;
					}
				}

				validation.Start(ekT);
				// A missing T is reported, but the remaining entries are still checked.
				if (EntryT == null)
				{
					validation.ReportMissingRequiredEntry();
				}

				validation.Start(ekV);
				var entryV = EntryV;
				if (entryV != null && entryV.Atom is NameAtom)
				{
					var storeResult = ((NameAtom) entryV.Atom).Text;
				}

				// For this entry the getter only builds AtomicArrayElement<String>, which is what
				// lets the cast to IList<string> below hold.
				if (entryV != null && entryV.GetType().IsGenericType && entryV.GetType().GetGenericTypeDefinition() == typeof(AtomicArrayElement<>))
				{
					var atomicArrayElement = (IList<string>) entryV;
					if (atomicArrayElement != null)
					{
						int countV = atomicArrayElement.Count;
						for (int vItem = 0; vItem < countV; vItem++)
						{
							var storeResult = atomicArrayElement[vItem];
						}
					}
				}

				if (entryV != null)
				{
					entryV.Validate(validation);
				}

				// Each flag entry only gets its own Start and a read. No range or bit checks are
				// made on the values.
				validation.Start(ekFf);
				var storeResult3 = EntryFf;
				validation.Start(ekSetFf);
				var storeResult4 = EntrySetFf;
				validation.Start(ekClrFf);
				var storeResult5 = EntryClrFf;
				validation.Start(ekF);
				var storeResult6 = EntryF;
				validation.Start(ekSetF);
				var storeResult7 = EntrySetF;
				validation.Start(ekClrF);
				var storeResult8 = EntryClrF;
				validation.Start(ekAP);
				var entryAP = EntryAP;
				if (entryAP != null)
				{
					entryAP.Validate(validation);
				}

				validation.Start(ekAPRef);
				var entryAPRef = EntryAPRef;
				if (entryAPRef != null)
				{
					entryAPRef.Validate(validation);
				}

				validation.Start(ekIF);
				var entryIF = EntryIF;
				if (entryIF != null)
				{
					entryIF.Validate(validation);
				}

				validation.Start(ekOpt);
				var entryOpt = EntryOpt;
				// Opt is optional, so its absence is not reported.
				if (entryOpt != null)
				{
					int countOpt = entryOpt.Count;
					try
					{
						mEntryOpt.ValidationContext = ValidationContext;
						for (int optItem = 0; optItem < countOpt; optItem++)
						{
							var arrayElement = entryOpt[optItem];
							if (arrayElement != null)
							{
								arrayElement.Validate(validation);
							}
						}
					}
					finally
					{
						mEntryOpt.ValidationContext = null;
					}
				}

				validation.Start(ekA);
				var entryA = EntryA;
				if (entryA != null)
				{
					entryA.Validate(validation);
				}

				validation.Start(ekAA);
				var entryAA = EntryAA;
				if (entryAA != null)
				{
					entryAA.Validate(validation);
				}

				validation.Start(ekRV);
				var entryRV = EntryRV;
				if (entryRV != null && entryRV.Atom is StringAtom)
				{
					var storeResult = ((StringAtom) entryRV.Atom).Text;
				}

				if (entryRV != null)
				{
					entryRV.Validate(validation);
				}
			}
			catch (Exception e)
			{
				// Exceptions are reported against this element instead of propagating. The
				// remaining checks for this element stop, but the caller's traversal goes on.
				validation.ReportException(this, e);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}
	
		#region Accessors
	
		#region EntryKids
		/// <summary>
		/// Gets or sets an array containing the immediate children of this field in the field hierarchy (required for nonterminal fields). 
		/// </summary> 
		/// <value>An array containing the immediate children of this field in the field hierarchy (required for nonterminal fields). </value>
		/// <remarks>This entry may be null if required.</remarks>
		///<seealso cref='Element.GetArrayElement'/>
		///<seealso cref='Element.SetArrayElement'/>
		[System.ComponentModel.Browsable(false)] 
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		public ArrayElement<FieldElement> EntryKids
		{
			// The array is built on first read and kept until the setter or ClearCache replaces
			// it. If the lookup yields null, nothing is cached and the next read tries again.
			get { return mEntryKids = mEntryKids ?? base.GetArrayElement<FieldElement>(ekKids, true, false, false, ElementFactories.FieldElementFromAtom); }
			set { mEntryKids = base.SetArrayElement<FieldElement>(ekKids, true, false, false, ElementFactories.FieldElementFromAtom, value); }
		}
		#endregion
			
		#region EntryT
		/// <summary>
		/// Gets or sets the partial field name (required for terminal fields). 
		/// </summary> 
		/// <value>The partial field name (required for terminal fields). </value> 
		///<seealso cref='Element.GetString'/>
		///<seealso cref='Element.SetString'/>
		[System.ComponentModel.Browsable(false)] 
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		public String EntryT
		{
			get { return GetString(ekT); }
			set { SetString(ekT, value); }
		}
		#endregion
			
		#region EntryV
		/// <summary>
		/// Gets or sets the value of the field, whose format varies depending on the field type. 
		/// </summary> 
		/// <value>The value of the field, whose format varies depending on the field type. </value>
		/// <remarks>This entry may be null.</remarks>
		///<seealso cref='Element.GetElement'/>
		///<seealso cref='Element.SetElement'/>
		///<seealso cref='Element.GetAtomicArrayElement'/>
		///<seealso cref='Element.SetAtomicArrayElement'/>
		///<seealso cref='NameElement'/>
		///<seealso cref='StringElement'/>
		[System.ComponentModel.Browsable(false)] 
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		public Element EntryV
		{
			get 
			{
				if (mEntryV == null)
				{
					// The cache is only filled on a hit. When the key is absent, deref is null and
					// nothing is stored, so each read looks again until the entry appears.
					var atom = DictAtom[ekV];
					var deref = Host.Resolve(atom);
					if (deref != null)
					{
						if (deref is NameAtom)
						{
							// The element wraps the original atom, not the resolved one, so an
							// indirect reference stays a reference.
							mEntryV = new Element(atom, Host);
						}
						else if (deref is ArrayAtom || deref is StringAtom)
						{
							// A lone string and an array of strings both come back as
							// AtomicArrayElement<String>, so callers always see one shape. The
							// setter and Validate test for this same type.
							mEntryV = base.GetAtomicArrayElement<String>(ekV, true, AtomicTypes.Strings);
						}
						else if (deref is NullAtom)
						{
							// An explicit null object leaves the cache empty, so the getter
							// returns null and resolves the entry again on every read.
							mEntryV = null;
						}
						else if (deref is DictAtom && (((DictAtom) deref)[ek] != null || ((DictAtom) deref)[ekValue] != null || ((DictAtom) deref)[ekTM] != null))
						{
							mEntryV = base.GetElement<SignatureElement>(ekV, false, null);
						}
						else
						{
							mEntryV = base.GetElement<StreamElement>(ekV, false, null);
						}
					}
				}
				return mEntryV;
			}
			set 
			{
				// The atom-kind tests run before the type tests, so a plain Element holding a name
				// or a null object is stored as it is. Only a null value skips every branch and
				// reaches the final call.
				if (value != null && value.Atom is NameAtom)
				{
					mEntryV = base.SetElement<Element>(ekV, false, ElementFactories.AutodetectFactory, value);
					return;
				}
				
				if (value is AtomicArrayElement<String>)
				{
					// The same value is passed twice: once as the element and once as its list of
					// strings.
					mEntryV = base.SetAtomicArrayElement<String>(ekV, AtomicTypes.Strings, value as AtomicArrayElement<String>, (IList<string>) value);
					return;
				}

				if (value != null && value.Atom is NullAtom)
				{
					mEntryV = base.SetElement<Element>(ekV, false, null, value);
					return;
				}

				if (value is SignatureElement)
				{
					mEntryV = base.SetElement<SignatureElement>(ekV, false, null, value as SignatureElement);
					return;
				}

				if (value is StreamElement)
				{
					mEntryV = base.SetElement<StreamElement>(ekV, false, null, value as StreamElement);
					return;
				}

				if (value != null)
				{
					mEntryV = base.SetElement<Element>(ekV, false, ElementFactories.AutodetectFactory, value);
					return;
				}

				mEntryV = base.SetElement<Element>(ekV, false, null, null);
			}
		}
		#endregion
			
		#region EntryFf
		/// <summary>
		/// Gets or sets a set of flags specifying various characteristics of the field. 
		/// </summary> 
		/// <value>A set of flags specifying various characteristics of the field. </value> 
		///<seealso cref='Element.GetNum'/>
		///<seealso cref='Element.SetNum'/>
		[System.ComponentModel.Browsable(false)] 
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		public System.Int32? EntryFf
		{
			get { return GetNum(ekFf); }
			set { SetNum(ekFf, value); }
		}
		#endregion
			
		#region EntrySetFf
		/// <summary>
		/// Gets or sets a set of flags to be set (turned on) in the field's Ff entry. 
		/// </summary> 
		/// <value>A set of flags to be set (turned on) in the field's Ff entry. </value> 
		///<seealso cref='Element.GetNum'/>
		///<seealso cref='Element.SetNum'/>
		[System.ComponentModel.Browsable(false)] 
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		public System.Int32? EntrySetFf
		{
			get { return GetNum(ekSetFf); }
			set { SetNum(ekSetFf, value); }
		}
		#endregion
			
		#region EntryClrFf
		/// <summary>
		/// Gets or sets a set of flags to be cleared (turned off) in the field's Ff entry. 
		/// </summary> 
		/// <value>A set of flags to be cleared (turned off) in the field's Ff entry. </value> 
		///<seealso cref='Element.GetNum'/>
		///<seealso cref='Element.SetNum'/>
		[System.ComponentModel.Browsable(false)] 
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		public System.Int32? EntryClrFf
		{
			get { return GetNum(ekClrFf); }
			set { SetNum(ekClrFf, value); }
		}
		#endregion
			
		#region EntryF
		/// <summary>
		/// Gets or sets a set of flags specifying various characteristics of the field's widget annotation. 
		/// </summary> 
		/// <value>A set of flags specifying various characteristics of the field's widget annotation. </value> 
		///<seealso cref='Element.GetNum'/>
		///<seealso cref='Element.SetNum'/>
		[System.ComponentModel.Browsable(false)] 
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		public System.Int32? EntryF
		{
			get { return GetNum(ekF); }
			set { SetNum(ekF, value); }
		}
		#endregion
			
		#region EntrySetF
		/// <summary>
		/// Gets or sets a set of flags specifying the annotation's visibility and various other characteristics to be set (turned on) in the widget annotation's F entry. 
		/// </summary> 
		/// <value>A set of flags specifying the annotation's visibility and various other characteristics to be set (turned on) in the widget annotation's F entry. </value> 
		///<seealso cref='Element.GetNum'/>
		///<seealso cref='Element.SetNum'/>
		[System.ComponentModel.Browsable(false)] 
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		public System.Int32? EntrySetF
		{
			get { return GetNum(ekSetF); }
			set { SetNum(ekSetF, value); }
		}
		#endregion
			
		#region EntryClrF
		/// <summary>
		/// Gets or sets a set of flags specifying the annotation's visibility and various other characteristics to be cleared (turned off) in the widget annotation's F entry. 
		/// </summary> 
		/// <value>A set of flags specifying the annotation's visibility and various other characteristics to be cleared (turned off) in the widget annotation's F entry. </value> 
		///<seealso cref='Element.GetNum'/>
		///<seealso cref='Element.SetNum'/>
		[System.ComponentModel.Browsable(false)] 
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		public System.Int32? EntryClrF
		{
			get { return GetNum(ekClrF); }
			set { SetNum(ekClrF, value); }
		}
		#endregion
			
		#region EntryAP
		/// <summary>
		/// Gets or sets an appearance dictionary specifying how the field should be presented on the display screen. 
		/// </summary> 
		/// <value>An appearance dictionary specifying how the field should be presented on the display screen. </value>
		/// <remarks>This entry may be null.</remarks>
		///<seealso cref='Element.GetElement'/>
		///<seealso cref='Element.SetElement'/>
		///<seealso cref='AppearanceElement'/>
		[System.ComponentModel.Browsable(false)] 
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		public AppearanceElement EntryAP
		{
			get { return mEntryAP = mEntryAP ?? base.GetElement<AppearanceElement>(ekAP, false, null); }
			set { mEntryAP = base.SetElement<AppearanceElement>(ekAP, false, null, value); }
		}
		#endregion
			
		#region EntryAPRef
		/// <summary>
		/// Gets or sets a reference to the widget annotation corresponding to this field.
		/// </summary> 
		/// <value>A reference to the widget annotation corresponding to this field.</value>
		/// <remarks>This entry may be null.</remarks>
		///<seealso cref='Element.GetElement'/>
		///<seealso cref='Element.SetElement'/>
		///<seealso cref='AppearanceElement'/>
		[System.ComponentModel.Browsable(false)] 
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		public AppearanceElement EntryAPRef
		{
			get { return mEntryAPRef = mEntryAPRef ?? base.GetElement<AppearanceElement>(ekAPRef, false, null); }
			set { mEntryAPRef = base.SetElement<AppearanceElement>(ekAPRef, false, null, value); }
		}
		#endregion
			
		#region EntryIF
		/// <summary>
		/// Gets or sets an icon fit dictionary specifying how to display the button widget within its annotation rectangle. 
		/// </summary> 
		/// <value>An icon fit dictionary specifying how to display the button widget within its annotation rectangle. </value>
		/// <remarks>This entry may be null.</remarks>
		///<seealso cref='Element.GetElement'/>
		///<seealso cref='Element.SetElement'/>
		///<seealso cref='IconFitElement'/>
		[System.ComponentModel.Browsable(false)] 
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		public IconFitElement EntryIF
		{
			get { return mEntryIF = mEntryIF ?? base.GetElement<IconFitElement>(ekIF, false, null); }
			set { mEntryIF = base.SetElement<IconFitElement>(ekIF, false, null, value); }
		}
		#endregion
			
		#region EntryOpt
		/// <summary>
		/// Gets or sets an array comprising the options to be displayed as field values. 
		/// </summary> 
		/// <value>An array comprising the options to be displayed as field values. </value>
		/// <remarks>This entry may be null if required.</remarks>
		///<seealso cref='Element.GetArrayElement'/>
		///<seealso cref='Element.SetArrayElement'/>
		[System.ComponentModel.Browsable(false)] 
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		public ArrayElement<Element> EntryOpt
		{
			// Items use AutodetectFactory, so options are not forced to a single element type.
			get { return mEntryOpt = mEntryOpt ?? base.GetArrayElement<Element>(ekOpt, false, false, false, ElementFactories.AutodetectFactory); }
			set { mEntryOpt = base.SetArrayElement<Element>(ekOpt, false, false, false, ElementFactories.AutodetectFactory, value); }
		}
		#endregion
			
		#region EntryA
		/// <summary>
		/// Gets or sets the action to be performed when this field is activated.
		/// </summary> 
		/// <value>The action to be performed when this field is activated.</value> 
		///<seealso cref='ActionElement'/> 
		[System.ComponentModel.Browsable(false)] 
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		public ActionElement EntryA
		{
			get { return mEntryA = mEntryA ?? base.GetElement<ActionElement>(ekA, false, ElementFactories.AutodetectFactory); }
			set { mEntryA = base.SetElement<ActionElement>(ekA, false, ElementFactories.AutodetectFactory, value); }
		}
		#endregion
			
		#region EntryAA
		/// <summary>
		/// Gets or sets an additional-actions dictionary defining the field's behavior in response to various trigger events. 
		/// </summary> 
		/// <value>An additional-actions dictionary defining the field's behavior in response to various trigger events. </value>
		/// <remarks>This entry may be null.</remarks>
		///<seealso cref='Element.GetElement'/>
		///<seealso cref='Element.SetElement'/>
		///<seealso cref='FormFieldAdditionalActionsElement'/>
		[System.ComponentModel.Browsable(false)] 
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		public FormFieldAdditionalActionsElement EntryAA
		{
			get { return mEntryAA = mEntryAA ?? base.GetElement<FormFieldAdditionalActionsElement>(ekAA, false, null); }
			set { mEntryAA = base.SetElement<FormFieldAdditionalActionsElement>(ekAA, false, null, value); }
		}
		#endregion
			
		#region EntryRV
		/// <summary>
		/// Gets or sets a rich-text string to be used instead of V to specify the value of a field that can be modified by the user. 
		/// </summary> 
		/// <value>A rich-text string to be used instead of V to specify the value of a field that can be modified by the user. </value>
		/// <remarks>This entry may be null.</remarks>
		///<seealso cref='Element.GetElement'/>
		///<seealso cref='Element.SetElement'/>
		///<seealso cref='StringElement'/>
		///<seealso cref='TextStreamElement'/>
		[System.ComponentModel.Browsable(false)] 
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		public Element EntryRV
		{
			get 
			{
				if (mEntryRV == null)
				{
					// A string stays a plain Element on the original atom. Any other value is read
					// as a TextStreamElement.
					var atom = DictAtom[ekRV];
					var deref = Host.Resolve(atom);
					if (deref != null)
					{
						if (deref is StringAtom)
						{
							mEntryRV = new Element(atom, Host);
						}
						else
						{
							mEntryRV = base.GetElement<TextStreamElement>(ekRV, true, null);
						}
					}
				}
				return mEntryRV;
			}
			set 
			{
				// The string test comes first, so a string-backed element is stored as it is.
				// Stream and other non-null values pass true as the second argument, while strings
				// and null pass false.
				if (value != null && value.Atom is StringAtom)
				{
					mEntryRV = base.SetElement<Element>(ekRV, false, ElementFactories.AutodetectFactory, value);
					return;
				}
				
				if (value is TextStreamElement)
				{
					mEntryRV = base.SetElement<TextStreamElement>(ekRV, true, null, value as TextStreamElement);
					return;
				}

				if (value != null)
				{
					mEntryRV = base.SetElement<Element>(ekRV, true, ElementFactories.AutodetectFactory, value);
					return;
				}

				mEntryRV = base.SetElement<Element>(ekRV, false, null, null);
			}
		}
		#endregion		

		#region ClearCache

		/// <inheritdoc/>
		/// <summary> 
		/// Forces all cached element members to be re-evaluated on next access. 
		/// </summary> 
		public override void ClearCache()
		{
			// Every field a getter fills lazily must be reset here, or that getter keeps returning
			// the earlier element.
			base.ClearCache();
			mEntryKids = null;
			mEntryV = null;
			mEntryAP = null;
			mEntryAPRef = null;
			mEntryIF = null;
			mEntryOpt = null;
			mEntryA = null;
			mEntryAA = null;
			mEntryRV = null;
		}
		#endregion
		#endregion
	}
}
