using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf11;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;


namespace WebAlvetor.ABCpdf11.Elements
{
	/// <summary>Represents a form field, as defined in section 12.7.3 field dictionaries of the PDF specification.</summary>
	public class FieldElement : Element
	{
		/// <summary>Represents the Parent field.</summary>
		/// <remarks>required</remarks>
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected FieldElement mEntryParent;
		
		/// <summary>Represents the Kids field.</summary>
		/// <remarks>required</remarks>
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected ArrayElement<FieldElement> mEntryKids;

		/// <summary>Represents the V field.</summary>
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected Element mEntryV;

		/// <summary>Represents the DV field.</summary>
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected Element mEntryDV;

		/// <summary>Represents the AA field.</summary>
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected FormFieldAdditionalActionsElement mEntryAA;

		/// <summary>Represents the RV field.</summary>
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected Element mEntryRV;

		/// <summary>Represents the Opt field.</summary>
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected ArrayElement<Element> mEntryOpt;

		/// <summary>Construct a new empty instance of FieldElement.</summary>
		public FieldElement()
		{
			Indirect = true;
		}

		/// <summary>Constructs an instance of FieldElement using data provided by the specified Atom within a document.</summary>
		/// <param name="atom">The atom containing the data for the object.</param>
		/// <param name="host">The host document.</param>
		/// <exception cref="System.ArgumentException">The atom does not provide all the required data.</exception>
		public FieldElement(Atom atom, IndirectObject host) : this()
		{
			if (!Assign(atom, host))
			{
				throw new System.ArgumentException("web0720eb36b8e6b52d3fca948918b343e716351");
			}
		}

		/// <summary>Constructs an instance of FieldElement using the associated data of the specified indirect object.</summary>
		/// <param name="obj">The indirect object defining the object.</param>
		/// <exception cref="System.ArgumentException">The indirect object does not provide all the required data.</exception>
		public FieldElement(IndirectObject obj) : this()
		{
			if (!Assign(obj))
			{
				throw new System.ArgumentException("web0720eb36b8e6b52d3fca948918b3437d729b8");
			}
		}

		/// <summary>Constructs an instance of FieldElement using the host of the provided element and, optionally, options. If options are not specified or set to Default then the type of object is determined using the details provided by the element.</summary>
		/// <param name="relation">The element used to determine the host and options.</param>
		/// <param name="options">Optional parameter which allows you to control whether a direct or indirect object is created.</param>
		public FieldElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			// Default leaves the indirect setting from the parameterless constructor, which is
			// true.
			if (options == CreationOptions.Indirect)
			{
				Indirect = true;
			}

			if (options == CreationOptions.Direct)
			{
				Indirect = false;
			}

			// The new dictionary is created in the host document of the related element, not
			// linked to that element.
			Create(relation.Host);
		}

		/// <summary>Attempt to assign data associated with the provided atom to this element.</summary>
		/// <param name="atom">The atom containing the data for the object.</param>
		/// <param name="host">The host document.</param>
		/// <returns>True if the element can be created from this atom; otherwise false.</returns>
		public override bool Assign(Atom atom, IndirectObject host)
		{
			// Assignment fails for any atom that is not a dictionary, which makes the constructors
			// above throw.
			return base.Assign(atom, host) && this.Atom is DictAtom;
		}

		/// <summary>Creates a copy of this element.</summary>
		/// <returns>The cloned object.</returns>
		public override object Clone()
		{
			return Element.Clone<FieldElement>(this, Indirect);
		}

		internal override void GetRequiredEntries(System.Collections.Generic.List<System.String> entries)
		{
			base.GetRequiredEntries(entries);
			// These entries are added to those of the base class, so the base list stays first.
			entries.AddRange(new string[] { "web0720eb36b8e6b52d3fca948918b343e0b31d", "web0720eb36b8e6b52d3fca948918b343e06c305", "web0720eb36b8e6b52d3fca948918b34262cd1d", "web0720eb36b8e6b52d3fca948918b343e0d47b" });
		}

		/// <summary>Returns the PDF version in which a specified entry was added.</summary>
		/// <param name="entry">The entry being added.</param>               
		/// <returns>The version of PDF for which this feature applies.</returns>
		public override PDFVersion GetEntryVersion(string entry)
		{
			var v = base.GetEntryVersion(entry);
			// A version the base knows already decides the answer, so only entries the base
			// reports as None are looked up further.
			if (v != PDFVersion.None) return v;

			
				// Entries shared with the widget annotation are checked next, so a widget entry
				// with a known version wins over the field's own table.
				var mySetOfAnnotationDerivedEntries = this.WidgetAnnotationElement;
				if (mySetOfAnnotationDerivedEntries != null)
				{
					v = mySetOfAnnotationDerivedEntries.GetEntryVersion(entry);
					if (v != PDFVersion.None) return v;
				}
			// Entries not listed here keep the version already found, which is the base version.
			switch (entry)
			{
				case "web0720eb36b8e6b52d3fca948918b343e0b31d":
					v = PDFVersion.PDF10;
					break;

				case "web0720eb36b8e6b52d3fca948918b343e06c305":
					v = PDFVersion.PDF10;
					break;

				case "web0720eb36b8e6b52d3fca948918b34262cd1d":
					v = PDFVersion.PDF10;
					break;

				case "web0720eb36b8e6b52d3fca948918b343e6bbb7":
					v = PDFVersion.PDF10;
					break;

				case "web0720eb36b8e6b52d3fca948918b34262cf50":
					v = PDFVersion.PDF13;
					break;

				case "web0720eb36b8e6b52d3fca948918b343e06eb2":
					v = PDFVersion.PDF13;
					break;

				case "web0720eb36b8e6b52d3fca948918b343e06a12":
					v = PDFVersion.PDF10;
					break;

				case "web0720eb36b8e6b52d3fca948918b343e06b03":
					v = PDFVersion.PDF10;
					break;

				case "web0720eb36b8e6b52d3fca948918b343e0d256":
					v = PDFVersion.PDF10;
					break;

				case "web0720eb36b8e6b52d3fca948918b343e0cfaaf":
					v = PDFVersion.PDF12;
					break;

				case "web0720eb36b8e6b52d3fca948918b343e0d47b":
					v = PDFVersion.PDF10;
					break;

				case "web0720eb36b8e6b52d3fca948918b343e08f6c":
					v = PDFVersion.PDF10;
					break;

				case "web0720eb36b8e6b52d3fca948918b343e06eeb9":
					v = PDFVersion.PDF15;
					break;

				case "web0720eb36b8e6b52d3fca948918b343e4a6e0":
					v = PDFVersion.PDF15;
					break;

				case "web0720eb36b8e6b52d3fca948918b343f3af22":
					v = PDFVersion.PDF14;
					break;

				case "web0720eb36b8e6b52d3fca948918b343e5f768":
					v = PDFVersion.PDF10;
					break;
			}
			return v;
		}

		/// <summary>Collates a list of the issues that might stop the PDF from working correctly in other software.</summary>
		/// <param name="validation">The cumulative validation data for the whole PDF.</param>
		public override void Validate(Validation validation)
		{
			try
			{
				// Start returns false when this element should not be validated again, which stops
				// recursion through Parent and Kids links that point back to each other.
				if (!validation.Start(this))
				{
					return;
				}

				base.Validate(validation);
				// The context is set after the base call so base validation runs without it, and
				// the finally block always clears it.
				ValidationContext = validation;
				
				var mySetOfAnnotationDerivedEntries = this.WidgetAnnotationElement;
				// Widget entries are validated before the field's own entries so their issues are
				// reported in the same pass.
				if (mySetOfAnnotationDerivedEntries != null) mySetOfAnnotationDerivedEntries.Validate(validation);
				validation.Start("web0720eb36b8e6b52d3fca948918b343e0b31d");
				var entryFTValue = this.EntryFT;
				// Only a missing value or one of the four listed names is accepted; any other
				// value is reported as incorrect.
				if (entryFTValue != "web0720eb36b8e6b52d3fca948918b343f3113" && entryFTValue != "web0720eb36b8e6b52d3fca948918b343f3163" && entryFTValue != "web0720eb36b8e6b52d3fca948918b343f310e" && entryFTValue != "web0720eb36b8e6b52d3fca948918b343f1c2bb" && entryFTValue != null)
				{
					validation.ReportIncorrectEntryValue(entryFTValue);
				}
				validation.Start("web0720eb36b8e6b52d3fca948918b343e06c305");
				// The parent is validated through the same Validation object, so the Start check
				// above keeps a parent-child loop from running forever.
				var entryParentValue = this.EntryParent;if (entryParentValue != null) entryParentValue.Validate(validation);
				validation.Start("web0720eb36b8e6b52d3fca948918b34262cd1d");
				var entryKidsValue = this.EntryKids;
				if (entryKidsValue != null)
				{
					int myCount = entryKidsValue.Count;
					try
					{
						// The kids array shares this element's context only while its items are
						// validated; the finally block resets it even when an item throws.
						mEntryKids.ValidationContext = this.ValidationContext;
						for (int i = 0; i < myCount; i++)
						{
							var arrayItem = entryKidsValue[i];
							if (arrayItem != null) arrayItem.Validate(validation);
						}
					}
					finally
					{
						mEntryKids.ValidationContext = null;
					}
				}
				validation.Start("web0720eb36b8e6b52d3fca948918b343e6bbb7");
				var entryTValue = this.EntryT;
				validation.Start("web0720eb36b8e6b52d3fca948918b34262cf50");
				var entryTUValue = this.EntryTU;
				validation.Start("web0720eb36b8e6b52d3fca948918b343e06eb2");
				var entryTMValue = this.EntryTM;
				validation.Start("web0720eb36b8e6b52d3fca948918b343e06a12");
				var entryFfValue = this.EntryFf;
				validation.Start("web0720eb36b8e6b52d3fca948918b343e06b03");
				var entryVValue = this.EntryV;
				if (entryVValue != null && entryVValue.Atom is NameAtom)
				{
					var myValue = (entryVValue.Atom as NameAtom).Text;
				}
				// The generic type test matches any AtomicArrayElement, and the dynamic cast then
				// treats it as a string list.
				if (entryVValue != null && entryVValue.GetType().IsGenericType && entryVValue.GetType().GetGenericTypeDefinition() == typeof(AtomicArrayElement<>))
				{
					IList<string> myStringList = ((AtomicArrayElement<string>)(dynamic)entryVValue);
					if (myStringList != null)
					{
						int myCountString = myStringList.Count;
						for (int i = 0; i < myCountString; i++)
						{
							var arrayItemString = myStringList[i];
						}
					}
				}
				if (entryVValue != null && entryVValue != null) entryVValue.Validate(validation);
				validation.Start("web0720eb36b8e6b52d3fca948918b343e0d256");
				var entryDVValue = this.EntryDV;
				if (entryDVValue != null && entryDVValue.Atom is NameAtom)
				{
					var myValue = (entryDVValue.Atom as NameAtom).Text;
				}
				if (entryDVValue != null && entryDVValue.GetType().IsGenericType && entryDVValue.GetType().GetGenericTypeDefinition() == typeof(AtomicArrayElement<>))
				{
					IList<string> myStringList = ((AtomicArrayElement<string>)(dynamic)entryDVValue);
					if (myStringList != null)
					{
						int myCountString = myStringList.Count;
						for (int i = 0; i < myCountString; i++)
						{
							var arrayItemString = myStringList[i];
						}
					}
				}
				if (entryDVValue != null && entryDVValue != null) entryDVValue.Validate(validation);
				validation.Start("web0720eb36b8e6b52d3fca948918b343e0cfaaf");
				var entryAAValue = this.EntryAA;
				if (entryAAValue != null) entryAAValue.Validate(validation);
				validation.Start("web0720eb36b8e6b52d3fca948918b343e0d47b");
				var entryDAValue = this.EntryDA;
				validation.Start("web0720eb36b8e6b52d3fca948918b343e08f6c");
				var entryQValue = this.EntryQ;
				// The accepted range is 0 to 2 inclusive; a missing value compares false on both
				// tests and is not reported.
				if (entryQValue < 0)
				{
					validation.ReportIncorrectEntryValue(entryQValue.ToString());
				}
				if (entryQValue > 2)
				{
					validation.ReportIncorrectEntryValue(entryQValue.ToString());
				}
				validation.Start("web0720eb36b8e6b52d3fca948918b343e06eeb9");
				var entryDSValue = this.EntryDS;
				validation.Start("web0720eb36b8e6b52d3fca948918b343e4a6e0");
				var entryRVValue = this.EntryRV;
				if (entryRVValue != null && entryRVValue.Atom is StringAtom)
				{
					var myValue = (entryRVValue.Atom as StringAtom).Text;
				}
				if (entryRVValue != null && entryRVValue != null) entryRVValue.Validate(validation);
				validation.Start("web0720eb36b8e6b52d3fca948918b343f3af22");
				var entryOptValue = this.EntryOpt;
				if (entryOptValue != null)
				{
					int myCount = entryOptValue.Count;
					try
					{
						// As with Kids, the context is lent to the options array only for the loop
						// and cleared in the finally block.
						mEntryOpt.ValidationContext = this.ValidationContext;
						for (int i = 0; i < myCount; i++)
						{
							var arrayItem = entryOptValue[i];
							if (arrayItem != null) arrayItem.Validate(validation);
						}
					}
					finally
					{
						mEntryOpt.ValidationContext = null;
					}
				}
				validation.Start("web0720eb36b8e6b52d3fca948918b343e5f768");
				var entryMaxLenValue = this.EntryMaxLen;
			}
			catch (System.Exception ex)
			{
				// Any exception while validating is recorded as an issue for this element rather
				// than passed to the caller.
				validation.ReportException(this, ex);
			}
			finally
			{
				this.ValidationContext = null;
				// Finish runs on every path, including the early return above, so each Start on
				// the element is matched.
				validation.Finish(this);
			}
		}

		/// <summary>Represents the widget annotation associated with this field.</summary>
		public WidgetAnnotationElement WidgetAnnotationElement
		{
			get
			{
				return GetWidgetElement();
			}
		}

		/// <summary>Represents the FT field.</summary>
		public string EntryFT
		{
			get
			{
				return GetName("web0720eb36b8e6b52d3fca948918b343e0b31d");
			}
			set
			{
				SetName("web0720eb36b8e6b52d3fca948918b343e0b31d", value);
			}
		}

		/// <summary>Represents the Parent field.</summary>
		/// <remarks>required</remarks>
		public FieldElement EntryParent
		{
			get
			{
				// The parent is loaded once and cached; ClearCache must be called if the
				// underlying dictionary changes.
				if (mEntryParent == null)
				{
					mEntryParent = GetElement<FieldElement>("web0720eb36b8e6b52d3fca948918b343e06c305", false, ElementFactories.FieldElementFromAtom);
				}
				return mEntryParent;
			}
			set
			{
				mEntryParent = SetElement<FieldElement>("web0720eb36b8e6b52d3fca948918b343e06c305", false, ElementFactories.FieldElementFromAtom, value);
			}
		}

		/// <summary>Represents the Kids field.</summary>
		/// <remarks>required</remarks>
		public ArrayElement<FieldElement> EntryKids
		{
			get
			{
				if (mEntryKids == null)
				{
					// The first flag differs from the Opt array, which is read with it set to
					// false.
					mEntryKids = GetArrayElement<FieldElement>("web0720eb36b8e6b52d3fca948918b34262cd1d", true, false, false, ElementFactories.FieldElementFromAtom);
				}
				return mEntryKids;
			}
			set
			{
				mEntryKids = SetArrayElement<FieldElement>("web0720eb36b8e6b52d3fca948918b34262cd1d", true, false, false, ElementFactories.FieldElementFromAtom, value);
			}
		}

		/// <summary>Represents the T field.</summary>
		public string EntryT
		{
			get
			{
				return GetString("web0720eb36b8e6b52d3fca948918b343e6bbb7");
			}
			set
			{
				SetString("web0720eb36b8e6b52d3fca948918b343e6bbb7", value);
			}
		}

		/// <summary>Represents the TU field.</summary>
		public string EntryTU
		{
			get
			{
				return GetString("web0720eb36b8e6b52d3fca948918b34262cf50");
			}
			set
			{
				SetString("web0720eb36b8e6b52d3fca948918b34262cf50", value);
			}
		}

		/// <summary>Represents the TM field.</summary>
		public string EntryTM
		{
			get
			{
				return GetString("web0720eb36b8e6b52d3fca948918b343e06eb2");
			}
			set
			{
				SetString("web0720eb36b8e6b52d3fca948918b343e06eb2", value);
			}
		}

		/// <summary>Represents the Ff field.</summary>
		public System.Int32? EntryFf
		{
			get
			{
				return GetNum("web0720eb36b8e6b52d3fca948918b343e06a12");
			}
			set
			{
				SetNum("web0720eb36b8e6b52d3fca948918b343e06a12", value);
			}
		}

		/// <summary>Represents the V field.</summary>
		public Element EntryV
		{
			get
			{
				if (mEntryV == null)
				{
					var myAtom = DictAtom["web0720eb36b8e6b52d3fca948918b343e06b03"];
					// The raw atom may be an indirect reference, so its resolved form decides the
					// element type, while a NameAtom value keeps the unresolved atom so the
					// reference is preserved.
					var myResolvedAtom = Host.Resolve(myAtom);
					if (myResolvedAtom != null)
					{
						if (myResolvedAtom is NameAtom)
						{
							mEntryV = new Element(myAtom, Host);
						} else if (myResolvedAtom is ArrayAtom || myResolvedAtom is StringAtom)
						{
							mEntryV = GetAtomicArrayElement<System.String>("web0720eb36b8e6b52d3fca948918b343e06b03", true, AtomicTypes.Strings);
						} else if (myResolvedAtom is NullAtom)
						{
							mEntryV = null;
						} else if (myResolvedAtom is DictAtom && (((DictAtom)myResolvedAtom)["web0720eb36b8e6b52d3fca948918b343e019b1"] != null || ((DictAtom)myResolvedAtom)["web0720eb36b8e6b52d3fca948918b343e038df"] != null || ((DictAtom)myResolvedAtom)["web0720eb36b8e6b52d3fca948918b343e0e1e1"] != null))
						{
							mEntryV = GetElement<SignatureElement>("web0720eb36b8e6b52d3fca948918b343e06b03", false, null);
						} else
						{
							mEntryV = GetElement<StreamElement>("web0720eb36b8e6b52d3fca948918b343e06b03", false, null);
						}
					}
				}
				return mEntryV;
			}
			set
			{
				// The Atom check comes first so a name value is written as-is even if its element
				// type would match a later branch.
				if (value != null && value.Atom is NameAtom)
				{
					mEntryV = SetElement<Element>("web0720eb36b8e6b52d3fca948918b343e06b03", false, ElementFactories.AutodetectFactory, value);
				} else if (value is AtomicArrayElement<string>)
				{
					mEntryV = SetAtomicArrayElement<System.String>("web0720eb36b8e6b52d3fca948918b343e06b03", AtomicTypes.Strings, value as AtomicArrayElement<string>, value as IList<string>);
				} else if (value != null && value.Atom is NullAtom)
				{
					mEntryV = SetElement<Element>("web0720eb36b8e6b52d3fca948918b343e06b03", false, null, value);
				} else if (value is SignatureElement)
				{
					mEntryV = SetElement<SignatureElement>("web0720eb36b8e6b52d3fca948918b343e06b03", false, null, value as SignatureElement);
				} else if (value is StreamElement)
				{
					mEntryV = SetElement<StreamElement>("web0720eb36b8e6b52d3fca948918b343e06b03", false, null, value as StreamElement);
				} else if (value != null)
				{
					mEntryV = SetElement<Element>("web0720eb36b8e6b52d3fca948918b343e06b03", false, ElementFactories.AutodetectFactory, value);
				} else
				{
					mEntryV = SetElement<Element>("web0720eb36b8e6b52d3fca948918b343e06b03", false, null, null);
				}
			}
		}

		/// <summary>Represents the DV field.</summary>
		public Element EntryDV
		{
			get
			{
				if (mEntryDV == null)
				{
					var myAtom = DictAtom["web0720eb36b8e6b52d3fca948918b343e0d256"];
					// This follows the same resolution order as the V entry: name, string or
					// array, null, signature dictionary, then stream.
					var myResolvedAtom = Host.Resolve(myAtom);
					if (myResolvedAtom != null)
					{
						if (myResolvedAtom is NameAtom)
						{
							mEntryDV = new Element(myAtom, Host);
						} else if (myResolvedAtom is ArrayAtom || myResolvedAtom is StringAtom)
						{
							mEntryDV = GetAtomicArrayElement<System.String>("web0720eb36b8e6b52d3fca948918b343e0d256", true, AtomicTypes.Strings);
						} else if (myResolvedAtom is NullAtom)
						{
							mEntryDV = null;
						} else if (myResolvedAtom is DictAtom && (((DictAtom)myResolvedAtom)["web0720eb36b8e6b52d3fca948918b343e019b1"] != null || ((DictAtom)myResolvedAtom)["web0720eb36b8e6b52d3fca948918b343e038df"] != null || ((DictAtom)myResolvedAtom)["web0720eb36b8e6b52d3fca948918b343e0e1e1"] != null))
						{
							mEntryDV = GetElement<SignatureElement>("web0720eb36b8e6b52d3fca948918b343e0d256", false, null);
						} else
						{
							mEntryDV = GetElement<StreamElement>("web0720eb36b8e6b52d3fca948918b343e0d256", false, null);
						}
					}
				}
				return mEntryDV;
			}
			set
			{
				// The branch order matches the V setter, so both entries store a given value in
				// the same form.
				if (value != null && value.Atom is NameAtom)
				{
					mEntryDV = SetElement<Element>("web0720eb36b8e6b52d3fca948918b343e0d256", false, ElementFactories.AutodetectFactory, value);
				} else if (value is AtomicArrayElement<string>)
				{
					mEntryDV = SetAtomicArrayElement<System.String>("web0720eb36b8e6b52d3fca948918b343e0d256", AtomicTypes.Strings, value as AtomicArrayElement<string>, value as IList<string>);
				} else if (value != null && value.Atom is NullAtom)
				{
					mEntryDV = SetElement<Element>("web0720eb36b8e6b52d3fca948918b343e0d256", false, null, value);
				} else if (value is SignatureElement)
				{
					mEntryDV = SetElement<SignatureElement>("web0720eb36b8e6b52d3fca948918b343e0d256", false, null, value as SignatureElement);
				} else if (value is StreamElement)
				{
					mEntryDV = SetElement<StreamElement>("web0720eb36b8e6b52d3fca948918b343e0d256", false, null, value as StreamElement);
				} else if (value != null)
				{
					mEntryDV = SetElement<Element>("web0720eb36b8e6b52d3fca948918b343e0d256", false, ElementFactories.AutodetectFactory, value);
				} else
				{
					mEntryDV = SetElement<Element>("web0720eb36b8e6b52d3fca948918b343e0d256", false, null, null);
				}
			}
		}

		/// <summary>Represents the AA field.</summary>
		public FormFieldAdditionalActionsElement EntryAA
		{
			get
			{
				if (mEntryAA == null)
				{
					mEntryAA = GetElement<FormFieldAdditionalActionsElement>("web0720eb36b8e6b52d3fca948918b343e0cfaaf", false, null);
				}
				var mySubset = mEntryAA;
				if (mySubset != null)
				{
					// The restricted subset of allowed action entries applies only when the field
					// has a widget annotation or an owner; otherwise the subset is left as it was.
					if (this.WidgetAnnotationElement != null || this.Owner != null)
					{
						// This set is rebuilt on every read of the property, not only when the
						// cached element is first loaded.
						mySubset.SomeEntriesOK = new HashSet<string>(new string[] {"web0720eb36b8e6b52d3fca948918b343e09d49","web0720eb36b8e6b52d3fca948918b343e09a9d","web0720eb36b8e6b52d3fca948918b343e0969d","web0720eb36b8e6b52d3fca948918b343e09291","web0720eb36b8e6b52d3fca948918b343e0ab1b","web0720eb36b8e6b52d3fca948918b343e09dde","web0720eb36b8e6b52d3fca948918b343e0a985","web0720eb36b8e6b52d3fca948918b343e0aa6c","web0720eb36b8e6b52d3fca948918b343e0ac83","web0720eb36b8e6b52d3fca948918b343e0965e"});
					}
				}
				return mEntryAA;
			}
			set
			{
				mEntryAA = SetElement<FormFieldAdditionalActionsElement>("web0720eb36b8e6b52d3fca948918b343e0cfaaf", false, null, value);
			}
		}

		/// <summary>Represents the DA field.</summary>
		public string EntryDA
		{
			get
			{
				return GetString("web0720eb36b8e6b52d3fca948918b343e0d47b");
			}
			set
			{
				SetString("web0720eb36b8e6b52d3fca948918b343e0d47b", value);
			}
		}

		/// <summary>Represents the Q field.</summary>
		public System.Int32? EntryQ
		{
			get
			{
				return GetNum("web0720eb36b8e6b52d3fca948918b343e08f6c");
			}
			set
			{
				SetNum("web0720eb36b8e6b52d3fca948918b343e08f6c", value);
			}
		}

		/// <summary>Represents the DS field.</summary>
		public string EntryDS
		{
			get
			{
				return GetString("web0720eb36b8e6b52d3fca948918b343e06eeb9");
			}
			set
			{
				SetString("web0720eb36b8e6b52d3fca948918b343e06eeb9", value);
			}
		}

		/// <summary>Represents the RV field.</summary>
		public Element EntryRV
		{
			get
			{
				if (mEntryRV == null)
				{
					var myAtom = DictAtom["web0720eb36b8e6b52d3fca948918b343e4a6e0"];
					// A string value keeps the unresolved atom; any other resolved value is read
					// as a text stream.
					var myResolvedAtom = Host.Resolve(myAtom);
					if (myResolvedAtom != null)
					{
						if (myResolvedAtom is StringAtom)
						{
							mEntryRV = new Element(myAtom, Host);
						} else
						{
							mEntryRV = GetElement<TextStreamElement>("web0720eb36b8e6b52d3fca948918b343e4a6e0", true, null);
						}
					}
				}
				return mEntryRV;
			}
			set
			{
				if (value != null && value.Atom is StringAtom)
				{
					mEntryRV = SetElement<Element>("web0720eb36b8e6b52d3fca948918b343e4a6e0", false, ElementFactories.AutodetectFactory, value);
				} else if (value is TextStreamElement)
				{
					// Text streams are written with the flag set to true, unlike string values, so
					// the two forms are stored differently.
					mEntryRV = SetElement<TextStreamElement>("web0720eb36b8e6b52d3fca948918b343e4a6e0", true, null, value as TextStreamElement);
				} else if (value != null)
				{
					mEntryRV = SetElement<Element>("web0720eb36b8e6b52d3fca948918b343e4a6e0", true, ElementFactories.AutodetectFactory, value);
				} else
				{
					// Null clears the entry, so ClearCache is not needed after removing the value.
					mEntryRV = SetElement<Element>("web0720eb36b8e6b52d3fca948918b343e4a6e0", false, null, null);
				}
			}
		}

		/// <summary>Represents the Opt field.</summary>
		public ArrayElement<Element> EntryOpt
		{
			get
			{
				if (mEntryOpt == null)
				{
					mEntryOpt = GetArrayElement<Element>("web0720eb36b8e6b52d3fca948918b343f3af22", false, false, false, null);
				}
				return mEntryOpt;
			}
			set
			{
				mEntryOpt = SetArrayElement<Element>("web0720eb36b8e6b52d3fca948918b343f3af22", false, false, false, null, value);
			}
		}

		/// <summary>Represents the MaxLen field.</summary>
		public System.Int32? EntryMaxLen
		{
			get
			{
				return GetNum("web0720eb36b8e6b52d3fca948918b343e5f768");
			}
			set
			{
				SetNum("web0720eb36b8e6b52d3fca948918b343e5f768", value);
			}
		}


		/// <summary>Clears cached element data, for situations where the underlying data has changed.</summary>
		public override void ClearCache()
		{
			base.ClearCache();

			mEntryParent = null;
			mEntryKids = null;
			mEntryV = null;
			mEntryDV = null;
			mEntryAA = null;
			mEntryRV = null;
			mEntryOpt = null;
		}
	}


	/// <summary>Represents FieldMDP transform parameters, as defined in the PDF specification.</summary>
	public class FieldMDPTransformParametersElement : TransformParametersElement
	{
		/// <summary>Represents the Fields field.</summary>
		/// <remarks>required</remarks>
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<string> mEntryFields;

		/// <summary>Construct a new empty instance of FieldMDPTransformParametersElement.</summary>
		public FieldMDPTransformParametersElement()
		{
		}

		/// <summary>Constructs an instance of FieldMDPTransformParametersElement using data provided by the specified Atom within a document.</summary>
		/// <param name="atom">The atom containing the data for the object.</param>
		/// <param name="host">The host document.</param>
		/// <exception cref="System.ArgumentException">The atom does not provide all the required data.</exception>
		public FieldMDPTransformParametersElement(Atom atom, IndirectObject host) : this()
		{
			if (!Assign(atom, host))
			{
				throw new System.ArgumentException("web0720eb36b8e6b52d3fca948918b343e716351");
			}
		}

		/// <summary>Constructs an instance of FieldMDPTransformParametersElement using the associated data of the specified indirect object.</summary>
		/// <param name="obj">The indirect object defining the object.</param>
		/// <exception cref="System.ArgumentException">The indirect object does not provide all the required data.</exception>
		public FieldMDPTransformParametersElement(IndirectObject obj) : this()
		{
			if (!Assign(obj))
			{
				throw new System.ArgumentException("web0720eb36b8e6b52d3fca948918b3437d729b8");
			}
		}

		/// <summary>Constructs an instance of FieldMDPTransformParametersElement using the host of the provided element and, optionally, options. If options are not specified or set to Default then the type of object is determined using the details provided by the element.</summary>
		/// <param name="relation">The element used to determine the host and options.</param>
		/// <param name="options">Optional parameter which allows you to control whether a direct or indirect object is created.</param>
		public FieldMDPTransformParametersElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect)
			{
				Indirect = true;
			}

			if (options == CreationOptions.Direct)
			{
				Indirect = false;
			}

			Create(relation.Host);
		}

		/// <summary>Creates a copy of this element.</summary>
		/// <returns>The cloned object.</returns>
		public override object Clone()
		{
			return Element.Clone<FieldMDPTransformParametersElement>(this, Indirect);
		}

		internal override void GetRequiredEntries(System.Collections.Generic.List<System.String> entries)
		{
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[] { "web0720eb36b8e6b52d3fca948918b343e5fa96", "web0720eb36b8e6b52d3fca948918b343f356b1" });
		}

		/// <summary>Returns the PDF version in which a specified entry was added.</summary>
		/// <param name="entry">The entry being added.</param>               
		/// <returns>The version of PDF for which this feature applies.</returns>
		public override PDFVersion GetEntryVersion(string entry)
		{
			var v = base.GetEntryVersion(entry);
			if (v != PDFVersion.None) return v;

			switch (entry)
			{
				case "web0720eb36b8e6b52d3fca948918b3432dc680":
					v = PDFVersion.PDF10;
					break;

				case "web0720eb36b8e6b52d3fca948918b343e5fa96":
					v = PDFVersion.PDF10;
					break;

				case "web0720eb36b8e6b52d3fca948918b343f356b1":
					v = PDFVersion.PDF10;
					break;

				case "web0720eb36b8e6b52d3fca948918b343e06b03":
					v = PDFVersion.PDF10;
					break;
			}
			return v;
		}

		/// <summary>Collates a list of the issues that might stop the PDF from working correctly in other software.</summary>
		/// <param name="validation">The cumulative validation data for the whole PDF.</param>
		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this))
				{
					return;
				}

				base.Validate(validation);
				ValidationContext = validation;
				validation.Start("web0720eb36b8e6b52d3fca948918b3432dc680");
				var entryTypeValue = this.EntryType;
				// A missing Type is accepted; only a value other than the one listed is reported.
				if (entryTypeValue != "web0720eb36b8e6b52d3fca948918b343f309f" &&  entryTypeValue != null)
				{
					validation.ReportIncorrectEntryValue(entryTypeValue);
				}
				validation.Start("web0720eb36b8e6b52d3fca948918b343e5fa96");
				var entryActionValue = this.EntryAction;
				// A missing Action is reported as missing, and the next test does not report it
				// again because it skips null.
				if (entryActionValue == null)
				{
					validation.ReportMissingRequiredEntry();
				}
				if (entryActionValue != "web0720eb36b8e6b52d3fca948918b343f311b" && entryActionValue != "web0720eb36b8e6b52d3fca948918b343f311c" && entryActionValue != "web0720eb36b8e6b52d3fca948918b343f3119" && entryActionValue != null)
				{
					validation.ReportIncorrectEntryValue(entryActionValue);
				}
				validation.Start("web0720eb36b8e6b52d3fca948918b343f356b1");
				var entryFieldsValue = this.EntryFields;
				if (entryFieldsValue != null)
				{
					int myCount = entryFieldsValue.Count;
					try
					{
						// The fields list shares this element's context only during the loop, and
						// the finally block clears it.
						mEntryFields.ValidationContext = this.ValidationContext;
						for (int i = 0; i < myCount;i++)
						{
							var arrayItem = entryFieldsValue[i];
						}
					}
					finally
					{
						mEntryFields.ValidationContext = null;
					}
				}
				validation.Start("web0720eb36b8e6b52d3fca948918b343e06b03");
				var entryVValue = this.EntryV;
				// The V entry here is a name limited to the two listed values, unlike the V entry
				// of a field, which may hold many types.
				if (entryVValue != "web0720eb36b8e6b52d3fca948918b343e79a9f" && entryVValue != "web0720eb36b8e6b52d3fca948918b343e6ef0a" && entryVValue != null)
				{
					validation.ReportIncorrectEntryValue(entryVValue);
				}
			}
			catch (System.Exception ex)
			{
				validation.ReportException(this, ex);
			}
			finally
			{
				this.ValidationContext = null;
				validation.Finish(this);
			}
		}

		/// <summary>Represents the Action field.</summary>
		/// <remarks>required</remarks>
		public string EntryAction
		{
			get
			{
				return GetName("web0720eb36b8e6b52d3fca948918b343e5fa96");
			}
			set
			{
				SetName("web0720eb36b8e6b52d3fca948918b343e5fa96", value);
			}
		}

		/// <summary>Represents the Fields field.</summary>
		/// <remarks>required</remarks>
		public IList<System.String> EntryFields
		{
			get
			{
				if (mEntryFields == null)
				{
					mEntryFields = GetAtomicArrayElement<System.String>("web0720eb36b8e6b52d3fca948918b343f356b1", false, AtomicTypes.Strings);
				}
				return mEntryFields;
			}
			set
			{
				// The current cached list is passed in so the setter can update it in place or
				// replace it.
				mEntryFields = SetAtomicArrayElement<System.String>("web0720eb36b8e6b52d3fca948918b343f356b1", AtomicTypes.Strings, mEntryFields, value);
			}
		}

		/// <summary>Represents the V field.</summary>
		public string EntryV
		{
			get
			{
				return GetName("web0720eb36b8e6b52d3fca948918b343e06b03");
			}
			set
			{
				SetName("web0720eb36b8e6b52d3fca948918b343e06b03", value);
			}
		}


		/// <summary>Clears cached element data, for situations where the underlying data has changed.</summary>
		public override void ClearCache()
		{
			base.ClearCache();

			// Only the fields list is cached in this class; other entries are read from the
			// dictionary each time.
			mEntryFields = null;
		}
	}
}
