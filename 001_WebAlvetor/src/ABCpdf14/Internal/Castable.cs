using System;

namespace WebAlvetor.ABCpdf14.Internal
{
    /// <summary>
    /// Interface for casting to and from a UTF16 character to a sufficiently large type.
    /// 
    /// This lets  us share code between the ASCII and Unicode Rune types- essentially, the bodies of Rune methods are simple
    /// enough that it doesn't make sense to write them out for each specialization explicitly.
    /// </summary>
    /// <typeparam name="RuneT">Desired rune type to return.</typeparam>
    internal interface IRuneFromChar<RuneT>
    {
        RuneT ToRune(char ch);
        /// <summary>
        /// Lets shared code test whether a rune fits in one UTF16 char before narrowing it.
        /// </summary>
        bool RuneIsChar(RuneT rune);
        /// <summary>
        /// Try-style conversion: returns false when the rune has no single UTF16 char form, and
        /// callers should not rely on ch in that case.
        /// </summary>
        bool RuneToChar(RuneT rune, out char ch);
    }

    /// <summary>
    /// Interface representing the Rune type, and supporting code. Having this here allows easier writing of templated code for
    /// the Rune type.
    /// </summary>
    internal interface IRuneConvert<RuneT> : IRuneFromChar<RuneT>
    {
        RuneT ToRune(int value);

        /// <summary>
        /// Convert UTF16 pair to Rune in UTF32, replacing surrogates with the Replacement Character if this is Ascii
        /// </summary>
        RuneT ToRune(char high, char low);
        /// <summary>
        /// Inverse of ToRune(int), so generic code can work with numeric code points for either
        /// rune type.
        /// </summary>
        int GetRuneValue(RuneT rune);
    }
}
