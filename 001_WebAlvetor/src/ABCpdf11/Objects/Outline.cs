/*
 * Outline stands for the top-level bookmark of an object soup, adding only a typed array factory
 * and an equality test to what Bookmark already provides.
 */
using System;
using System.ComponentModel;
using System.Security.Cryptography.X509Certificates;
using WebAlvetor.ABCpdf11;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;
using WebAlvetor.ABCpdf11.Operations;
using WebAlvetor.ABCpdf11.Forms;

namespace WebAlvetor.ABCpdf11.Objects
{
	/// <summary>
	/// The top level outline item.
	/// </summary>
	[Category("Component")]
	[Description("The top level outline item.")]
	public class Outline : Bookmark, IEquatable<Outline>
	{
        /// <summary>
        /// Hands the native object and soup straight to Bookmark; Outline keeps no state of its
        /// own.
        /// </summary>
        internal Outline(WebAlvetor.ABCpdf14.Internal.NIndirectObject inIndirectObject, ObjectSoup objects)
            : base(inIndirectObject, objects)
        {
        }

        /// <summary>
        /// Turns each ID in inIDs into an Outline through the generic IndirectObject helper.
        /// </summary>
        internal static Outline[] MakeArray(int[] inIDs, ObjectSoup inObjects)
        {
            return IndirectObject.MakeArray<Outline>(inIDs, inObjects);
        }

        /// <summary>
        /// Test whether the two Outlines are the same.
        /// </summary>
        [Category("Settings")]
        [Description("Test whether the two Outlines are the same.")]
        public bool Equals(Outline other)
        {
            // The cast picks the Bookmark overload, so two Outlines compare exactly as Bookmarks
            // do.
            return base.Equals((Bookmark)other);
        }
	}
}
