using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

#nullable enable

namespace WebAlvetor.ABCpdf12.Internal.PdfValidation
{
	/// <summary>
	/// This is the base class for definitions - tools for parsing different
	/// kinds of objects and streams.
	/// </summary>
	abstract class ItemDef
	{
        /// <summary>
        /// ItemDefs can set list-like flags that affect reference counting by containers - counting
        /// references from arrays and dicts used as children in trees.
        /// </summary>
        public readonly ItemFlags Flags;

		/// <summary>
		/// A structured-data-only mechanism to signal a counter, which can be
        /// interrogated from anywhere in the tree.  Some collections can't be validated
        /// by checking the content structurally - for example lists of fonts in a page.
        /// There are also situations
        /// where questions need to be asked during the regular validation phase from
		/// elsewhere in the tree (e.g. does the appearance stream subtree contain a legacy
		/// font).
		///
		/// Signals can be inherited from parent contexts:
		/// SignalFlags.Self - the signal needs to be triggered by the item that's directly
		///		attached to the def.
		/// SignalFlags.Sib - signal can be triggered by the item any of the items at the
		///		same level in the array/dictionary/tree.  These become inaccessible once we
		///		leave the dictionary, e.g when interrogating the parent of the directory.
		/// SignalFlags.Descendant - the signals fires for the parent and all of its children.
		/// SignalFlags.Global - the signal is active in any context (e.g. parents and
		///		descendants and siblings at any point in the tree.).
		/// </summary>
		public readonly Signal[] Signals;

		/// <summary>
		/// Constraints allow us to model existing restrictions present in the Validator
		/// code (e.g. the number of array intervals) in the declarative format
		/// </summary>
		public readonly Constraint[] Constraints;

        /// <summary>
        /// Only PdfObjectDef items have pdf specifications
        /// </summary>
        public abstract PdfSpec PdfSpec { get; }

        /// <summary>
        /// RefDefs and ObjectDefs return their object types
        /// (PdfObjectType.Any for ObjectDefs).  Atom-like defs (defs
        /// that are not indirect references, e.g. dicts, bools and
        /// arrays) return PdfObjectType.Any as their type.
        /// </summary>
        public abstract PdfObjectType Type { get; }

        /// <summary>
        /// This is null for reference defs, which must be resolved through GetActualDef first.
        /// </summary>
        public abstract ObjectDef? ObjectDef { get; }

        /// <summary>
        /// Convenience accessor
        /// </summary>
        public abstract PdfAtomType AtomType { get; }

        /// <summary>
        /// Reference defs need to de-reference themselves before returning themselves as
        /// the appropriate ObjectDef type.  We might consider turning this into a GetType
        /// return to avoid the problematic logic we have at the moment.  This will
        /// de-reference any arbitrary number of levels.
        /// </summary>
        /// <param name="resolver">Interface for fetching objects</param>
        /// <param name="origin">If we're a reference def we might need to validate the object and return an error, e.g. if we're wrong</param>
        /// <param name="container">Used as an origin if none is supplied</param>
        /// <param name="pageContainer">Part of the return when reporting a validation error</param>
        /// <param name="defInfo">The stack we're processing is passed here in case we need it to give a sensible caching response (e.g. where because of subtype rules we can't determine a ref def object type/def until we have more context)</param>
        /// <param name="cachedDef">A struct we can use to pass back and forth</param>
        /// <returns>A def that represents an object def (in fact it's exactly the same def if this is exactly an object def</returns>
        public abstract ItemDef GetActualDef(IResolver resolver, IndirectObject origin, Atom container, Atom pageContainer, List<ItemDef> defInfo, ref CachedDef cachedDef);

		/// <summary>
		/// Adds additional signals. (Used when registering widget def signals.)
		/// </summary>
		/// <param name="addSignals">The signals to add</param>
		public abstract ItemDef AddSignals(params Signal[] addSignals);

		/// <summary>
		/// This creates a copy of the original array, adds new constraints to the end
		/// of the original list; returns the new list.
		/// </summary>
		/// <param name="addConstrains">The constraints to add to the def</param>
		public abstract ItemDef AddConstraints(params Constraint[] addConstrains);

        /// <summary>A struct we can use to cache the actual ObjectDef (e.g. where the state would otherwise be carried on the RefDef)</summary>
        [StructLayout(LayoutKind.Auto)]
		public struct CachedDef {

			/// <summary>Reference def</summary>
			public ObjectDef? RefDef;

			/// <summary>Concrete def if we can parse, returning better information about expected object types and subtypes for reference tests (at the cost of an extra call).</summary>
			public ObjectDef? ConcreteDef;
			/// <summary>Flushes the cache to save flushing it within an enumerator</summary>
			public void Flush() {
				// Both fields are cleared together, so a stale concrete def is never paired with a
				// new ref def.
				RefDef = null;
				ConcreteDef = null;
			}
		}

		/// <summary>
		/// The arrays may be null when a subclass passes null. AppendArray treats a null original
		/// as empty.
		/// </summary>
		protected ItemDef(ItemFlags flags, Signal[] signals, Constraint[] constraints) {
			this.Flags = flags;
			this.Signals = signals;
			this.Constraints = constraints;
		}

		/// <summary>Convenience accessor for the embedded tokens class</summary>
		protected static PdfSpec PdfSpecDef => ObjectDef.PdfSpecDef;

		/// <summary>
		/// Convenience method for adding a simple existence signal
		/// </summary>
		/// <param name="signalId">The id of the signal</param>
		public ItemDef AddExistenceSignal(int signalId) {
			// The result is a new def. The receiver is unchanged, so the return value must be
			// used.
			return AddSignals(new ExistenceSignal(signalId));
		}

		/// <summary>
		/// Adds a signal to inhibit all validation below this object.
		/// </summary>
		/// <param name="signalId">The id of the signal</param>
		public ItemDef AddSkipValidationSignal(int signalId) {
			// Every Add helper returns a copy. Calling one without keeping its result has no
			// effect.
			return AddSignals(new SkipValidationSignal(signalId));
		}

		/// <summary>
		/// Convenience method for adding a text signal
		/// </summary>
		/// <param name="signalId">The id of the signal</param>
		/// <param name="value"></param>
		public ItemDef AddTextSignal(int signalId, string value) {
			return AddSignals(new TextSignal(signalId, value));
		}

		/// <summary>
		/// Convenience method for adding a number signal
		/// </summary>
		/// <param name="signalId">The id of the signal</param>
		/// <param name="value"></param>
		public ItemDef AddNumberSignal(int signalId, double value) {
			return AddSignals(new NumberSignal(signalId, value));
		}

		/// <summary>
		/// Convenience method for adding an integer flag signal
		/// </summary>
		/// <param name="signalId">The id of the signal</param>
		/// <param name="value"></param>
		public ItemDef AddIntegerFlagSignal(int signalId, int value) {
			return AddSignals(new IntegerFlagSignal(signalId, value));
		}

		/// <summary>
		/// Convenience method for adding a def signal
		/// </summary>
		/// <param name="signalId">The id of the signal</param>
		/// <param name="def">The def to compare with others of its kind</param>
		/// <param name="message">Referencing def ids clutters the XML a lot, so sometime it's useful to write "expected /Pfour to be an array; actual type was Number" to more specifically qualify the outcome of the signal</param>
		public ItemDef AddDefSignal(int signalId, ItemDef def, string? message) {
			return AddSignals(new DefSignal(signalId, def, message));
		}

		/// <summary>
		/// Convenience method for adding a signal constraint
		/// </summary>
		/// <param name="signalId">The id of the signal</param>
		/// <param name="flags">How the signal is to be matched (eg for text/true/false etc)</param>
		public ItemDef AddSignalConstraint(int signalId, ConstraintFlags flags) {
			// The flags choose how the signal value is matched, for example text or true/false.
			return AddConstraints(new SignalConstraint(signalId, flags));
		}

		/// <summary>
		/// Convenience method for adding a count constraint
		/// </summary>
		/// <param name="maxCount">Maximum number of signals allowed</param>
		public ItemDef AddArrayIntervalConstraint(int maxCount) {
			// This is recorded as an error. Use the overload with isWarning to record it as a
			// warning instead.
			return AddConstraints(new ArrayIntervalConstraint(false, maxCount));
		}

		/// <summary>
		/// Convenience method for adding a count constraint
		/// </summary>
		/// <param name="maxCount">Maximum number of signals allowed</param>
        /// <param name="isWarning">Don't error if this is exceeded but rather warn</param>
		public ItemDef AddArrayIntervalConstraint(int maxCount, bool isWarning) {
			return AddConstraints(new ArrayIntervalConstraint(isWarning, maxCount));
		}

		/// <summary>
		/// Convenience method for addding an item to an array
		/// </summary>
		/// <param name="original">Original constraints</param>
		/// <param name="addition">Constraints to append</param>
        public static T[] AppendArray<T>(T[]? original, T[] addition) {
			// When original is null, the addition array itself is returned rather than a copy, so
			// the two are then shared. For example, null plus [a] gives that same [a] instance.
			if (original == null) return addition;
			// For example, a length of 2 plus a length of 3 gives a new array of 5, with the
			// original items first.
			T[] newArray = new T[original.Length + addition.Length];
			Array.Copy(original, newArray, original.Length);
			Array.Copy(addition, 0, newArray, original.Length, addition.Length);
			return newArray;
		}
	}
}
