/*
 * Represents the top-level bookmark: it wraps an indirect object of an object soup through the
 * Bookmark base, builds arrays of itself from object IDs and compares equal using the base
 * equality.
 */
using System;
using System.Runtime.InteropServices;
using System.ComponentModel;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Atoms;

namespace WebAlvetor.ABCpdf14.Objects
{
    /// <summary>
    /// The top level outline item.
    /// </summary>
    [Guid("9CB59054-72AE-4597-A402-DBBD98A3EAC5"), ComVisible(true), ClassInterface(ClassInterfaceType.None), ComDefaultInterface(typeof(Internal.IBookmark)), Category("Component"), Description("The top level outline item.")]
    public class Outline : Bookmark, IEquatable<Outline>
    {
        internal Outline(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects) { }

        /// <summary>
        /// Builds one Outline for each ID in inIDs against inObjects through the shared
        /// IndirectObject factory.
        /// </summary>
        internal static Outline[] MakeArray(int[] inIDs, ObjectSoup inObjects)
        {
            return IndirectObject.MakeArray<Outline>(inIDs, inObjects);
        }

        /// <summary>
        /// Test whether the two Outlines are the same.
        /// </summary>
        [Category("Settings"), Description("Test whether the two Outlines are the same.")]
        public bool Equals(Outline other)
        {
            // Equality follows the Bookmark base rules, since Outline declares no fields of its
            // own to compare.
            return base.Equals(other);
        }
    }
}
