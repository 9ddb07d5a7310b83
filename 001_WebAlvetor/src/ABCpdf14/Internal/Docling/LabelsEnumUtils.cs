/*
 * Holds the string values of the docling label enumerations as constants and maps label strings
 * onto the C# DocItemLabel, GroupLabel and CodeLanguageLabel enums. Each of the three converters
 * is a switch on exact strings. Any string not listed, including null, falls through to that
 * enum's Other member, so unrecognised labels never throw. Graph cell and graph link labels exist
 * here only as constants, with no converter. The switch cases repeat the constants' literal values
 * instead of referencing them, so adding or renaming a label means editing both the constant and
 * the matching case.
 */
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Text.Json;
using WebAlvetor.PythonNet.Runtime;

namespace WebAlvetor.ABCpdf14.Internal.Docling;
/// <summary>
/// Docling label enumerations helpers.
/// </summary>
internal static class LabelsEnumUtils
{
  // https://github.com/docling-project/docling-core/blob/main/docling_core/types/doc/labels.py - DocItemLabel
  public const string DocItemLabel_Caption = "caption";
  public const string DocItemLabel_Chart = "chart";
  public const string DocItemLabel_Footnote = "footnote";
  public const string DocItemLabel_Formula = "formula";
  public const string DocItemLabel_ListItem = "list_item";
  public const string DocItemLabel_PageFooter = "page_footer";
  public const string DocItemLabel_PageHeader = "page_header";
  public const string DocItemLabel_Picture = "picture";
  public const string DocItemLabel_SectionHeader = "section_header";
  public const string DocItemLabel_Table = "table";
  public const string DocItemLabel_Text = "text";
  public const string DocItemLabel_Title = "title";
  public const string DocItemLabel_DocumentIndex = "document_index";
  public const string DocItemLabel_Code = "code";
  public const string DocItemLabel_CheckboxSelected = "checkbox_selected";
  public const string DocItemLabel_CheckboxUnselected = "checkbox_unselected";
  public const string DocItemLabel_Form = "form";
  public const string DocItemLabel_KeyValueRegion = "key_value_region";
  public const string DocItemLabel_GradingScale = "grading_scale";
  public const string DocItemLabel_HandwrittenText = "handwritten_text";
  /// <summary>
  /// empty_value is a real label with its own enum member; it is not the fallback, which is
  /// DocItemLabel.Other for unrecognised or null input.
  /// </summary>
  public const string DocItemLabel_EmptyValue = "empty_value";
  /// <summary>
  /// paragraph and text are separate labels mapped to separate members; the converter does not
  /// merge them.
  /// </summary>
  public const string DocItemLabel_Paragraph = "paragraph";
  public const string DocItemLabel_Reference = "reference";

  // https://github.com/docling-project/docling-core/blob/main/docling_core/types/doc/labels.py - GroupLabel
  public const string GroupLabel_Unspecified = "unspecified";
  /// <summary>
  /// GroupLabel values use the same snake_case form; "unspecified" is also the first value of the
  /// graph cell and graph link groups, so the same string means different things depending on which
  /// label set it is read as.
  /// </summary>
  public const string GroupLabel_List = "list";
  public const string GroupLabel_OrderedList = "ordered_list";
  public const string GroupLabel_Chapter = "chapter";
  public const string GroupLabel_Section = "section";
  public const string GroupLabel_Sheet = "sheet";
  public const string GroupLabel_Slide = "slide";
  public const string GroupLabel_FormArea = "form_area";
  public const string GroupLabel_KeyValueArea = "key_value_area";
  public const string GroupLabel_CommentSection = "comment_section";
  public const string GroupLabel_Inline = "inline";
  public const string GroupLabel_PictureArea = "picture_area";

  // https://github.com/docling-project/docling-core/blob/main/docling_core/types/doc/labels.py - GraphCellLabel
  public const string GraphCellLabel_Unspecified = "unspecified";
  /// <summary>
  /// Graph cell and graph link labels have no To... converter in this class, so callers compare raw
  /// strings against these constants.
  /// </summary>
  public const string GraphCellLabel_Key = "key";
  public const string GraphCellLabel_Value = "value";
  public const string GraphCellLabel_Checkbox = "checkbox";

  // https://github.com/docling-project/docling-core/blob/main/docling_core/types/doc/labels.py - GraphLinkLabel
  public const string GraphLinkLabel_Unspecified = "unspecified";
  public const string GraphLinkLabel_ToValue = "to_value";
  public const string GraphLinkLabel_ToKey = "to_key";
  public const string GraphLinkLabel_ToParent = "to_parent";
  public const string GraphLinkLabel_ToChild = "to_child";

  // https://github.com/docling-project/docling-core/blob/main/docling_core/types/doc/labels.py - CodeLanguageLabel
  public const string CodeLanguageLabel_Ada = "Ada";
  /// <summary>
  /// Unlike the other groups, code language values are mostly capitalised names, with a few
  /// lowercase values (bc, dc, unknown) and symbols (C#, C++); ToCodeLanguageLabel matches them
  /// exactly, so casing must be preserved.
  /// </summary>
  public const string CodeLanguageLabel_Awk = "Awk";
  public const string CodeLanguageLabel_Bash = "Bash";
  public const string CodeLanguageLabel_Bc = "bc";
  public const string CodeLanguageLabel_C = "C";
  public const string CodeLanguageLabel_CSharp = "C#";
  public const string CodeLanguageLabel_CPlusPlus = "C++";
  public const string CodeLanguageLabel_CMake = "CMake";
  public const string CodeLanguageLabel_Cobol = "COBOL";
  public const string CodeLanguageLabel_Css = "CSS";
  public const string CodeLanguageLabel_Ceylon = "Ceylon";
  public const string CodeLanguageLabel_Clojure = "Clojure";
  public const string CodeLanguageLabel_Crystal = "Crystal";
  public const string CodeLanguageLabel_Cuda = "Cuda";
  public const string CodeLanguageLabel_Cython = "Cython";
  public const string CodeLanguageLabel_D = "D";
  public const string CodeLanguageLabel_Dart = "Dart";
  public const string CodeLanguageLabel_Dc = "dc";
  public const string CodeLanguageLabel_Dockerfile = "Dockerfile";
  public const string CodeLanguageLabel_Elixir = "Elixir";
  public const string CodeLanguageLabel_Erlang = "Erlang";
  public const string CodeLanguageLabel_Fortran = "FORTRAN";
  public const string CodeLanguageLabel_Forth = "Forth";
  public const string CodeLanguageLabel_Go = "Go";
  public const string CodeLanguageLabel_Html = "HTML";
  public const string CodeLanguageLabel_Haskell = "Haskell";
  public const string CodeLanguageLabel_Haxe = "Haxe";
  public const string CodeLanguageLabel_Java = "Java";
  public const string CodeLanguageLabel_JavaScript = "JavaScript";
  public const string CodeLanguageLabel_Json = "JSON";
  public const string CodeLanguageLabel_Julia = "Julia";
  public const string CodeLanguageLabel_Kotlin = "Kotlin";
  public const string CodeLanguageLabel_Lisp = "Lisp";
  public const string CodeLanguageLabel_Lua = "Lua";
  public const string CodeLanguageLabel_Matlab = "Matlab";
  public const string CodeLanguageLabel_MoonScript = "MoonScript";
  public const string CodeLanguageLabel_Nim = "Nim";
  public const string CodeLanguageLabel_OCaml = "OCaml";
  public const string CodeLanguageLabel_ObjectiveC = "ObjectiveC";
  public const string CodeLanguageLabel_Octave = "Octave";
  public const string CodeLanguageLabel_Php = "PHP";
  public const string CodeLanguageLabel_Pascal = "Pascal";
  public const string CodeLanguageLabel_Perl = "Perl";
  public const string CodeLanguageLabel_Prolog = "Prolog";
  public const string CodeLanguageLabel_Python = "Python";
  public const string CodeLanguageLabel_Racket = "Racket";
  public const string CodeLanguageLabel_Ruby = "Ruby";
  public const string CodeLanguageLabel_Rust = "Rust";
  public const string CodeLanguageLabel_Sml = "SML";
  public const string CodeLanguageLabel_Sql = "SQL";
  public const string CodeLanguageLabel_Scala = "Scala";
  public const string CodeLanguageLabel_Scheme = "Scheme";
  public const string CodeLanguageLabel_Swift = "Swift";
  public const string CodeLanguageLabel_TypeScript = "TypeScript";
  public const string CodeLanguageLabel_Unknown = "unknown";
  public const string CodeLanguageLabel_VisualBasic = "VisualBasic";
  public const string CodeLanguageLabel_Xml = "XML";
  public const string CodeLanguageLabel_Yaml = "YAML";

  /// <summary>
  /// Gets <see cref="DocItemLabel"/> from string value.
  /// </summary>
  /// <param name="name">The string value.</param>
  /// <returns>The <see cref="DocItemLabel"/> instance.</returns>
  public static DocItemLabel ToDocItemLabel(string name)
  {
    // A string switch compares ordinally and case-sensitively, and a null name matches no case and
    // reaches the fallback instead of throwing. Example: "section_header" returns SectionHeader,
    // while "Section_Header" or "heading" returns Other.
    switch (name)
    {
      // These case literals duplicate the DocItemLabel_ constants above; keep each pair identical
      // when editing either list.
      case "caption": return DocItemLabel.Caption;
      case "chart": return DocItemLabel.Chart;
      case "footnote": return DocItemLabel.Footnote;
      case "formula": return DocItemLabel.Formula;
      case "list_item": return DocItemLabel.ListItem;
      case "page_footer": return DocItemLabel.PageFooter;
      case "page_header": return DocItemLabel.PageHeader;
      case "picture": return DocItemLabel.Picture;
      case "section_header": return DocItemLabel.SectionHeader;
      case "table": return DocItemLabel.Table;
      case "text": return DocItemLabel.Text;
      case "title": return DocItemLabel.Title;
      case "document_index": return DocItemLabel.DocumentIndex;
      case "code": return DocItemLabel.Code;
      case "checkbox_selected": return DocItemLabel.CheckboxSelected;
      case "checkbox_unselected": return DocItemLabel.CheckboxUnselected;
      case "form": return DocItemLabel.Form;
      case "key_value_region": return DocItemLabel.KeyValueRegion;
      case "grading_scale": return DocItemLabel.GradingScale;
      case "handwritten_text": return DocItemLabel.HandwrittenText;
      case "empty_value": return DocItemLabel.EmptyValue;
      case "paragraph": return DocItemLabel.Paragraph;
      case "reference": return DocItemLabel.Reference;
    }
    // Reached for null or any label string not listed above, so an unrecognised label yields Other
    // rather than an exception.
    return DocItemLabel.Other;
  }

  /// <summary>
  /// Gets <see cref="GroupLabel"/> from string value.
  /// </summary>
  /// <param name="name">The string value.</param>
  /// <returns>The <see cref="GroupLabel"/> instance.</returns>
  public static GroupLabel ToGroupLabel(string name)
  {
    // The same exact-match rule applies: "ordered_list" gives OrderedList, but "OrderedList" or
    // "ordered list" gives Other.
    switch (name)
    {
      // "unspecified" maps to the explicit Unspecified member, which stays distinct from the Other
      // fallback used for unrecognised strings.
      case "unspecified": return GroupLabel.Unspecified;
      case "list": return GroupLabel.List;
      case "ordered_list": return GroupLabel.OrderedList;
      case "chapter": return GroupLabel.Chapter;
      case "section": return GroupLabel.Section;
      case "sheet": return GroupLabel.Sheet;
      case "slide": return GroupLabel.Slide;
      case "form_area": return GroupLabel.FormArea;
      case "key_value_area": return GroupLabel.KeyValueArea;
      case "comment_section": return GroupLabel.CommentSection;
      case "inline": return GroupLabel.Inline;
      case "picture_area": return GroupLabel.PictureArea;
    }
    // Fallback for null and unlisted names.
    return GroupLabel.Other;
  }


  /// <summary>
  /// Gets <see cref="CodeLanguageLabel"/> from string value.
  /// </summary>
  /// <param name="name">The string value.</param>
  /// <returns>The <see cref="CodeLanguageLabel"/> instance.</returns>
  public static CodeLanguageLabel ToCodeLanguageLabel(string name)
  {
    // Case-sensitive matching matters more here because the values mix cases: "Python" gives
    // Python but "python" gives Other, and "bc" gives Bc while "BC" gives Other.
    switch (name)
    {
      // The cases follow the order of the constant list above; order does not affect the result
      // because every literal is distinct.
      case "Ada": return CodeLanguageLabel.Ada;
      case "Awk": return CodeLanguageLabel.Awk;
      case "Bash": return CodeLanguageLabel.Bash;
      case "bc": return CodeLanguageLabel.Bc;
      case "C": return CodeLanguageLabel.C;
      // Names with symbols, such as C# and C++, are matched as whole literal strings, and the
      // input is not normalised before comparison.
      case "C#": return CodeLanguageLabel.CSharp;
      case "C++": return CodeLanguageLabel.CPlusPlus;
      case "CMake": return CodeLanguageLabel.CMake;
      case "COBOL": return CodeLanguageLabel.Cobol;
      case "CSS": return CodeLanguageLabel.Css;
      case "Ceylon": return CodeLanguageLabel.Ceylon;
      case "Clojure": return CodeLanguageLabel.Clojure;
      case "Crystal": return CodeLanguageLabel.Crystal;
      case "Cuda": return CodeLanguageLabel.Cuda;
      case "Cython": return CodeLanguageLabel.Cython;
      case "D": return CodeLanguageLabel.D;
      case "Dart": return CodeLanguageLabel.Dart;
      case "dc": return CodeLanguageLabel.Dc;
      case "Dockerfile": return CodeLanguageLabel.Dockerfile;
      case "Elixir": return CodeLanguageLabel.Elixir;
      case "Erlang": return CodeLanguageLabel.Erlang;
      case "FORTRAN": return CodeLanguageLabel.Fortran;
      case "Forth": return CodeLanguageLabel.Forth;
      case "Go": return CodeLanguageLabel.Go;
      case "HTML": return CodeLanguageLabel.Html;
      case "Haskell": return CodeLanguageLabel.Haskell;
      case "Haxe": return CodeLanguageLabel.Haxe;
      case "Java": return CodeLanguageLabel.Java;
      case "JavaScript": return CodeLanguageLabel.JavaScript;
      case "JSON": return CodeLanguageLabel.Json;
      case "Julia": return CodeLanguageLabel.Julia;
      case "Kotlin": return CodeLanguageLabel.Kotlin;
      case "Lisp": return CodeLanguageLabel.Lisp;
      case "Lua": return CodeLanguageLabel.Lua;
      case "Matlab": return CodeLanguageLabel.Matlab;
      case "MoonScript": return CodeLanguageLabel.MoonScript;
      case "Nim": return CodeLanguageLabel.Nim;
      case "OCaml": return CodeLanguageLabel.OCaml;
      case "ObjectiveC": return CodeLanguageLabel.ObjectiveC;
      case "Octave": return CodeLanguageLabel.Octave;
      case "PHP": return CodeLanguageLabel.Php;
      case "Pascal": return CodeLanguageLabel.Pascal;
      case "Perl": return CodeLanguageLabel.Perl;
      case "Prolog": return CodeLanguageLabel.Prolog;
      case "Python": return CodeLanguageLabel.Python;
      case "Racket": return CodeLanguageLabel.Racket;
      case "Ruby": return CodeLanguageLabel.Ruby;
      case "Rust": return CodeLanguageLabel.Rust;
      case "SML": return CodeLanguageLabel.Sml;
      case "SQL": return CodeLanguageLabel.Sql;
      case "Scala": return CodeLanguageLabel.Scala;
      case "Scheme": return CodeLanguageLabel.Scheme;
      case "Swift": return CodeLanguageLabel.Swift;
      case "TypeScript": return CodeLanguageLabel.TypeScript;
      // "unknown" is a listed value and returns CodeLanguageLabel.Unknown. Only strings outside
      // this list, or null, return Other, so callers can tell a declared unknown language from an
      // unrecognised one.
      case "unknown": return CodeLanguageLabel.Unknown;
      case "VisualBasic": return CodeLanguageLabel.VisualBasic;
      case "XML": return CodeLanguageLabel.Xml;
      case "YAML": return CodeLanguageLabel.Yaml;
    }
    // Unlike the other two converters, this enum has both Unknown and Other, and different inputs
    // reach each of them.
    return CodeLanguageLabel.Other;
  }

}
