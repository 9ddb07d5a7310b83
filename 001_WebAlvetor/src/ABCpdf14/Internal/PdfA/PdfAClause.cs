/*
 * Pairs a PdfA conformance level with a clause string and answers which part family a PdfALevel
 * belongs to. The level predicates nest: an "a" level also passes the matching "u" test, and both
 * pass the test for their whole part, so a check on a looser level also covers the stricter ones.
 * LevelIsPdfA combines the three part tests. Each named clause property builds a fresh value on
 * every get through a private factory that fixes the level, so callers share no state.
 */
namespace WebAlvetor.ABCpdf14.Internal.PdfA
{
    /// <summary>
    /// Auto layout lets the runtime order the two fields as it likes; a struct laid out this way
    /// cannot be marshalled to unmanaged code, so it stays a managed-only value.
    /// </summary>
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
    internal struct PdfAClause
    {
        /// <summary>
        /// Both fields are public and writable, but each property returns a new copy, so changing
        /// one value never alters what a property hands out later.
        /// </summary>
        public PdfALevel Level;
        /// <summary>
        /// Null for None; the clause properties fill it from a numeric id.
        /// </summary>
        public string ClauseNumber;

        /// <summary>
        /// Private, so a level and a clause are only paired through the factories below and None.
        /// </summary>
        private PdfAClause(PdfALevel level, string clauseNumber)
        {
            this.Level = level;
            this.ClauseNumber = clauseNumber;
        }

        /// <summary>
        /// True for Part1b and Part1a only: anything other than Part1b falls through to the Part1a
        /// test, so Part1a counts as Part 1 too.
        /// </summary>
        public static bool LevelIsPart1(PdfALevel level)
        {
            if (level != PdfALevel.Part1b)
            {
                return level == PdfALevel.Part1a;
            }

            return true;
        }

        /// <summary>
        /// Exact test, unlike LevelIsPart1, which also accepts Part1b.
        /// </summary>
        public static bool LevelIsPart1a(PdfALevel level)
        {
            return level == PdfALevel.Part1a;
        }

        /// <summary>
        /// True for Part2b, and through LevelIsPart2u for Part2u and Part2a. Trace for Part2a: it
        /// is not Part2b, so LevelIsPart2u runs; it is not Part2u, so the final equality with
        /// Part2a returns true.
        /// </summary>
        public static bool LevelIsPart2(PdfALevel level)
        {
            if (level != PdfALevel.Part2b)
            {
                return LevelIsPart2u(level);
            }

            return true;
        }

        /// <summary>
        /// True for Part2u and Part2a but false for Part2b, so any rule gated on the u level also
        /// applies to a Part2a document.
        /// </summary>
        public static bool LevelIsPart2u(PdfALevel level)
        {
            if (level != PdfALevel.Part2u)
            {
                return level == PdfALevel.Part2a;
            }

            return true;
        }

        /// <summary>
        /// Exact test; Part2u and Part2b both give false here.
        /// </summary>
        public static bool LevelIsPart2a(PdfALevel level)
        {
            return level == PdfALevel.Part2a;
        }

        /// <summary>
        /// Same nesting as Part 2: Part3b directly, Part3u and Part3a through LevelIsPart3u.
        /// </summary>
        public static bool LevelIsPart3(PdfALevel level)
        {
            if (level != PdfALevel.Part3b)
            {
                return LevelIsPart3u(level);
            }

            return true;
        }

        /// <summary>
        /// True for Part3u and Part3a, false for Part3b.
        /// </summary>
        public static bool LevelIsPart3u(PdfALevel level)
        {
            if (level != PdfALevel.Part3u)
            {
                return level == PdfALevel.Part3a;
            }

            return true;
        }

        public static bool LevelIsPart3a(PdfALevel level)
        {
            return level == PdfALevel.Part3a;
        }

        /// <summary>
        /// True when any of the three part tests passes, tried in the order Part 3, Part 2, Part 1.
        /// PdfALevel.Pdf passes none of them, so it gives false.
        /// </summary>
        public static bool LevelIsPdfA(PdfALevel level)
        {
            if (!LevelIsPart3(level) && !LevelIsPart2(level))
            {
                return LevelIsPart1(level);
            }

            return true;
        }

        /// <summary>
        /// Each factory fixes one level, so a property body only supplies the clause id; every Part
        /// 1 property except Part1a_3_8 goes through this one.
        /// </summary>
        private static PdfAClause Part1bClause(string clauseNumber)
        {
            return new PdfAClause(PdfALevel.Part1b, clauseNumber);
        }

        /// <summary>
        /// Used only by Part1a_3_8.
        /// </summary>
        private static PdfAClause Part1aClause(string clauseNumber)
        {
            return new PdfAClause(PdfALevel.Part1a, clauseNumber);
        }

        /// <summary>
        /// Used by every Part 2 property except Part2u_2_11_7_2.
        /// </summary>
        private static PdfAClause Part2bClause(string clauseNumber)
        {
            return new PdfAClause(PdfALevel.Part2b, clauseNumber);
        }

        /// <summary>
        /// Used only by Part2u_2_11_7_2.
        /// </summary>
        private static PdfAClause Part2uClause(string clauseNumber)
        {
            return new PdfAClause(PdfALevel.Part2u, clauseNumber);
        }

        /// <summary>
        /// Used only by Part3_8.
        /// </summary>
        private static PdfAClause Part3bClause(string clauseNumber)
        {
            return new PdfAClause(PdfALevel.Part3b, clauseNumber);
        }

        /// <summary>
        /// The plain Pdf level with a null clause; LevelIsPdfA gives false for its Level.
        /// </summary>
        public static PdfAClause None
        {
            get
            {
                return new PdfAClause(PdfALevel.Pdf, null);
            }
        }

        /// <summary>
        /// Passes the same id as Part2_1_2; the two values differ only in the level the factory
        /// sets.
        /// </summary>
        public static PdfAClause Part1_1_2
        {
            get
            {
                return Part1bClause(am.bkj(1512815876));
            }
        }

        /// <summary>
        /// Shares its id with Part2_1_3, built at Part1b instead of Part2b.
        /// </summary>
        public static PdfAClause Part1_1_3
        {
            get
            {
                return Part1bClause(am.bkj(1512813292));
            }
        }

        /// <summary>
        /// Unlike the two clauses above, its id differs from the one used by Part2_1_4.
        /// </summary>
        public static PdfAClause Part1_1_4
        {
            get
            {
                return Part1bClause(am.bkj(1512813301));
            }
        }

        /// <summary>
        /// Shares its id with Part2_1_6.
        /// </summary>
        public static PdfAClause Part1_1_6
        {
            get
            {
                return Part1bClause(am.bkj(1512813227));
            }
        }

        /// <summary>
        /// Like every Part 1 property except Part1a_3_8, built at level Part1b, so both
        /// LevelIsPart1 and LevelIsPdfA are true for its Level.
        /// </summary>
        public static PdfAClause Part1_1_7
        {
            get
            {
                return Part1bClause(am.bkj(1512813238));
            }
        }

        public static PdfAClause Part1_1_8
        {
            get
            {
                return Part1bClause(am.bkj(1512813213));
            }
        }

        public static PdfAClause Part1_1_10
        {
            get
            {
                return Part1bClause(am.bkj(1512813182));
            }
        }

        public static PdfAClause Part1_1_11
        {
            get
            {
                return Part1bClause(am.bkj(1512813123));
            }
        }

        public static PdfAClause Part1_1_12
        {
            get
            {
                return Part1bClause(am.bkj(1512813103));
            }
        }

        public static PdfAClause Part1_1_13
        {
            get
            {
                return Part1bClause(am.bkj(1512813058));
            }
        }

        public static PdfAClause Part1_2_2
        {
            get
            {
                return Part1bClause(am.bkj(1512813548));
            }
        }

        /// <summary>
        /// Three-level number in the name; the id still goes straight into ClauseNumber with no
        /// further handling.
        /// </summary>
        public static PdfAClause Part1_2_3_3
        {
            get
            {
                return Part1bClause(am.bkj(1512813514));
            }
        }

        public static PdfAClause Part1_2_4
        {
            get
            {
                return Part1bClause(am.bkj(1512813475));
            }
        }

        public static PdfAClause Part1_2_5
        {
            get
            {
                return Part1bClause(am.bkj(1512813494));
            }
        }

        public static PdfAClause Part1_2_6
        {
            get
            {
                return Part1bClause(am.bkj(1512813468));
            }
        }

        public static PdfAClause Part1_2_7
        {
            get
            {
                return Part1bClause(am.bkj(1512813439));
            }
        }

        public static PdfAClause Part1_2_8
        {
            get
            {
                return Part1bClause(am.bkj(1512813407));
            }
        }

        public static PdfAClause Part1_2_9
        {
            get
            {
                return Part1bClause(am.bkj(1512813363));
            }
        }

        public static PdfAClause Part1_2_10
        {
            get
            {
                return Part1bClause(am.bkj(1512813341));
            }
        }

        /// <summary>
        /// Start of a run of three clauses with consecutive name suffixes but unrelated ids.
        /// </summary>
        public static PdfAClause Part1_3_3_1
        {
            get
            {
                return Part1bClause(am.bkj(1512812798));
            }
        }

        public static PdfAClause Part1_3_3_2
        {
            get
            {
                return Part1bClause(am.bkj(1512812753));
            }
        }

        public static PdfAClause Part1_3_3_3
        {
            get
            {
                return Part1bClause(am.bkj(1512812728));
            }
        }

        public static PdfAClause Part1_3_4
        {
            get
            {
                return Part1bClause(am.bkj(1512812684));
            }
        }

        public static PdfAClause Part1_3_5
        {
            get
            {
                return Part1bClause(am.bkj(1512812643));
            }
        }

        public static PdfAClause Part1_3_6
        {
            get
            {
                return Part1bClause(am.bkj(1512812616));
            }
        }

        public static PdfAClause Part1_3_7
        {
            get
            {
                return Part1bClause(am.bkj(1512812625));
            }
        }

        /// <summary>
        /// The only Part 1 clause built at level Part1a: LevelIsPart1a is true for it, while it is
        /// false for every other Part 1 clause here.
        /// </summary>
        public static PdfAClause Part1a_3_8
        {
            get
            {
                return Part1aClause(am.bkj(1512812593));
            }
        }

        /// <summary>
        /// Name has no sub-number after the part; its id is handled like any other.
        /// </summary>
        public static PdfAClause Part1_4
        {
            get
            {
                return Part1bClause(am.bkj(1512812564));
            }
        }

        public static PdfAClause Part1_5_2
        {
            get
            {
                return Part1bClause(am.bkj(1512813055));
            }
        }

        public static PdfAClause Part1_5_3
        {
            get
            {
                return Part1bClause(am.bkj(1512813016));
            }
        }

        public static PdfAClause Part1_6_1
        {
            get
            {
                return Part1bClause(am.bkj(1512812988));
            }
        }

        public static PdfAClause Part1_6_2
        {
            get
            {
                return Part1bClause(am.bkj(1512812953));
            }
        }

        public static PdfAClause Part1_7_2
        {
            get
            {
                return Part1bClause(am.bkj(1512812900));
            }
        }

        public static PdfAClause Part1_7_3
        {
            get
            {
                return Part1bClause(am.bkj(1512812869));
            }
        }

        public static PdfAClause Part1_7_5
        {
            get
            {
                return Part1bClause(am.bkj(1512812849));
            }
        }

        public static PdfAClause Part1_7_7
        {
            get
            {
                return Part1bClause(am.bkj(1512812824));
            }
        }

        public static PdfAClause Part1_7_8
        {
            get
            {
                return Part1bClause(am.bkj(1512814320));
            }
        }

        public static PdfAClause Part1_7_9
        {
            get
            {
                return Part1bClause(am.bkj(1512814290));
            }
        }

        public static PdfAClause Part1_7_11
        {
            get
            {
                return Part1bClause(am.bkj(1512814259));
            }
        }

        /// <summary>
        /// Last Part 1 clause; the Part 2 properties below reuse some ids from the Part 1 run.
        /// </summary>
        public static PdfAClause Part1_9
        {
            get
            {
                return Part1bClause(am.bkj(1512814201));
            }
        }

        /// <summary>
        /// Start of Part 2; shares its id with Part1_1_2, so the two values differ only in Level
        /// (Part2b here, Part1b there).
        /// </summary>
        public static PdfAClause Part2_1_2
        {
            get
            {
                return Part2bClause(am.bkj(1512815876));
            }
        }

        /// <summary>
        /// Shares its id with Part1_1_3.
        /// </summary>
        public static PdfAClause Part2_1_3
        {
            get
            {
                return Part2bClause(am.bkj(1512813292));
            }
        }

        public static PdfAClause Part2_1_4
        {
            get
            {
                return Part2bClause(am.bkj(1512814149));
            }
        }

        public static PdfAClause Part2_1_5
        {
            get
            {
                return Part2bClause(am.bkj(1512814139));
            }
        }

        /// <summary>
        /// Shares its id with Part1_1_6.
        /// </summary>
        public static PdfAClause Part2_1_6
        {
            get
            {
                return Part2bClause(am.bkj(1512813227));
            }
        }

        /// <summary>
        /// Part 2 has a 1_7_1 and a 1_7_2 entry where Part 1 has a single 1_7.
        /// </summary>
        public static PdfAClause Part2_1_7_1
        {
            get
            {
                return Part2bClause(am.bkj(1512814103));
            }
        }

        public static PdfAClause Part2_1_7_2
        {
            get
            {
                return Part2bClause(am.bkj(1512814537));
            }
        }

        public static PdfAClause Part2_1_9
        {
            get
            {
                return Part2bClause(am.bkj(1512814547));
            }
        }

        public static PdfAClause Part2_1_12
        {
            get
            {
                return Part2bClause(am.bkj(1512814524));
            }
        }

        public static PdfAClause Part2_1_13
        {
            get
            {
                return Part2bClause(am.bkj(1512814469));
            }
        }

        public static PdfAClause Part2_2_2
        {
            get
            {
                return Part2bClause(am.bkj(1512814456));
            }
        }

        public static PdfAClause Part2_2_3
        {
            get
            {
                return Part2bClause(am.bkj(1512814404));
            }
        }

        public static PdfAClause Part2_2_5
        {
            get
            {
                return Part2bClause(am.bkj(1512814370));
            }
        }

        public static PdfAClause Part2_2_6
        {
            get
            {
                return Part2bClause(am.bkj(1512814342));
            }
        }

        public static PdfAClause Part2_2_8_1
        {
            get
            {
                return Part2bClause(am.bkj(1512813792));
            }
        }

        public static PdfAClause Part2_2_9_1
        {
            get
            {
                return Part2bClause(am.bkj(1512813762));
            }
        }

        public static PdfAClause Part2_2_9_2
        {
            get
            {
                return Part2bClause(am.bkj(1512813742));
            }
        }

        public static PdfAClause Part2_2_9_3
        {
            get
            {
                return Part2bClause(am.bkj(1512813711));
            }
        }

        public static PdfAClause Part2_2_10
        {
            get
            {
                return Part2bClause(am.bkj(1512813677));
            }
        }

        /// <summary>
        /// First of a group of 2_11 sub-clauses, each with its own id and all built at Part2b.
        /// </summary>
        public static PdfAClause Part2_2_11_3_2
        {
            get
            {
                return Part2bClause(am.bkj(1512813643));
            }
        }

        public static PdfAClause Part2_2_11_3_3
        {
            get
            {
                return Part2bClause(am.bkj(1512813649));
            }
        }

        public static PdfAClause Part2_2_11_4_1
        {
            get
            {
                return Part2bClause(am.bkj(1512813624));
            }
        }

        public static PdfAClause Part2_2_11_4_2
        {
            get
            {
                return Part2bClause(am.bkj(1512813591));
            }
        }

        public static PdfAClause Part2_2_11_5
        {
            get
            {
                return Part2bClause(am.bkj(1512814028));
            }
        }

        /// <summary>
        /// The only Part2u clause: LevelIsPart2u and LevelIsPart2 are true for its Level, while
        /// LevelIsPart2a is false.
        /// </summary>
        public static PdfAClause Part2u_2_11_7_2
        {
            get
            {
                return Part2uClause(am.bkj(1512813992));
            }
        }

        /// <summary>
        /// Back to Part2b for the remaining Part 2 clauses.
        /// </summary>
        public static PdfAClause Part2_3_1
        {
            get
            {
                return Part2bClause(am.bkj(1512813921));
            }
        }

        public static PdfAClause Part2_3_2
        {
            get
            {
                return Part2bClause(am.bkj(1512813890));
            }
        }

        public static PdfAClause Part2_3_3
        {
            get
            {
                return Part2bClause(am.bkj(1512813862));
            }
        }

        public static PdfAClause Part2_4_1
        {
            get
            {
                return Part2bClause(am.bkj(1512813829));
            }
        }

        public static PdfAClause Part2_4_2
        {
            get
            {
                return Part2bClause(am.bkj(1512811260));
            }
        }

        public static PdfAClause Part2_5_1
        {
            get
            {
                return Part2bClause(am.bkj(1512811206));
            }
        }

        public static PdfAClause Part2_5_2
        {
            get
            {
                return Part2bClause(am.bkj(1512811170));
            }
        }

        public static PdfAClause Part2_6_2_1
        {
            get
            {
                return Part2bClause(am.bkj(1512811145));
            }
        }

        public static PdfAClause Part2_6_2_3_3
        {
            get
            {
                return Part2bClause(am.bkj(1512811105));
            }
        }

        public static PdfAClause Part2_6_3
        {
            get
            {
                return Part2bClause(am.bkj(1512811092));
            }
        }

        public static PdfAClause Part2_6_4
        {
            get
            {
                return Part2bClause(am.bkj(1512811008));
            }
        }

        public static PdfAClause Part2_6_6
        {
            get
            {
                return Part2bClause(am.bkj(1512811465));
            }
        }

        /// <summary>
        /// Shares its id with Part3_8; the two differ only in Level.
        /// </summary>
        public static PdfAClause Part2_8
        {
            get
            {
                return Part2bClause(am.bkj(1512811425));
            }
        }

        /// <summary>
        /// The only Part 3 clause, built at Part3b with Part2_8's id, so LevelIsPart3 is true and
        /// LevelIsPart2 is false for its Level.
        /// </summary>
        public static PdfAClause Part3_8
        {
            get
            {
                return Part3bClause(am.bkj(1512811425));
            }
        }
    }
}
