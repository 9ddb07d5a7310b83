/*
 * Checks the constraints attached to PDF/A item definitions against each atom met during
 * validation, and holds this validator's level-dependent settings, message reporting and work
 * queue. ValidateConstraints walks an item's constraints: signal constraints go through
 * EvaluateSignal, which picks a value accessor from the atom type, then EvaluateSignalBase, which
 * combines AllSignal children, and EvaluateSignalConstraint, which turns a signaled or unsignaled
 * outcome into Required, Disallowed or Indirect effects. Array constraints keep per-array state in
 * the context's DefScope, so the calls for one array's elements are expected in element order.
 * Errors and warnings go through FormatString into AddClauseError or AddPlainWarning, which add
 * prefixes and store them in Messages or AugMessages unless isHighLevel_ suppresses them. The
 * Flags property and AddVersionFlags choose which syntax checks apply for the PDF/A part or the
 * plain PDF version.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14.Internal.ManagedResource;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Internal.PdfValidation;
using WebAlvetor.ABCpdf14.Internal.PdfA;

namespace WebAlvetor.ABCpdf14.Internal.PdfA
{
    internal partial class PdfAValidator : PdfValidator
    {
        #region Signal constraints

        /// <summary>
        /// Applies every constraint of itemDef to one atom. Signal constraints update flags and add
        /// triggered signals to the signaled list, which is created only when the first signal
        /// appears. Array constraints compare this atom with values stored in the def scope from
        /// earlier elements. The returned SignalResult bits are ORed together across constraints; an ignored
        /// signal ends the loop early with CantValidateStream.
        /// </summary>
        private SignalResult ValidateConstraints(ref FormatItemDef itemFormat, ItemDef itemDef, Atom atom, ref ItemFlags flags, ref List<SignalConstraint> signaled) {
            var constraints = itemDef.Constraints;
            if(constraints == null) {
                return SignalResult.None;
            }
            // The scope may still be null here; the array branches create it on demand through
            // EnsureDefScope, and the local is updated so later constraints in this loop reuse it.
            DefScope scope = (itemFormat.Context.DefScope);
            SignalResult result = SignalResult.None;
            // The atom type and the description text are computed at most once per call and shared
            // by every signal constraint in the loop.
            AtomType atomType = (AtomType.Null);
            string text = null;
            for(int index = 0; index < constraints.Length; index++) {
                Constraint constraint = constraints[index];
                ConstraintType type = (constraint.Type);
                switch(type) {
                    case ConstraintType.Signal:
                    case ConstraintType.AllSignal: {
                        // A plain Signal that carries ForwardSignalReference is not evaluated at
                        // all; it only marks the result Invalid. AllSignal constraints skip this
                        // test.
                        if(type == ConstraintType.Signal && (((SignalConstraint)constraint).Flags & ConstraintFlags.ForwardSignalReference) != 0) {
                            result |= (SignalResult.Invalid);
                            continue;
                        }
                        SignalConstraint signal;
                        // Reads the type lazily, only when a signal constraint needs it. If atom
                        // is null the type stays Null, so EvaluateSignal falls to its default
                        // branch with an empty AtomValue. KeepAlive keeps the wrapper reachable
                        // until the inner atom has been read.
                        if(atomType == (AtomType.Null) && atom != null) {
                            atomType = atom.mAtom.Type;
                            System.GC.KeepAlive(atom);
                        }
                        // text is passed by ref, so a description produced by one constraint is
                        // reused by the next instead of being rebuilt.
                        SignalResult status = this.EvaluateSignal(itemFormat.Context, ((SignalConstraintBase)constraint), atom, atomType, ref text, ref flags, out signal);
                        // When the masked status equals CantValidateStream the whole item is
                        // abandoned at once: bits already gathered in result are dropped and any
                        // signal from this constraint is not added to signaled.
                        if((status & SignalResult.Valid) == (SignalResult.CantValidateStream)) {
                            return SignalResult.CantValidateStream;
                        }
                        result |= status;
                        // Only constraints that actually produced a signal are recorded, and the
                        // list is created on the first one so items without signals allocate
                        // nothing.
                        if(signal != null) {
                            if(signaled == null) {
                                signaled = new List<SignalConstraint>();
                            }
                            signaled.Add(signal);
                        }
                        break;
                    }
                    case ConstraintType.ArrayInterval: {
                        // Non-numeric elements are stored as NaN. Every comparison with NaN is
                        // false, so a NaN neither reports an error itself nor makes the element
                        // boundDiff places later fail.
                        NumAtom num = atom as NumAtom;
                        // boundDiff is the distance between an element and the element it is
                        // compared with; the scope keeps a window of 2 * boundDiff slots for this
                        // constraint.
                        int boundDiff = (((ArrayIntervalConstraint)constraint).BoundIndexDiff);
                        int arrayIndex;
                        // A freshly created scope cannot hold this constraint yet, so arrayIndex
                        // is set to -1, whose complement 0 is the insertion slot.
                        if(scope == null) {
                            scope = (itemFormat.Context.EnsureDefScope());
                            arrayIndex = -1;
                        }
                        else {
                            // A negative result is the bitwise complement of the slot where the
                            // constraint should be inserted, which AddArrayConstraint uses below.
                            arrayIndex = scope.GetArrayConstraintIndex(constraint);
                        }
                        if(arrayIndex < 0) {
                            // First element seen for this constraint: it is stored at position 0
                            // with a window size of boundDiff << 1, and nothing is compared yet.
                            scope.AddArrayConstraint((~arrayIndex), constraint, 0, (boundDiff << 1), num == null ? double.NaN : (num.Real));
                        }
                        else {
                            // The position advances by one from the last stored index for each
                            // later element.
                            int position = (scope.GetArrayIndex(arrayIndex)) + 1;
                            if(num == null) {
                                // Past the end of the window the position wraps to 0, so a longer
                                // array is checked in repeated groups of 2 * boundDiff elements.
                                scope.SetArray(arrayIndex, position >= boundDiff << 1 ? 0 : position, double.NaN);
                            }
                            else {
                                double value = (num.Real);
                                // Positions in the first half of the window only record values to
                                // compare against later.
                                if(position < boundDiff) {
                                    scope.SetArray(arrayIndex, position, value);
                                }
                                else if(position >= boundDiff << 1) {
                                    // Wrapping to 0 starts a new group; this element becomes its
                                    // first lower value and is not compared.
                                    scope.SetArray(arrayIndex, 0, value);
                                }
                                else {
                                    {
                                        // Positions in the second half are compared with the
                                        // element boundDiff places earlier. With boundDiff 2 and
                                        // elements [0 0 612 792], position 2 checks 612 against 0
                                        // and position 3 checks 792 against 0, so both pass; [612
                                        // 0 0 792] fails at position 2 because 612 > 0.
                                        double bound = (scope.GetArrayValue(arrayIndex, position - boundDiff));
                                        if(bound > value) {
                                            // The message wording depends on boundDiff: one format
                                            // for boundDiff of 1, and for larger values a format
                                            // whose middle part is picked for 2, for 3, or
                                            // formatted from the number itself.
                                            string message = boundDiff > 1 ? FormatString(
                                                (am.bkj(1512828035)), 
                                                value, boundDiff == 3 ? (am.bkj(1512827993)) : (boundDiff == 2 ? (am.bkj(1512827991)) : (FormatString(
                                                (am.bkj(1512827981)), 
                                                boundDiff ))), bound) : FormatString(
                                                (am.bkj(1512827949)), 
                                                value, 
                                                (am.bkj(1512827927)), 
                                                bound );
                                            // Warnings are logged but leave result untouched; only
                                            // an error adds CantValidate to the returned bits.
                                            if(constraint.IsWarning) {
                                                itemFormat.AddWarningEntryFormat(this, message);
                                            }
                                            else {
                                                itemFormat.AddErrorEntryFormat(this, PdfAClause.None, message);
                                                result |= (SignalResult.CantValidate);
                                            }
                                        }
                                    }
                                    // The value is stored even after a failed comparison, so the
                                    // window keeps moving and the next element is still checked.
                                    scope.SetArray(arrayIndex, position, value);
                                }
                            }
                        }
                        break;
                    }
                    // A monotone constraint keeps a single previous value per array, and each
                    // element is compared only with the element just before it.
                    case ConstraintType.ArrayMonotone: {
                        NumAtom num = atom as NumAtom;
                        int arrayIndex;
                        if(scope == null) {
                            scope = (itemFormat.Context.EnsureDefScope());
                            arrayIndex = -1;
                        }
                        else {
                            arrayIndex = scope.GetArrayConstraintIndex(constraint);
                        }
                        if(arrayIndex < 0) {
                            // The first element only seeds the previous value.
                            scope.AddArrayConstraint((~arrayIndex), constraint, num == null ? double.NaN : (num.Real));
                        }
                        else if(num == null) {
                            // A non-numeric element stores NaN, so the next numeric element
                            // compares against NaN, every test is false and nothing is reported
                            // for it.
                            scope.SetArray(arrayIndex, double.NaN);
                        }
                        else {
                            {
                                double value = (num.Real);
                                {
                                    double previous = (scope.GetArrayValue(arrayIndex));
                                    string message;
                                    // The flag combination picks the rule. Increasing allows equal
                                    // neighbours, so [1 2 2 3] passes; Strict alone forbids them,
                                    // so the same array fails at the second 2. Other combinations
                                    // check nothing but still update the stored value.
                                    switch(((ArrayMonotoneConstraint)constraint).Flags) {
                                        // Reports when the previous value is larger than this one.
                                        case MonotoneConstraintFlags.Increasing:
                                        if(previous > value) {
                                            message = FormatString(
                                                (am.bkj(1512827949)), 
                                                value, 
                                                (am.bkj(1512827927)), 
                                                previous );
                                            if(constraint.IsWarning) {
                                                itemFormat.AddWarningEntryFormat(this, message);
                                            }
                                            else {
                                                itemFormat.AddErrorEntryFormat(this, PdfAClause.None, message);
                                                result |= (SignalResult.CantValidate);
                                            }
                                        }
                                        break;
                                        // Reports when the previous value is smaller than this
                                        // one, so equal neighbours pass.
                                        case MonotoneConstraintFlags.Decreasing:
                                        if(previous < value) {
                                            message = FormatString(
                                                (am.bkj(1512827949)), 
                                                value, 
                                                (am.bkj(1512828385)), 
                                                previous );
                                            if(constraint.IsWarning) {
                                                itemFormat.AddWarningEntryFormat(this, message);
                                            }
                                            else {
                                                itemFormat.AddErrorEntryFormat(this, PdfAClause.None, message);
                                                result |= (SignalResult.CantValidate);
                                            }
                                        }
                                        break;
                                        // Strict on its own means strictly increasing, so an equal
                                        // or larger previous value is reported.
                                        case MonotoneConstraintFlags.Strict:
                                        if(previous >= value) {
                                            message = FormatString(
                                                (am.bkj(1512827949)), 
                                                value, 
                                                (am.bkj(1512828402)), 
                                                previous );
                                            if(constraint.IsWarning) {
                                                itemFormat.AddWarningEntryFormat(this, message);
                                            }
                                            else {
                                                itemFormat.AddErrorEntryFormat(this, PdfAClause.None, message);
                                                result |= (SignalResult.CantValidate);
                                            }
                                        }
                                        break;
                                        // Strictly decreasing, so an equal or smaller previous
                                        // value is reported.
                                        case MonotoneConstraintFlags.Decreasing|MonotoneConstraintFlags.Strict:
                                        if(previous <= value) {
                                            message = FormatString(
                                                (am.bkj(1512827949)), 
                                                value, 
                                                (am.bkj(1512828355)), 
                                                previous );
                                            if(constraint.IsWarning) {
                                                itemFormat.AddWarningEntryFormat(this, message);
                                            }
                                            else {
                                                itemFormat.AddErrorEntryFormat(this, PdfAClause.None, message);
                                                result |= (SignalResult.CantValidate);
                                            }
                                        }
                                        break;
                                    }
                                    // Stored even after a reported failure, so each later element
                                    // is compared with its own predecessor.
                                    scope.SetArray(arrayIndex, value);
                                }
                            }
                        }
                        break;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Runs only the plain Signal constraints of itemDef against an empty AtomValue, so the
        /// signal logic runs without any atom value; AllSignal and array constraints are skipped.
        /// Flags and signaled are updated as in ValidateConstraints, but status bits are not
        /// gathered: the method returns None unless a constraint reports CantValidateStream.
        /// </summary>
        private SignalResult CheckSignalConstraints(ref FormatItemDef itemFormat, ItemDef itemDef, ref ItemFlags flags, ref List<SignalConstraint> signaled) {
            foreach (Constraint constraint in itemDef.Constraints) {
                if (constraint.Type == ConstraintType.Signal) {
                    SignalConstraint signal;
                    // Unlike ValidateConstraints, the description text starts fresh for each
                    // constraint here.
                    string text = null;
                    SignalResult status = EvaluateSignalConstraint<AtomValue>(itemFormat.Context, (SignalConstraint)(constraint), new AtomValue(null), ref text, ref flags, out signal);
                    if ((status & SignalResult.Valid) == (SignalResult.CantValidateStream)) {
                        return SignalResult.CantValidateStream;
                    }
                    if(signal != null) {
                        if (signaled == null) {
                            signaled = new List<SignalConstraint>();
                        }
                        signaled.Add(signal);
                    }
                }
            }
            return SignalResult.None;
        }

        /// <summary>
        /// Evaluates constraints in order with one shared flags value and reports a single error at
        /// the first point where Disallowed is set. It returns true only when stopIfIgnored is set
        /// and a constraint reports CantValidateStream; reporting an error still returns false.
        /// </summary>
        private bool ReportDisallowedSignal<DefT, AtomAccessorT>(FormatObjectDef<DefT> objectFormat, PdfAClause clause, AtomAccessorT accessor, ref string text, SignalConstraint[] constraints, bool stopIfIgnored) where DefT : ObjectDef where AtomAccessorT : IValue {
            // Flags accumulate across the loop, so once any constraint sets Disallowed the check
            // below fires for that constraint and the loop stops.
            ItemFlags flags = ItemFlags.None;
            for(int index = 0; index < constraints.Length; index++) {
                SignalResult status;
                SignalConstraint signal;
                status = EvaluateSignalConstraint<AtomAccessorT>(objectFormat.Context, (constraints[index]), accessor, ref text, ref flags, out signal);
                if(stopIfIgnored && (status & SignalResult.Valid) == (SignalResult.CantValidateStream)) {
                    return true;
                }
                if((flags & ItemFlags.Disallowed) != 0) {
                    // The signal can be null when Disallowed came from an unsignaled constraint,
                    // because that path never sets signal; the clause argument is then used. A
                    // signal that is a PdfAConstraint supplies its own clause instead.
                    PdfAConstraint pdfAConstraint = signal as PdfAConstraint;
                    if(text == null) {
                        text = (accessor.Describe());
                    }
                    // A null name, or stopIfIgnored being set, selects the fixed message instead
                    // of the format that includes the name.
                    string name = (accessor.Describe(text));
                    objectFormat.AddErrorFormat(this, pdfAConstraint == null ? clause : (pdfAConstraint.Clause), stopIfIgnored || name == null ? (am.bkj(1512828326)) : (FormatString(
                        (am.bkj(1512828369)), 
                        name )));
                    break;
                }
            }
            return false;
        }

        /// <summary>
        /// Picks the accessor from the atom type: strings and names get typed wrappers, arrays,
        /// dictionaries and streams get an empty AtomValue so their contents are not described, and
        /// every other type, including Null, wraps the atom as it is.
        /// </summary>
        private SignalResult EvaluateSignal(ValidationContext context, SignalConstraintBase constraint, Atom atom, AtomType atomType, ref string text, ref ItemFlags flags, out SignalConstraint signal) {
            switch(atomType) {
                case AtomType.String: return (this.EvaluateSignalBase(context, (constraint), new StringValue((StringAtom)atom), ref text, ref flags, out signal));
                case AtomType.Name: return (this.EvaluateSignalBase(context, (constraint), new NameValue(((NameAtom)atom), null), ref text, ref flags, out signal));
                case AtomType.Array:
                case AtomType.Dict:
                case AtomType.Stream: return (this.EvaluateSignalBase(context, (constraint), new AtomValue(null), ref text, ref flags, out signal));
                default: return (this.EvaluateSignalBase(context, (constraint), new AtomValue(atom), ref text, ref flags, out signal));
            }
        }

        /// <summary>
        /// Dispatches on the constraint type. A Signal goes straight to EvaluateSignalConstraint,
        /// an AllSignal combines its children as below, and any other type yields CantValidate with
        /// no signal.
        /// </summary>
        private SignalResult EvaluateSignalBase<AtomAccessorT>(ValidationContext context, SignalConstraintBase constraint, AtomAccessorT accessor, ref string text, ref ItemFlags flags, out SignalConstraint signal) where AtomAccessorT : IValue {
            switch(constraint.Type) {
                case ConstraintType.Signal: return (this.EvaluateSignalConstraint<AtomAccessorT>(context, (SignalConstraint)(constraint), accessor, ref text, ref flags, out signal));
                case ConstraintType.AllSignal:
                {
                    signal = null;
                    SignalConstraintBase[] children = ((AllSignalConstraint)constraint).Constraints;
                    // An AllSignal with no children cannot be evaluated and returns CantValidate
                    // without touching flags.
                    if(children == null || children.Length == 0) {
                        return SignalResult.CantValidate;
                    }
                    // common starts with both Required and Disallowed and is ANDed with each
                    // child's flags, so a flag survives only if every child evaluated so far set
                    // it.
                    ItemFlags common = ItemFlags.Required|ItemFlags.Disallowed;
                    // result starts as CantValidateStream and keeps that bit only while every
                    // child reports it, so the group is ignored only when all its children are.
                    SignalResult result = SignalResult.CantValidateStream;
                    for(int index = 0; index < children.Length; index++) {
                        SignalResult status;
                        // Each child works on its own flags; only the intersection in common
                        // reaches the caller's flags.
                        ItemFlags childFlags = ItemFlags.None;
                        SignalConstraint childSignal;
                        status = EvaluateSignalBase<AtomAccessorT>(context, (children[index]), accessor, ref text, ref childFlags, out childSignal);
                        // The first non-null child signal becomes the group's signal.
                        if(signal == null) {
                            signal = childSignal;
                        }
                        // Any child that cannot be validated ends the group at once with that
                        // child's status, leaving the caller's flags unchanged.
                        if((status & SignalResult.Valid) == (SignalResult.CantValidate)) {
                            return status;
                        }
                        if((status & SignalResult.Valid) != (SignalResult.CantValidateStream)) {
                            result &= ~SignalResult.CantValidateStream;
                        }
                        else {
                            // While children are ignored, their IgnoreItem bits are collected;
                            // they reach the caller only if some later child is not ignored.
                            result |= (status & SignalResult.IgnoreItem);
                        }
                        common &= (childFlags);
                        // Early exit: once some child is not ignored, no flag is common any more
                        // and a signal exists, further children cannot change the outcome, so None
                        // is returned and the caller's flags are left alone.
                        if( (result & SignalResult.CantValidateStream) == 0 && (common == ItemFlags.None) ) {
                            if(signal != null) {
                                return SignalResult.None;
                            }
                        }
                    }
                    // Adds the flags common to all children. The next line clears Required unless
                    // every child required the item; a Disallowed already in the caller's flags is
                    // kept. For example, children giving Required|Disallowed and Disallowed give
                    // common = Disallowed, so Disallowed is set and Required is cleared.
                    flags = flags | (common);
                    flags = flags & ( (common) | ~(ItemFlags.Required) );
                    // When every child was ignored, the group reports CantValidateStream without
                    // the collected IgnoreItem bits.
                    if((result & SignalResult.CantValidateStream) != 0) {
                        return result & ( ~SignalResult.IgnoreItem );
                    }
                    else {
                        return result;
                    }
                }
                default: {
                    signal = null;
                    return SignalResult.CantValidate;
                }
            }
        }

        private SignalResult EvaluateSignalConstraint<AtomAccessorT>(ValidationContext context, SignalConstraint constraint, AtomAccessorT accessor, ref string text, ref ItemFlags flags, out SignalConstraint signal) where AtomAccessorT : IValue {
            signal = null;
            // IsConstraintSignaled gives the starting answer; a PDF/A Text or Defined constraint
            // may then turn a signaled result back into unsignaled.
            bool signaled = this.IsConstraintSignaled(context, constraint);
            // Only a signaled PDF/A constraint gets the extra Text or Defined check below. Any
            // other constraint keeps the result of IsConstraintSignaled.
            PdfAConstraint pdfAConstraint = signaled ? constraint as PdfAConstraint : null;
            switch(pdfAConstraint == null ? PdfAConstraintType.None : pdfAConstraint.PdfAType) {
                case PdfAConstraintType.Text: {
                    // Text constraints need an accessor whose IsDeprecated returns true; any other
                    // accessor throws NotSupportedException.
                    if(!accessor.IsDeprecated()) {
                        throw new NotSupportedException((am.bkj(1512828297)));
                    }
                    if(text == null) {
                        text = (accessor.Describe());
                    }
                    if(text != null) {
                        // A description equal to any listed text clears the signal; a null
                        // description leaves the constraint signaled.
                        string[] texts = ((PdfATextConstraint)pdfAConstraint).Texts;
                        for(int index = 0; index < texts.Length; index++) {
                            if(text == (texts[index])) {
                                signaled = false;
                                break;
                            }
                        }
                    }
                    break;
                }
                case PdfAConstraintType.Defined: {
                    // A defined value that IsSupported accepts for the current pdfALevel_ and the
                    // constraint's PdfSpec clears the signal; an undefined value stays signaled.
                    if(accessor.IsDefined()) {
                        if(text == null) {
                            text = (accessor.Describe());
                        }
                        if(accessor.IsSupported(text, pdfALevel_, ((PdfADefinedConstraint)pdfAConstraint).PdfSpec)) {
                            signaled = false;
                        }
                    }
                    break;
                }
            }
            SignalResult result;
            ConstraintFlags constraintFlags;
            result = SignalResult.None;
            constraintFlags = constraint.Flags;
            // In the unsignaled branch signal is never set, so only the signaled branch can hand a
            // constraint back to the caller.
            if(!signaled) {
                // Returns before any flag change, so an ignored constraint leaves the item's flags
                // as they were.
                if( (constraintFlags & ConstraintFlags.IgnoredIfNotSignaled) != 0 ) {
                    return SignalResult.CantValidateStream;
                }
                // Optional wins over Required when both flags are present, because the else-if
                // skips the Required test.
                if( (constraintFlags & ConstraintFlags.OptionalIfNotSignaled) != 0 ) {
                    flags = flags & ~(ItemFlags.Required);
                }
                else if( (constraintFlags & ConstraintFlags.RequiredIfNotSignaled) != 0 ) {
                    // Clearing and then setting Required amounts to setting it; other flag bits
                    // are kept.
                    flags = flags & ~(ItemFlags.Required) | (ItemFlags.Required);
                }
                if( (constraintFlags & ConstraintFlags.DisallowedIfNotSignaled) != 0 ) {
                    flags = flags | (ItemFlags.Disallowed);
                }
                // The Indirect bit is returned for the caller to act on; this method only reports
                // it.
                if( (constraintFlags & ConstraintFlags.UniqueIndirectObjIfNotSignaled) != 0 ) {
                    result |= (SignalResult.Indirect);
                }
            }
            else {
                // Returns before signal is set, so an ignored signaled constraint produces no
                // signal.
                if( (constraintFlags & ConstraintFlags.IgnoredIfSignaled) != 0 ) {
                    return SignalResult.CantValidateStream;
                }
                // A constraint ignored when unsignaled but signaled here is returned as the
                // signal, and a PDF/A constraint also asks the caller to ignore the item.
                if( (constraintFlags & ConstraintFlags.IgnoredIfNotSignaled) != 0 ) {
                    signal = constraint;
                    if( signal is PdfAConstraint ) {
                        result |= (SignalResult.IgnoreItem);
                    }
                }
                // Making the item optional does not return a signal, unlike the Required,
                // Disallowed and unique-indirect cases below.
                if( (constraintFlags & ConstraintFlags.OptionalIfSignaled) != 0 ) {
                    flags = flags & ~(ItemFlags.Required);
                }
                else if( (constraintFlags & ConstraintFlags.RequiredIfSignaled) != 0 ) {
                    flags = flags & ~(ItemFlags.Required) | (ItemFlags.Required);
                    signal = (constraint);
                }
                if( (constraintFlags & ConstraintFlags.DisallowedIfSignaled) != 0 ) {
                    flags = flags | (ItemFlags.Disallowed);
                    signal = (constraint);
                }
                if( (constraintFlags & ConstraintFlags.UniqueIndirectObjIfSignaled) != 0 ) {
                    signal = (constraint);
                    result |= (SignalResult.Indirect);
                }
            }
            // Holds None or Indirect, plus IgnoreItem in the signaled case above.
            return result;
        }

        /// <summary>
        /// Refines an object definition step by step: each definition reports the concrete type it
        /// sees for the object, and when that differs from its own type the definition for that
        /// type is fetched and asked again. The loop ends when a definition agrees with its own
        /// type or reports None, and that definition is returned.
        /// </summary>
        protected static ObjectDef GetDef(ObjectDef def, IResolver resolver, IndirectObject obj, Atom atom, Atom parent) {
            for(PdfObjectType type, currType = PdfObjectType.None; ; def = PdfAObjectDefinitions.GetDef(type)) {
                // currType is None on the first pass and afterwards the type of the definition
                // just left, so each step knows where it came from.
                PdfObjectType calculatedType = def.GetConcreteType(resolver, obj, atom, parent, currType);
                type = calculatedType;
                PdfObjectType pdfObjectType = calculatedType;
                PdfObjectType defType = def.Type;
                currType = defType;
                if(pdfObjectType == defType || type == PdfObjectType.None) {
                    break;
                }
            }
            return def;
        }

        #endregion

        #region PdfValidator overrides

        /// <summary>
        /// The content stream validator is disposed once and the field is cleared, so a second
        /// Dispose call skips it before disposing the base class.
        /// </summary>
        public override void Dispose() {
            if (contentStreamValidator != null) {
                contentStreamValidator.Dispose();
                contentStreamValidator = null;
            }
            base.Dispose();
        }

        /// <summary>
        /// Chooses the syntax checks to run. Part 2 and 3 are tested before Part 1; both use fixed
        /// sets, while any other level takes a base set without FileHeaderSecondLine whose limit
        /// flags are added by AddVersionFlags from the file version.
        /// </summary>
        public PdfValidationFlags Flags {
            get {
                // Part 2 and 3 use the 1.5 real range and the PdfA2 string limit and set no array
                // or dictionary size limits.
                if (IsPdfAPart2Or3) {
                    return PdfValidationFlags.FileHeader
                        | PdfValidationFlags.FileHeaderSecondLine
                        | PdfValidationFlags.EOF
                        | PdfValidationFlags.StartXRef
                        | PdfValidationFlags.FileTrailerDict
                        | PdfValidationFlags.FileTrailerDictPrev
                        | PdfValidationFlags.XRefStream
                        | PdfValidationFlags.XRefStreamPrev
                        | PdfValidationFlags.XRefSection
                        | PdfValidationFlags.XRefSubsection
                        | PdfValidationFlags.ObjectBoundary
                        | PdfValidationFlags.StreamBoundary
                        | PdfValidationFlags.Number
                        | PdfValidationFlags.String
                        | PdfValidationFlags.Name
                        | PdfValidationFlags.Array
                        | PdfValidationFlags.Dict
                        | PdfValidationFlags.HexString
                        | PdfValidationFlags.IntegerRange
                        | PdfValidationFlags.NameLimit
                        | PdfValidationFlags.RealRange1_5
                        | PdfValidationFlags.StringLimitPdfA2
                        | PdfValidationFlags.InlineImage
                        | PdfValidationFlags.FirstObject
                        | PdfValidationFlags.ObjectFix;
                }
                // Part 1 uses the 1.4 real range and string limit and adds array and dictionary
                // size limits.
                if (IsPdfAPart1) {
                    return PdfValidationFlags.FileHeader
                        | PdfValidationFlags.FileHeaderSecondLine
                        | PdfValidationFlags.EOF
                        | PdfValidationFlags.StartXRef
                        | PdfValidationFlags.FileTrailerDict
                        | PdfValidationFlags.FileTrailerDictPrev
                        | PdfValidationFlags.XRefStream
                        | PdfValidationFlags.XRefStreamPrev
                        | PdfValidationFlags.XRefSection
                        | PdfValidationFlags.XRefSubsection
                        | PdfValidationFlags.ObjectBoundary
                        | PdfValidationFlags.StreamBoundary
                        | PdfValidationFlags.Number
                        | PdfValidationFlags.String
                        | PdfValidationFlags.Name
                        | PdfValidationFlags.Array
                        | PdfValidationFlags.Dict
                        | PdfValidationFlags.HexString
                        | PdfValidationFlags.IntegerRange
                        | PdfValidationFlags.RealRange1_4
                        | PdfValidationFlags.StringLimit1_4
                        | PdfValidationFlags.NameLimit
                        | PdfValidationFlags.ArrayLimit1_5
                        | PdfValidationFlags.DictLimit1_5
                        | PdfValidationFlags.InlineImage
                        | PdfValidationFlags.FirstObject
                        | PdfValidationFlags.ObjectFix;
                }
                return AddVersionFlags(PdfValidationFlags.FileHeader
                    | PdfValidationFlags.EOF
                    | PdfValidationFlags.StartXRef
                    | PdfValidationFlags.FileTrailerDict
                    | PdfValidationFlags.FileTrailerDictPrev
                    | PdfValidationFlags.XRefStream
                    | PdfValidationFlags.XRefStreamPrev
                    | PdfValidationFlags.XRefSection
                    | PdfValidationFlags.XRefSubsection
                    | PdfValidationFlags.ObjectBoundary
                    | PdfValidationFlags.StreamBoundary
                    | PdfValidationFlags.Number
                    | PdfValidationFlags.String
                    | PdfValidationFlags.Name
                    | PdfValidationFlags.Array
                    | PdfValidationFlags.Dict
                    | PdfValidationFlags.HexString
                    | PdfValidationFlags.IntegerRange
                    | PdfValidationFlags.NameLimit
                    | PdfValidationFlags.InlineImage
                    | PdfValidationFlags.FirstObject
                    | PdfValidationFlags.ObjectFix);
            }
        }

        public override long UnmanagedFlags {
            get {
                return availableFlags_;
            }
        }
        
        /// <summary>
        /// Gives the indirect object that holds the content currently being checked.
        /// contentStreamBalance picks whether it comes from a content stream array or a content
        /// stream dictionary, and imageBalance indexes into the matching list.
        /// </summary>
        public override bool GetTargetContainer(out int outId, out int outGen, out PdfValidator.AtomContainer outContainer) {
            IndirectObject targetContainer;
            switch(contentStreamBalance) {
                case VWhere.ContentStreamArray: {
                    targetContainer = contentsInfos[imageBalance].Container;
                    outContainer = PdfValidator.AtomContainer.ContentStreamArray;
                    break;
                }
                case VWhere.ContentStreamDict: {
                    targetContainer = contentStreamData[imageBalance].VObj.Object;
                    outContainer = AtomContainer.ContentStreamDict;
                    break;
                }
                // Outside a content stream no container applies: the ids are zero, the kind is
                // IndirectObj and false is returned.
                default: {
                    outId = 0;
                    outGen = 0;
                    outContainer = PdfValidator.AtomContainer.IndirectObj;
                    return false;
                }
            }
            // Both content stream cases end here, returning the chosen object's ID and generation.
            outId = targetContainer.ID;
            outGen = targetContainer.Gen;
            return true;  
        }

        public override WebAlvetor.ABCpdf14.Internal.ManagedResource.ManagedResourceManager.InvokeDelegate InvokeDelegate {
            get {
                // EnsureCache runs before _cache is read on every access.
                EnsureCache();
                return _cache.Invoke;
            }
        }

        #endregion

        #region Members

        /// <summary>
        /// These level tests all delegate to PdfAClause using the pdfALevel_ field; the combined
        /// ones test either of two parts.
        /// </summary>
        public bool IsPdfA {
            get {
                return PdfAClause.LevelIsPdfA(pdfALevel_);
            }
        }

        public bool IsPdfAPart1 {
            get {
                return PdfAClause.LevelIsPart1(pdfALevel_);
            }
        }

        public bool IsPdfAPart1a {
            get {
                return PdfAClause.LevelIsPart1a(pdfALevel_);
            }
        }

        public bool IsPdfAPart2 {
            get {
                return PdfAClause.LevelIsPart2(pdfALevel_);
            }
        }

        public bool IsPdfAPart3 {
            get {
                return PdfAClause.LevelIsPart3(pdfALevel_);
            }
        }

        public bool IsPdfAPart2Or3 {
            get {
                return PdfAClause.LevelIsPart2(pdfALevel_) || PdfAClause.LevelIsPart3(pdfALevel_);
            }
        }

        public bool IsPdfAPart2uOr3u {
            get {
                return PdfAClause.LevelIsPart2u(pdfALevel_)
                    || PdfAClause.LevelIsPart3u(pdfALevel_);
            }
        }

        public bool IsPdfAPart2aOr3a {
            get {
                return PdfAClause.LevelIsPart2a(pdfALevel_)
                    || PdfAClause.LevelIsPart3a(pdfALevel_);
            }
        }

        /// <summary>
        /// Backs isHighLevel_; while it is true AddClauseError, AddErrorFormat, AddPlainWarning and
        /// AddWarningFormat all return without adding anything.
        /// </summary>
        protected bool SuppressMessage {
            get {
                return isHighLevel_;
            }
            set {
                isHighLevel_ = value;
            }
        }

        /// <summary>
        /// Reads and writes the bTrailerIsSet field.
        /// </summary>
        protected bool Linearized {
            set {
                bTrailerIsSet = value;
            }
            get {
                return bTrailerIsSet;
            }
        }

        /// <summary>
        /// Adds size and range limit flags by PDF version, only for the plain Pdf level and a major
        /// version of at least 1; each limit is added only when its base check (Number, String,
        /// Array or Dict) is already present.
        /// </summary>
        private PdfValidationFlags AddVersionFlags(PdfValidationFlags flags) {
            if (pdfALevel_ != PdfALevel.Pdf ||
                version_.MajorVersion < 1) {
                return flags;
            }
            // Version 1.6 and later, including any major version above 1, get the 1.5 real range
            // and the 1.6 string limit and no array or dictionary limits.
            if (version_.MajorVersion > 1 || version_.MinorVersion >= 6) {
                if ((flags & PdfValidationFlags.Number) != 0) {
                    flags |= PdfValidationFlags.RealRange1_5;
                }
                if ((flags & PdfValidationFlags.String) != 0) {
                    flags |= PdfValidationFlags.StringLimit1_6;
                }
            }
            else {
                if ((flags & PdfValidationFlags.Number) != 0) {
                    // Versions up to 1.5 get the 1.5 real range for 1.5 and the 1.4 range below
                    // it; for example 1.4 gets RealRange1_4 while 1.5 gets RealRange1_5. Both also
                    // get the 1.4 string limit and the array and dictionary limits below.
                    flags |= version_.MinorVersion >= 5
                        ? PdfValidationFlags.RealRange1_5
                        : PdfValidationFlags.RealRange1_4;
                }
                if ((flags & PdfValidationFlags.String) != 0) {
                    flags |= PdfValidationFlags.StringLimit1_4;
                }
                if ((flags & PdfValidationFlags.Array) != 0) {
                    flags |= PdfValidationFlags.ArrayLimit1_5;
                }
                if ((flags & PdfValidationFlags.Dict) != 0) {
                    flags |= PdfValidationFlags.DictLimit1_5;
                }
            }
            return flags;
        }

        /// <summary>
        /// These members wrap ValidationObjectsQueue, the queue of objects waiting to be validated.
        /// </summary>
        protected int ValidationCount {
            get {
                return ValidationObjectsQueue.Count;
            }
        }

        protected void ClearValidation() {
            ValidationObjectsQueue.Clear();
        }

        protected ValidationObject PeekValidation() {
            return ValidationObjectsQueue.Peek();
        }

        protected ValidationObject DequeueValidation() {
            return ValidationObjectsQueue.Dequeue();
        }

        /// <summary>
        /// Skips an object already in the queue, so each object waits at most once. Contains scans
        /// the queue, so the cost grows with its length.
        /// </summary>
        protected void EnqueueValidation(ValidationObject vobj) {
            if (!ValidationObjectsQueue.Contains(vobj)) {
                ValidationObjectsQueue.Enqueue(vobj);
            }
        }

        /// <summary>
        /// With isNew true the duplicate scan is skipped, which is meant for objects the caller
        /// knows cannot be queued yet.
        /// </summary>
        protected void EnqueueValidation(ValidationObject vobj, bool isNew) {
            if (isNew || !ValidationObjectsQueue.Contains(vobj)) {
                ValidationObjectsQueue.Enqueue(vobj);
            }
        }

        /// <summary>
        /// Grows the list capacity once before copying so appending many messages does not
        /// reallocate repeatedly; only the message text of each error entry is copied.
        /// </summary>
        public void AddErrorsTo(List<string> list) {
            if (list.Capacity < list.Count + Messages.Count) {
                list.Capacity = list.Count + Messages.Count;
            }
            for (var i = 0; i < Messages.Count; ++i) {
                list.Add(Messages[i].Message);
            }
        }

        /// <summary>
        /// Same as AddErrorsTo but copies the warning texts held in AugMessages.
        /// </summary>
        public void AddWarningsTo(List<string> list) {
            if (list.Capacity < list.Count + AugMessages.Count) {
                list.Capacity = list.Count + AugMessages.Count;
            }
            for (var i = 0; i < AugMessages.Count; ++i) {
                list.Add(AugMessages[i].Message);
            }
        }

        /// <summary>
        /// Each call builds a new resolver over the context's tree scope.
        /// </summary>
        protected IResolver NewResolver(ValidationContext context) {
            return new ScopeResolver(this, context.TreeScope);
        }

        /// <summary>
        /// Formats with PdfValidator.Culture so numbers in messages do not depend on the current
        /// thread culture.
        /// </summary>
        private static string FormatString(string format, params object[] args) {
            return string.Format(PdfValidator.Culture, format, args);
        }

        private static string FormatNumber(double value)
        {
            return value.ToString(PdfValidator.NumberFormat);
        }

        /// <summary>
        /// Maps a clause level to a message prefix. A Part 2 clause is reported under Part 3 when
        /// this validator checks Part 3, and plain Pdf or unknown levels give null, meaning no
        /// prefix.
        /// </summary>
        private string GetClausePrefix(PdfAClause clause) {
            switch (clause.Level) {
                case PdfALevel.Part1b:
                case PdfALevel.Part1a:
                    {
                        return (@" PDF/A Part 1, Clause ");
                    }
                case PdfALevel.Part2b:
                case PdfALevel.Part2u:
                case PdfALevel.Part2a:
                    {
                        if (IsPdfAPart3) {
                            return (@" PDF/A Part 3, Clause ");
                        }
                        return (@" PDF/A Part 2, Clause ");
                    }
                case PdfALevel.Part3b:
                case PdfALevel.Part3u:
                case PdfALevel.Part3a:
                    {
                        return (@" PDF/A Part 3, Clause ");
                    }
                case PdfALevel.Pdf:
                default:
                    {
                        break;
                    }
            }
            return null;
        }

        /// <summary>
        /// Builds the prefix, the clause number, a dash and the message; without a prefix the
        /// message is returned unchanged.
        /// </summary>
        private string FormatClauseMessage(PdfAClause clause, string message)
        {
            string prefix = GetClausePrefix(clause);
            if (prefix != null) {
                return prefix + clause.ClauseNumber + " - " + message;
            }
            return message;
        }

        /// <summary>
        /// Stores an error with its clause and prefixes. The message is looked up before the
        /// variable is reused for the prefix, so the prefix never becomes part of the looked-up
        /// text.
        /// </summary>
        private void AddClauseError(PdfAClause clause, string message)
        {
            if (isHighLevel_)
            {
                return;
            }
            PdfAObjectDefinitions.MessageInfo messageInfo = PdfAObjectDefinitions.GetMessage(message);
            message = this.GetClausePrefix(clause);
            if (ddsManfStream_ != null) {
                // The ddsManfStream_ prefix goes before the clause prefix. When there is no clause prefix,
                // ddsManfStream_ alone is used.
                message = message == null ? ddsManfStream_ : ddsManfStream_ + @": " + message;
            }
            // When there is neither a clause prefix nor ddsManfStream_, the entry is stored
            // without any prefix.
            if (message != null)
            {
                // The combined prefix is joined with the clause number and a colon separator
                // inside the message entry.
                PdfAObjectDefinitions.AddMessagePrefix(ref messageInfo, message, clause.ClauseNumber, @": ");
            }
            Messages.Add(messageInfo);
        }

        internal void AddErrorFormat(PdfAClause clause, string format, params object[] args)
        {
            // Checked here as well as in AddClauseError so that formatting is skipped entirely
            // while messages are suppressed.
            if (isHighLevel_)
            {
                return;
            }
            AddClauseError(clause, FormatString(format, args));
        }

        /// <summary>
        /// Warnings carry no clause prefix; only ddsManfStream_ is added, with no clause number,
        /// and the entry goes to AugMessages instead of Messages.
        /// </summary>
        private void AddPlainWarning(string message)
        {
            if (isHighLevel_)
            {
                return;
            }
            PdfAObjectDefinitions.MessageInfo messageInfo = PdfAObjectDefinitions.GetMessage(message);
            if (ddsManfStream_ != null)
            {
                PdfAObjectDefinitions.AddMessagePrefix(ref messageInfo, ddsManfStream_, null, @": ");
            }
            AugMessages.Add(messageInfo);
        }

        internal void AddWarningFormat(string format, params object[] args)
        {
            if (isHighLevel_)
            {
                return;
            }
            AddPlainWarning(FormatString(format, args));
        }

        /// <summary>
        /// Reports an object-level error with its ID and generation. The separator and the text are
        /// inserted only when text is non-empty, so a null text gives the bare object reference.
        /// </summary>
        private void ReportObjectError(IndirectObject obj, string text)
            {
                AddErrorFormat(PdfAClause.None,
                    am.bkj(1512828234),
                    obj.ID, obj.Gen, string.IsNullOrEmpty(text) ? string.Empty : am.bkj(1512986946), text ?? string.Empty
                );
            }

        /// <summary>
        /// Passes no text, so the error names only the object whose raw stream data failed.
        /// </summary>
        public override void ReportStreamRawDataFailure(IndirectObject obj) {
            ReportObjectError(obj, null);
        }

        #endregion
    }
}
