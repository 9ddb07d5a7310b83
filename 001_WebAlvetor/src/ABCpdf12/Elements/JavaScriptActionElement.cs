/*
 * Wraps a JavaScript action on top of ActionElement, whose script entry may hold either a string
 * or a text stream. EntryJS resolves the raw entry to choose which wrapper to build and caches it;
 * the setter picks the matching write path from the value's atom or type. GetRequiredEntries adds
 * the action-type and script keys, and Validate requires the action-type name to equal one fixed
 * value.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Elements;

namespace WebAlvetor.ABCpdf12.Elements
{
	public class JavaScriptActionElement : ActionElement
	{
		#region Public Constructors

		public JavaScriptActionElement()
		{
		}

		public JavaScriptActionElement(Atoms.Atom atom, Objects.IndirectObject host)
			: this()
		{
			if (!Assign(atom, host))
				throw new ArgumentException(am.bkj(1512992882));
		}

		public JavaScriptActionElement(Objects.IndirectObject obj)
			: this()
		{
			if (!Assign(obj))
				throw new ArgumentException(am.bkj(1512992830));
		}
		/// <summary>
		/// Creates a new object in relation's host; Default leaves Indirect as the base class set
		/// it.
		/// </summary>
		public JavaScriptActionElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this()
		{
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;

			Create(relation.Host);
		}

		#endregion

		#region Exposed Elements

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryJS;
		public Element EntryJS
		{
			get
			{
				if (mEntryJS == null)
				{
					// The dictionary atom is resolved through Host before its type is tested, so a
					// reference to a string is still detected. In that case the new Element wraps
					// the unresolved atom taken from the dictionary.
					var atom = DictAtom[am.bkj(1513009027)];
					var target = Host.Resolve(atom);
					if (target != null)
					{
						if (target is StringAtom)
							mEntryJS = new Element(atom, Host);
						else
							mEntryJS = GetElement<TextStreamElement>(am.bkj(1513009027), true, null);
					}
				}
				return mEntryJS;
			}
			set
			{
				// String-valued elements are written with the second argument false, while stream
				// and other elements pass true. Null goes to SetElement with no factory.
				if (value != null && value.Atom is StringAtom)
					mEntryJS = SetElement<Element>(am.bkj(1513009027), false, ElementFactories.AutodetectFactory, value);
				else if (value is TextStreamElement)
					mEntryJS = SetElement<TextStreamElement>(am.bkj(1513009027), true, null, value as TextStreamElement);
				else if (value != null)
					mEntryJS = SetElement<Element>(am.bkj(1513009027), true, ElementFactories.AutodetectFactory, value);
				else
					mEntryJS = SetElement<Element>(am.bkj(1513009027), false, null, null);
			}
		}

		#endregion

		#region Element

		public override object Clone()
		{
			return Element.Clone<JavaScriptActionElement>(this, Indirect);
		}

		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			entries.AddRange(new[]
				{
					am.bkj(1512988249), am.bkj(1513009027)
				});
		}

		public override PDFVersion GetEntryVersion(string entry)
		{
			var version = base.GetEntryVersion(entry);
			if (version != PDFVersion.Unknown)
				return version;
			if (entry == am.bkj(1512988249))
				version = PDFVersion.PDF10;
			else if (entry == am.bkj(1513009027))
				version = PDFVersion.PDF10;
			return version;
		}

		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this)) return;

				base.Validate(validation);
				ValidationContext = validation;
				{
					// EntryS comes from the base class. A null value reports only a missing entry;
					// a present value must equal one fixed name.
					validation.Start(am.bkj(1512988249));
					var STR = EntryS;
					if (STR == null)
						validation.ReportMissingRequiredEntry();
					if (STR != am.bkj(1512993034) && STR != null)
						validation.ReportIncorrectEntryValue(STR);
				}
				{
					validation.Start(am.bkj(1513009027));
					var OBJECT1 = EntryJS;
					if (OBJECT1 != null && OBJECT1.Atom is Atoms.StringAtom)
					{
						var TEXT_STRING = ((Atoms.StringAtom)OBJECT1.Atom).Text;
					}
					// The script element is validated whether it holds a string or a stream.
					if (OBJECT1 != null && OBJECT1 != null)
						OBJECT1.Validate(validation);
				}
			}
			catch (Exception e)
			{
				validation.ReportException(this, e);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		/// <summary>
		/// Clears cached state
		/// </summary>
		public override void ClearCache()
		{
			// After this, the next EntryJS read decides between string and stream again.
			base.ClearCache();
			mEntryJS = null;
		}
		#endregion
	}
}
