using System.Collections.Generic;
using WebAlvetor.ABCpdf14.Internal.PdfValidation;

namespace WebAlvetor.ABCpdf14.Internal.PdfA
{
	internal static partial class PdfAObjectDefinitions
	{
		/// <summary>
		/// A dictionary whose entries all take the one value definition given, with no key
		/// definition and no named entries (the single-ItemDef form DictType(type, name, item)
		/// hands on to).
		/// </summary>
		private static DictDef DictType(PdfSpec spec, PdfObjectType type, string name, ItemDef item)
		{
			return new DictDef(spec, type, name, DictFlags.None, (DefSignal[])null, (ItemDef)null, item, (KeyValuePair<string, ItemDef>[])null);
		}
	}
}
