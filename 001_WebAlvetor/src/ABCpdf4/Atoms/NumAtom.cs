/*
 * Wraps a native numeric atom and exposes it both as an integer and as a floating-point value. Num
 * reads and writes the AtomMethod.IntValue key of the wrapped mAtom, and Real reads and writes the
 * AtomMethod.DblValue key. The constructor overload decides which key gets filled: new NumAtom(3)
 * sets IntValue, while new NumAtom(3.0) sets DblValue.
 */
using System;
using WebAlvetor.ABCpdf14.Internal;
using System.ComponentModel;

namespace WebAlvetor.ABCpdf4.Atoms
{
	[CategoryAttribute("Component")]
	[DescriptionAttribute("An atom representing a numeric value.")]
	/// <include file='ABCdocsPdf.xml' path='atoms/NumAtom/*' />
	public sealed class NumAtom: Atom
	{
		internal NumAtom(WebAlvetor.ABCpdf14.Internal.NAtom inAtom): base(inAtom) {}

		[CategoryAttribute("Settings")]
		[DescriptionAttribute("Create a number atom.")]
		/// <include file='ABCdocsPdf.xml' path='atoms/NumAtom_New/*' />
		public NumAtom() 
		{ 
			// Creates the native atom without setting either value key.
			mAtom = NAtom.NewFromType(WebAlvetor.ABCpdf14.Internal.AtomType.Num);
		}

		[CategoryAttribute("Settings")]
		[DescriptionAttribute("Create a number atom from an integer.")]
		/// <include file='ABCdocsPdf.xml' path='atoms/NumAtom_New_1/*' />
		public NumAtom(int value) 
		{ 		
			mAtom = NAtom.NewFromType(WebAlvetor.ABCpdf14.Internal.AtomType.Num);
			mAtom.set_PropInt32(WebAlvetor.ABCpdf14.Internal.AtomMethod.IntValue, value);
			// Keeps this wrapper reachable until the native write on mAtom has returned.
			GC.KeepAlive(this);
		}

		[CategoryAttribute("Settings")]
		[DescriptionAttribute("Create a number atom from a floating point value.")]
		/// <include file='ABCdocsPdf.xml' path='atoms/NumAtom_New_2/*' />
		public NumAtom(double value) 
		{ 		
			mAtom = NAtom.NewFromType(WebAlvetor.ABCpdf14.Internal.AtomType.Num);
			mAtom.set_PropDouble(WebAlvetor.ABCpdf14.Internal.AtomMethod.DblValue, value);
			GC.KeepAlive(this);
		}
		 
		[CategoryAttribute("Settings")]
		[DescriptionAttribute("The integer value of the number.")]
		/// <include file='ABCdocsPdf.xml' path='atoms/NumAtom_Num/*' />
		public int Num 
		{
			get 
			{
				// The value read is passed back through XUtils.KeepAlive together with this,
				// matching the GC.KeepAlive call after each write.
				return XUtils.KeepAlive(this, mAtom.get_PropInt32(WebAlvetor.ABCpdf14.Internal.AtomMethod.IntValue));
			}
			set 
			{
				mAtom.set_PropInt32(WebAlvetor.ABCpdf14.Internal.AtomMethod.IntValue, value);
				GC.KeepAlive(this);
			}
		}

        [CategoryAttribute("Settings")]
        [DescriptionAttribute("The floating point value of the number.")]
        /// <include file='ABCdocsPdf.xml' path='atoms/NumAtom_Real/*' />
        public double Real
		{
			get 
			{
				// Reads the DblValue key rather than the IntValue key that Num uses.
				return XUtils.KeepAlive(this, mAtom.get_PropDouble(WebAlvetor.ABCpdf14.Internal.AtomMethod.DblValue));
			}
			set 
			{
				mAtom.set_PropDouble(WebAlvetor.ABCpdf14.Internal.AtomMethod.DblValue, value);
				GC.KeepAlive(this);
			}
		}
	}
}
