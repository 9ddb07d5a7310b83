#region Using

using System.Collections.Generic;

#endregion

namespace WebAlvetor.ABCpdf14.Internal.Drawing {
	/// <summary>
	/// <para>
	/// A GDI+ emulation implemented for ABCpdf purposes. This in no way reproduces the functionality of GDI+, is not as stable, and is not as accurate. Among other things, a BlendV is an object that describes blending shapes.
	/// </para>
	/// </summary>
	internal class BlendV {
		/// <summary>
		/// <para>
		/// A GDI+ emulation implemented for ABCpdf purposes. This in no way reproduces the functionality of GDI+, is not as stable, and is not as accurate. See the members of this class for details.
		/// </para></summary>
		public BlendV() : this(1) {
		}
		/// <summary>
		/// <para>
		/// A GDI+ emulation implemented for ABCpdf purposes. This in no way reproduces the functionality of GDI+, is not as stable, and is not as accurate. See the members of this class for details.
		/// </para><para>
		/// Instantiates a blend with the specified number of factors.
		/// </para>
		/// </summary>
		public BlendV(int count) {
			// A zero count gives two empty arrays with no first factor set; a negative count
			// throws when the arrays are allocated.
			Factors=new double[count];
			Positions=new double[count];
			// Only the first factor is set to 1, so the default one-entry blend has factor 1 at
			// position 0.
			if(count>0) Factors[0]=1;
		}
		/// <summary>
		/// <para>
		/// A GDI+ emulation implemented for ABCpdf purposes. This in no way reproduces the functionality of GDI+, is not as stable, and is not as accurate. See the members of this class for details.
		/// </para>
		/// </summary>
		public override bool Equals(object obj) {
			// Two blends are equal only when both their factor arrays and their position arrays
			// compare equal; any non-BlendV argument gives false.
			BlendV other=obj as BlendV;
			if(other==null) return false;
			if(!EqualityUtils.ArraysEqual(Factors,other.Factors)) return false;
			if(!EqualityUtils.ArraysEqual(Positions,other.Positions)) return false;
			return true;
		}
		/// <summary>
		/// <para>
		/// A GDI+ emulation implemented for ABCpdf purposes. This in no way reproduces the functionality of GDI+, is not as stable, and is not as accurate. See the members of this class for details.
		/// </para>
		/// </summary>
		public override int GetHashCode() {
			int hashcode=0;
			// Both arrays are folded into one hash in the same order Equals compares them, keeping
			// equal blends on equal hash codes.
			NumAlgorithm.CombineHash(ref hashcode,(IEnumerable<double>)Factors);
			NumAlgorithm.CombineHash(ref hashcode,(IEnumerable<double>)Positions);
			return hashcode;
		}
		/// <summary>
		/// The parameterless constructor first builds one-entry arrays, which the initializer then
		/// replaces with copies of this blend's arrays, so a clone never shares arrays with its
		/// source.
		/// </summary>
		public BlendV Clone() { return new BlendV {
			Factors=ListUtil.NewArrayOrNull(Factors),
			Positions=ListUtil.NewArrayOrNull(Positions)
		}; }
		public double[] Factors,Positions;
	}
}
