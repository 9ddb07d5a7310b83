/*
 * Wraps a content stream operator and, given an array of parsed content atoms, locates the
 * operands that sit directly before an operator. The Find overloads list operators through
 * ObjectUtils. GetParameter, GetParameters and the two internal index variants all funnel into one
 * private GetParameters that switches on the operator text. Each caller marks which array outputs
 * it wants by passing null for one to fill and a shared empty array for one to skip, while
 * single-operand operators report through param and paramIndex instead. The wrappers then reshape
 * those outputs into a single atom, an atom array or an index array.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.ComponentModel;
using WebAlvetor.ABCpdf14.Internal;


namespace WebAlvetor.ABCpdf11.Atoms
{
    /// <summary>
    /// An atom which represents a content stream operator.
    /// </summary>
    #region Help
    /// <include file='..\..\..\..\Common\docs.xml' path='//Type[@name="OpAtom"]/Help/*' />
    #endregion
    [DebuggerDisplay("{ToString()}")]
    [Category("Component")]
    [Description("An atom which represents a content stream operator.")]
    public sealed class OpAtom : Atom, IEquatable<OpAtom>, IComparable<OpAtom>
    {
        /// <summary>
        /// Adopts an already existing underlying atom rather than creating a fresh operator atom.
        /// </summary>
        internal OpAtom(NAtom inAtom)
            : base(inAtom)
        {
        }

        /// <summary>
        /// Creates a new OpAtom.
        /// </summary>
        #region Help
        /// <include file='..\..\..\..\Common\docs.xml' path='//Constructor[@name="0"]/Help/*' />
        #endregion
        [Category("Settings")]
        [Description("Create an operator atom.")]
        public OpAtom()
        {
            mAtom = NAtom.NewFromType(AtomType.Op);
        }

        /// <summary>
        /// Creates a new OpAtom.
        /// </summary>
        /// <param name="value">The value of the operator.</param>
        #region Help
        /// <include file='..\..\..\..\Common\docs.xml' path='//Constructor[@name="1" and @params="String"]/Help/*' />
        #endregion
        [Category("Settings")]
        [Description("Create an operator atom for a string.")]
        public OpAtom(string value)
        {
            mAtom = NAtom.NewFromType(AtomType.Op);
            // A null string leaves the new operator's text unset instead of writing it.
            if (value != null)
                mAtom.PropString(AtomMethod.Text, 0, value);
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Shared zero-length sentinels: passing one into GetParameters marks that output as not
        /// wanted, and they are also what operand-free operators report.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static readonly Atom[] emptyAtomArray = new Atom[0];
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static readonly int[] emptyIntArray = new int[0];

        /// <summary>
        /// The text of the operator.
        /// </summary>
        #region Help
        /// <include file='..\..\..\..\Common\docs.xml' path='//Property[@name="Text"]/Help/*' />
        #endregion
        [Category("Settings")]
        [Description("The text of the operator.")]
        public string Text
        {
            get { return XUtils.KeepAlive(this, mAtom.PropString(AtomMethod.Text, 0)); }
            set
            {
                mAtom.PropString(AtomMethod.Text, 0, value);
                GC.KeepAlive(this);
            }
        }

        #region Help
        /// <include file='..\..\..\..\Common\docs.xml' path='//Method[@name="Equals" and @params="OpAtom other"]/Help/*' />
        #endregion
        [Category("Settings")]
        [Description("Test whether the two OpAtoms are the same.")]
        public bool Equals(OpAtom other)
        {
            return base.Equals(other);
        }

        public int CompareTo(OpAtom other)
        {
            return base.CompareTo(other);
        }

        #region Help
        /// <include file='..\..\..\..\Common\docs.xml' path='//Method[@name="Find" and @params="ArrayAtom"]/Help/*' />
        #endregion
        [Category("Settings")]
        [Description("Finds all the OpAtom entries in an array.")]
        public static IList<Tuple<string, int>> Find(ArrayAtom array)
        {
            IList<Tuple<string, int>> _ret = ObjectUtils.FindOpAtoms(array.mAtom, null);
            // Keeps the array wrapper reachable until the search over its underlying atom has
            // finished.
            GC.KeepAlive(array);
            return _ret;
        }

        #region Help
        /// <include file='..\..\..\..\Common\docs.xml' path='//Method[@name="Find" and @params="ArrayAtom,String[]"]/Help/*' />
        #endregion
        [Category("Settings")]
        [Description("Finds all the OpAtom entries in an array.")]
        public static IList<Tuple<string, int>> Find(ArrayAtom array, string[] names)
        {
            IList<Tuple<string, int>> _ret = ObjectUtils.FindOpAtoms(array.mAtom, names);
            GC.KeepAlive(array);
            return _ret;
        }

        /// <summary>
        /// Extract the parameters associated with a given operator. For example, cm (a b c d e f) or TJ ([(Hello) -10]).
        /// </summary>
        public static Atom GetParameter(ArrayAtom array, int index)
        {
            Atom _result = null;
            Atom[] _temp1 = emptyAtomArray;
            int _temp2 = -1;
            int[] _temp3 = emptyIntArray;
            // Both output arrays are passed as non-null sentinels, so every multi-operand case
            // stops at once and only single-operand operators give a result; for cm or re this
            // returns null.
            GetParameters(array, index, false, out _result, ref _temp1, out _temp2, ref _temp3);
            return _result;
        }

        /// <summary>
        /// Extract the parameters associated with a given operator. For example, cm (a b c d e f) or TJ ([(Hello) -10]).
        /// </summary>
        public static Atom[] GetParameters(ArrayAtom array, int index)
        {
            Atom _result1 = null;
            Atom[] _result2 = null;
            int _temp1 = -1;
            int[] _temp2 = emptyIntArray;
            // Only the atom array is requested: parameters starts null while the index array gets
            // the sentinel, so for [10 20 30 40 re] with index 4 this yields the four NumAtoms.
            GetParameters(array, index, false, out _result1, ref _result2, out _temp1, ref _temp2);
            // A single-operand match comes back in param rather than in the array, so it is
            // wrapped as a one-element array; if nothing matched the result is null, and
            // operand-free operators give the empty array.
            if (_result1 != null)
                return new Atom[] { _result1 };
            return _result2;
        }

        internal static int GetParameterIndex(ArrayAtom array, int index)
        {
            Atom _result = null;
            Atom[] _temp1 = emptyAtomArray;
            int _resultIdx = -1;
            int[] _temp2 = emptyIntArray;
            // Only the position of a single operand is asked for; multi-operand operators stop
            // early because both arrays are sentinels, so they give -1.
            GetParameters(array, index, false, out _result, ref _temp1, out _resultIdx, ref _temp2);
            return _resultIdx;
        }

        internal static int[] GetParameterIndices(ArrayAtom array, int index)
        {
            Atom _result1 = null;
            Atom[] _temp1 = emptyAtomArray;
            int _temp2 = -1;
            int[] _result2 = null;
            // Here the index array is requested and the atom array is the sentinel, mirroring
            // GetParameters; a single-operand match at position p comes back as the one-element
            // array {p}.
            GetParameters(array, index, false, out _result1, ref _temp1, out _temp2, ref _result2);
            if (_temp2 >= 0)
                return new int[] { _temp2 };
            return _result2;
        }

        /// <summary>
        /// Switches on the operator text and looks backwards from index for the operands that form
        /// that operator's signature. For each array output, null means fill it and non-null means
        /// leave it, which is why each multi-operand case stops first when both arrays are already
        /// set. The element at index must be an OpAtom, otherwise the cast fails. The validate flag
        /// adds element-type checks on the TJ and d arrays.
        /// </summary>
        private static void GetParameters(ArrayAtom array, int index, bool validate, out Atom param, ref Atom[] parameters, out int paramIndex, ref int[] paramIndices)
        {
            param = null;
            paramIndex = -1;
            string op = ((OpAtom)array[index]).Text;
            bool withName = false;
            switch (op)
            {
                case "B":
                case "F":
                case "Q":
                case "S":
                case "W":
                case "b":
                case "f":
                case "h":
                case "n":
                case "q":
                case "s":
                case "B*":
                case "b*":
                case "f*":
                case "W*":
                case "T*":
                case "BT":
                case "ET":
                case "BX":
                case "EX":
                case "EMC":
                    // Operators without operands report empty arrays, overwriting whatever the
                    // caller passed in.
                    parameters = emptyAtomArray;
                    paramIndices = emptyIntArray;
                    break;
                case "CS":
                case "cs":
                case "gs":
                case "Do":
                case "MP":
                case "ri":
                case "sh":
                case "BMC":
                    // The operand must be the atom immediately before the operator and of the
                    // expected kind; an operator at position 0, or a preceding atom of another
                    // type, gives no operand.
                    param = index > 0 ? array[index - 1] as NameAtom : null;
                    paramIndex = param != null ? index - 1 : -1;
                    break;
                case "G":
                case "J":
                case "M":
                case "g":
                case "i":
                case "j":
                case "w":
                case "Ts":
                case "Tc":
                case "TL":
                case "Tr":
                case "Tw":
                case "Tz":
                    param = index > 0 ? array[index - 1] as NumAtom : null;
                    paramIndex = param != null ? index - 1 : -1;
                    break;
                case "'":
                case "Tj":
                    param = index > 0 ? array[index - 1] as StringAtom : null;
                    paramIndex = param != null ? index - 1 : -1;
                    break;
                case "TJ":
                    {
                        if (index <= 0)
                            break;
                        // The TJ operand is the array just before it; without validation any
                        // ArrayAtom is accepted, whatever it holds.
                        ArrayAtom textArray = array[index - 1] as ArrayAtom;
                        // With validate set, an array holding anything other than numbers and
                        // strings is rejected, so the operator reports no operand.
                        if (textArray != null && validate)
                        {
                            int count = textArray.Count;
                            for (int i = 0; i < count; i++)
                            {
                                Atom item = textArray[i];
                                if (!(item is NumAtom) && !(item is StringAtom))
                                {
                                    textArray = null;
                                    break;
                                }
                            }
                        }
                        param = textArray;
                        paramIndex = param != null ? index - 1 : -1;
                        break;
                    }
                case "d":
                    {
                        // The d operator needs two operands, the dash array two places back and
                        // the phase just before the operator, so index must be at least 2.
                        if (index <= 1 || (parameters != null && paramIndices != null))
                            break;
                        ArrayAtom dashArray = array[index - 2] as ArrayAtom;
                        NumAtom dashPhase = array[index - 1] as NumAtom;
                        if (dashArray != null && validate)
                        {
                            int count = dashArray.Count;
                            for (int i = 0; i < count; i++)
                            {
                                if (!(dashArray[i] is NumAtom))
                                {
                                    dashArray = null;
                                    break;
                                }
                            }
                        }
                        // Both operands must be present with the right types, or neither output is
                        // touched.
                        if (dashArray == null || dashPhase == null)
                            break;
                        // Only outputs the caller left null are filled, and a sentinel stays as it
                        // is; for [[3 2] 0 d] at index 2 this gives atoms {[3 2], 0} at indices
                        // {0, 1}.
                        if (parameters == null)
                            parameters = new Atom[] { dashArray, dashPhase };
                        if (paramIndices == null)
                            paramIndices = new int[] { index - 2, index - 1 };
                        break;
                    }
                case "DP":
                case "BDC":
                    {
                        if (index <= 1 || (parameters != null && paramIndices != null))
                            break;
                        NameAtom tag = array[index - 2] as NameAtom;
                        Atom properties = array[index - 1];
                        // BDC and DP take a tag name followed by either a dictionary or a name;
                        // any other second operand means no match.
                        if (tag == null || (!(properties is NameAtom) && !(properties is DictAtom)))
                            break;
                        if (parameters == null)
                            parameters = new Atom[] { tag, properties };
                        if (paramIndices == null)
                            paramIndices = new int[] { index - 2, index - 1 };
                        break;
                    }
                case "Tf":
                    {
                        if (index <= 1 || (parameters != null && paramIndices != null))
                            break;
                        // Tf takes a font name and a size; for example, [/F1 12 Tf] at index 2
                        // gives {/F1, 12} at indices {0, 1}.
                        NameAtom font = array[index - 2] as NameAtom;
                        NumAtom size = array[index - 1] as NumAtom;
                        if (font == null || size == null)
                            break;
                        if (parameters == null)
                            parameters = new Atom[] { font, size };
                        if (paramIndices == null)
                            paramIndices = new int[] { index - 2, index - 1 };
                        break;
                    }
                case "\"":
                    {
                        // The double-quote operator needs three operands, so the operator must sit
                        // at index 3 or later.
                        if (index <= 2 || (parameters != null && paramIndices != null))
                            break;
                        NumAtom wordSpace = array[index - 3] as NumAtom;
                        NumAtom charSpace = array[index - 2] as NumAtom;
                        StringAtom text = array[index - 1] as StringAtom;
                        if (wordSpace == null || charSpace == null || text == null)
                            break;
                        if (parameters == null)
                            parameters = new Atom[] { wordSpace, charSpace, text };
                        if (paramIndices == null)
                            paramIndices = new int[] { index - 3, index - 2, index - 1 };
                        break;
                    }
                case "l":
                case "m":
                case "d0":
                case "Td":
                case "TD":
                    if (parameters != null && paramIndices != null)
                        break;
                    // Fixed-count numeric operators are handed to GetNumParameters with their
                    // operand count: two here, three for RG and rg, four for K, k, v, y and re,
                    // and six for c, cm, Tm and d1.
                    GetNumParameters(array, index, 2, ref parameters, ref paramIndices);
                    break;
                case "RG":
                case "rg":
                    if (parameters != null && paramIndices != null)
                        break;
                    GetNumParameters(array, index, 3, ref parameters, ref paramIndices);
                    break;
                case "K":
                case "k":
                case "v":
                case "y":
                case "re":
                    if (parameters != null && paramIndices != null)
                        break;
                    GetNumParameters(array, index, 4, ref parameters, ref paramIndices);
                    break;
                case "c":
                case "cm":
                case "Tm":
                case "d1":
                    if (parameters != null && paramIndices != null)
                        break;
                    GetNumParameters(array, index, 6, ref parameters, ref paramIndices);
                    break;
                case "SCN":
                case "scn":
                case "SC":
                case "sc":
                    {
                        // SCN and scn may end with a pattern name after their numeric components,
                        // whereas SC and sc take numbers only; in both cases the number of
                        // components is variable.
                        withName = op == "SCN" || op == "scn";
                        if (index <= 0 || (parameters != null && paramIndices != null))
                            break;
                        // Lists are created only for outputs the caller left null, so a sentinel
                        // output keeps a null list and nothing is gathered into it.
                        List<Atom> atoms = parameters == null ? new List<Atom>() : null;
                        List<int> indices = paramIndices == null ? new List<int>() : null;
                        if (withName)
                        {
                            NameAtom name = array[index - 1] as NameAtom;
                            if (name != null)
                            {
                                if (atoms != null)
                                    atoms.Add(name);
                                if (indices != null)
                                    indices.Add(index - 1);
                                // Shifting index past the name lets the loop below start from the
                                // atom just before the name.
                                index--;
                            }
                        }
                        // Walks backwards collecting NumAtoms until it meets a non-number or the
                        // start of the array, so the operand count is whatever unbroken run of
                        // numbers precedes the operator.
                        for (int n = 1; n <= index; n++)
                        {
                            NumAtom num = array[index - n] as NumAtom;
                            if (num == null)
                                break;
                            if (atoms != null)
                                atoms.Add(num);
                            if (indices != null)
                                indices.Add(index - n);
                        }
                        if (atoms != null && atoms.Count > 0)
                        {
                            // Atoms were gathered last-first, so reversing restores stream order;
                            // for [0.1 0.2 0.3 /P1 scn] at index 4 the result is {0.1, 0.2, 0.3,
                            // /P1} at indices {0, 1, 2, 3}. If nothing was found, the output stays
                            // null.
                            atoms.Reverse();
                            parameters = atoms.ToArray();
                        }
                        if (indices != null && indices.Count > 0)
                        {
                            indices.Reverse();
                            paramIndices = indices.ToArray();
                        }
                        break;
                    }
            }
        }

        /// <summary>
        /// Copies exactly count NumAtoms ending just before the operator, filling whichever output
        /// arrays the caller left null. For [10 20 30 40 re] at index 4 with count 4, it reads
        /// positions 0 to 3 and records those positions.
        /// </summary>
        private static void GetNumParameters(ArrayAtom array, int index, int count, ref Atom[] parameters, ref int[] paramIndices)
        {
            // Fewer atoms precede the operator than it needs, so the outputs are left as they came
            // in.
            if (index < count)
                return;
            if (parameters == null)
                parameters = new Atom[count];
            if (paramIndices == null)
                paramIndices = new int[count];
            for (int i = 0; i < count; i++)
            {
                Atom num = array[index - count + i] as NumAtom;
                if (num == null)
                {
                    // On a non-number, the outputs allocated here are dropped to null, which
                    // callers read as no match; an empty sentinel has length zero, fails this test
                    // and stays unchanged.
                    if (i < parameters.Length)
                        parameters = null;
                    if (i < paramIndices.Length)
                        paramIndices = null;
                    return;
                }
                // The length tests make writes skip a zero-length sentinel while filling an array
                // sized to count.
                if (i < parameters.Length)
                    parameters[i] = num;
                if (i < paramIndices.Length)
                    paramIndices[i] = index - count + i;
            }
        }
    }
}
