using System;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;
using WebAlvetor.ABCpdf13.Operations;
using WebAlvetor.ABCpdf13.Internal;

namespace WebAlvetor.ABCpdf13.Elements
{
	#pragma warning disable 1591

	/// <summary>
	///An element that represents a Form Data Format (FDF) file's JavaScript data dictionary.
	///<seealso cref='FDFJavaScriptElement'/> 
	///</summary> 
	public partial class FDFJavaScriptElement : WebAlvetor.ABCpdf13.Elements.Element
	{
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected Element mEntryBefore;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected Element mEntryAfter;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected Element mEntryAfterPermsReady;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected ArrayElement<Element> mEntryDoc;

		#region Constructors
	
		/// <summary>
		/// Initializes an instance of a FDFJavaScriptElement. 
		/// </summary> 
		public FDFJavaScriptElement()
		{
		}
			
		/// <summary>
		/// Initializes an instance of a FDFJavaScriptElement. 
		/// </summary> 
		/// <param name = 'atom'>An atom containing the PDF dictionary comprising this element, normally retrieved from Doc.ResolveAtom or another Element.GetAtom method.</param> 
		/// <param name = 'host'>An indirect object relative to the atom, normally retrieved from Doc.ResolveAtom or another Element.GetHost method.</param> 
		/// <exception cref='System.ArgumentException'>The supplied atom is not a valid DictAtom.</exception> 
		public FDFJavaScriptElement(Atom atom, IndirectObject host) : this()
		{
			if (!Assign(atom, host))
			{ 
				throw new ArgumentException(Messages.ClassAtomInvalid);
			}
		}
			
		/// <summary>
		/// Initializes an instance of a FDFJavaScriptElement. 
		/// </summary> 
		/// <param name = 'obj'>An indirect object containing an atom that represents a valid PDF dictionary comprising this element, normally retrieved from Doc.ResolveAtom or another Element.GetAtom method.</param> 
		/// <exception cref='System.ArgumentException'>The supplied atom is not a valid DictAtom.</exception> 
		public FDFJavaScriptElement(IndirectObject obj) : this()
		{
			if (!Assign(obj))
			{ 
				throw new ArgumentException(Messages.ClassAtomInvalid);
			}
		}

		/// <summary>
		/// Initializes an instance of a FDFJavaScriptElement from an existing element.
		/// </summary> 
		/// <param name = 'relation'>The element to relate the new element to.</param> 
		/// <param name = 'options'>Options affecting how the element is created and assigned.</param> 
		/// <exception cref='System.ArgumentException'>The supplied element is from a different document.</exception>
		public FDFJavaScriptElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			// Default leaves Indirect unchanged. The flag is set before Create so that Create sees
			// it.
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
			// The copy keeps this element's direct or indirect form.
			return Element.Clone(this, Indirect);
		}

		/// <inheritdoc/>
		///<seealso cref='Element.GetEntryVersion'/>
		public override PDFVersion GetEntryVersion(string entry)
		{
			var version = base.GetEntryVersion(entry);
			if (version != PDFVersion.None) return version;

			switch (entry)
			{
				case ekBefore :
				case ekAfter: version = PDFVersion.PDF10; break;
				// AfterPermsReady is the only entry here needing more than 1.0. A non-None result
				// from the base class is returned before this switch is reached.
				case ekAfterPermsReady: version = PDFVersion.PDF16; break;
				case ekDoc : version = PDFVersion.PDF10; break;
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
				// Even on this early return, the finally block still calls Finish and clears
				// ValidationContext.
				if (!validation.Start(this)) return;
				base.Validate(validation);
				// The context is set only after base validation and is cleared in finally on every
				// path.
				ValidationContext = validation;
				validation.Start(ekBefore);
				var entryBefore = EntryBefore;
				// Before, After and AfterPermsReady are each checked the same way: the string or
				// stream element is validated under its own key's Start.
				if (entryBefore != null && entryBefore.Atom is StringAtom)
				{
					var storeResult = ((StringAtom) entryBefore.Atom).Text;
				}

				if (entryBefore != null)
				{
					entryBefore.Validate(validation);
				}

				validation.Start(ekAfter);
				var entryAfter = EntryAfter;
				if (entryAfter != null && entryAfter.Atom is StringAtom)
				{
					var storeResult = ((StringAtom) entryAfter.Atom).Text;
				}

				if (entryAfter != null)
				{
					entryAfter.Validate(validation);
				}

				validation.Start(ekAfterPermsReady);
				var entryAfterPermsReady = EntryAfterPermsReady;
				if (entryAfterPermsReady != null && entryAfterPermsReady.Atom is StringAtom)
				{
					var storeResult = ((StringAtom) entryAfterPermsReady.Atom).Text;
				}

				if (entryAfterPermsReady != null)
				{
					entryAfterPermsReady.Validate(validation);
				}

				validation.Start(ekDoc);
				var entryDoc = EntryDoc;
				if (entryDoc != null)
				{
					// The count is read once before the loop, and null items are skipped.
					int countDoc = entryDoc.Count;
					try
					{
						// Reading EntryDoc has filled mEntryDoc, so the field is the array being
						// iterated. Its context is reset in finally even if an item throws.
						mEntryDoc.ValidationContext = ValidationContext;
						for (int docItem = 0; docItem < countDoc; docItem++)
						{
							var arrayElement = entryDoc[docItem];
							if (arrayElement != null)
							{
								arrayElement.Validate(validation);
							}
						}
					}
					finally
					{
						mEntryDoc.ValidationContext = null;
					}
				}
			}
			catch (Exception e)
			{
				// Exceptions are reported instead of thrown. The remaining entries of this element
				// go unchecked, but the caller continues.
				validation.ReportException(this, e);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}
	
		#region Accessors
	
		#region EntryBefore
		/// <summary>
		/// Gets or sets a stream or text to pass to the viewer application before performing the &quot;Field&quot; operation. 
		/// </summary> 
		/// <value>A stream or text to pass to the viewer application before performing the &quot;Field&quot; operation. </value>
		/// <remarks>This entry may be null.</remarks>
		///<seealso cref='Element.GetElement'/>
		///<seealso cref='Element.SetElement'/>
		///<seealso cref='StringElement'/>
		///<seealso cref='TextStreamElement'/>
		[System.ComponentModel.Browsable(false)] 
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		public Element EntryBefore
		{
			get 
			{
				if (mEntryBefore == null)
				{
					// The cache is only filled when the key resolves. An absent entry returns null
					// and is looked up again on the next read.
					var atom = DictAtom[ekBefore];
					var deref = Host.Resolve(atom);
					if (deref != null)
					{
						// A string is wrapped on the original atom, keeping an indirect reference
						// intact. Anything else is read as a TextStreamElement.
						if (deref is StringAtom)
						{
							mEntryBefore = new Element(atom, Host);
						}
						else
						{
							mEntryBefore = base.GetElement<TextStreamElement>(ekBefore, true, null);
						}
					}
				}
				return mEntryBefore;
			}
			set 
			{
				// The string test precedes the type test, so a string-backed element is stored as
				// it is. Null skips every branch and reaches the final call.
				if (value != null && value.Atom is StringAtom)
				{
					mEntryBefore = base.SetElement<Element>(ekBefore, false, ElementFactories.AutodetectFactory, value);
					return;
				}
				
				if (value is TextStreamElement)
				{
					mEntryBefore = base.SetElement<TextStreamElement>(ekBefore, true, null, value as TextStreamElement);
					return;
				}

				if (value != null)
				{
					mEntryBefore = base.SetElement<Element>(ekBefore, true, ElementFactories.AutodetectFactory, value);
					return;
				}

				mEntryBefore = base.SetElement<Element>(ekBefore, false, null, null);
			}
		}
		#endregion
			
		#region EntryAfter
		/// <summary>
		/// Gets or sets a stream or text to pass to the viewer application after performing the &quot;Field&quot; operation. 
		/// </summary> 
		/// <value>A stream or text to pass to the viewer application after performing the &quot;Field&quot; operation. </value>
		/// <remarks>This entry may be null.</remarks>
		///<seealso cref='Element.GetElement'/>
		///<seealso cref='Element.SetElement'/>
		///<seealso cref='StringElement'/>
		///<seealso cref='TextStreamElement'/>
		[System.ComponentModel.Browsable(false)] 
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		public Element EntryAfter
		{
			get 
			{
				if (mEntryAfter == null)
				{
					var atom = DictAtom[ekAfter];
					var deref = Host.Resolve(atom);
					if (deref != null)
					{
						if (deref is StringAtom)
						{
							mEntryAfter = new Element(atom, Host);
						}
						else
						{
							mEntryAfter = base.GetElement<TextStreamElement>(ekAfter, true, null);
						}
					}
				}
				return mEntryAfter;
			}
			set 
			{
				if (value != null && value.Atom is StringAtom)
				{
					mEntryAfter = base.SetElement<Element>(ekAfter, false, ElementFactories.AutodetectFactory, value);
					return;
				}
				
				if (value is TextStreamElement)
				{
					mEntryAfter = base.SetElement<TextStreamElement>(ekAfter, true, null, value as TextStreamElement);
					return;
				}

				if (value != null)
				{
					mEntryAfter = base.SetElement<Element>(ekAfter, true, ElementFactories.AutodetectFactory, value);
					return;
				}

				mEntryAfter = base.SetElement<Element>(ekAfter, false, null, null);
			}
		}
		#endregion
			
		#region EntryAfterPermsReady
		/// <summary>
		/// Gets or sets a stream or text to pass to the viewer application after a Field operation has been performed and user permissions have been enabled for a signature field. 
		/// </summary> 
		/// <value>A stream or text to pass to the viewer application after a Field operation has been performed and user permissions have been enabled for a signature field. </value>
		/// <remarks>This entry may be null.</remarks>
		///<seealso cref='Element.GetElement'/>
		///<seealso cref='Element.SetElement'/>
		///<seealso cref='StringElement'/>
		///<seealso cref='TextStreamElement'/>
		[System.ComponentModel.Browsable(false)] 
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		public Element EntryAfterPermsReady
		{
			get 
			{
				if (mEntryAfterPermsReady == null)
				{
					var atom = DictAtom[ekAfterPermsReady];
					var deref = Host.Resolve(atom);
					if (deref != null)
					{
						if (deref is StringAtom)
						{
							mEntryAfterPermsReady = new Element(atom, Host);
						}
						else
						{
							mEntryAfterPermsReady = base.GetElement<TextStreamElement>(ekAfterPermsReady, true, null);
						}
					}
				}
				return mEntryAfterPermsReady;
			}
			set 
			{
				if (value != null && value.Atom is StringAtom)
				{
					mEntryAfterPermsReady = base.SetElement<Element>(ekAfterPermsReady, false, ElementFactories.AutodetectFactory, value);
					return;
				}
				
				if (value is TextStreamElement)
				{
					mEntryAfterPermsReady = base.SetElement<TextStreamElement>(ekAfterPermsReady, true, null, value as TextStreamElement);
					return;
				}

				if (value != null)
				{
					mEntryAfterPermsReady = base.SetElement<Element>(ekAfterPermsReady, true, ElementFactories.AutodetectFactory, value);
					return;
				}

				mEntryAfterPermsReady = base.SetElement<Element>(ekAfterPermsReady, false, null, null);
			}
		}
		#endregion
			
		#region EntryDoc
		/// <summary>
		/// Gets or sets an array of text streams to be executed after the FDF file has been completely decrypted. 
		/// </summary> 
		/// <value>An array of text streams to be executed after the FDF file has been completely decrypted. </value>
		/// <remarks>This entry may be null.</remarks>
		///<seealso cref='Element.GetArrayElement'/>
		///<seealso cref='Element.SetArrayElement'/>
		[System.ComponentModel.Browsable(false)] 
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		public ArrayElement<Element> EntryDoc
		{
			// No factory is given, unlike Opt in the field dictionary, so items are not
			// autodetected into typed elements.
			get { return mEntryDoc = mEntryDoc ?? base.GetArrayElement<Element>(ekDoc, false, false, false, null); }
			set { mEntryDoc = base.SetArrayElement<Element>(ekDoc, false, false, false, null, value); }
		}
		#endregion		

		#region ClearCache

		/// <inheritdoc/>
		/// <summary> 
		/// Forces all cached element members to be re-evaluated on next access. 
		/// </summary> 
		public override void ClearCache()
		{
			// All four lazily cached entries are reset here. A new cached entry must be added to
			// this list.
			base.ClearCache();
			mEntryBefore = null;
			mEntryAfter = null;
			mEntryAfterPermsReady = null;
			mEntryDoc = null;
		}
		#endregion
		#endregion
	}
}
