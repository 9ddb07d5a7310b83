/*
 * Wraps a PDF type 4 function, which must be backed by a stream object, and validates it. The
 * constructors either adopt an existing atom or indirect object, throwing ArgumentException when
 * it is not a stream, or build a fresh stream in the host's soup through Create. Validate checks
 * the stream, confirms that the function type is 4 and sends every problem to the shared
 * Validation object. GetEntryVersion asks the base class first, then the stream, and only then its
 * own table.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements
{
	public class Type4FunctionElement : FunctionElement
	{
		#region Initialization
		public Type4FunctionElement() : base() 
		{
			Indirect = true;
		}
		public Type4FunctionElement(Atom atom, IndirectObject host) : this()
		{
			if (Assign(atom, host) == false) throw new ArgumentException(U.Cs);
		}
		public Type4FunctionElement(IndirectObject obj) : this()
		{
			if (Assign(obj) == false) throw new ArgumentException(U.Co);
		}
		public Type4FunctionElement(Element relation, CreationOptions options = CreationOptions.Default) : this() 
		{	
			// The Default option keeps the indirect flag set by the parameterless constructor;
			// only the explicit Indirect or Direct option changes it, and that happens before
			// Create runs.
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}
		protected override void Create(IndirectObject host)
		{
			// prepare the soup
			StreamObject obj = new StreamObject(host.Soup);

			// create backwards - object before wrapper
			Assign(obj);
		}
		#endregion

		#region Methods
		public override bool Assign(Atom atom, IndirectObject host)
		{
			// Any atom that does not resolve to a stream fails here, so a plain dictionary makes
			// the atom constructor throw.
			return base.Assign(atom, host) && (Object is StreamObject);
		}
		public override object Clone()
		{
			return Clone<Type4FunctionElement>(this, Indirect);
		}

		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[]
			{
				U.he,
			});
		}
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion result = base.GetEntryVersion(entry);
			// A zero version means unknown, so each source is asked in turn and the first non-zero
			// answer wins; an entry that no source knows comes back as zero.
			if (result != 0) return result;

			StreamElement str = StreamElement;
			if (str != null)
			{
				result = str.GetEntryVersion(entry);
				if (result != 0) return result;
			}

			if (entry == U.he) result = PDFVersion.PDF10;
			return result;
		}
		public override void Validate(Validation validation)
		{
			try
			{
				if (validation.Start(this) == false) return;
				base.Validate(validation);
				ValidationContext = validation;

				StreamElement str = StreamElement;
				if (str != null) str.Validate(validation);
				if (str == null) validation.ReportMissingRequiredEntry();

				validation.Start(U.he);

				int? type = EntryFunctionType;
				if (type == null) validation.ReportMissingRequiredEntry();
				if ((type != null) && (type != 4)) validation.ReportIncorrectEntryValue(type.ToString());
			}
			catch (Exception x) { validation.ReportException(this, x); }
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		#endregion

		#region Actions
		public StreamElement StreamElement { get { return GetStreamElement(); } }
		#endregion


		#region Utilities
		public override void ClearCache()
		{
			base.ClearCache();
		}
		#endregion
	}
}
