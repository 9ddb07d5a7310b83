/*
 * Caches a fixed set of integer codes, each computed once by Utilities.GetCode during static
 * initialization. Callers can then pass a ready int instead of calling GetCode again.
 */
namespace WebAlvetor.ABCpdf12.Internal {
	
	/// <summary>
	/// The type initializer fills the fields in textual order on first access to any member. If a
	/// GetCode call throws, the class fails with TypeInitializationException and stays unusable for
	/// the rest of the application domain.
	/// </summary>
	internal static class AtomMethod {
		/// <summary>
		/// These are static readonly values, not constants. Code that needs a compile-time
		/// constant, such as a switch case label, cannot use them.
		/// </summary>
		public static readonly int Type = Utilities.GetCode(ae.amy(-1438938145));
		public static readonly int Hash = Utilities.GetCode(ae.amy(-1438938174));
		public static readonly int ValueHash = Utilities.GetCode(ae.amy(-1438938167));
		public static readonly int Detached = Utilities.GetCode(ae.amy(-1438938116));
		public static readonly int _ToString = Utilities.GetCode(ae.amy(-1438938141));
		public static readonly int Copy = Utilities.GetCode(ae.amy(-1438938346));
		public static readonly int Dict = Utilities.GetCode(ae.amy(-1438938339));
		public static readonly int PdfData = Utilities.GetCode(ae.amy(-1438943491));
		public static readonly int BoolValue = Utilities.GetCode(ae.amy(-1438938368));
		public static readonly int IntValue = Utilities.GetCode(ae.amy(-1438938313));
		public static readonly int DblValue = Utilities.GetCode(ae.amy(-1438938310));
		public static readonly int IsInt = Utilities.GetCode(ae.amy(-1438938335));
		public static readonly int IsInt32 = Utilities.GetCode(ae.amy(-1438938284));
		public static readonly int IsInt64 = Utilities.GetCode(ae.amy(-1438938277));
		public static readonly int Text = Utilities.GetCode(ae.amy(-1438965544));
		public static readonly int Name = Utilities.GetCode(ae.amy(-1438972101));
		public static readonly int Item = Utilities.GetCode(ae.amy(-1438938290));
		public static readonly int Integers = Utilities.GetCode(ae.amy(-1438938251));
		public static readonly int Doubles = Utilities.GetCode(ae.amy(-1438938248));
		public static readonly int Strings = Utilities.GetCode(ae.amy(-1438938257));
		public static readonly int Names = Utilities.GetCode(ae.amy(-1438938478));
		public static readonly int ArrayCount = Utilities.GetCode(ae.amy(-1438938471));
		public static readonly int ArrayClear = Utilities.GetCode(ae.amy(-1438938484));
		public static readonly int Append = Utilities.GetCode(ae.amy(-1438938445));
		public static readonly int Insert = Utilities.GetCode(ae.amy(-1438938458));
		public static readonly int RemoveAt = Utilities.GetCode(ae.amy(-1438938451));
		public static readonly int OpAtoms = Utilities.GetCode(ae.amy(-1438938416));
		public static readonly int RemoveRange = Utilities.GetCode(ae.amy(-1438938425));
		public static readonly int ItemsPerLine = Utilities.GetCode(ae.amy(-1438938422));
		public static readonly int IsContentStream = Utilities.GetCode(ae.amy(-1438938383));
		public static readonly int DictCount = Utilities.GetCode(ae.amy(-1438938396));
		public static readonly int DictClear = Utilities.GetCode(ae.amy(-1438938389));
		public static readonly int Delete = Utilities.GetCode(ae.amy(-1438938594));
		public static readonly int Value = Utilities.GetCode(ae.amy(-1438938619));
		public static readonly int Key = Utilities.GetCode(ae.amy(-1438938616));
		public static readonly int RefID = Utilities.GetCode(ae.amy(-1438938561));
		public static readonly int RefGen = Utilities.GetCode(ae.amy(-1438938590));
	}
}
