/*
 * Wraps an indirect object from an ObjectSoup as a pre-specified graphics state. Equality and
 * array building both defer to the IndirectObject base, so two instances are equal exactly when
 * the base comparison says so.
 */
using System;
using System.ComponentModel;
using WebAlvetor.ABCpdf14.Internal;
using static WebAlvetor.ABCpdf14.Internal.NObjectType;
using static WebAlvetor.ABCpdf14.Internal.ObjectMethod;

namespace WebAlvetor.ABCpdf12.Objects
{
	[Category("Component")]
	[Description("A pre-specified graphics state.")]
	public class GraphicsState : IndirectObject, IEquatable<GraphicsState>
	{
		internal GraphicsState(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects) { }

		[Category("Settings")]
		[Description("Test whether the two GraphicsStates are the same.")]
		public bool Equals(GraphicsState other) { return base.Equals(other); }

		internal new static GraphicsState[] MakeArray(int[] inIDs, ObjectSoup inObjects) { return MakeArray<GraphicsState>(inIDs, inObjects); }
	}
}
