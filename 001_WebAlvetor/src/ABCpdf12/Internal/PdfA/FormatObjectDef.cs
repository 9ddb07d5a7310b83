/*
 * Carries an object definition together with the indirect object and validation context it is
 * checked in. It also holds lazily built message formats used when reporting errors and warnings
 * to PdfAValidator. The non-generic struct wraps the ObjectDef form. ToDef converts between the
 * ObjectDef form and typed forms by casting Def, copying the cached strings along.
 */
using System.Diagnostics;
using System.Runtime.InteropServices;

using WebAlvetor.ABCpdf12.Internal.PdfValidation;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Internal.PdfA
{
	[StructLayout(LayoutKind.Auto)]
	internal struct FormatObjectDef
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		FormatObjectDef<ObjectDef> mDef;
		public FormatObjectDef(ObjectDef def, IndirectObject obj, ValidationContext context)
		{
			mDef = new FormatObjectDef<ObjectDef>(def, obj, context);
		}
		public FormatObjectDef(ObjectDef def, IndirectObject obj, ValidationContext context, string format, string formatArg)
		{
			mDef = new FormatObjectDef<ObjectDef>(def, obj, context, format, formatArg);
		}
		public FormatObjectDef(ref FormatObjectDef<ObjectDef> def, ValidationContext context)
		{
			mDef = new FormatObjectDef<ObjectDef>(ref def, context);
		}
		public ObjectDef Def => mDef.Def;
		public IndirectObject Object => mDef.Object;
		public ValidationContext Context => mDef.Context;
		public string Format => mDef.Format;
		public string FormatArg => mDef.FormatArg;
		public string EntryFormat => mDef.EntryFormat;
		/// <summary>
		/// The cast throws InvalidCastException when Def is not a DefT.
		/// </summary>
		public FormatObjectDef<DefT> ToDef<DefT>()
			where DefT : ObjectDef
		{
			return new FormatObjectDef<DefT>(ref mDef);
		}
		public void AddErrorFormat(PdfAValidator validator, PdfAClause clause, string arg)
		{
			mDef.AddErrorFormat(validator, clause, arg);
		}
		public void AddWarningForUsing(PdfAValidator validator)
		{
			mDef.AddWarningForUsing(validator);
		}
	}

	[StructLayout(LayoutKind.Auto)]
	internal struct FormatObjectDef<DefT>
		where DefT : ObjectDef
	{
		public readonly DefT Def;
		public readonly IndirectObject Object;
		public readonly ValidationContext Context;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		string mFormat;
		public readonly string FormatArg;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		string mEntryFormat;
		public FormatObjectDef(DefT def, IndirectObject obj, ValidationContext context)
		{
			Def = def;
			Object = obj;
			Context = context;
			mFormat = null;
			FormatArg = null;
			mEntryFormat = null;
		}
		public FormatObjectDef(DefT def, IndirectObject obj, ValidationContext context, string format, string formatArg)
		{
			Def = def;
			Object = obj;
			Context = context;
			mFormat = format;
			FormatArg = formatArg;
			mEntryFormat = null;
		}
		public FormatObjectDef(ref FormatObjectDef<ObjectDef> x)
		{
			Def = (DefT)x.Def;
			Object = x.Object;
			Context = x.Context;
			mFormat = x.mFormat;
			FormatArg = x.FormatArg;
			mEntryFormat = x.mEntryFormat;
		}
		/// <summary>
		/// Takes Def from the new context rather than from x, keeping x's object and format
		/// strings.
		/// </summary>
		public FormatObjectDef(ref FormatObjectDef<ObjectDef> x, ValidationContext context)
		{
			Def = (DefT)context.Def;
			Object = x.Object;
			Context = context;
			mFormat = x.mFormat;
			FormatArg = x.FormatArg;
			mEntryFormat = x.mEntryFormat;
		}
		public string Format
		{
			get
			{
				// Built on first read from Def.CapTypeName and kept for later reads. On a copy of
				// the struct, only that copy's cache is filled.
				if (mFormat == null)
				{
					mFormat = PdfAValidator.GetFormat(Def.CapTypeName);
				}
				return mFormat;
			}
		}
		public string EntryFormat
		{
			get
			{
				if (mEntryFormat == null)
				{
					// mFormat is passed by reference, so GetEntryFormat may fill the object format
					// as well.
					mEntryFormat = PdfAValidator.GetEntryFormat(ref mFormat, FormatArg, Def.CapTypeName);
				}
				return mEntryFormat;
			}
		}
		public FormatObjectDef<ObjectDef> ToDef()
		{
			// The initializer carries mEntryFormat across because that constructor sets it to
			// null.
			return new FormatObjectDef<ObjectDef>(Def, Object, Context, mFormat, FormatArg) { mEntryFormat = mEntryFormat };
		}
		public void AddErrorFormat(PdfAValidator validator, PdfAClause clause, string arg)
		{
			validator.AddErrorFormat(
				clause,
				Format,
				Object.ID,
				FormatArg,
				arg
			);
		}
		public void AddWarningFormat(PdfAValidator validator, string arg)
		{
			validator.AddWarningFormat(
				Format,
				Object.ID,
				FormatArg,
				arg
			);
		}
		public void AddTypeError(PdfAValidator validator, PdfAClause errorClause)
		{
			// Passes the cached mFormat, which is still null if Format has not been read, rather
			// than building it.
			validator.AddTypeError(Def, mFormat, FormatArg, errorClause, Object);
		}
		/// <summary>
		/// This overload names the definition's own spec and type name and passes true. The next
		/// overload takes a caller's spec and name and passes false.
		/// </summary>
		public void AddWarningForUsing(PdfAValidator validator)
		{
			validator.AddWarningForUsing(
				Def.PdfSpec,
				Format,
				Object.ID,
				FormatArg,
				Def.TypeName,
				true
			);
		}
		public void AddWarningForUsing(PdfAValidator validator, PdfSpec spec, string name)
		{
			validator.AddWarningForUsing(
				spec,
				Format,
				Object.ID,
				FormatArg,
				name,
				false
			);
		}
	}
}
