using System;

namespace WebAlvetor.ABCpdf14.Internal.PdfValidation;

/// <summary>
/// Optional equals None, so an item with no Required or Disallowed bit is optional.
/// </summary>
[Flags]
internal enum ItemFlags {
    None = 0,
    Optional = None,
    Required = 0x1,
    RequiredMask = Required,  //Useful as a starting point, negated, for else-if behaviour
    Disallowed = 0x2,
    IsRef = 0x4,
    IsNotRef = 0x8,
    IsTreeRoot = 0x10,
    IsTreeChild = 0x20,
    IsTreeParent = 0x40,
    IsTreeSibling = 0x80,
    IsTreeLeaf = 0x100,
    IsTreeLeafCount = 0x200,

    /// <summary>
    /// Zero value, so it names the state where neither inheritance bit is set.
    /// </summary>
    TreeInheritanceNone = 0, //Useful for writing 'flags &~ TreeInheritance'
    TreeChildInherited = 0x400, //When tree child is lacking this is equivalent of having match
    TreeChildInheritedOnly = 0x800, //Shortcut matches from root 
    /// <summary>
    /// Equals 0xC00, both inheritance bits together.
    /// </summary>
    TreeInherited = TreeChildInherited | TreeChildInheritedOnly, //Value preferred on first pass
    TreeInheritanceMask = TreeInherited, //Useful for negating 'flags'

    /// <summary>
    /// Set outside every mask above, so masking leaves it untouched.
    /// </summary>
    AbortIfInvalid = 0x1000,
    MatchCreated = 0x2000,
    Obsolete = 0x4000
}
