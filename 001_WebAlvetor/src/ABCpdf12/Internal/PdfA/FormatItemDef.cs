/*
 * Pairs a formatted object definition with one entry name. It forwards the definition's properties
 * and reports errors and warnings either for the object or for the named entry. It holds its own
 * copy of the FormatObjectDef, so format strings cached lazily stay in this copy.
 */
using System.Diagnostics;
using System.Runtime.InteropServices;

using WebAlvetor.ABCpdf12.Internal.PdfValidation;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Internal.PdfA
{
	[StructLayout(LayoutKind.Auto)]
	internal struct FormatItemDef
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		FormatObjectDef<ObjectDef> mDef;
		public readonly string Entry;
		public FormatItemDef(ref FormatObjectDef<ObjectDef> def, string entry)
		{
			mDef = def;
			Entry = entry;
		}
		public ObjectDef Def => mDef.Def;
		public IndirectObject Object => mDef.Object;
		public ValidationContext Context => mDef.Context;
		public string Format => mDef.Format;
		public string FormatArg => mDef.FormatArg;
		public string EntryFormat => mDef.EntryFormat;
		public void AddErrorFormat(PdfAValidator validator, PdfAClause clause, string arg)
		{
			mDef.AddErrorFormat(validator, clause, arg);
		}
		public void AddWarningFormat(PdfAValidator validator, string arg)
		{
			mDef.AddWarningFormat(validator, arg);
		}
		/// <summary>
		/// The entry variants report with EntryFormat and the entry name, where the object variants
		/// pass Format and the object's FormatArg.
		/// </summary>
		public void AddErrorEntryFormat(PdfAValidator validator, PdfAClause clause, string arg)
		{
			validator.AddErrorFormat(
				clause,
				mDef.EntryFormat,
				mDef.Object.ID,
				Entry,
				arg
			);
		}
		public void AddWarningEntryFormat(PdfAValidator validator, string arg)
		{
			validator.AddWarningFormat(
				mDef.EntryFormat,
				mDef.Object.ID,
				Entry,
				arg
			);
		}
		public void AddWarningForUsing(PdfAValidator validator, PdfSpec spec)
		{
			mDef.AddWarningForUsing(validator, spec, Entry);
		}
	}
}
