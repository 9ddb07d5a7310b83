/*
 * Lexer token kinds, where End and PrematureEnd are negative, Error is 0, and real tokens count up
 * from 1.
 */
namespace WebAlvetor.ABCpdf14.Internal.Render;

internal enum TokenType {
    PrematureEnd = -2,
    End = -1,
    Error = 0,
    WhiteSpace,
    Comment,
    Keyword,
    Number,
    LiteralString,
    HexString,
    Name,
    Array,
    ArrayEnd,
    Group,
    GroupEnd,
    Dictionary,
}
