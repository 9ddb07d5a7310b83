#region Using directives
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;
#endregion

namespace WebAlvetor.ABCpdf12.Elements
{
	/// <summary>
	/// Native support for function type 4.
	/// </summary>
	public class Type4FunctionElement : FunctionElement
	{
		#region Create
		/// <summary>
		/// Create a new empty element.
		/// </summary>
		public Type4FunctionElement()
		{
			// New function elements start out indirect; the relation constructor may override this
			// through its options.
			Indirect = true;
		}
		/// <summary>
		/// Construct an element from an atom.
		/// </summary>
		/// <param name="atom">The atom.</param>
		/// <param name="host">The host.</param>
		public Type4FunctionElement(Atom atom, IndirectObject host) : this()
		{
			// A false return from Assign means the atom could not be bound, including when it is
			// not a stream, so construction fails instead of yielding a half-bound element.
			if (!Assign(atom, host))
				throw new ArgumentException(am.bkj(1512992882));
		}
		/// <summary>
		/// Constructs an element from an indirect object.
		/// </summary>
		/// <param name="obj">The indirect object.</param>
		public Type4FunctionElement(IndirectObject obj) : this()
		{
			if (!Assign(obj))
				throw new ArgumentException(am.bkj(1512992830));
		}

		/// <summary>
		/// Creates a new element related to an existing element.
		/// </summary>
		/// <param name="relation">A reference element.</param>
		/// <param name="options">The CreationOptions.</param>
		public Type4FunctionElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			// Default options leave the indirect setting from the parameterless constructor
			// unchanged; only an explicit Indirect or Direct choice changes it.
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;
			// The new object goes into the same document as the reference element, so both share
			// one object store.
			Create(relation.Host);
		}
		protected override void Create(IndirectObject host)
		{
			// This element type is always backed by a stream object, never by a plain dictionary.
			Assign(new StreamObject(host.Soup));
		}
		#endregion
		#region Assign
		/// <summary>
		/// Assigns the element to an atom.
		/// </summary>
		/// <param name="atom">The atom.</param>
		/// <param name="host">The host.</param>
		/// <returns>True if successful.</returns>
		public override bool Assign(Atom atom, IndirectObject host)
		{
			// Binding succeeds only if the base accepts the atom and the resulting object is a
			// stream; a plain dictionary is rejected even though the base accepted it.
			return base.Assign(atom, host) && Object is StreamObject;
		}
		#endregion

		#region Clone
		/// <summary>
		/// Clone the element.
		/// </summary>
		/// <returns>A clone object.</returns>
		public override object Clone()
		{
			// The clone keeps this element's indirect setting.
			return Clone<Type4FunctionElement>(this, Indirect);
		}
		#endregion

		#region Dict
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// Adds the one key this element requires on top of those the base already lists;
			// validation checks the same key.
			entries.AddRange(new string[] { am.bkj(1513009593) });
		}
		public override PDFVersion GetEntryVersion(string entry)
		{
			// Answers from the base take priority, then the stream dictionary, so shared keys
			// resolve the same way in every element type.
			PDFVersion p = base.GetEntryVersion(entry);
			if (p != PDFVersion.Uninitialized)
				return p;
			StreamElement se = StreamElement;
			if (se != null)
			{
				p = se.GetEntryVersion(entry);
				if (p != PDFVersion.Uninitialized)
					return p;
			}
			// Only keys not recognised above reach this point; any other key stays Uninitialized.
			if (entry == am.bkj(1513009593))
				p = PDFVersion.PDF10;
			return p;
		}
		#endregion
		#region Validation
		public override void Validate(Validation validation)
		{
			try
			{
				// A false return skips all checks, but the finally block still runs Finish, so
				// Start and Finish stay paired.
				if (!validation.Start(this))
					return;
				base.Validate(validation);
				// Set after the base has validated, so the base checks do not run under this
				// element's context; cleared again in the finally block.
				ValidationContext = validation;
				StreamElement streamElement = StreamElement;
				if (streamElement != null)
					streamElement.Validate(validation);
				// A missing stream is reported as a missing required entry but does not stop the
				// remaining checks.
				if (streamElement == null)
					validation.ReportMissingRequiredEntry();
				// Later reports are attributed to the function type key started here.
				validation.Start(am.bkj(1513009593));
				int? functionType = EntryFunctionType;
				if (!functionType.HasValue)
					validation.ReportMissingRequiredEntry();
				// Any value other than 4 is reported, using the value's text; an absent value was
				// already reported as missing.
				if (functionType.HasValue && functionType.GetValueOrDefault() != 4)
					validation.ReportIncorrectEntryValue(functionType.ToString());
			}
			catch (Exception exception)
			{
				// Any exception is recorded against this element rather than thrown, so validating
				// one element never stops the validation of others.
				validation.ReportException(this, exception);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		#endregion

		#region Cache
		/// <summary>
		/// The element that underlies this stream.
		/// </summary>
		public StreamElement StreamElement => GetStreamElement();
		/// <summary>
		/// Clear the element cache.
		/// </summary>
		public override void ClearCache()
		{
			// No cached entries of its own, so only the base cache needs clearing.
			base.ClearCache();
		}
		#endregion
	}
}
