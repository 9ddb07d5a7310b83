/*
 * Holds integer selector codes that are passed to the native atom accessors (get_PropInt32,
 * get_PropAtom, set_PropAtom and similar) to choose which operation or property they act on. Every
 * code is looked up once by name through Utilities.GetCode when the static fields are initialized,
 * and is read-only from then on.
 */
namespace WebAlvetor.ABCpdf14.Internal {
	using System;
	using WebAlvetor.ABCpdf14.Atoms;

	/// <summary>
	/// Static readonly fields, not constants, because each value comes from a runtime call; all of
	/// them are set by the type initializer before any member is first used.
	/// </summary>
	internal static class AtomMethod {
		public static readonly int Type = Utilities.GetCode("Method_Type");
		public static readonly int Hash = Utilities.GetCode("Method_Hash");
		public static readonly int ValueHash = Utilities.GetCode("Method_ValueHash");
		public static readonly int Detached = Utilities.GetCode("Method_Detached");
		/// <summary>
		/// The leading underscore keeps this name separate from the ToString method that every type
		/// inherits.
		/// </summary>
		public static readonly int _ToString = Utilities.GetCode("Method_ToString");
		public static readonly int Copy = Utilities.GetCode("Method_Copy");
		public static readonly int Dict = Utilities.GetCode("Method_Dict");
		public static readonly int PdfData = Utilities.GetCode("Method_PdfData");
		public static readonly int BoolValue = Utilities.GetCode("Method_BoolValue");
		public static readonly int IntValue = Utilities.GetCode("Method_IntValue");
		public static readonly int DblValue = Utilities.GetCode("Method_DblValue");
		public static readonly int IsInt = Utilities.GetCode("Method_IsInt");
		public static readonly int IsInt32 = Utilities.GetCode("Method_IsInt32");
		public static readonly int IsInt64 = Utilities.GetCode("Method_IsInt64");
		public static readonly int Text = Utilities.GetCode("Method_Text");
		public static readonly int Name = Utilities.GetCode("Method_Name");
		/// <summary>
		/// Selects a single element by index; ArrayAtomList passes it to set_PropAtom to overwrite
		/// a slot that has already been allocated.
		/// </summary>
		public static readonly int Item = Utilities.GetCode("Method_Item");
		public static readonly int Integers = Utilities.GetCode("Method_Integers");
		public static readonly int Doubles = Utilities.GetCode("Method_Doubles");
		public static readonly int Strings = Utilities.GetCode("Method_Strings");
		public static readonly int Names = Utilities.GetCode("Method_Names");
		public static readonly int ArrayCount = Utilities.GetCode("Method_ArrayCount");
		public static readonly int ArrayClear = Utilities.GetCode("Method_ArrayClear");
		public static readonly int Append = Utilities.GetCode("Method_Append");
		/// <summary>
		/// Used with set_PropAtom and an index to insert one native atom at that position.
		/// </summary>
		public static readonly int Insert = Utilities.GetCode("Method_Insert");
		public static readonly int RemoveAt = Utilities.GetCode("Method_RemoveAt");
		public static readonly int OpAtoms = Utilities.GetCode("Method_OpAtoms");
		/// <summary>
		/// Passed with a start index and a count through set_PropInt32 to take a block of items out
		/// of a native array.
		/// </summary>
		public static readonly int RemoveRange = Utilities.GetCode("Method_RemoveRange");
		public static readonly int ItemsPerLine = Utilities.GetCode("Method_ItemsPerLine");
		public static readonly int IsContentStream = Utilities.GetCode("Method_IsContentStream");
		public static readonly int DictCount = Utilities.GetCode("Method_DictCount");
		public static readonly int DictClear = Utilities.GetCode("Method_DictClear");
		public static readonly int Delete = Utilities.GetCode("Method_Delete");
		public static readonly int Value = Utilities.GetCode("Method_Value");
		public static readonly int Key = Utilities.GetCode("Method_Key");
		public static readonly int RefID = Utilities.GetCode("Method_RefID");
		public static readonly int RefGen = Utilities.GetCode("Method_RefGen");
	}
}
