using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

using NetAtom = WebAlvetor.ABCpdf13.Atoms.Atom;
using NetIndirectObject = WebAlvetor.ABCpdf13.Objects.IndirectObject;
using NetStringAtom = WebAlvetor.ABCpdf13.Atoms.StringAtom;

namespace WebAlvetor.ABCpdf13.Elements
{
	/// <summary>
	/// StringFileSpecificationElement class.
	/// </summary>
	/// <remarks>
	/// File specification element which uses a string object.
	/// </remarks>
	[ComVisible(false), EditorBrowsable(EditorBrowsableState.Never)]
	public class StringFileSpecificationElement : FileSpecificationElement
	{
		#region Construction

		/// <summary>
		/// Default constructor.
		/// </summary>
		/// <remarks>This constructor initializes an empty incompletely defined instance.</remarks>
		public StringFileSpecificationElement()
		{
		}

		/// <summary>
		/// Partial implementation of Element.Assign.
		/// </summary>
		/// <param name="atom">The element atom to wrap.</param>
		/// <param name="host">The host doc the element belongs to.</param>
		public StringFileSpecificationElement(NetAtom atom, NetIndirectObject host) : this()
		{
			if (!Assign(atom, host))
			{
				throw new ArgumentException(Localize.A_0004);
			}
		}

		/// <summary>
		/// Partial implementation of Element.Assign.
		/// </summary>
		/// <param name="obj">An indirect object referring to the element.</param>
		public StringFileSpecificationElement(NetIndirectObject obj) : this()
		{
			if (!Assign(obj))
			{
				throw new ArgumentException(Localize.A_0003);
			}
		}

		/// <summary>
		/// Partial definition of Element.Create.
		/// </summary>
		/// <param name="host">The host doc for the element.</param>
		protected override void Create(NetIndirectObject host) => Assign(new NetStringAtom(), host);

		/// <summary>
		/// Partial implementation of Element.Assign.
		/// </summary>
		/// <param name="atom">The atom proposed by a caller.</param>
		/// <param name="host">The host doc for the element.</param>
		/// <returns>If the element supports the atom type, true; otherwise, false.</returns>
		public override bool Assign(NetAtom atom, NetIndirectObject host) => base.Assign(atom, host) && Atom is NetStringAtom;

		/// <summary>
		/// Implementation of Element.Element(Element, CreationOptions).
		/// </summary>
		/// <param name="relation">The element which will be the parent of the new element.</param>
		/// <param name="options">The creation options.</param>
		public StringFileSpecificationElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			// Only the explicit options change the flag; Default keeps the flag set at
			// construction, and that happens before Create builds the atom.
			if (CreationOptions.Indirect == options)
			{
				Indirect = true;
			}
			else if (CreationOptions.Direct == options)
			{
				Indirect = false;
			}
			Create(relation.Host);
		}

		#endregion

		#region Params

		/// <summary>
		/// Getter/Setter for StringFileSpecificationElement's EntryString parameter.
		/// </summary>
		public string EntryString
		{
			// The text is read from and written to the string atom directly, so it is the whole
			// file specification and has no cache to clear.
			get => StringAtom.Text;
			set => StringAtom.Text = value;
		}

		#endregion
	}
}
