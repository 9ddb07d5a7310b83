using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;
namespace WebAlvetor.ABCpdf11.Elements
{
	/// <summary>Represents a color element.</summary>
	public class ColorElement : Element
	{
		/// <summary>Creates a new instance.</summary>
		public ColorElement()
		{
		}
		/// <summary>Creates a new instance.</summary>
		/// <param name="atom">Underlying <see cref="WebAlvetor.ABCpdf11.Atoms"/> atom.</param>
		/// <param name="host">Host <see cref="IndirectObject"/> object.</param>
		public ColorElement(Atom atom, IndirectObject host) : this()
		{
			if (!Assign(atom, host)) throw new ArgumentException(am.GetString(1512992882));
		}
		/// <summary>Creates a new instance.</summary>
		/// <param name="obj">Underlying <see cref="WebAlvetor.ABCpdf11.Objects"/> object.</param>
		public ColorElement(IndirectObject obj) : this()
		{
			if (!Assign(obj)) throw new ArgumentException(am.GetString(1512992830));
		}
		/// <summary>Creates a new instance.</summary>
		/// <param name="relation">Relation used to determine the host object.</param>
		/// <param name="options">Indirection to use when creating underlying object.</param>
		public ColorElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}
		protected override void Create(IndirectObject host)
		{
			// Color elements are created as an empty array, unlike the dictionary-based collection
			// wrappers.
			Assign(new ArrayAtom(), host);
		}
		/// <summary>Assigns the underlying atom and host.</summary>
		public override bool Assign(Atom atom, IndirectObject host)
		{
			// Only array atoms are accepted, so Components can always wrap Atom directly.
			return base.Assign(atom, host) && Atom is ArrayAtom;
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] private AtomicArrayElement<double> mComponents = null;
		public IList<double> Components
		{
			get
			{
				if (this.mComponents == null)
				{
					this.mComponents = new AtomicArrayElement<double>(Atom, Host);
					if (this.mComponents != null) this.mComponents.AtomicTypes = AtomicTypes.Numbers;
				}
				return this.mComponents;
			}
			set
			{
				// Touching the getter builds the wrapper first; the null check after it guards the
				// case where none could be made.
				if (this.mComponents == null) { var tmp = Components; }
				if (this.mComponents == null) return;
				// Assigning replaces all components in place; a null value leaves the array empty
				// rather than removing it.
				this.mComponents.Clear();
				if (value != null) foreach (var item in value) this.mComponents.Add(item);
			}
		}
		public XColor GetColor()
		{
			// Forces the component wrapper to exist before it is enumerated.
			var tmp = Components;
			var value = new XColor();
			(value).ColorSpace = ColorOperatorType.ColorSpace;
			value.Components.Clear();
			foreach (var c in Components) value.Components.Add(c);
			return value;
		}
		public XColor SetColor(XColor color)
		{
			// Only the components are stored; the color space of the given color is not recorded
			// in the array.
			Components = color.Components;
			return color;
		}
	}
}
