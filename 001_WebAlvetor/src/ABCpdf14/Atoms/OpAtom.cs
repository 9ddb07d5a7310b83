/*
 * OpAtom wraps a native atom of operator type, exposes its Text, and offers static helpers that
 * find operator atoms in an ArrayAtom and work out which atoms just before an operator are its
 * operands. Operand lookup runs in two steps: GetKind maps the operator text to a ParameterKind,
 * then the private GetParameters dispatches on that kind. It reports either one operand through
 * the out parameters or several through the ref arrays. A ref array passed as null means "fill
 * this in", and a non-null one (usually a shared empty array) means that output is not wanted.
 * GC.KeepAlive calls keep each wrapper reachable until the native call that uses its mAtom has
 * returned.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf14.Atoms {

/// <summary>
/// An atom which represents a content stream operator.
/// </summary>
[Category("Component")]
[Description("An atom which represents a content stream operator.")]
[System.Diagnostics.DebuggerDisplay("{ToString()}")]
public sealed class OpAtom
	:Atom,IEquatable<OpAtom>,IComparable<OpAtom>
{

	internal OpAtom(NAtom inAtom)
		:base(inAtom)
	{
	}

	/// <summary>
	/// Create an operator atom.
	/// </summary>
	[Category("Settings")]
	[Description("Create an operator atom.")]
	public OpAtom()
	{
		mAtom=NAtom.NewFromType(AtomType.Op);
	}

	/// <summary>
	/// Create an operator atom for a string.
	/// </summary>
	[Category("Settings")]
	[Description("Create an operator atom for a string.")]
	public OpAtom(string value)
	{
		mAtom=NAtom.NewFromType(AtomType.Op);
		// A null value skips the setter, so the text stays whatever NewFromType gave the new atom.
		if (value!=null)
			mAtom.set_PropString(AtomMethod.Text,0,value);
		GC.KeepAlive(this);
	}

	/// <summary>
	/// The text of the operator.
	/// </summary>
	[Category("Settings")]
	[Description("The text of the operator.")]
	public string Text {
		get{return XUtils.KeepAlive(this,mAtom.get_PropString(AtomMethod.Text,0));}
		set{
			mAtom.set_PropString(AtomMethod.Text,0,value);
			GC.KeepAlive(this);
		}
	}

	/// <summary>
	/// Test whether the two OpAtoms are the same.
	/// </summary>
	[Category("Settings")]
	[Description("Test whether the two OpAtoms are the same.")]
	public bool Equals(OpAtom other)
	{
		return base.Equals((Atom)other);
	}

	/// <summary>
	/// Compare the two OpAtoms for ordering.
	/// </summary>
	public int CompareTo(OpAtom other)
	{
		return base.CompareTo(other);
	}

	/// <summary>
	/// Finds all the OpAtom entries in an array.
	/// </summary>
	[Category("Settings")]
	[Description("Finds all the OpAtom entries in an array.")]
	public static IList<Tuple<string,int>> Find(ArrayAtom array)
	{
		IList<Tuple<string,int>> retVal=ObjectUtils.FindOpAtoms(array.mAtom,null);
		// Keeps the array wrapper alive until FindOpAtoms has finished reading its native atom.
		GC.KeepAlive(array);
		return retVal;
	}

	/// <summary>
	/// Finds all the OpAtom entries in an array.
	/// </summary>
	[Category("Settings")]
	[Description("Finds all the OpAtom entries in an array.")]
	public static IList<Tuple<string,int>> Find(ArrayAtom array,params string[] names)
	{
		IList<Tuple<string,int>> retVal=ObjectUtils.FindOpAtoms(array.mAtom,names);
		GC.KeepAlive(array);
		return retVal;
	}

	/// <summary>
	/// The shared zero-length arrays are non-null markers: passed by ref, they tell GetParameters
	/// that an output is not wanted, because the multi-operand branches only allocate an output
	/// whose ref is null.
	/// </summary>
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	static readonly Atom[] EmptyAtoms=new Atom[0];
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	static readonly int[] EmptyIndices=new int[0];
	/// <summary>
	/// Finds parameters for an operator atom preceding a given index.
	/// </summary>
	public static Atom GetParameter(ArrayAtom array,int index)
	{
		// Both ref outputs are markers, so multi-operand kinds stop at once and leave retVal null.
		// Only Name, Num, String and Array kinds can give a result, and a wrong-typed predecessor
		// also gives null.
		Atom retVal=null;
		Atom[] tempRetVal=EmptyAtoms;
		int tempRetIdx=-1;
		int[] tempRet2=EmptyIndices;
		// atoms[index] must be an OpAtom, or the cast inside GetParameters throws
		// InvalidCastException.
		GetParameters((IList<Atom>)array,index,false,out retVal,ref tempRetVal,out tempRetIdx,ref tempRet2);
		return retVal;
	}

	public static Atom[] GetParameters(ArrayAtom array,int index)
	{
		// Casts the array to IList<Atom> so the shared internal overload can index into it.
		return GetParameters((IList<Atom>)array,index);
	}

	/// <summary>
	/// Finds the parameters for an operator atom preceding a given index and returns an array of those parameters.
	/// </summary>
	internal static Atom[] GetParameters(IList<Atom> array,int index)
	{
		Atom retVal=null;
		// A null atom output asks for the operands, and EmptyIndices says their indices are not
		// needed.
		Atom[] tempRetVal=null;
		int tempRetIdx=-1;
		int[] tempRet2=EmptyIndices;
		GetParameters(array,index,false,out retVal,ref tempRetVal,out tempRetIdx,ref tempRet2);
		// A single operand is wrapped in a one-element array. Otherwise the multi-operand result
		// is returned, which stays null when nothing matched or the kind is Unknown. None kinds
		// return the empty array.
		if(retVal==null)
			return tempRetVal;
		return new Atom[]{retVal};
	}

	/// <summary>
	/// Finds parameters for an operator atom preceding a given index and returns the index of the first parameter.
	/// </summary>
	internal static int GetParameterIndex(ArrayAtom array,int index)
	{
		Atom retVal=null;
		Atom[] tempRetVal=EmptyAtoms;
		int tempRetIdx=-1;
		int[] tempRet2=EmptyIndices;
		GetParameters((IList<Atom>)array,index,false,out retVal,ref tempRetVal,out tempRetIdx,ref tempRet2);
		// Gives -1 for multi-operand kinds, unknown operators or a wrong-typed predecessor.
		return tempRetIdx;
	}

	/// <summary>
	/// Finds the parameters for an operator atom preceding a given index and returns an array of the indices of those parameters.
	/// </summary>
	internal static int[] GetParameterIndices(ArrayAtom array,int index)
	{
		Atom retVal=null;
		Atom[] tempRetVal=EmptyAtoms;
		int tempRetIdx=-1;
		// Here only indices are requested. For example, a Num2 operator at index 4 with numbers at
		// 2 and 3 yields {2,3}; if either is not a NumAtom the result is null.
		int[] tempRet2=null;
		GetParameters((IList<Atom>)array,index,false,out retVal,ref tempRetVal,out tempRetIdx,ref tempRet2);
		if(tempRetIdx<0)
			return tempRet2;
		return new int[]{tempRetIdx};
	}

	/// <summary>
	/// Each kind names the operand shape that must come right before the operator. Num2 to Num6
	/// need exactly that many numbers. Color takes a run of numbers of any length, and
	/// ColorWithName takes the same run optionally followed by a name. ArrayNum, NameOperand,
	/// NameNum and NumNumString need fixed sequences of types.
	/// </summary>
	enum ParameterKind {
		Unknown,
		None,
		Name,
		Num,
		String,
		Array,
		ArrayNum,
		NameOperand,
		NameNum,
		NumNumString,
		Num2,
		Num3,
		Num4,
		Num6,
		Color,
		ColorWithName
	}

	/// <summary>
	/// Switches on length, then on one character, so that at most a few full string comparisons are
	/// made. Any text of another length, including an empty string, or with no matching case gives
	/// Unknown.
	/// </summary>
	static ParameterKind GetKind(string name)
	{
		switch(name.Length) {
			case 1:
				switch(name[0]) {
					case 'B': case 'F': case 'Q': case 'S': case 'W':
					case 'b': case 'f': case 'h': case 'n': case 'q': case 's':
						return ParameterKind.None;
					case 'G': case 'J': case 'M': case 'g': case 'i': case 'j': case 'w':
						return ParameterKind.Num;
					case '\'':
						return ParameterKind.String;
					case '"':
						return ParameterKind.NumNumString;
					case 'd':
						return ParameterKind.ArrayNum;
					case 'l': case 'm':
						return ParameterKind.Num2;
					case 'K': case 'k': case 'v': case 'y':
						return ParameterKind.Num4;
					case 'c':
						return ParameterKind.Num6;
				}
				break;
			case 2:
				// Two-character names are grouped by their second character before the full
				// comparison.
				switch(name[1]) {
					case '*':
						if(name==am.bkj(1512966245) || name==am.bkj(1512966258) || name==am.bkj(1512966219) || name==am.bkj(1512966208) || name==am.bkj(1512966233))
							return ParameterKind.None;
						break;
					case '0':
						if(name==am.bkj(1512966504))
							return ParameterKind.Num2;
						break;
					case '1':
						if(name==am.bkj(1512966432))
							return ParameterKind.Num6;
						break;
					case 'C':
						if(name==am.bkj(1512966457))
							return ParameterKind.Color;
						break;
					case 'D':
						if(name==am.bkj(1512966526))
							return ParameterKind.Num2;
						break;
					case 'G':
						if(name==am.bkj(1512966519))
							return ParameterKind.Num3;
						break;
					case 'J':
						if(name==am.bkj(1512966554))
							return ParameterKind.Array;
						break;
					case 'L':
						if(name==am.bkj(1512966569))
							return ParameterKind.Num;
						break;
					case 'P':
						if(name==am.bkj(1512966631))
							return ParameterKind.Name;
						if(name==am.bkj(1512966652))
							return ParameterKind.NameOperand;
						break;
					case 'S':
						if(name==am.bkj(1512966154))
							return ParameterKind.Name;
						break;
					case 'T':
						if(name==am.bkj(1512966230) || name==am.bkj(1512966191))
							return ParameterKind.None;
						break;
					case 'X':
						if(name==am.bkj(1512966180) || name==am.bkj(1512966205))
							return ParameterKind.None;
						break;
					case 'c':
						if(name==am.bkj(1512966619))
							return ParameterKind.Num;
						if(name==am.bkj(1512966608))
							return ParameterKind.Color;
						break;
					case 'd':
						if(name==am.bkj(1512966497))
							return ParameterKind.Num2;
						break;
					case 'e':
						if(name==am.bkj(1512966469))
							return ParameterKind.Num4;
						break;
					case 'f':
						if(name==am.bkj(1512966547))
							return ParameterKind.NameNum;
						break;
					case 'g':
						if(name==am.bkj(1512966476))
							return ParameterKind.Num3;
						break;
					case 'h':
						if(name==am.bkj(1512966594))
							return ParameterKind.Name;
						break;
					case 'i':
						if(name==am.bkj(1512966645))
							return ParameterKind.Name;
						break;
					case 'j':
						if(name==am.bkj(1512966541))
							return ParameterKind.String;
						break;
					case 'm':
						if(name==am.bkj(1512966482) || name==am.bkj(1512966443))
							return ParameterKind.Num6;
						break;
					case 'o':
						if(name==am.bkj(1512966638))
							return ParameterKind.Name;
						break;
					case 'r':
						if(name==am.bkj(1512966566))
							return ParameterKind.Num;
						break;
					case 's':
						if(name==am.bkj(1512966147) || name==am.bkj(1512966168))
							return ParameterKind.Name;
						if(name==am.bkj(1512966161))
							return ParameterKind.Num;
						break;
					case 'w':
						if(name==am.bkj(1512966591))
							return ParameterKind.Num;
						break;
					case 'z':
						if(name==am.bkj(1512966580))
							return ParameterKind.Num;
						break;
				}
				break;
			case 3:
				// Three-character names are grouped by their first character.
				switch(name[0]) {
					case 'B':
						if(name==am.bkj(1512966405))
							return ParameterKind.Name;
						if(name==am.bkj(1512966419))
							return ParameterKind.NameOperand;
						break;
					case 'E':
						if(name==am.bkj(1512966415))
							return ParameterKind.None;
						break;
					case 'S':
						if(name==am.bkj(1512967913))
							return ParameterKind.ColorWithName;
						break;
					case 's':
						if(name==am.bkj(1512967911))
							return ParameterKind.ColorWithName;
						break;
				}
				break;
		}
		return ParameterKind.Unknown;
	}

	static void GetParameters(IList<Atom> atoms,int index,bool includeOtherInsertedParameters,out Atom singleAtom,ref Atom[] multipleAtoms,out int singleIndex,ref int[] multipleIndex)
	{
		// Only the single outputs are reset here. The ref arrays keep the caller's values unless a
		// branch fills them, which is how the "not wanted" markers survive.
		singleAtom=null;
		singleIndex=-1;
		string name=((OpAtom)atoms[index]).Text;
		// Null operator text leaves every output as it was.
		if(name==null)
			return;
		ParameterKind kind=GetKind(name);
		switch(kind) {
			case ParameterKind.None:
				// These assignments overwrite even a null request, so callers get empty arrays
				// rather than null for operators without operands.
				multipleAtoms=EmptyAtoms;
				multipleIndex=EmptyIndices;
				return;
			case ParameterKind.Name:
				// Only the atom immediately before the operator is examined. If it has the wrong
				// type, or the operator is first in the array, the result is null and -1.
				singleAtom=index>0?atoms[index-1] as NameAtom:null;
				singleIndex=singleAtom!=null?index-1:-1;
				return;
			case ParameterKind.Num:
				singleAtom=index>0?atoms[index-1] as NumAtom:null;
				singleIndex=singleAtom!=null?index-1:-1;
				return;
			case ParameterKind.String:
				singleAtom=index>0?atoms[index-1] as StringAtom:null;
				singleIndex=singleAtom!=null?index-1:-1;
				return;
			case ParameterKind.Array: {
				if(index<=0)
					return;
				ArrayAtom array=atoms[index-1] as ArrayAtom;
				// With includeOtherInsertedParameters, the array counts only if every element is a
				// NumAtom or StringAtom. Every caller in this class passes false, so the check is
				// skipped there.
				if(array!=null && includeOtherInsertedParameters) {
					for(int n=0;n<array.Count;n++) {
						Atom temp=array[n];
						if(!(temp is NumAtom) && !(temp is StringAtom)) {
							array=null;
							break;
						}
					}
				}
				singleAtom=array;
				singleIndex=singleAtom!=null?index-1:-1;
				return;
			}
			case ParameterKind.ArrayNum: {
				// Returns early when both outputs are non-null, because the caller then wants
				// neither.
				if(index<=1 || (multipleAtoms!=null && multipleIndex!=null))
					return;
				ArrayAtom arrayA=atoms[index-2] as ArrayAtom;
				NumAtom numA=atoms[index-1] as NumAtom;
				if(arrayA!=null && includeOtherInsertedParameters) {
					for(int n=0;n<arrayA.Count;n++) {
						if(!(arrayA[n] is NumAtom)) {
							arrayA=null;
							break;
						}
					}
				}
				if(arrayA==null || numA==null)
					return;
				// For an operator at index 5, the array at 3 and the number at 4 give indices
				// {3,4}.
				SetOperands(index,ref multipleAtoms,ref multipleIndex,arrayA,numA);
				return;
			}
			case ParameterKind.NameOperand: {
				if(index<=1 || (multipleAtoms!=null && multipleIndex!=null))
					return;
				NameAtom nameC=atoms[index-2] as NameAtom;
				Atom atomC=atoms[index-1];
				// The second operand may be either a NameAtom or a DictAtom; anything else gives
				// no result.
				if(nameC==null || (!(atomC is NameAtom) && !(atomC is DictAtom)))
					return;
				SetOperands(index,ref multipleAtoms,ref multipleIndex,nameC,atomC);
				return;
			}
			case ParameterKind.NameNum: {
				if(index<=1 || (multipleAtoms!=null && multipleIndex!=null))
					return;
				NameAtom nameD=atoms[index-2] as NameAtom;
				NumAtom numD=atoms[index-1] as NumAtom;
				if(nameD==null || numD==null)
					return;
				SetOperands(index,ref multipleAtoms,ref multipleIndex,nameD,numD);
				return;
			}
			case ParameterKind.NumNumString: {
				if(index<=2 || (multipleAtoms!=null && multipleIndex!=null))
					return;
				NumAtom numE=atoms[index-3] as NumAtom;
				NumAtom numEa=atoms[index-2] as NumAtom;
				StringAtom stringE=atoms[index-1] as StringAtom;
				if(numE==null || numEa==null || stringE==null)
					return;
				SetOperands(index,ref multipleAtoms,ref multipleIndex,numE,numEa,stringE);
				return;
			}
			case ParameterKind.Num2:
			case ParameterKind.Num3:
			case ParameterKind.Num4:
			case ParameterKind.Num6: {
				if(multipleAtoms!=null && multipleIndex!=null)
					return;
				// Maps the kind to its exact operand count, with Num6 as the fallback.
				int count=kind==ParameterKind.Num2?2:kind==ParameterKind.Num3?3:kind==ParameterKind.Num4?4:6;
				GetNumParameters(atoms,index,count,ref multipleAtoms,ref multipleIndex);
				return;
			}
			case ParameterKind.Color:
			case ParameterKind.ColorWithName:
				GetColorParameters(atoms,index,kind==ParameterKind.ColorWithName,ref multipleAtoms,ref multipleIndex);
				return;
		}
	}

	/// <summary>
	/// Fills only the outputs that are still null. Indices count back from the operator: with index
	/// 7 and three operands they are 4, 5 and 6.
	/// </summary>
	static void SetOperands(int index,ref Atom[] multipleAtoms,ref int[] multipleIndex,params Atom[] operands)
	{
		if(multipleAtoms==null)
			multipleAtoms=operands;
		if(multipleIndex!=null)
			return;
		multipleIndex=new int[operands.Length];
		for(int n=0;n<operands.Length;n++)
			multipleIndex[n]=index-operands.Length+n;
	}

	/// <summary>
	/// Walks backward from the operator and collects contiguous NumAtoms, stopping at the first
	/// non-number or the array start. With withName, a NameAtom just before the operator is taken
	/// first. For [1, 0.5, 0, /P, op] with op at 4, this collects indices 3,2,1,0, which are
	/// reversed to {0,1,2,3}.
	/// </summary>
	static void GetColorParameters(IList<Atom> atoms,int index,bool withName,ref Atom[] multipleAtoms,ref int[] multipleIndex)
	{
		if(index<=0 || (multipleAtoms!=null && multipleIndex!=null))
			return;
		List<Atom> atomsF=(multipleAtoms==null?new List<Atom>():null);
		List<int> indexF=(multipleIndex==null?new List<int>():null);
		int end=index;
		if(withName) {
			NameAtom pattern=atoms[end-1] as NameAtom;
			if(pattern!=null) {
				if(atomsF!=null) atomsF.Add(pattern);
				if(indexF!=null) indexF.Add(end-1);
				end--;
			}
		}
		for(int n=1;n<=end;n++) {
			NumAtom num=atoms[end-n] as NumAtom;
			if(num==null) break;
			if(atomsF!=null) atomsF.Add(num);
			if(indexF!=null) indexF.Add(end-n);
		}
		// An output is set only when something was found. Otherwise it keeps its prior value,
		// which is null when it was requested.
		if(atomsF!=null && atomsF.Count>0) {
			atomsF.Reverse();
			multipleAtoms=atomsF.ToArray();
		}
		if(indexF!=null && indexF.Count>0) {
			indexF.Reverse();
			multipleIndex=indexF.ToArray();
		}
	}

	/// <summary>
	/// Needs exactly count atoms before index. With fewer, the outputs are left untouched.
	/// </summary>
	static void GetNumParameters(IList<Atom> atoms,int index,int count,ref Atom[] multipleAtoms,ref int[] multipleIndex)
	{
		if(index<count)
			return;
		if(multipleAtoms==null)
			multipleAtoms=new Atom[count];
		if(multipleIndex==null)
			multipleIndex=new int[count];
		for(int n=0;n<count;n++) {
			Atom num=atoms[index-count+n] as NumAtom;
			if(num==null) {
				// On the first non-number, every requested output becomes null. The zero-length
				// marker arrays fail the length tests, so they are kept; when indices are not
				// wanted, the loop just breaks.
				if(n<multipleAtoms.Length)
					multipleAtoms=null;
				if(n>=multipleIndex.Length)
					break;
				multipleIndex=null;
				return;
			}
			// The length checks stop writes into the zero-length marker arrays.
			if(n<multipleAtoms.Length)
				multipleAtoms[n]=num;
			if(n<multipleIndex.Length)
				multipleIndex[n]=index-count+n;
		}
	}
}

}
