/*
 * Declares internal enumerations and contracts with no behaviour of their own. The enums name HTML
 * engines, atom kinds, brush purposes and colour-space families. The interfaces cover reading an
 * array atom, converting values to and from a stored form, comparing values on a cycle, low-level
 * document access by object ID, and reading and writing named preference values.
 */
using System;
using System.IO;
using System.Security.AccessControl;
using System.Security.Cryptography.X509Certificates;
using System.Collections;
using System.Resources;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Exporters;
using WebAlvetor.ABCpdf14.Elements;
using WebAlvetor.ABCpdf14.Objects;
using System.Collections.Generic;
using System.ComponentModel.Design.Serialization;
using System.Text.Json;

namespace WebAlvetor.ABCpdf14.Internal;

enum HtmlEngine
{
	MSHtml,
	Gecko,
	Chrome65,
	Chrome86,
	WebKit,
	Chrome117,
	Chrome123,
	Chrome146,
	AcroBrowser
};

enum AtomType
{
	Bool,
	Num,
	String,
	Name,
	Array,
	Dict,
	Stream,
	Null,
	Ref,
	Op,
};

enum BrushPurpose : byte
{
	Fill,
	Stroke
};

enum ColorSpaceFamily : byte
{
	Device,
	CIE,
	Indexed,
	Separation,
	DeviceN,
	Pattern,
	/// <summary>
	/// Max is one past the last family, so its value (6) equals the number of families listed
	/// before it.
	/// </summary>
	Max
};

#region AtomList

/// <summary>
/// ArrayAtomT must wrap an NAtom and also be an IList of AtomT, so ArrayAtomForRead can be read
/// element by element.
/// </summary>
internal interface IArrayAtomList<AtomT, ArrayAtomT>
	where AtomT : INPtrCapsule<NAtom>
	where ArrayAtomT : INPtrCapsule<NAtom>, IList<AtomT>
{
	ArrayAtomT ArrayAtomForRead { get; }
}
#endregion // AtomList

interface IConvertFactory<T, StoredT>
{
	T FromStored(StoredT v);
	StoredT ToStored(T v);
}

interface ICyclicComparer<T> : IComparer<T>
{
	/// <summary>
	/// Compares two adjacent T values.
	/// </summary>
	/// <returns>
	/// -1 if v0 &lt; v1
	/// +1 if v0 &gt; v1
	/// 0 if v0 == v1
	/// </returns>
	int CompareAdjacent(T v0, T v1);

	/// <summary>
	/// The difference between two T values
	/// as indicated by this cyclic comparer.
	/// </summary>
	/// <returns>Difference between v0 and v1
	/// as indicated by this comparer</returns>
	int Subtract(T v0, T v1);

	/// <summary>
	/// The diff argument has the same int type that Subtract returns.
	/// </summary>
	T Add(T v, int diff);
}

interface IAbstractDoc
{
#region Certificates

	CertificateCache CertificatesFromUser { get; }
#endregion

#region Doc

	int Root { get; }
	int AddObject(string obj);
	string GetInfo(int id, string type);
	int GetInfoInt(int id, string type);
	long GetInfoInt64(int id, string type);
	void SetInfo(int id, string type, string info);
	void SetInfo(int id, string type, int info);
	/// <summary>
	/// The length comes back through outLen, not from the returned NMem; remapIdList is nullable.
	/// </summary>
	NMem GetDataInternal(int[]? remapIdList, out long outLen);

	byte[]? ConvertTextToDataInternal(int id, int remapId, string s, bool hex, bool noBreak, bool noRandom);

	byte[]? ConvertTextToDataInternal(int id, int remapId, byte[] s, bool hex, bool noBreak, bool noRandom);

	IntPtr GetUnderlyingStreamData(long offset, int len);
	long GetRevisionEOF(int revisionNumberOneBased);
	int FindSignatureHelper(out X509.SignatureHelper sigHelper);
#endregion Doc

	int AddStreamObject(byte[] data);
	byte[]? GetStreamObjectData(int id);
	void SetVersion(int id, int v);
}

#region HTML
interface IConfigPrefs
{
	/// <summary>
	/// Read returns a bool and hands back the value through outValue.
	/// </summary>
	bool Read(string inName, out string outValue);
	bool Write(string inName, string inValue);
	bool Write(string inName, int inValue);
}
#endregion HTML
