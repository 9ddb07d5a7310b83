/*
 * Defines the catalogue of PDF/A clauses and the constraint type that ties a validation signal to
 * one of them. PdfAClause pairs a PdfALevel with a clause-number string. Its LevelIs helpers sort
 * levels into parts and b/u/a tiers, and each named property builds a new value through a private
 * For* factory. PdfAConstraint extends SignalConstraint with a readonly clause, can be built as
 * local or, through NewGlobal, global, and exposes negative signal-index constants, one of which
 * Part2Signal wraps in a UserSignal.
 */
using System.Runtime.InteropServices;
using WebAlvetor.ABCpdf12.Internal.PdfA;
using WebAlvetor.ABCpdf12.Internal.PdfValidation;

namespace WebAlvetor.ABCpdf12.Internal.PdfA
{
	/// <summary>
	/// LayoutKind.Auto lets the runtime order the two fields as it likes, so this struct has no
	/// fixed memory layout to rely on.
	/// </summary>
	[System.Runtime.InteropServices.StructLayout(LayoutKind.Auto)]
	internal struct PdfAClause
	{
		public PdfALevel Level;
		public string ClauseNumber;

		/// <summary>
		/// The constructor is private, so code outside the struct obtains values only through None,
		/// the named clause properties or default(PdfAClause).
		/// </summary>
		private PdfAClause(PdfALevel level, string clauseNumber) { this.Level = level; this.ClauseNumber = clauseNumber; }

		/// <summary>
		/// Part 1 has no u tier, so only the b and a checks exist for it.
		/// </summary>
		public static bool LevelIsPart1(PdfALevel level) { return PdfALevel.Part1b == level || PdfALevel.Part1a == level; }
		public static bool LevelIsPart1a(PdfALevel level) { return PdfALevel.Part1a == level; }

		public static bool LevelIsPart2(PdfALevel level) { return PdfALevel.Part2b == level || PdfALevel.Part2u == level || PdfALevel.Part2a == level; }
		/// <summary>
		/// The tier checks are cumulative. Part2a also passes LevelIsPart2u, while Part2b passes
		/// only LevelIsPart2, so a check for the u tier admits the a tier too.
		/// </summary>
		public static bool LevelIsPart2u(PdfALevel level) { return PdfALevel.Part2u == level || PdfALevel.Part2a == level; }
		public static bool LevelIsPart2a(PdfALevel level) { return PdfALevel.Part2a == level; }

		public static bool LevelIsPart3(PdfALevel level) { return PdfALevel.Part3b == level || PdfALevel.Part3u == level || PdfALevel.Part3a == level; }
		/// <summary>
		/// This follows the same cumulative rule as Part 2: Part3a satisfies this check and Part3b
		/// does not.
		/// </summary>
		public static bool LevelIsPart3u(PdfALevel level) { return PdfALevel.Part3u == level || PdfALevel.Part3a == level; }
		public static bool LevelIsPart3a(PdfALevel level) { return PdfALevel.Part3a == level; }

		/// <summary>
		/// Only the nine Part levels return true. PdfALevel.Pdf, and any value outside the listed
		/// members, returns false.
		/// </summary>
		public static bool LevelIsPdfA(PdfALevel level) { return LevelIsPart3(level) || LevelIsPart2(level) || LevelIsPart1(level); }

		/// <summary>
		/// Each factory only fixes the level. The clause string comes from the caller unchanged, so
		/// two factories given the same string produce clauses that differ only in Level.
		/// </summary>
		private static PdfAClause ForPart1b(string clauseNumber) { return new PdfAClause(PdfALevel.Part1b, clauseNumber); }
		private static PdfAClause ForPart1a(string clauseNumber) { return new PdfAClause(PdfALevel.Part1a, clauseNumber); }
		private static PdfAClause ForPart2b(string clauseNumber) { return new PdfAClause(PdfALevel.Part2b, clauseNumber); }
		private static PdfAClause ForPart2u(string clauseNumber) { return new PdfAClause(PdfALevel.Part2u, clauseNumber); }
		private static PdfAClause ForPart3b(string clauseNumber) { return new PdfAClause(PdfALevel.Part3b, clauseNumber); }

		/// <summary>
		/// None carries PdfALevel.Pdf and a null clause number, so LevelIsPdfA(None.Level) is
		/// false.
		/// </summary>
		public static PdfAClause None { get { return new PdfAClause(PdfALevel.Pdf, null); } }

		/// <summary>
		/// Each getter builds a new struct and calls ae.amy on every access. Nothing is cached, so
		/// repeated reads repeat the call.
		/// </summary>
		public static PdfAClause Part1_1_2 { get { return ForPart1b(ae.amy(-1438764774)); } }
		public static PdfAClause Part1_1_3 { get { return ForPart1b(ae.amy(-1438764750)); } }
		public static PdfAClause Part1_1_4 { get { return ForPart1b(ae.amy(-1438764757)); } }
		public static PdfAClause Part1_1_6 { get { return ForPart1b(ae.amy(-1438764727)); } }
		public static PdfAClause Part1_1_7 { get { return ForPart1b(ae.amy(-1438764692)); } }
		public static PdfAClause Part1_1_8 { get { return ForPart1b(ae.amy(-1438764925)); } }
		public static PdfAClause Part1_1_10 { get { return ForPart1b(ae.amy(-1438764892)); } }
		public static PdfAClause Part1_1_11 { get { return ForPart1b(ae.amy(-1438764847)); } }
		public static PdfAClause Part1_1_12 { get { return ForPart1b(ae.amy(-1438764811)); } }
		public static PdfAClause Part1_1_13 { get { return ForPart1b(ae.amy(-1438765040)); } }

		public static PdfAClause Part1_2_2 { get { return ForPart1b(ae.amy(-1438765006)); } }
		public static PdfAClause Part1_2_3_3 { get { return ForPart1b(ae.amy(-1438765016)); } }
		public static PdfAClause Part1_2_4 { get { return ForPart1b(ae.amy(-1438764943)); } }
		public static PdfAClause Part1_2_5 { get { return ForPart1b(ae.amy(-1438764948)); } }
		public static PdfAClause Part1_2_6 { get { return ForPart1b(ae.amy(-1438764158)); } }
		public static PdfAClause Part1_2_7 { get { return ForPart1b(ae.amy(-1438764123)); } }
		public static PdfAClause Part1_2_8 { get { return ForPart1b(ae.amy(-1438764091)); } }
		public static PdfAClause Part1_2_9 { get { return ForPart1b(ae.amy(-1438764063)); } }
		public static PdfAClause Part1_2_10 { get { return ForPart1b(ae.amy(-1438764285)); } }

		public static PdfAClause Part1_3_3_1 { get { return ForPart1b(ae.amy(-1438764252)); } }
		public static PdfAClause Part1_3_3_2 { get { return ForPart1b(ae.amy(-1438764209)); } }
		public static PdfAClause Part1_3_3_3 { get { return ForPart1b(ae.amy(-1438764186)); } }
		public static PdfAClause Part1_3_4 { get { return ForPart1b(ae.amy(-1438764398)); } }
		public static PdfAClause Part1_3_5 { get { return ForPart1b(ae.amy(-1438764367)); } }
		public static PdfAClause Part1_3_6 { get { return ForPart1b(ae.amy(-1438764330)); } }
		public static PdfAClause Part1_3_7 { get { return ForPart1b(ae.amy(-1438764337)); } }
		/// <summary>
		/// This is the only Part 1 entry tagged Part1a rather than Part1b. A check such as
		/// LevelIsPart1a on its Level holds only for this clause among the Part 1 entries.
		/// </summary>
		public static PdfAClause Part1a_3_8 { get { return ForPart1a(ae.amy(-1438764305)); } }

		public static PdfAClause Part1_4 { get { return ForPart1b(ae.amy(-1438764534)); } }

		public static PdfAClause Part1_5_2 { get { return ForPart1b(ae.amy(-1438764507)); } }
		public static PdfAClause Part1_5_3 { get { return ForPart1b(ae.amy(-1438764474)); } }

		public static PdfAClause Part1_6_1 { get { return ForPart1b(ae.amy(-1438764446)); } }
		public static PdfAClause Part1_6_2 { get { return ForPart1b(ae.amy(-1438761593)); } }

		public static PdfAClause Part1_7_2 { get { return ForPart1b(ae.amy(-1438761542)); } }
		public static PdfAClause Part1_7_3 { get { return ForPart1b(ae.amy(-1438761509)); } }
		public static PdfAClause Part1_7_5 { get { return ForPart1b(ae.amy(-1438761489)); } }
		public static PdfAClause Part1_7_7 { get { return ForPart1b(ae.amy(-1438761722)); } }
		public static PdfAClause Part1_7_8 { get { return ForPart1b(ae.amy(-1438761682)); } }
		public static PdfAClause Part1_7_9 { get { return ForPart1b(ae.amy(-1438761664)); } }
		public static PdfAClause Part1_7_11 { get { return ForPart1b(ae.amy(-1438761631)); } }

		public static PdfAClause Part1_9 { get { return ForPart1b(ae.amy(-1438761817)); } }

		/// <summary>
		/// Part2_1_2, Part2_1_3 and Part2_1_6 pass the same ae.amy arguments as Part1_1_2,
		/// Part1_1_3 and Part1_1_6. Each pair therefore shares a clause string and differs only in
		/// Level (Part1b versus Part2b).
		/// </summary>
		public static PdfAClause Part2_1_2 { get { return ForPart2b(ae.amy(-1438764774)); } }
		public static PdfAClause Part2_1_3 { get { return ForPart2b(ae.amy(-1438764750)); } }
		public static PdfAClause Part2_1_4 { get { return ForPart2b(ae.amy(-1438761765)); } }
		public static PdfAClause Part2_1_5 { get { return ForPart2b(ae.amy(-1438761735)); } }
		public static PdfAClause Part2_1_6 { get { return ForPart2b(ae.amy(-1438764727)); } }
		public static PdfAClause Part2_1_7_1 { get { return ForPart2b(ae.amy(-1438761971)); } }
		public static PdfAClause Part2_1_7_2 { get { return ForPart2b(ae.amy(-1438761897)); } }
		public static PdfAClause Part2_1_9 { get { return ForPart2b(ae.amy(-1438761919)); } }
		public static PdfAClause Part2_1_12 { get { return ForPart2b(ae.amy(-1438761886)); } }
		public static PdfAClause Part2_1_13 { get { return ForPart2b(ae.amy(-1438761061)); } }

		public static PdfAClause Part2_2_2 { get { return ForPart2b(ae.amy(-1438761050)); } }
		public static PdfAClause Part2_2_3 { get { return ForPart2b(ae.amy(-1438760998)); } }
		public static PdfAClause Part2_2_5 { get { return ForPart2b(ae.amy(-1438760976)); } }
		public static PdfAClause Part2_2_6 { get { return ForPart2b(ae.amy(-1438761188)); } }
		public static PdfAClause Part2_2_8_1 { get { return ForPart2b(ae.amy(-1438761154)); } }
		public static PdfAClause Part2_2_9_1 { get { return ForPart2b(ae.amy(-1438761136)); } }
		public static PdfAClause Part2_2_9_2 { get { return ForPart2b(ae.amy(-1438761100)); } }
		public static PdfAClause Part2_2_9_3 { get { return ForPart2b(ae.amy(-1438761323)); } }
		public static PdfAClause Part2_2_10 { get { return ForPart2b(ae.amy(-1438761293)); } }
		public static PdfAClause Part2_2_11_3_2 { get { return ForPart2b(ae.amy(-1438761303)); } }
		public static PdfAClause Part2_2_11_3_3 { get { return ForPart2b(ae.amy(-1438761265)); } }
		public static PdfAClause Part2_2_11_4_1 { get { return ForPart2b(ae.amy(-1438761242)); } }
		public static PdfAClause Part2_2_11_4_2 { get { return ForPart2b(ae.amy(-1438761459)); } }
		public static PdfAClause Part2_2_11_5 { get { return ForPart2b(ae.amy(-1438761390)); } }
		/// <summary>
		/// This is the only clause tagged Part2u. By the cumulative rule, its Level passes
		/// LevelIsPart2 and LevelIsPart2u but not LevelIsPart2a.
		/// </summary>
		public static PdfAClause Part2u_2_11_7_2 { get { return ForPart2u(ae.amy(-1438761354)); } }

		public static PdfAClause Part2_3_1 { get { return ForPart2b(ae.amy(-1438762561)); } }
		public static PdfAClause Part2_3_2 { get { return ForPart2b(ae.amy(-1438762544)); } }
		public static PdfAClause Part2_3_3 { get { return ForPart2b(ae.amy(-1438762500)); } }
		public static PdfAClause Part2_4_1 { get { return ForPart2b(ae.amy(-1438762725)); } }
		public static PdfAClause Part2_4_2 { get { return ForPart2b(ae.amy(-1438762718)); } }
		public static PdfAClause Part2_5_1 { get { return ForPart2b(ae.amy(-1438762660)); } }
		public static PdfAClause Part2_5_2 { get { return ForPart2b(ae.amy(-1438762640)); } }

		public static PdfAClause Part2_6_2_1 { get { return ForPart2b(ae.amy(-1438762857)); } }
		public static PdfAClause Part2_6_2_3_3 { get { return ForPart2b(ae.amy(-1438762817)); } }
		public static PdfAClause Part2_6_3 { get { return ForPart2b(ae.amy(-1438762806)); } }
		public static PdfAClause Part2_6_4 { get { return ForPart2b(ae.amy(-1438762978)); } }
		public static PdfAClause Part2_6_6 { get { return ForPart2b(ae.amy(-1438762921)); } }

		public static PdfAClause Part2_8 { get { return ForPart2b(ae.amy(-1438762881)); } }
		/// <summary>
		/// Part3_8 passes the same argument as Part2_8 but is tagged Part3b. It is the only caller
		/// of ForPart3b and the only Part 3 entry.
		/// </summary>
		public static PdfAClause Part3_8 { get { return ForPart3b(ae.amy(-1438762881)); } }
	}

	internal class PdfAConstraint : SignalConstraint
	{
		/// <summary>
		/// The six indices run from -2 to -7, one for each part or tier. The b tiers of Parts 2 and
		/// 3 use the plain part index, and Part 3 has no separate u or a index.
		/// </summary>
		public const int Part1SignalIndex = -2;
		public const int Part1aSignalIndex = -3;
		public const int Part2SignalIndex = -4;
		public const int Part2uSignalIndex = -5;
		public const int Part2aSignalIndex = -6;
		public const int Part3SignalIndex = -7;

		/// <summary>
		/// The clause is readonly and set only by the private constructor, so a constraint keeps
		/// its clause for its whole life.
		/// </summary>
		public readonly PdfAClause Clause;

		/// <summary>
		/// The public constructor always passes false for the global argument of the base
		/// constructor.
		/// </summary>
		public PdfAConstraint(int signal, ConstraintFlags flags, PdfAClause clause) : this(false, signal, flags, clause) { }

		private PdfAConstraint(bool isGlobal, int signal, ConstraintFlags flags, PdfAClause clause) : base(isGlobal, signal, flags) { Clause = clause; }

		/// <summary>
		/// Because the four-argument constructor is private, NewGlobal is the only way to obtain a
		/// constraint built with true for the base's global argument.
		/// </summary>
		public static PdfAConstraint NewGlobal(int signal, ConstraintFlags flags, PdfAClause clause) { return new PdfAConstraint(true, signal, flags, clause); }

		/// <summary>
		/// The base type returns PdfAConstraintType.None; a derived class has to override this
		/// property to report anything else.
		/// </summary>
		public virtual PdfAConstraintType PdfAType { get { return PdfAConstraintType.None; } }

		/// <summary>
		/// Each read builds a new UserSignal from int.MaxValue, false and Part2SignalIndex (-4).
		/// Callers comparing results get separate instances, not one shared object.
		/// </summary>
		public static UserSignal Part2Signal { get { return new UserSignal(int.MaxValue, false, Part2SignalIndex); } }
	}
}
