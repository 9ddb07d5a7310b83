/*
 * Represents a content stream operator and works out which neighbouring atoms in an ArrayAtom are
 * its operands. GetParameter and GetParameters both call FindParameters. It reads the operator
 * text at the given index, classifies it with GetOperandKind, and then looks backwards from that
 * index for operands of the expected types, using GetNumbers for fixed counts of numbers. A match
 * yields either one atom or an array of atoms; a type mismatch, too few preceding atoms or an
 * unknown operator yields null. The Find overloads pass the array's native atom to
 * ObjectUtils.FindOpAtoms.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf10.Atoms
{
    /// <summary>
    /// An atom which represents a content stream operator.
    /// </summary>
    [Category("Component")]
    [Description("An atom which represents a content stream operator.")]
    [DebuggerDisplay("{ToString()}")]
    public sealed class OpAtom : Atom, IEquatable<OpAtom>, IComparable<OpAtom>
    {

        #region Constructors

        /// <summary>
        /// Adopts an existing native operator atom through the base constructor.
        /// </summary>
        internal OpAtom(WebAlvetor.ABCpdf14.Internal.NAtom inAtom) : base(inAtom)
        {
        }

        /// <summary>
        /// Create an operator atom.
        /// </summary>
        [Category("Settings")]
        [Description("Create an operator atom.")]
        public OpAtom()
        {
            // Creates an operator atom whose text is left unset.
            mAtom = WebAlvetor.ABCpdf14.Internal.NAtom.NewFromType(WebAlvetor.ABCpdf14.Internal.AtomType.Op);
        }

        /// <summary>
        /// Create an operator atom for a string.
        /// </summary>
        [Category("Settings")]
        [Description("Create an operator atom for a string.")]
        public OpAtom(string value)
        {
            mAtom = WebAlvetor.ABCpdf14.Internal.NAtom.NewFromType(WebAlvetor.ABCpdf14.Internal.AtomType.Op);
            // A null value leaves the operator text unset rather than being passed to the native
            // setter.
            if (value != null)
                mAtom.set_PropString(WebAlvetor.ABCpdf14.Internal.AtomMethod.Text, 0, value);
            // Keeps this wrapper reachable until the native calls above have finished.
            GC.KeepAlive(this);
        }
        #endregion

        #region Methods

        /// <summary>
        /// This shared zero-length array is returned for operators that take no operands. Because
        /// it is empty, callers cannot alter it, and the attribute hides it in the debugger.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        static readonly Atom[] emptyOperands = new Atom[0];
        /// <summary>
        /// The text of the operator.
        /// </summary>
        [Category("Settings")]
        [Description("The text of the operator.")]
        public string Text
        {
            // Reads the same Text slot that the string constructor writes, with a keep-alive on
            // this object during the read.
            get { return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(this, mAtom.get_PropString(WebAlvetor.ABCpdf14.Internal.AtomMethod.Text, 0)); }
            set { mAtom.set_PropString(WebAlvetor.ABCpdf14.Internal.AtomMethod.Text, 0, value); GC.KeepAlive(this); }
        }

        /// <summary>
        /// Test whether the two OpAtoms are the same.
        /// </summary>
        [Category("Settings")]
        [Description("Test whether the two OpAtoms are the same.")]
        public bool Equals(OpAtom other)
        {
            return (base.Equals(other));
        }

        public int CompareTo(OpAtom other)
        {
            return (base.CompareTo(other));
        }
        #endregion

        #region Finders

        /// <summary>
        /// Finds all the OpAtom entries in an array.
        /// </summary>
        [Category("Settings")]
        [Description("Finds all the OpAtom entries in an array.")]
        static public IList<Tuple<string, int>> Find(ArrayAtom array)
        {
            // Passes a null names list, whereas the overload below forwards the caller's names.
            // The result comes straight from ObjectUtils.FindOpAtoms.
            var result = ObjectUtils.FindOpAtoms(array.mAtom, null);
            // Keeps the array wrapper alive while its native atom is being searched.
            GC.KeepAlive(array);
            return result;
        }

        /// <summary>
        /// Finds all the OpAtom entries in an array.
        /// </summary>
        [Category("Settings")]
        [Description("Finds all the OpAtom entries in an array.")]
        static public IList<Tuple<string, int>> Find(ArrayAtom array, string[] names)
        {
            var result = ObjectUtils.FindOpAtoms(array.mAtom, names);
            GC.KeepAlive(array);
            return result;
        }
        #endregion

        #region Parameters

        /// <summary>
        /// These are the operand shapes an operator can take. FindParameters has one branch for
        /// each, except Unknown, which leaves both outputs null.
        /// </summary>
        private enum OperandKind
        {
            Unknown,
            /// <summary>
            /// No operands: FindParameters returns the shared empty array.
            /// </summary>
            Empty,
            /// <summary>
            /// Name, Number and String each expect one atom of that type directly before the
            /// operator.
            /// </summary>
            Name,
            Number,
            String,
            /// <summary>
            /// One ArrayAtom before the operator; when checked, it may hold only numbers and
            /// strings.
            /// </summary>
            TextArray,
            /// <summary>
            /// An ArrayAtom of numbers followed by a single number, two atoms in all.
            /// </summary>
            DashPattern,
            /// <summary>
            /// A name followed by either a name or a dictionary.
            /// </summary>
            Properties,
            /// <summary>
            /// A name followed by a number.
            /// </summary>
            Font,
            /// <summary>
            /// Two numbers and then a string, three atoms in all.
            /// </summary>
            SpacedText,
            /// <summary>
            /// Numbers2 to Numbers6 mean exactly that many numbers before the operator, read by
            /// GetNumbers.
            /// </summary>
            Numbers2,
            Numbers3,
            Numbers4,
            Numbers6,
            /// <summary>
            /// A run of numbers of any length, found by scanning back until an atom is not a
            /// number.
            /// </summary>
            Color,
            /// <summary>
            /// Like Color, but the atom directly before the operator may be a name, which is taken
            /// first.
            /// </summary>
            ColorWithName
        }

        /// <summary>
        /// Returns the operand only for kinds that yield one atom (Name, Number, String and
        /// TextArray). For multi-operand kinds the single output stays null, so this returns null
        /// even when operands were found.
        /// </summary>
        static public Atom GetParameter(ArrayAtom array, int index)
        {
            Atom single = null;
            Atom[] atoms = null;
            FindParameters(array, index, false, out single, out atoms);
            return (single);
        }

        static public Atom[] GetParameters(ArrayAtom array, int index)
        {
            Atom single = null;
            Atom[] atoms = null;
            // Passing false skips the element type checks on array operands.
            FindParameters(array, index, false, out single, out atoms);
            if (single == null)
                return (atoms);
            // A single operand is wrapped so that callers always receive an array form.
            return (new Atom[] { single });
        }

        /// <summary>
        /// Classifies an operator string by its length first, then by one character, and only after
        /// that by comparing the whole string. A string of any other length, or one that is not
        /// listed, gives Unknown.
        /// </summary>
        static private OperandKind GetOperandKind(string op)
        {
            // op must not be null; FindParameters checks this before calling.
            switch (op.Length)
            {
                case 1:
                    // Single-character operators are identified by that character alone, with no
                    // further string comparison.
                    switch (op[0])
                    {
                        case '"':
                            return OperandKind.SpacedText;
                        case '\'':
                            return OperandKind.String;
                        case 'B':
                        case 'F':
                        case 'Q':
                        case 'S':
                        case 'W':
                        case 'b':
                        case 'f':
                        case 'h':
                        case 'n':
                        case 'q':
                        case 's':
                            return OperandKind.Empty;
                        case 'G':
                        case 'J':
                        case 'M':
                        case 'g':
                        case 'i':
                        case 'j':
                        case 'w':
                            return OperandKind.Number;
                        case 'K':
                        case 'k':
                        case 'v':
                        case 'y':
                            return OperandKind.Numbers4;
                        case 'c':
                            return OperandKind.Numbers6;
                        case 'd':
                            return OperandKind.DashPattern;
                        case 'l':
                        case 'm':
                            return OperandKind.Numbers2;
                    }
                    // A single character that is not listed falls through to Unknown.
                    break;
                case 2:
                    // Two-character operators branch on the second character. Each candidate is
                    // then confirmed by a full string comparison, because several operators can
                    // share that character.
                    switch (op[1])
                    {
                        case '*':
                            if (op == am.bkj(1512966245) || op == am.bkj(1512966258) || op == am.bkj(1512966219) || op == am.bkj(1512966208) || op == am.bkj(1512966233))
                                return OperandKind.Empty;
                            break;
                        case '0':
                            if (op == am.bkj(1512966504))
                                return OperandKind.Numbers2;
                            break;
                        case '1':
                            if (op == am.bkj(1512966432))
                                return OperandKind.Numbers6;
                            break;
                        case 'C':
                            if (op == am.bkj(1512966457))
                                return OperandKind.Color;
                            break;
                        case 'D':
                            if (op == am.bkj(1512966526))
                                return OperandKind.Numbers2;
                            break;
                        case 'G':
                            if (op == am.bkj(1512966519))
                                return OperandKind.Numbers3;
                            break;
                        case 'J':
                            if (op == am.bkj(1512966554))
                                return OperandKind.TextArray;
                            break;
                        case 'L':
                            if (op == am.bkj(1512966569))
                                return OperandKind.Number;
                            break;
                        case 'P':
                            if (op == am.bkj(1512966631))
                                return OperandKind.Name;
                            if (op == am.bkj(1512966652))
                                return OperandKind.Properties;
                            break;
                        case 'S':
                            if (op == am.bkj(1512966154))
                                return OperandKind.Name;
                            break;
                        case 'T':
                            if (op == am.bkj(1512966230) || op == am.bkj(1512966191))
                                return OperandKind.Empty;
                            break;
                        case 'X':
                            if (op == am.bkj(1512966180) || op == am.bkj(1512966205))
                                return OperandKind.Empty;
                            break;
                        case 'c':
                            if (op == am.bkj(1512966619))
                                return OperandKind.Number;
                            if (op == am.bkj(1512966608))
                                return OperandKind.Color;
                            break;
                        case 'd':
                            if (op == am.bkj(1512966497))
                                return OperandKind.Numbers2;
                            break;
                        case 'e':
                            if (op == am.bkj(1512966469))
                                return OperandKind.Numbers4;
                            break;
                        case 'f':
                            if (op == am.bkj(1512966547))
                                return OperandKind.Font;
                            break;
                        case 'g':
                            if (op == am.bkj(1512966476))
                                return OperandKind.Numbers3;
                            break;
                        case 'h':
                            if (op == am.bkj(1512966594))
                                return OperandKind.Name;
                            break;
                        case 'i':
                            if (op == am.bkj(1512966645))
                                return OperandKind.Name;
                            break;
                        case 'j':
                            if (op == am.bkj(1512966541))
                                return OperandKind.String;
                            break;
                        case 'm':
                            if (op == am.bkj(1512966482) || op == am.bkj(1512966443))
                                return OperandKind.Numbers6;
                            break;
                        case 'o':
                            if (op == am.bkj(1512966638))
                                return OperandKind.Name;
                            break;
                        case 'r':
                            if (op == am.bkj(1512966566))
                                return OperandKind.Number;
                            break;
                        case 's':
                            if (op == am.bkj(1512966147) || op == am.bkj(1512966168))
                                return OperandKind.Name;
                            if (op == am.bkj(1512966161))
                                return OperandKind.Number;
                            break;
                        case 'w':
                            if (op == am.bkj(1512966591))
                                return OperandKind.Number;
                            break;
                        case 'z':
                            if (op == am.bkj(1512966580))
                                return OperandKind.Number;
                            break;
                    }
                    break;
                case 3:
                    // Three-character operators branch on the first character instead, and are
                    // then confirmed by a full comparison.
                    switch (op[0])
                    {
                        case 'B':
                            if (op == am.bkj(1512966405))
                                return OperandKind.Name;
                            if (op == am.bkj(1512966419))
                                return OperandKind.Properties;
                            break;
                        case 'E':
                            if (op == am.bkj(1512966415))
                                return OperandKind.Empty;
                            break;
                        case 'S':
                            if (op == am.bkj(1512967913))
                                return OperandKind.ColorWithName;
                            break;
                        case 's':
                            if (op == am.bkj(1512967911))
                                return OperandKind.ColorWithName;
                            break;
                    }
                    break;
            }
            return OperandKind.Unknown;
        }

        /// <summary>
        /// Fills exactly one of single or atoms, or neither. Operands are the atoms immediately
        /// before index, and the element at index must be an OpAtom. When checkArrays is true,
        /// array operands whose elements have the wrong type are rejected.
        /// </summary>
        static private void FindParameters(ArrayAtom array, int index, bool checkArrays, out Atom single, out Atom[] atoms)
        {
            single = null;
            atoms = null;
            // The operator text drives the whole lookup; a null text ends the lookup with both
            // outputs null.
            string op = (array[index] as OpAtom).Text;
            if (op == null)
                return;
            OperandKind kind = GetOperandKind(op);
            switch (kind)
            {
                case OperandKind.Empty:
                    // Empty is the only kind that returns an array without looking at any
                    // neighbouring atom.
                    atoms = emptyOperands;
                    break;
                case OperandKind.Name:
                    // index > 0 guards the look-back. The as cast gives null when the preceding
                    // atom has another type, so a wrong type is treated the same as a missing
                    // operand.
                    single = index > 0 ? array[index - 1] as NameAtom : null;
                    break;
                case OperandKind.Number:
                    single = index > 0 ? array[index - 1] as NumAtom : null;
                    break;
                case OperandKind.String:
                    single = index > 0 ? array[index - 1] as StringAtom : null;
                    break;
                case OperandKind.TextArray:
                    {
                        if (index <= 0)
                            break;
                        ArrayAtom textArray = array[index - 1] as ArrayAtom;
                        // Each element must be a number or a string; the first element that is
                        // neither discards the whole array.
                        if (textArray != null && checkArrays)
                        {
                            int count = textArray.Count;
                            for (int n = 0; n < count; n++)
                            {
                                Atom item = textArray[n];
                                if (!(item is NumAtom) && !(item is StringAtom))
                                {
                                    textArray = null;
                                    break;
                                }
                            }
                        }
                        // An unchecked array is returned as found, and a non-array before the
                        // operator gives null.
                        single = textArray;
                        break;
                    }
                case OperandKind.DashPattern:
                    {
                        // Two operands are needed, so index must be at least 2.
                        if (index <= 1)
                            break;
                        ArrayAtom dashArray = array[index - 2] as ArrayAtom;
                        NumAtom phase = array[index - 1] as NumAtom;
                        if (dashArray != null && checkArrays)
                        {
                            int count = dashArray.Count;
                            for (int n = 0; n < count; n++)
                            {
                                if (!(dashArray[n] is NumAtom))
                                {
                                    dashArray = null;
                                    break;
                                }
                            }
                        }
                        // Both parts must be present for a result; with a null phase or a rejected
                        // array, atoms stays null.
                        if (dashArray != null && phase != null)
                            atoms = new Atom[] { dashArray, phase };
                        break;
                    }
                case OperandKind.Properties:
                    {
                        if (index <= 1)
                            break;
                        NameAtom tag = array[index - 2] as NameAtom;
                        Atom properties = array[index - 1];
                        // The second operand is accepted as either a name or a dictionary;
                        // anything else gives no result.
                        if (tag != null && (properties is NameAtom || properties is DictAtom))
                            atoms = new Atom[] { tag, properties };
                        break;
                    }
                case OperandKind.Font:
                    {
                        if (index <= 1)
                            break;
                        NameAtom font = array[index - 2] as NameAtom;
                        NumAtom size = array[index - 1] as NumAtom;
                        // The font name and the size are returned together or not at all.
                        if (font != null && size != null)
                            atoms = new Atom[] { font, size };
                        break;
                    }
                case OperandKind.SpacedText:
                    {
                        // Three operands are needed, so index must be at least 3. For example, at
                        // index 3 they are elements 0, 1 and 2.
                        if (index <= 2)
                            break;
                        NumAtom wordSpacing = array[index - 3] as NumAtom;
                        NumAtom charSpacing = array[index - 2] as NumAtom;
                        StringAtom text = array[index - 1] as StringAtom;
                        if (wordSpacing != null && charSpacing != null && text != null)
                            atoms = new Atom[] { wordSpacing, charSpacing, text };
                        break;
                    }
                case OperandKind.Numbers2:
                    atoms = GetNumbers(array, index, 2);
                    break;
                case OperandKind.Numbers3:
                    atoms = GetNumbers(array, index, 3);
                    break;
                case OperandKind.Numbers4:
                    atoms = GetNumbers(array, index, 4);
                    break;
                case OperandKind.Numbers6:
                    atoms = GetNumbers(array, index, 6);
                    break;
                case OperandKind.Color:
                case OperandKind.ColorWithName:
                    // Color operands have no fixed count. Atoms are collected from the nearest one
                    // backwards and then reversed into document order.
                    if (index > 0)
                    {
                        List<Atom> list = new List<Atom>();
                        if (kind == OperandKind.ColorWithName)
                        {
                            // For ColorWithName, a name directly before the operator is taken
                            // first, and index moves back one so that the number scan starts
                            // before the name.
                            NameAtom pattern = array[index - 1] as NameAtom;
                            if (pattern != null)
                            {
                                list.Add(pattern);
                                index--;
                            }
                        }
                        // Scans back from index - 1 to element 0 and stops at the first atom that
                        // is not a number. Example: for [1 0 0 op] at index 3 the list fills 0, 0,
                        // 1 and reverses to [1 0 0]. For [0.5 /P1 op] at index 2 it fills /P1,
                        // then 0.5, and reverses to [0.5 /P1].
                        for (int m = 1; m <= index; m++)
                        {
                            NumAtom num = array[index - m] as NumAtom;
                            if (num == null)
                                break;
                            list.Add(num);
                        }
                        list.Reverse();
                        // An empty list, meaning no numbers and no name, is reported as null
                        // rather than as an empty array.
                        atoms = (list.Count > 0 ? list.ToArray() : null);
                    }
                    break;
            }
        }

        /// <summary>
        /// Returns exactly count numbers ending just before index, or null. Example: with index 4
        /// and count 4 it reads elements 0 to 3. With index 3 and count 4 there are too few atoms,
        /// so the result is null.
        /// </summary>
        static private Atom[] GetNumbers(ArrayAtom array, int index, int count)
        {
            Atom[] result = null;
            if (index >= count)
            {
                result = new Atom[count];
                for (var n = 0; n < count; n++)
                {
                    // Element n maps to index - count + n, which keeps the operands in document
                    // order.
                    result[n] = array[index - count + n] as NumAtom;
                    if (result[n] == null)
                    {
                        // One non-number discards the partial array, so callers get all the
                        // numbers or none.
                        result = null;
                        break;
                    }
                }
            }
            return (result);
        }
        #endregion
    }
}
