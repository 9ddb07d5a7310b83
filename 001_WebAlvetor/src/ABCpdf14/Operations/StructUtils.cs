/*
 * Static helpers for PDF object structures: removing a named page resource, converting number
 * trees to and from int-keyed dictionaries, splitting style strings, and reading or replacing
 * content data of pages and form XObjects. StreamRef pairs an object ID with an offset. Every
 * helper acts only on the objects passed to it.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Operations;

struct StreamRef
{
    public StreamRef(int id, int offset)
    {
        ID = id;
        Offset = offset;
    }

    public int ID;
    public int Offset;
}

class StructUtils
{
    public static void RemoveResource(Page page, string type, string name)
    {
        var reso = page.Resolve(Atom.GetItem(page.Atom, am.bkj(1512976504)));
        var dict = page.Resolve(Atom.GetItem(reso, type));
        Atom.RemoveItem(dict, name);
    }

    /// <summary>
    /// Flattens the tree by recursing into each child dictionary of one array entry before reading
    /// the key/value pairs of another. A key seen later overwrites an earlier one.
    /// </summary>
    public static Dictionary<int, Atom> LoadNumberTree(IndirectObject io, DictAtom root)
    {
        var dict = new Dictionary<int, Atom>();
        loadNumberTree(io, root, dict);
        return dict;
    }

    static void loadNumberTree(IndirectObject io, DictAtom dict, Dictionary<int, Atom> nums)
    {
        if (dict != null)
        {
            ArrayAtom aa = io.Resolve(Atom.GetItem(dict, am.bkj(1512965796))) as ArrayAtom;
            if (aa != null)
            {
                foreach (Atom atom in aa)
                {
                    loadNumberTree(io, atom as DictAtom, nums);
                }
            }
            aa = io.Resolve(Atom.GetItem(dict, am.bkj(1513006904))) as ArrayAtom;
            var num = aa?.Count ?? 0;
            // An odd element count leaves the last element unread. For example, five elements
            // yield the pairs (0,1) and (2,3).
            for (int i = 0; i + 1 < num; i += 2)
            {
                var key = aa[i] as NumAtom;
                nums[key.Num] = aa[i + 1];
            }
        }
    }

    /// <summary>
    /// Writes a single flat root whose pair array gets the keys in ascending order. For example,
    /// keys {7, 2} produce [2 v2 7 v7].
    /// </summary>
    public static IndirectObject SaveNumberTree(Dictionary<int, Atom> tree, ObjectSoup soup)
    {
        var ioRoot = IndirectObject.FromString(am.bkj(1513045754));
        soup.Add(ioRoot);
        var aaNums = Atom.GetItem(ioRoot.Atom, am.bkj(1513006904)) as ArrayAtom;
        var arrKeys = new List<int>(tree.Keys);
        arrKeys.Sort();
        foreach (var iKey in arrKeys)
        {
            aaNums.Add(iKey);
            aaNums.Add(tree[iKey]);
        }
        return ioRoot;
    }

    /// <summary>
    /// Splits on ';' and keys each part on its first colon, trimmed and lowercased. Parts with no
    /// colon, or with a colon at position 0, are skipped, and a duplicate key keeps its last value.
    /// For example, "Color: Red;font:b:c" gives color=Red and font="b:c".
    /// </summary>
    public static Dictionary<string, string> ParseStyle(string style)
    {
        var styles = new Dictionary<string, string>();
        var strSetting = style.Split(';');
        int colon;

        foreach (var st in strSetting)
        {
            colon = st.IndexOf(':');
            if (colon > 0)
            {
                var key = st.Substring(0, colon).Trim().ToLowerInvariant();
                var value = st.Substring(colon + 1).Trim();
                styles[key] = value;
            }
        }
        return styles;
    }

    /// <summary>
    /// Returns null for unsupported object types, and an empty array for annotations.
    /// </summary>
    public static byte[] GetContentData(IndirectObject io)
    {
        Page page = io as Page;
        if (page != null)
        {
            return page.GetContentData();
        }

        // and form xobjects...
        FormXObject fxo = io as FormXObject;
        if (fxo != null)
        {
            return fxo.GetData(true);
        }

        // and annots...
        if (io is Annotation)
        {
            return new byte[] { };
        }

        return null;
    }

    /// <summary>
    /// A form XObject is recompressed after its data is set. Other types, including annotations,
    /// return null.
    /// </summary>
    public static StreamObject SetContentData(IndirectObject io, byte[] data, int index, int count)
    {
        Page page = io as Page;
        if (page != null)
        {
            return page.SetContentData(data, index, count, true);
        }

        FormXObject fxo = io as FormXObject;
        if (fxo != null)
        {
            fxo.SetData(data, index, count, true);
            fxo.CompressFlate();
            return fxo;
        }

        return null;

    }
}
