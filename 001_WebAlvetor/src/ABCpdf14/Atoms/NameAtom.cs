using System;
using System.ComponentModel;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf14.Atoms {
/// <summary>
/// An atom representing a name.
/// </summary>
[Category("Component")]
[Description("An atom representing a name.")]
[System.Diagnostics.DebuggerDisplay("{ToString()}")]
public sealed class NameAtom
	:Atom,IEquatable<NameAtom>,IComparable<NameAtom>
{

	internal NameAtom(NAtom inAtom)
		:base(inAtom)
	{
	}

	/// <summary>
	/// Create a name atom.
	/// </summary>
	[Category("Settings")]
	[Description("Create a name atom.")]
	public NameAtom()
	{
		mAtom=NAtom.NewFromType(AtomType.Name);
	}

	/// <summary>
	/// Create a name atom from a string.
	/// </summary>
	[Category("Settings")]
	[Description("Create a name atom from a string.")]
	public NameAtom(string value)
	{
		mAtom=NAtom.NewFromType(AtomType.Name);
		mAtom.set_PropString(AtomMethod.Name,0,value);
		// Keeps this wrapper alive until the native call on mAtom has finished.
		GC.KeepAlive(this);
	}

	/// <summary>
	/// The text of the name.
	/// </summary>
	[Category("Settings")]
	[Description("The text of the name.")]
	public string Text {
		get{return XUtils.KeepAlive(this,mAtom.get_PropString(AtomMethod.Name,0));}
		set{
			mAtom.set_PropString(AtomMethod.Name,0,value);
			GC.KeepAlive(this);
		}
	}

	/// <summary>
	/// Test whether the two NameAtoms are the same.
	/// </summary>
	[Category("Settings")]
	[Description("Test whether the two NameAtoms are the same.")]
	public bool Equals(NameAtom other)
	{
		return base.Equals((Atom)other);
	}

	/// <summary>
	/// Compare the two NameAtoms for ordering.
	/// </summary>
	public int CompareTo(NameAtom other)
	{
		return base.CompareTo(other);
	}

	/// <summary>
	/// Encode text into a PDF name. This format may be needed for direct insertion into a content stream.
	/// </summary>
	[Category("Settings")]
	[Description("Encode text into a PDF name. This format may be needed for direct insertion into a content stream.")]
	public static string Encode(string value)
	{
		// Stays false for an empty string, so empty text takes the full atom encoding below rather
		// than the prefix shortcut.
		bool count=false;
		for(int index=0; index<value.Length; index++) {
			char c=value[index];
			// Only ASCII letters and digits qualify; any other character stops the scan and forces
			// full encoding.
			count=((c>='A' && c<='Z')||(c>='a' && c<='z')||(c>='0' && c<='9'));
			if(!count)
				break;
		}
		// A name made only of letters and digits needs no escaping, so the prefix is simply
		// prepended.
		if(count)
			return am.bkj(1512968648)+value;
		// Other text goes through a temporary atom so its own string form does the escaping; the
		// using block disposes it once the string is taken.
		using(NameAtom temp=new NameAtom(value))
			return temp.ToString();
	}
}

}
