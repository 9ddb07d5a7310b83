/*  Core PDF/A logic  */

using WebAlvetor.ABCpdf12.Internal.PdfValidation;
using WebAlvetor.ABCpdf12.Internal.ManagedResource;

using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

using System;
using System.Collections.Generic;
using System.IO;
using System.Diagnostics.CodeAnalysis;

namespace WebAlvetor.ABCpdf12.Internal
{
    using ItemFlags = PdfValidation.ItemFlags;

    namespace PdfA
    {
        internal partial class PdfAValidator : PdfValidator
        {
            #region Private
            
            /// <summary>
            /// Walks the item's constraints in order and ORs their outcomes into one result. Signal
            /// and AllSignal constraints are evaluated against the atom, and every signal they
            /// report is appended to signals. ArrayInterval and ArrayMonotone constraints keep
            /// per-constraint state in the context's DefScope, so each call sees the values stored
            /// by the calls for earlier array elements. An Ignored status from any signal ends the
            /// walk at once. Signals already appended stay in the list.
            /// </summary>
            private PdfAValidator.SignalResult CheckConstraints(ref FormatItemDef itemDef, ItemDef def, Atom atom, ref ItemFlags itemFlags, ref List<SignalConstraint> signals)
            {
                // With no constraints, the result is None and signals is left as the caller passed
                // it.
                Constraint[] constraints = def.Constraints;
                if (constraints == null)
                    return PdfAValidator.SignalResult.None;
                // The scope may still be null here. The first array constraint creates it through
                // EnsureDefScope, and the local copy is reused by later constraints in the same
                // call.
                DefScope scope = itemDef.Context.DefScope;
                int arrayIndex;
                PdfAValidator.SignalResult result = PdfAValidator.SignalResult.None;
                // Null marks "type not read yet", so the atom's type is read only when the first
                // signal constraint needs it.
                AtomType atomType = AtomType.Null;
                // Shared by reference across all signal evaluations in this call, so an accessor
                // reads the text at most once and later constraints reuse it.
                string atomText = null;
                for (int index = 0; index < constraints.Length; ++index)
                {
                    Constraint constraint = constraints[index];
                    ConstraintType type = constraint.Type;
                    switch (type)
                    {
                        case ConstraintType.Signal:
                        case ConstraintType.AllSignal:
                            // A forward-reference signal is not evaluated here. It only adds the
                            // ForwardReference bit and contributes nothing to signals.
                            if (type == ConstraintType.Signal && (((SignalConstraint) constraint).Flags & ConstraintFlags.ForwardSignalReference) != 0)
                            {
                                result |= PdfAValidator.SignalResult.ForwardReference;
                                continue;
                            }
                            if (atomType == AtomType.Null && atom != null)
                            {
                                atomType = atom.mAtom.Type;
                                // Keeps the atom reachable until its mAtom field has been read, so
                                // it cannot be collected in the middle of the read.
                                GC.KeepAlive((object)atom);
                            }
                            PdfAValidator.SignalResult signalResult = this.EvaluateSignal(itemDef.Context, (SignalConstraintBase) constraint, atom, atomType, ref atomText, ref itemFlags, out SignalConstraint signal);
                            // Only the status bits are compared. An Ignored status discards
                            // everything accumulated so far and returns just Ignored.
                            if ((signalResult & PdfAValidator.SignalResult.StatusMask) == PdfAValidator.SignalResult.Ignored)
                                return PdfAValidator.SignalResult.Ignored;
                            // Any other bits, such as PdfASignal or UniqueIndirectObject, are
                            // merged into the running result.
                            result |= signalResult;
                            if (signal == null)
                                continue;
                            // The list is created only when a first signal exists, so a caller
                            // whose constraints report nothing still gets null.
                            if (signals == null)
                                signals = new List<SignalConstraint>();
                            signals.Add(signal);
                            continue;
                        
                        // Compares each numeric element with the element BoundIndexDiff positions
                        // before it, using a buffer of bound*2 slots kept in the scope.
                        case ConstraintType.ArrayInterval:
                            NumAtom num = atom as NumAtom;
                            // The distance between the two compared elements; 1 means each element
                            // is compared with its immediate predecessor.
                            int bound = ((ArrayIntervalConstraint) constraint).BoundIndexDiff;
                            if (scope == null)
                            {
                                scope = itemDef.Context.EnsureDefScope();
                                arrayIndex = -1;
                            }
                            else
                                arrayIndex = scope.GetArrayConstraintIndex(constraint);
                            // A negative index means the constraint has no state yet. ~arrayIndex
                            // turns it into the slot to add it at; a freshly created scope uses
                            // -1, which gives slot 0.
                            if (arrayIndex < 0)
                            {
                                // The first element starts the buffer at position 0, with room for
                                // bound*2 values. A non-number is stored as NaN.
                                scope.AddArrayConstraint(~arrayIndex, constraint, 0, bound * 2, num == null ? double.NaN : num.Real);
                                continue;
                            }

                            // Advances one slot from the position stored by the previous element.
                            int position = scope.GetArrayIndex(arrayIndex) + 1;
                            double real;
                            if (num == null)
                            {
                                // A non-number stores NaN without any comparison. Past the end of
                                // the buffer it wraps to slot 0.
                                scope.SetArray(arrayIndex, position >= bound * 2 ? 0 : position, double.NaN);
                                continue;
                            }
                            real = num.Real;

                            // The first bound slots of each pass are only filled. For example,
                            // with bound 2, positions 0 and 1 store values and nothing is compared
                            // yet.
                            if (position < bound)
                            {
                                scope.SetArray(arrayIndex, position, real);
                                continue;
                            }
                            // At position bound*2 the buffer wraps: the value goes to slot 0 with
                            // no comparison. With bound 2, the fifth element lands in slot 0 and
                            // the next one again only fills slot 1.
                            if (position >= bound * 2)
                            {
                                scope.SetArray(arrayIndex, 0, real);
                                continue;
                            }

                            // Reads the value bound positions back. With bound 2 at position 3,
                            // that is slot 1.
                            double arrayValue = scope.GetArrayValue(arrayIndex, position - bound);
                            // Only a strictly larger earlier value fails, so equal values pass. A
                            // comparison involving NaN is always false, so a stored or current
                            // non-number never produces a message.
                            if (arrayValue > real)
                            {
                                string str;
                                // For bound 2 or 3 the ordinal text is "2nd" or "3rd"; for any
                                // other bound it is the number followed by "th".
                                if (bound > 1)
                                    str = FormatMessage("Values {0} and {1}, {2} positions apart, are not monotone increasing", new object[3]
                                    {
                                    real,
                                    (bound != 2 ? (bound != 3 ? FormatMessage("{0}th", new object[1]{ bound }) : "3rd") : "2nd"),
                                    arrayValue
                                    });
                                else
                                    str = FormatMessage("Value {0} is not greater than preceding value {1}", new object[3]
                                    {
                                    real,
                                    ". preceding",
                                    arrayValue
                                    });
                                string text = str;
                                // A warning constraint records a warning and leaves the result as
                                // it is. Otherwise an error without a clause is recorded and the
                                // Error bit is set.
                                if (constraint.IsWarning)
                                {
                                    itemDef.AddWarningEntryFormat(this, text);
                                }
                                else
                                {
                                    itemDef.AddErrorEntryFormat(this, PdfAClause.None, text);
                                    result |= PdfAValidator.SignalResult.Error;
                                }
                            }

                            // The value is stored even after a failed check, so the later element
                            // bound positions ahead is compared with it.
                            scope.SetArray(arrayIndex, position, real);
                            continue;
                        // Compares each numeric element with the one before it. The scope keeps a
                        // single stored value per constraint.
                        case ConstraintType.ArrayMonotone:
                            NumAtom numAtom = atom as NumAtom;
                            if (scope == null)
                            {
                                scope = itemDef.Context.EnsureDefScope();
                                arrayIndex = -1;
                            }
                            else
                                arrayIndex = scope.GetArrayConstraintIndex(constraint);
                            // The first element only registers the constraint and its value, or
                            // NaN for a non-number.
                            if (arrayIndex < 0)
                                scope.AddArrayConstraint(~arrayIndex, constraint, numAtom == null ? double.NaN : numAtom.Real);
                            else if (numAtom == null)
                            {
                                // A non-number stores NaN. Every comparison against NaN is false,
                                // so the next numeric element is not checked and restarts the
                                // chain.
                                scope.SetArray(arrayIndex, double.NaN);
                            }
                            else
                            {
                                double value = numAtom.Real;
                                double previousValue = scope.GetArrayValue(arrayIndex);

                                // The switch matches the exact flag value. Any other combination
                                // performs no check, but the value is still stored below.
                                switch (((ArrayMonotoneConstraint)constraint).Flags)
                                {
                                    // Non-strict increasing: equal neighbours pass. For example, 3
                                    // after 5 fails, while 5 after 5 passes.
                                    case MonotoneConstraintFlags.Increasing:
                                        if (previousValue > value)
                                        {
                                            var message = FormatMessage("Values {0} and {1} are not monotone increasing", new object[3] {
                                                value,
                                                ". previous",
                                                previousValue
                                            });
                                            if (constraint.IsWarning)
                                            {
                                                itemDef.AddWarningEntryFormat(this, message);
                                            }
                                            else
                                            {
                                                itemDef.AddErrorEntryFormat(this, PdfAClause.None, message);
                                                result |= PdfAValidator.SignalResult.Error;
                                            }
                                        }
                                        break;
                                    // Non-strict decreasing: the check fails only when the new
                                    // value exceeds the previous one, for example 6 after 4.
                                    case MonotoneConstraintFlags.Decreasing:
                                        if (previousValue < value)
                                        {
                                            var message = FormatMessage("Values {0} and {1} are not monotone decreasing", new object[3] {
                                                value,
                                                ". following",
                                                previousValue
                                            });
                                            if (constraint.IsWarning)
                                            {
                                                itemDef.AddWarningEntryFormat(this, message);
                                            }
                                            else
                                            {
                                                itemDef.AddErrorEntryFormat(this, PdfAClause.None, message);
                                                result |= PdfAValidator.SignalResult.Error;
                                            }
                                        }
                                        break;
                                    // Strict alone means strictly increasing, so an equal
                                    // neighbour fails: 4 after 4 is reported.
                                    case MonotoneConstraintFlags.Strict:
                                        if (previousValue >= value)
                                        {
                                            var message = FormatMessage("Values {0} and {1} do not form a strict monotone increasing sequence", new object[3] {
                                                value,
                                                " (non-unique) previous:",
                                                previousValue
                                            });
                                            if (constraint.IsWarning)
                                            {
                                                itemDef.AddWarningEntryFormat(this, message);
                                            }
                                            else
                                            {
                                                itemDef.AddErrorEntryFormat(this, PdfAClause.None, message);
                                                result |= PdfAValidator.SignalResult.Error;
                                            }
                                        }
                                        break;
                                    // Strictly decreasing: the new value must be below the
                                    // previous one, so 4 after 4 or 5 after 4 fails.
                                    case MonotoneConstraintFlags.Decreasing | MonotoneConstraintFlags.Strict:
                                        if (previousValue <= value)
                                        {
                                            var message = FormatMessage("Values {0} and {1} do not form a strict monotone decreasing sequence", new object[3] {
                                                value,
                                                ", so far:",
                                                previousValue
                                            });
                                            if (constraint.IsWarning)
                                            {
                                                itemDef.AddWarningEntryFormat(this, message);
                                            }
                                            else
                                            {
                                                itemDef.AddErrorEntryFormat(this, PdfAClause.None, message);
                                                result |= PdfAValidator.SignalResult.Error;
                                            }
                                        }
                                        break;
                                }
                                // Stored after the check, so each element is compared only with
                                // its immediate predecessor.
                                scope.SetArray(arrayIndex, value);
                            }
                            continue;
                        // Other constraint types are not handled by this method.
                        default:
                            continue;
                    }
                }
                return result;
            }
            /// <summary>
            /// Evaluates only plain Signal constraints, without any value: the accessor wraps a
            /// null atom and each constraint starts with no text. Signals found are appended to
            /// signals, which is created when the first one is found. An Ignored status returns
            /// Ignored at once; otherwise the result is always None, and other bits are dropped.
            /// Unlike CheckConstraints there is no null check, so def.Constraints must be non-null.
            /// </summary>
            private PdfAValidator.SignalResult CheckSignalConstraints(ref FormatItemDef itemDef, ItemDef def, ref ItemFlags itemFlags, ref List<SignalConstraint> signals)
            {
                foreach (Constraint constraint in def.Constraints)
                {
                    if (constraint.Type == ConstraintType.Signal)
                    {
                        SignalConstraint outSignalConstraint;
                        // Reset for each constraint, so no text is shared between evaluations.
                        string outValue = null;
                        if ((this.EvaluateSingleSignal<PdfAValidator.PlainAtomAccessor>(itemDef.Context, (SignalConstraint) constraint, new PdfAValidator.PlainAtomAccessor(null), ref outValue, ref itemFlags, out outSignalConstraint) & PdfAValidator.SignalResult.StatusMask) == PdfAValidator.SignalResult.Ignored)
                            return PdfAValidator.SignalResult.Ignored;
                        if (outSignalConstraint != null)
                        {
                            if (signals == null)
                                signals = new List<SignalConstraint>();
                            signals.Add(outSignalConstraint);
                        }
                    }
                }
                return PdfAValidator.SignalResult.None;
            }
            /// <summary>
            /// Evaluates the given signals in order against one accessor until one of them marks
            /// the item Disallowed. In that case it records a single error and stops. It returns
            /// true only when signalRequired is set and a signal comes back Ignored. Otherwise it
            /// returns false, including after reporting an error.
            /// </summary>
            private bool CheckDisallowedSignals<DefT, AtomAccessorT>(FormatObjectDef<DefT> objectDef, PdfAClause clause, AtomAccessorT accessor, ref string text, SignalConstraint[] signals, bool signalRequired) where DefT : ObjectDef where AtomAccessorT : PdfAValidator.IAtomAccessor
            {
                // Flags carry over between iterations, but the loop stops as soon as Disallowed
                // appears, so it is reported only once.
                ItemFlags flags = ItemFlags.None;
                for (int index = 0; index < signals.Length; ++index)
                {
                    PdfAValidator.SignalResult result = this.EvaluateSingleSignal<AtomAccessorT>(objectDef.Context, signals[index], accessor, ref text, ref flags, out SignalConstraint signal);
                    if (signalRequired && (result & PdfAValidator.SignalResult.StatusMask) == PdfAValidator.SignalResult.Ignored)
                        return true;
                    if ((flags & ItemFlags.Disallowed) != ItemFlags.None)
                    {
                        // The out signal is set only for signaled outcomes. A Disallowed flag
                        // raised by DisallowedIfNotSignaled leaves it null, and the caller's
                        // clause is used instead.
                        PdfAConstraint pdfaConstraint = signal as PdfAConstraint;
                        // The value is read only when a message needs it, unless an earlier
                        // evaluation already filled text.
                        if (text == null)
                            text = accessor.ReadText();
                        string str = accessor.FormatText(text);
                        // When a signal was required, or the accessor gives no printable text, the
                        // error reads "Missing signal". Otherwise the formatted value is quoted.
                        objectDef.AddErrorFormat(this, pdfaConstraint == null ? clause : pdfaConstraint.Clause, signalRequired || str == null ? "Missing signal" : FormatMessage("Unexpected value {0} read for signal", new object[1]
                        {
              str
                        }));
                        break;
                    }
                }
                return false;
            }
            /// <summary>
            /// Picks an accessor by atom type and passes it on. String and name atoms get typed
            /// accessors. Arrays, dictionaries and streams get a plain accessor without the atom,
            /// so they are not read as a single value. Every other type, including Null for a
            /// missing atom, gets a plain accessor wrapping the atom. The casts rely on atomType
            /// being the atom's own type.
            /// </summary>
            private PdfAValidator.SignalResult EvaluateSignal(ValidationContext context, SignalConstraintBase constraint, Atom atom, AtomType atomType, ref string text, ref ItemFlags itemFlags, out SignalConstraint signal)
            {
                switch (atomType)
                {
                    case AtomType.String:
                        return this.EvaluateSignalConstraint<PdfAValidator.StringAtomAccessor>(context, constraint, new PdfAValidator.StringAtomAccessor((StringAtom)atom), ref text, ref itemFlags, out signal);
                    case AtomType.Name:
                        return this.EvaluateSignalConstraint<PdfAValidator.NameAtomAccessor>(context, constraint, new PdfAValidator.NameAtomAccessor((NameAtom)atom, null), ref text, ref itemFlags, out signal);
                    case AtomType.Array:
                    case AtomType.Dict:
                    case AtomType.Stream:
                        return this.EvaluateSignalConstraint<PdfAValidator.PlainAtomAccessor>(context, constraint, new PdfAValidator.PlainAtomAccessor(null), ref text, ref itemFlags, out signal);
                    default:
                        return this.EvaluateSignalConstraint<PdfAValidator.PlainAtomAccessor>(context, constraint, new PdfAValidator.PlainAtomAccessor(atom), ref text, ref itemFlags, out signal);
                }
            }
            /// <summary>
            /// Dispatches a Signal constraint to EvaluateSingleSignal. For AllSignal it evaluates
            /// every child and combines their flags and statuses. Any other type returns Error with
            /// no signal.
            /// </summary>
            private PdfAValidator.SignalResult EvaluateSignalConstraint<AtomAccessorT>(ValidationContext context, SignalConstraintBase constraint, AtomAccessorT accessor, ref string text, ref ItemFlags itemFlags, out SignalConstraint signal) where AtomAccessorT : PdfAValidator.IAtomAccessor
            {
                switch (constraint.Type)
                {
                    case ConstraintType.Signal:
                        return this.EvaluateSingleSignal<AtomAccessorT>(context, (SignalConstraint) constraint, accessor, ref text, ref itemFlags, out signal);
                    case ConstraintType.AllSignal:
                        signal = null;
                        SignalConstraintBase[] constraints = ((AllSignalConstraint) constraint).Constraints;
                        // An AllSignal with no children counts as an error.
                        if (constraints == null || constraints.Length == 0)
                            return PdfAValidator.SignalResult.Error;
                        // Starts from both flags and ANDs in each child's flags, so only flags
                        // that every child set survive.
                        ItemFlags commonFlags = ItemFlags.Required | ItemFlags.Disallowed;
                        // Starts as Ignored and loses that bit as soon as any child is not
                        // ignored. Until then, the PdfASignal bits of ignored children are
                        // collected.
                        PdfAValidator.SignalResult combined = PdfAValidator.SignalResult.Ignored;
                        for (int index = 0; index < constraints.Length; ++index)
                        {
                            ItemFlags childFlags = ItemFlags.None;
                            // Each child starts with empty flags, so its contribution can be
                            // ANDed. Text and accessor are shared, so the value is read once.
                            PdfAValidator.SignalResult result = this.EvaluateSignalConstraint<AtomAccessorT>(context, constraints[index], accessor, ref text, ref childFlags, out SignalConstraint childSignal);
                            // The first non-null signal from any child becomes the combined
                            // signal.
                            if (signal == null)
                                signal = childSignal;
                            // A child error is returned as it is, and itemFlags stays unchanged.
                            if ((result & PdfAValidator.SignalResult.StatusMask) == PdfAValidator.SignalResult.Error)
                                return result;
                            if ((result & PdfAValidator.SignalResult.StatusMask) != PdfAValidator.SignalResult.Ignored)
                                combined &= ~PdfAValidator.SignalResult.Ignored;
                            else
                                combined |= result & PdfAValidator.SignalResult.PdfASignal;
                            commonFlags &= childFlags;
                            // Early exit once some child was not ignored, no flag remains common
                            // and a signal was found. The result is None and itemFlags is
                            // untouched. For example, one child setting Required and another
                            // setting Disallowed empties commonFlags at the second child.
                            if (((combined & PdfAValidator.SignalResult.Ignored) == PdfAValidator.SignalResult.None && commonFlags == ItemFlags.None) && signal != null)
                                return PdfAValidator.SignalResult.None;
                        }
                        // Adds every flag common to all children to the caller's flags.
                        itemFlags |= commonFlags;
                        // Clears Required unless every child required it. For example, itemFlags
                        // Required with common flags Disallowed becomes Disallowed only.
                        itemFlags &= commonFlags | ~ItemFlags.Required;
                        // When every child was ignored, the result is Ignored with the PdfASignal
                        // bits removed. Otherwise the Ignored bit is already gone, and PdfASignal
                        // bits collected from ignored children are kept.
                        if ((combined & PdfAValidator.SignalResult.Ignored) != PdfAValidator.SignalResult.None)
                            return combined & ~PdfAValidator.SignalResult.PdfASignal;
                        return combined;
                    default:
                        signal = null;
                        return PdfAValidator.SignalResult.Error;
                }
            }
            
            /// <summary>
            /// Asks IsSignaled, then lets a PdfA constraint cancel a positive signal. A Text
            /// constraint cancels it when the read text equals one of its Texts. A Defined
            /// constraint cancels it when the accessor matches a value defined for the validator's
            /// level and the constraint's PdfSpec. The constraint flags for the final signaled or
            /// not-signaled state then adjust itemFlags and build the result. signal is set only
            /// when the outcome should be reported.
            /// </summary>
            private PdfAValidator.SignalResult EvaluateSingleSignal<AtomAccessorT>(ValidationContext context, SignalConstraint constraint, AtomAccessorT accessor, ref string text, ref ItemFlags itemFlags, out SignalConstraint signal) where AtomAccessorT : PdfAValidator.IAtomAccessor
            {
                signal = null;
                bool signaled = this.IsSignaled(context, constraint);
                PdfAConstraint pdfaConstraint = signaled ? constraint as PdfAConstraint : null;
                switch (pdfaConstraint != null ? pdfaConstraint.PdfAType : PdfAConstraintType.None)
                {
                    case PdfAConstraintType.Text:
                        // A Text constraint needs a readable value. An invalid accessor throws
                        // NotSupportedException instead of returning a result.
                        if (!accessor.IsValid())
                            throw new NotSupportedException("PDF value error encountered");
                        // The read text is stored in the caller's ref, so later constraints reuse
                        // it.
                        if (text == null)
                            text = accessor.ReadText();
                        if (text != null)
                        {
                            string[] texts = ((PdfATextConstraint) pdfaConstraint).Texts;
                            for (int index = 0; index < texts.Length; ++index)
                            {
                                // String == is an exact, case-sensitive ordinal comparison.
                                if (text == texts[index])
                                {
                                    signaled = false;
                                    break;
                                }
                            }
                            break;
                        }
                        break;
                    case PdfAConstraintType.Defined:
                        // The text is read only when the accessor can match defined values. The
                        // assignment inside ?? stores it back into the ref.
                        if (accessor.CanMatchDefined() && accessor.MatchesDefined(text ?? (text = accessor.ReadText()), this._level, ((PdfADefinedConstraint) pdfaConstraint).PdfSpec))
                        {
                            signaled = false;
                            break;
                        }
                        break;
                }

                PdfAValidator.SignalResult result = PdfAValidator.SignalResult.None;
                ConstraintFlags flags = constraint.Flags;
                if (!signaled)
                {
                    // Returns before touching any flags.
                    if ((flags & ConstraintFlags.IgnoredIfNotSignaled) != 0)
                        return PdfAValidator.SignalResult.Ignored;
                    // OptionalIfNotSignaled wins over RequiredIfNotSignaled when both are set. The
                    // Required branch amounts to simply setting Required.
                    if ((flags & ConstraintFlags.OptionalIfNotSignaled) != 0)
                        itemFlags &= ~ItemFlags.Required;
                    else if ((flags & ConstraintFlags.RequiredIfNotSignaled) != 0)
                        itemFlags = (itemFlags & ~ItemFlags.Required) | ItemFlags.Required;
                    // Disallowed is only ever added here, never cleared.
                    if ((flags & ConstraintFlags.DisallowedIfNotSignaled) != 0)
                        itemFlags |= ItemFlags.Disallowed;
                    // Marks the result without reporting a signal.
                    if ((flags & ConstraintFlags.UniqueIndirectObjIfNotSignaled) != 0)
                        result |= PdfAValidator.SignalResult.UniqueIndirectObject;
                }
                else
                {
                    // IgnoredIfSignaled returns before any flags change or signal is set.
                    if ((flags & ConstraintFlags.IgnoredIfSignaled) != 0)
                        return PdfAValidator.SignalResult.Ignored;
                    // A constraint that would be ignored when not signaled reports itself when it
                    // is signaled. PdfA constraints also add the PdfASignal bit.
                    if ((flags & ConstraintFlags.IgnoredIfNotSignaled) != 0)
                    {
                        signal = constraint;
                        if (signal is PdfAConstraint)
                            result |= PdfAValidator.SignalResult.PdfASignal;
                    }
                    // Optional wins over Required here too. Only the Required branch reports the
                    // constraint as a signal.
                    if ((flags & ConstraintFlags.OptionalIfSignaled) != 0)
                        itemFlags &= ~ItemFlags.Required;
                    else if ((flags & ConstraintFlags.RequiredIfSignaled) != 0)
                    {
                        itemFlags = (itemFlags & ~ItemFlags.Required) | ItemFlags.Required;
                        signal = constraint;
                    }
                    // Disallowing also reports the constraint, which lets CheckDisallowedSignals
                    // take its clause.
                    if ((flags & ConstraintFlags.DisallowedIfSignaled) != 0)
                    {
                        itemFlags |= ItemFlags.Disallowed;
                        signal = constraint;
                    }
                    // Reports the signal and marks the result as needing a unique indirect object.
                    if ((flags & ConstraintFlags.UniqueIndirectObjIfSignaled) != 0)
                    {
                        signal = constraint;
                        result |= PdfAValidator.SignalResult.UniqueIndirectObject;
                    }
                }
                // The result holds only the UniqueIndirectObject and PdfASignal bits, or None.
                return result;
            }

            /// <summary>
            /// Refines a definition step by step. Each definition is asked for the concrete type of
            /// the object in its context, given the type it was reached from. The loop switches to
            /// the definition for that type until a definition answers its own type or 0. It ends
            /// only when the chain of definitions reaches such an answer.
            /// </summary>
            protected static ObjectDef GetDef(ObjectDef def, IResolver resolver, IndirectObject obj, Atom atom, Atom parent)
            {
                PdfObjectType previousType = PdfObjectType.None;
                while (true)
                {
                    PdfObjectType concreteType = def.GetConcreteType(resolver, obj, atom, parent, previousType);
                    if (concreteType == def.Type || concreteType == 0)
                        return def;
                    previousType = def.Type;
                    def = PdfAObjectDefinitions.GetDef(concreteType);
                }
            }
            
            #endregion

            #region Constructors

            #endregion

            #region Destructors

            /// <summary>
            /// Disposes the item manager once and clears the field, so a second Dispose skips it,
            /// then disposes the base.
            /// </summary>
            public override void Dispose()
            {
                if (this._itemManager != null)
                {
                    this._itemManager.Dispose();
                    this._itemManager = null;
                }
                base.Dispose();
            }

            #endregion

            #region Properties

            #region Public Properties

            /// <summary>
            /// Chooses which structural checks run, by PDF/A level. Part 2 and 3 are tested before
            /// Part 1. The Part 2/3 set adds FileHeaderSecondLine, RealRange1_5 and
            /// StringLimitPdfA2 but no array or dictionary limits. The Part 1 set adds the 1.4 real
            /// and string limits and the 1.5 array and dictionary limits.
            /// </summary>
            public PdfValidationFlags Flags
            {
                get
                {
                    if (this.IsPdfAPart2Or3)
                        return PdfValidationFlags.FileHeader | PdfValidationFlags.FileHeaderSecondLine | PdfValidationFlags.EOF | PdfValidationFlags.StartXRef | PdfValidationFlags.FileTrailerDict | PdfValidationFlags.FileTrailerDictPrev | PdfValidationFlags.XRefStream | PdfValidationFlags.XRefStreamPrev | PdfValidationFlags.XRefSection | PdfValidationFlags.XRefSubsection | PdfValidationFlags.ObjectBoundary | PdfValidationFlags.StreamBoundary | PdfValidationFlags.Number | PdfValidationFlags.String | PdfValidationFlags.Name | PdfValidationFlags.Array | PdfValidationFlags.Dict | PdfValidationFlags.HexString | PdfValidationFlags.IntegerRange | PdfValidationFlags.NameLimit | PdfValidationFlags.RealRange1_5 | PdfValidationFlags.StringLimitPdfA2 | PdfValidationFlags.InlineImage | PdfValidationFlags.FirstObject | PdfValidationFlags.ObjectFix;
                    if (this.IsPdfAPart1)
                        return PdfValidationFlags.FileHeader | PdfValidationFlags.FileHeaderSecondLine | PdfValidationFlags.EOF | PdfValidationFlags.StartXRef | PdfValidationFlags.FileTrailerDict | PdfValidationFlags.FileTrailerDictPrev | PdfValidationFlags.XRefStream | PdfValidationFlags.XRefStreamPrev | PdfValidationFlags.XRefSection | PdfValidationFlags.XRefSubsection | PdfValidationFlags.ObjectBoundary | PdfValidationFlags.StreamBoundary | PdfValidationFlags.Number | PdfValidationFlags.String | PdfValidationFlags.Name | PdfValidationFlags.Array | PdfValidationFlags.Dict | PdfValidationFlags.HexString | PdfValidationFlags.IntegerRange | PdfValidationFlags.RealRange1_4 | PdfValidationFlags.StringLimit1_4 | PdfValidationFlags.NameLimit | PdfValidationFlags.ArrayLimit1_5 | PdfValidationFlags.DictLimit1_5 | PdfValidationFlags.InlineImage | PdfValidationFlags.FirstObject | PdfValidationFlags.ObjectFix;
                    // A level that is not PDF/A gets the common set without FileHeaderSecondLine,
                    // plus version-dependent limits.
                    return this.AdjustFlagsForVersion(PdfValidationFlags.FileHeader | PdfValidationFlags.EOF | PdfValidationFlags.StartXRef | PdfValidationFlags.FileTrailerDict | PdfValidationFlags.FileTrailerDictPrev | PdfValidationFlags.XRefStream | PdfValidationFlags.XRefStreamPrev | PdfValidationFlags.XRefSection | PdfValidationFlags.XRefSubsection | PdfValidationFlags.ObjectBoundary | PdfValidationFlags.StreamBoundary | PdfValidationFlags.Number | PdfValidationFlags.String | PdfValidationFlags.Name | PdfValidationFlags.Array | PdfValidationFlags.Dict | PdfValidationFlags.HexString | PdfValidationFlags.IntegerRange | PdfValidationFlags.NameLimit | PdfValidationFlags.InlineImage | PdfValidationFlags.FirstObject | PdfValidationFlags.ObjectFix);
                }
            }

            public override long UnmanagedFlags
            {
                get
                {
                    return this._unmanagedFlags;
                }
            }

            /// <summary>
            /// Maps the current error location to the indirect object that holds it and reports its
            /// id and generation. An xref location uses the container of its location array, and a
            /// stream location uses the stream's object. Any other location type returns false with
            /// zero id and generation. _errorLocationIndex must be a valid index into the matching
            /// list.
            /// </summary>
            public override bool GetTargetContainer(out int objId, out int gen, out AtomContainer ac)
            {
                IndirectObject indirectObject;
                switch (this._errorLocationType)
                {
                    case ErrorLocationType.XRefLocation:
                        indirectObject = this._locationArrays[this._errorLocationIndex].Container;
                        ac = AtomContainer.ContentStreamArray;
                        break;
                    case ErrorLocationType.StreamLocation:
                        indirectObject = this._locationStreams[this._errorLocationIndex].VObj.Object;
                        ac = AtomContainer.ContentStreamDict;
                        break;
                    default:
                        objId = 0;
                        gen = 0;
                        ac = AtomContainer.IndirectObj;
                        return false;
                }
                objId = indirectObject.ID;
                gen = indirectObject.Gen;
                return true;
            }

            /// <summary>
            /// EnsureCache runs first, so _cache exists before its Invoke method is bound into the
            /// returned delegate.
            /// </summary>
            public override ManagedResourceManager.InvokeDelegate InvokeDelegate
            {
                get
                {
                    this.EnsureCache();
                    return this._cache.Invoke;
                }
            }

            public bool IsPdfA
            {
                get
                {
                    return PdfAClause.LevelIsPdfA(this._level);
                }
            }
            public bool IsPdfAPart1
            {
                get
                {
                    return PdfAClause.LevelIsPart1(this._level);
                }
            }
            public bool IsPdfAPart1a
            {
                get
                {
                    return PdfAClause.LevelIsPart1a(this._level);
                }
            }
            public bool IsPdfAPart2
            {
                get
                {
                    return PdfAClause.LevelIsPart2(this._level);
                }
            }
            public bool IsPdfAPart3
            {
                get
                {
                    return PdfAClause.LevelIsPart3(this._level);
                }
            }
            /// <summary>
            /// True for a Part 2 level; the Part 3 test runs only when the Part 2 test fails. The
            /// two properties below combine their variants the same way.
            /// </summary>
            public bool IsPdfAPart2Or3
            {
                get
                {
                    if (!PdfAClause.LevelIsPart2(this._level))
                        return PdfAClause.LevelIsPart3(this._level);
                    return true;
                }
            }
            public bool IsPdfAPart2uOr3u
            {
                get
                {
                    if (!PdfAClause.LevelIsPart2u(this._level))
                        return PdfAClause.LevelIsPart3u(this._level);
                    return true;
                }
            }
            public bool IsPdfAPart2aOr3a
            {
                get
                {
                    if (!PdfAClause.LevelIsPart2a(this._level))
                        return PdfAClause.LevelIsPart3a(this._level);
                    return true;
                }
            }

            #endregion

            #region Internal Properties

            /// <summary>
            /// When set, all four message-adding methods below return without recording anything.
            /// </summary>
            protected bool SuppressMessage
            {
                get
                {
                    return this._suppressMessage;
                }
                set
                {
                    this._suppressMessage = value;
                }
            }
            protected bool Linearized
            {
                get
                {
                    return this._linearized;
                }
                set
                {
                    this._linearized = value;
                }
            }

            #endregion

            #endregion

            #region Methods

            #region Public Methods

            /// <summary>
            /// Adjusts flags only when no PDF/A level is set and the major version is at least 1. A
            /// limit flag is added only when its base check is already present. Version 1.7 (minor
            /// 7 of 6 or more), or any major version above 1, adds RealRange1_5 and StringLimit1_6.
            /// Version 1.4 adds the lower of the two raw numeric flag values, because its minor
            /// version is below 5, plus the 1.4 string limit and the 1.5 array and dictionary
            /// limits.
            /// </summary>
            private PdfValidationFlags AdjustFlagsForVersion(PdfValidationFlags flags)
            {
                if (this._level != 0 || this._pdfVersion.MajorVersion < 1)
                    return flags;
                if (this._pdfVersion.MajorVersion > 1 || this._pdfVersion.MinorVersion >= 6)
                {
                    if ((flags & PdfValidationFlags.Number) != 0)
                        flags |= PdfValidationFlags.RealRange1_5;
                    if ((flags & PdfValidationFlags.String) != 0)
                        flags |= PdfValidationFlags.StringLimit1_6;
                }
                else
                {
                    // One of two raw flag values, chosen by whether the minor version is at least
                    // 5.
                    if ((flags & PdfValidationFlags.Number) != 0)
                        flags = (PdfValidationFlags)((int)flags | (this._pdfVersion.MinorVersion >= 5 ? 16777216 : 524288));
                    if ((flags & PdfValidationFlags.String) != 0)
                        flags |= PdfValidationFlags.StringLimit1_4;
                    if ((flags & PdfValidationFlags.Array) != 0)
                        flags |= PdfValidationFlags.ArrayLimit1_5;
                    if ((flags & PdfValidationFlags.Dict) != 0)
                        flags |= PdfValidationFlags.DictLimit1_5;
                }
                return flags;
            }

            protected int ValidationCount
            {
                get
                {
                    return this._validationQueue.Count;
                }
            }

            protected void ClearValidation()
            {
                this._validationQueue.Clear();
            }

            protected ValidationObject PeekValidation()
            {
                return this._validationQueue.Peek();
            }

            protected ValidationObject DequeueValidation()
            {
                return this._validationQueue.Dequeue();
            }

            /// <summary>
            /// Skips an object already queued. Contains scans the whole queue, so each call costs
            /// time linear in the queue length.
            /// </summary>
            protected void EnqueueValidation(ValidationObject validationObject)
            {
                if (this._validationQueue.Contains(validationObject))
                    return;
                this._validationQueue.Enqueue(validationObject);
            }

            /// <summary>
            /// Passing true skips the scan, so the caller must ensure the object is not already
            /// queued, or it is validated twice.
            /// </summary>
            protected void EnqueueValidation(ValidationObject validationObject, bool _bypassContainsCheck)
            {
                if (!_bypassContainsCheck && this._validationQueue.Contains(validationObject))
                    return;
                this._validationQueue.Enqueue(validationObject);
            }
            /// <summary>
            /// Grows the target's capacity once to fit every message, then appends the error
            /// messages in recording order.
            /// </summary>
            public void AddErrorsTo(List<string> _errorList)
            {
                if (_errorList.Capacity < _errorList.Count + this._errors.Count)
                    _errorList.Capacity = _errorList.Count + this._errors.Count;
                for (int index = 0; index < this._errors.Count; ++index)
                    _errorList.Add(this._errors[index].Message);
            }
            /// <summary>
            /// Same as AddErrorsTo, for warnings.
            /// </summary>
            public void AddWarningsTo(List<string> _warningList)
            {
                if (_warningList.Capacity < _warningList.Count + this._warnings.Count)
                    _warningList.Capacity = _warningList.Count + this._warnings.Count;
                for (int index = 0; index < this._warnings.Count; ++index)
                    _warningList.Add(this._warnings[index].Message);
            }

            /// <summary>
            /// Each call builds a new resolver bound to this validator and the context's tree
            /// scope.
            /// </summary>
            protected IResolver NewResolver(ValidationContext context)
            {
                var ret = new PdfAValidator.ValidatorResolver(this, context.TreeScope);
                return ret;
            }

            #endregion

            #region Private Methods

            /// <summary>
            /// Formats with the validator's fixed culture, so numbers in messages do not depend on
            /// the current thread culture.
            /// </summary>
            private static string FormatMessage(string format, params object[] args)
            {
                return string.Format((IFormatProvider) PdfValidator.Culture, format, args);
            }
            /// <summary>
            /// Uses the same fixed culture as FormatMessage.
            /// </summary>
            private static string FormatNumber(double number)
            {
                return number.ToString((IFormatProvider) PdfValidator.Culture);
            }

            /// <summary>
            /// Chooses the text placed before a clause number from the clause's own level. Part 1
            /// levels get "Clause " and Part 2 and 3 levels get "Clause 6.". Any other level gets
            /// null, meaning no prefix.
            /// </summary>
            private string GetClausePrefix(PdfAClause _clause)
            {
                switch (_clause.Level)
                {
                    case PdfALevel.Part1b:
                    case PdfALevel.Part1a:
                        return "Clause ";
                    case PdfALevel.Part2b:
                    case PdfALevel.Part2u:
                    case PdfALevel.Part2a:
                        if (this.IsPdfAPart3)
                            return "Clause 6.";
                        return "Clause 6.";
                    case PdfALevel.Part3b:
                    case PdfALevel.Part3u:
                    case PdfALevel.Part3a:
                        return "Clause 6.";
                    default:
                        return (string) null;
                }
            }
            /// <summary>
            /// Joins prefix, clause number, ": " and message; without a prefix the message is
            /// returned unchanged.
            /// </summary>
            private string FormatClauseMessage(PdfAClause _clause, string _message)
            {
                var part = GetClausePrefix(_clause);
                if (part != null)
                    return part + _clause.ClauseNumber + ": " + _message;
                return _message;
            }

            /// <summary>
            /// Looks up the stored message info first, then reuses the parameter for the prefix
            /// text. The prefix is the clause prefix, preceded by _messagePrefix and " @ " when
            /// both exist, or either one alone. For example, a message prefix "P" and the prefix
            /// "Clause " give "P @ Clause ". The combined prefix and clause number are then
            /// attached to the info.
            /// </summary>
            private void AddErrorMessage(PdfAClause _clause, string _message)
            {
                if (this._suppressMessage)
                    return;
                var info = PdfAObjectDefinitions.GetMessage(_message);
                _message = this.GetClausePrefix(_clause);
                if (this._messagePrefix != null)
                    _message = _message == null ? this._messagePrefix : this._messagePrefix + " @ " + _message;
                if (_message != null)
                    PdfAObjectDefinitions.AddMessagePrefix(ref info, _message, _clause.ClauseNumber, " @ ");
                this._errors.Add(info);
            }
            /// <summary>
            /// Checks suppression before formatting, so suppressed messages are never formatted.
            /// </summary>
            internal void AddErrorFormat(PdfAClause _clause, string _format, params object[] _args)
            {
                if (this._suppressMessage)
                    return;
                this.AddErrorMessage(_clause, FormatMessage(_format, _args));
            }

            /// <summary>
            /// Warnings carry no clause; only _messagePrefix is attached.
            /// </summary>
            private void AddWarningMessage(string _message)
            {
                if (this._suppressMessage)
                    return;
                var info = PdfAObjectDefinitions.GetMessage(_message);
                if (this._messagePrefix != null)
                    PdfAObjectDefinitions.AddMessagePrefix(ref info, this._messagePrefix, null, " @ ");
                this._warnings.Add(info);
            }
            internal void AddWarningFormat(string _format, params object[] _args)
            {
                if (this._suppressMessage)
                    return;
                AddWarningMessage(FormatMessage(_format, _args));
            }

            /// <summary>
            /// Reports a decompression error for an object with no clause. The ": " separator
            /// appears only when a postfix is given. For example, object 12 generation 0 with no
            /// postfix gives "Indirect object 12 0: decompression error".
            /// </summary>
            private void AddDecompressionError(IndirectObject _indirectObj, string _postfix)
            {
                this.AddErrorFormat(PdfAClause.None, "Indirect object {0} {1}: decompression error {2}{3}", new object[4]
                {
          _indirectObj.ID,
          _indirectObj.Gen,
          string.IsNullOrEmpty(_postfix) ? string.Empty : ": ",
          _postfix ?? string.Empty
                });
            }
            /// <summary>
            /// A raw stream data failure is reported as a decompression error without a postfix.
            /// </summary>
            public override void ReportStreamRawDataFailure(IndirectObject o)
            {
                AddDecompressionError(o, (string)null);
            }

            #endregion

            #endregion
        }
    }
}
