/*
 * Gathers short factory helpers that the partial PdfAObjectDefinitions class uses to build its
 * PDF/A validation definitions: spec and version values, bundles of definition lists, signal
 * constraints, item references, numeric item definitions, and number and name enumeration entries.
 * Most helpers forward directly to a constructor or to NumberDef.NewItemDef and fill in fixed
 * arguments, so a call site supplies only the parts that vary. Most helpers that take no PdfSpec
 * fall back to PdfSpecDef, which reads ObjectDef.PdfSpecDef on every access. None of them keeps
 * state of its own; the DefsSet methods only read the static lists firstItemDefs through
 * seventhItemDefs.
 */
namespace WebAlvetor.ABCpdf14.Internal.PdfA {
	using PdfValidation;

	internal static partial class PdfAObjectDefinitions {

		/// <summary>
		/// This is the default spec for every ItemRef, number, enum and name shorthand below that
		/// has no PdfSpec parameter, and for DisallowedUndefined2.
		/// </summary>
		public static PdfSpec PdfSpecDef { get { return ObjectDef.PdfSpecDef; } }

		/// <summary>
		/// Each call builds a new PdfSpec, unlike PdfSpec5, which hands back the shared
		/// ObjectDef.PdfSpec5 value.
		/// </summary>
		private static PdfSpec Pdf12Spec() { return new PdfSpec(1, 2); }


		private static PdfSpec PdfSpec5() { return ObjectDef.PdfSpec5; }

		private static PdfSpec Pdf16Spec() { return new PdfSpec(1, 6); }

		private static PdfSpec Pdf17Spec() { return new PdfSpec(1, 7); }
		/// <summary>
		/// These two differ from Pdf17Spec only in the third constructor argument.
		/// </summary>
		private static PdfSpec Pdf17Ext3Spec() { return new PdfSpec(1, 7, 3); }
		private static PdfSpec Pdf17Ext5Spec() { return new PdfSpec(1, 7, 5); }
		private static PdfSpec Pdf20Spec() { return new PdfSpec(2, 0); }


		/// <summary>
		/// This is a PdfVer rather than a PdfSpec, and each read builds a new instance.
		/// </summary>
		public static PdfVer PdfVerMax { get { return new PdfVer(2, 0); } }

		/// <summary>
		/// Bundles a caller-supplied definition list with the shared lists firstItemDefs and secondItemDefs; a null or
		/// empty list is dropped, so the result then has two entries instead of three.
		/// </summary>
		private static System.Collections.Generic.KeyValuePair<string, ItemDef>[][] DefsSet1(System.Collections.Generic.KeyValuePair<string, ItemDef>[] a) {
			if (a != null && a.Length != 0)
				return new System.Collections.Generic.KeyValuePair<string, ItemDef>[][] { a, firstItemDefs, secondItemDefs };
			return new System.Collections.Generic.KeyValuePair<string, ItemDef>[][] { firstItemDefs, secondItemDefs };
		}

		/// <summary>
		/// Same shape as DefsSet1 but pairs firstItemDefs with thirdItemDefs; the caller's list, when present, is
		/// always placed first.
		/// </summary>
		private static System.Collections.Generic.KeyValuePair<string, ItemDef>[][] DefsSet2(System.Collections.Generic.KeyValuePair<string, ItemDef>[] a) {
			if (a != null && a.Length != 0)
				return new System.Collections.Generic.KeyValuePair<string, ItemDef>[][] { a, firstItemDefs, thirdItemDefs };
			return new System.Collections.Generic.KeyValuePair<string, ItemDef>[][] { firstItemDefs, thirdItemDefs };
		}

		/// <summary>
		/// Uses fourthItemDefs and sixthItemDefs in place of the firstItemDefs pair; a null or empty argument yields only those
		/// two lists.
		/// </summary>
		private static System.Collections.Generic.KeyValuePair<string, ItemDef>[][] DefsSet3(System.Collections.Generic.KeyValuePair<string, ItemDef>[] a) {
			if (a != null && a.Length != 0)
				return new System.Collections.Generic.KeyValuePair<string, ItemDef>[][] { a, fourthItemDefs, sixthItemDefs };
			return new System.Collections.Generic.KeyValuePair<string, ItemDef>[][] { fourthItemDefs, sixthItemDefs };
		}

		/// <summary>
		/// Adds seventhItemDefs ahead of fourthItemDefs and sixthItemDefs, giving four lists with a non-empty argument and three
		/// without.
		/// </summary>
		private static System.Collections.Generic.KeyValuePair<string, ItemDef>[][] DefsSet4(System.Collections.Generic.KeyValuePair<string, ItemDef>[] a) {
			if (a != null && a.Length != 0)
				return new System.Collections.Generic.KeyValuePair<string, ItemDef>[][] { a, seventhItemDefs, fourthItemDefs, sixthItemDefs };
			return new System.Collections.Generic.KeyValuePair<string, ItemDef>[][] { seventhItemDefs, fourthItemDefs, sixthItemDefs };
		}
		
		/// <summary>
		/// Like DefsSet4 but with fifthItemDefs in place of fourthItemDefs, keeping seventhItemDefs first and sixthItemDefs last.
		/// </summary>
		private static System.Collections.Generic.KeyValuePair<string, ItemDef>[][] DefsSet5(System.Collections.Generic.KeyValuePair<string, ItemDef>[] a) {
			if (a != null && a.Length != 0)
				return new System.Collections.Generic.KeyValuePair<string, ItemDef>[][] { a, seventhItemDefs, fifthItemDefs, sixthItemDefs };
			return new System.Collections.Generic.KeyValuePair<string, ItemDef>[][] { seventhItemDefs, fifthItemDefs, sixthItemDefs };
		}

		/// <summary>
		/// The assignment relies on array covariance, so b is the same array as a and not a copy.
		/// Storing a SignalConstraintBase that is not a PdfAConstraint through b would throw
		/// ArrayTypeMismatchException.
		/// </summary>
		private static AllSignalConstraint AllOf(PdfAConstraint[] a) {
			SignalConstraintBase[] b = a;
			return new AllSignalConstraint(b);
		}


		/// <summary>
		/// Each constraint factory passes a fixed negative first argument that matches its name
		/// suffix (-3, -2, -4 or -7), together with one ConstraintFlags value and the clause. The
		/// -2 and -4 groups mirror each other one for one.
		/// </summary>
		private static PdfAConstraint Required3(PdfAClause a) { return new PdfAConstraint(-3, ConstraintFlags.RequiredIfSignaled, a); }
		private static PdfAConstraint Required2(PdfAClause a) { return new PdfAConstraint(-2, ConstraintFlags.RequiredIfSignaled, a); }
		private static PdfAConstraint Disallowed2(PdfAClause a) { return new PdfAConstraint(-2, ConstraintFlags.DisallowedIfSignaled, a); }
		private static PdfAConstraint Ignored2(PdfAClause a) { return new PdfAConstraint(-2, ConstraintFlags.IgnoredIfSignaled, a); }
		private static PdfAConstraint IgnoredIfNot2(PdfAClause a) { return new PdfAConstraint(-2, ConstraintFlags.IgnoredIfNotSignaled, a); }
		/// <summary>
		/// Builds the PdfAUniqueObjConstraint subclass and passes b through as an extra integer;
		/// the flag is UniqueIndirectObjIfSignaled.
		/// </summary>
		private static PdfAConstraint UniqueObj2(PdfAClause a, int b) { return new PdfAUniqueObjConstraint(-2, ConstraintFlags.UniqueIndirectObjIfSignaled, a, b); }
		/// <summary>
		/// Builds the PdfATextConstraint subclass with DisallowedIfSignaled, which carries the
		/// string list b.
		/// </summary>
		private static PdfAConstraint DisallowedText2(PdfAClause a, string[] b) { return new PdfATextConstraint(-2, ConstraintFlags.DisallowedIfSignaled, a, b); }
		/// <summary>
		/// Checks against PdfSpecDef, whereas DisallowedUndefined4 uses Pdf17Ext5Spec.
		/// </summary>
		private static PdfAConstraint DisallowedUndefined2(PdfAClause a) { return new PdfADefinedConstraint(-2, ConstraintFlags.DisallowedIfSignaled, a, PdfSpecDef); }

		/// <summary>
		/// Returns two constraints in a fixed order: a -2 IgnoredIfNotSignaled constraint on clause
		/// a, then a global one from PdfAConstraint.NewGlobal. b and c go only to the global one,
		/// so b never replaces the -2.
		/// </summary>
		private static PdfAConstraint[] IgnoredWithGlobal(PdfAClause a, int b, ConstraintFlags c) {
			return new PdfAConstraint[] { IgnoredIfNot2(a), PdfAConstraint.NewGlobal(b, c, a) };
		}

		private static PdfAConstraint Required4(PdfAClause a) { return new PdfAConstraint(-4, ConstraintFlags.RequiredIfSignaled, a); }
		private static PdfAConstraint Disallowed4(PdfAClause a) { return new PdfAConstraint(-4, ConstraintFlags.DisallowedIfSignaled, a); }
		private static PdfAConstraint Ignored4(PdfAClause a) { return new PdfAConstraint(-4, ConstraintFlags.IgnoredIfSignaled, a); }
		private static PdfAConstraint IgnoredIfNot4(PdfAClause a) { return new PdfAConstraint(-4, ConstraintFlags.IgnoredIfNotSignaled, a); }
		private static PdfAConstraint UniqueObj4(PdfAClause a, int b) { return new PdfAUniqueObjConstraint(-4, ConstraintFlags.UniqueIndirectObjIfSignaled, a, b); }
		private static PdfAConstraint DisallowedText4(PdfAClause a, string[] b) { return new PdfATextConstraint(-4, ConstraintFlags.DisallowedIfSignaled, a, b); }
		/// <summary>
		/// Unlike DisallowedUndefined2, this builds a new Pdf17Ext5Spec on each call instead of
		/// using PdfSpecDef.
		/// </summary>
		private static PdfAConstraint DisallowedUndefined4(PdfAClause a) { return new PdfADefinedConstraint(-4, ConstraintFlags.DisallowedIfSignaled, a, Pdf17Ext5Spec()); }

		private static PdfAConstraint Required7(PdfAClause a) { return new PdfAConstraint(-7, ConstraintFlags.RequiredIfSignaled, a); }


		/// <summary>
		/// The overloads without a spec use PdfSpecDef, and the ones without flags call the
		/// two-argument ItemRef constructor rather than passing a flag value.
		/// </summary>
		private static ItemRef Ref(PdfObjectType a, ItemFlags b) { return new ItemRef(PdfSpecDef, a, b); }
		private static ItemRef Ref(PdfSpec a, PdfObjectType b, ItemFlags c) { return new ItemRef(a, b, c); }
		private static ItemRef Ref(PdfObjectType a) { return new ItemRef(PdfSpecDef, a); }
		private static ItemRef Ref(PdfSpec a, PdfObjectType b) { return new ItemRef(a, b); }

		/// <summary>
		/// Same as Ref with ItemFlags.Required, e.g. RequiredRef(t) equals Ref(t,
		/// ItemFlags.Required).
		/// </summary>
		private static ItemRef RequiredRef(PdfObjectType a) { return new ItemRef(PdfSpecDef, a, ItemFlags.Required); }
		private static ItemRef RequiredRef(PdfSpec a, PdfObjectType b) { return new ItemRef(a, b, ItemFlags.Required); }
		/// <summary>
		/// Returns the same array reference unchanged.
		/// </summary>
		private static SignalConstraint[] Signals(SignalConstraint[] a) { return a; }

		/// <summary>
		/// Across the shorthands, the fifth NewItemDef argument is 1 in every integer helper and 0
		/// in the general number helpers. The literal 0 passed as the third argument in NumDef is
		/// the zero value of NumberFlags.
		/// </summary>
		private static ItemDef IntegerDef(ItemFlags a) { return NumberDef.NewItemDef(PdfSpecDef, a, NumberFlags.None, 0, 1); }
		private static ItemDef NumDef(ItemFlags a, double b, double c) { return NumberDef.NewItemDef(PdfSpecDef, a, 0, b, c); }
		private static ItemDef NumDef(PdfSpec a, ItemFlags b, double c, double d, double e, double f) { return NumberDef.NewItemDef(a, b, 0, c, d, e, f); }
		private static ItemDef NumDef(ItemFlags a, double b, double c, double d) { return NumberDef.NewItemDef(PdfSpecDef, a, 0, b, c, d); }
		/// <summary>
		/// PositiveNumber and NonNegativeNumber pass identical arguments except for
		/// NumberFlags.StrictLowerLimit.
		/// </summary>
		private static ItemDef PositiveNumber(PdfSpec a) { return NumberDef.NewItemDef(a, ItemFlags.None, NumberFlags.StrictLowerLimit, 0, 0, 0); }
		private static ItemDef NonNegativeNumber(PdfSpec a) { return NumberDef.NewItemDef(a, ItemFlags.None, NumberFlags.None, 0, 0, 0); }
		/// <summary>
		/// NumberRange and RequiredNumberRange differ only in ItemFlags.Required. Both use the
		/// default spec and pass a and b as the two bounds after the zeros.
		/// </summary>
		private static ItemDef NumberRange(double a, double b) { return NumberDef.NewItemDef(PdfSpecDef, ItemFlags.None, NumberFlags.None, 0, 0, a, b); }
		private static ItemDef RequiredNumberRange(double a, double b) { return NumberDef.NewItemDef(PdfSpecDef, ItemFlags.Required, NumberFlags.None, 0, 0, a, b); }
		private static ItemDef UnitNumber(PdfSpec a) { return NumberDef.NewItemDef(a, ItemFlags.None, NumberFlags.None, 0, 0, 0, 1); }

		/// <summary>
		/// Passes only the lower bound a; no upper bound argument follows, unlike
		/// RequiredIntegerRange.
		/// </summary>
		private static ItemDef RequiredIntegerMin(int a) { return NumberDef.NewItemDef(PdfSpecDef, ItemFlags.Required, NumberFlags.None, 0, 1, a); }
		private static ItemDef RequiredIntegerRange(int a, int b) { return NumberDef.NewItemDef(PdfSpecDef, ItemFlags.Required, NumberFlags.None, 0, 1, a, b); }
		private static ItemDef IntegerRange(PdfSpec a, int b, int c) { return NumberDef.NewItemDef(a, ItemFlags.None, NumberFlags.None, 0, 1, b, c); }
		private static ItemDef NonNegativeInteger(PdfSpec a) { return NumberDef.NewItemDef(a, ItemFlags.None, NumberFlags.None, 0, 1, 0); }
		/// <summary>
		/// The parameter order is moved around: c goes into the fifth slot, where the integer
		/// helpers put 1, and a and b go into the bound slots. For example, StepRange(0, 90, 90)
		/// passes 0, 90, 0, 90.
		/// </summary>
		private static ItemDef StepRange(int a, int b, int c) { return NumberDef.NewItemDef(PdfSpecDef, ItemFlags.None, NumberFlags.None, 0, c, a, b); }
		private static ItemDef AnyNumber(PdfSpec a) { return NumberDef.NewItemDef(a, ItemFlags.None, NumberFlags.None, 0, 0); }
		private static ItemDef RequiredNumber(PdfSpec a) { return NumberDef.NewItemDef(a, ItemFlags.Required, NumberFlags.None, 0, 0); }
		private static ItemDef AnyNumber(ItemFlags a) { return NumberDef.NewItemDef(PdfSpecDef, a, NumberFlags.None, 0, 0); }
		/// <summary>
		/// Built like the NumberEnum overloads, with NaN in both bound slots and 0, -1, 0 after
		/// them, but it is Required and its list holds one entry from MakeNumberEnum(a) that
		/// carries no constraints.
		/// </summary>
		private static ItemDef FixedNumber(double a) { return NumberDef.NewItemDef(PdfSpecDef, ItemFlags.Required, NumberFlags.None, 0, 0, double.NaN, double.NaN, 0, -1, 0, new System.Collections.Generic.KeyValuePair<double, NumberDef.EnumDef>[] { MakeNumberEnum(a) }); }
		private static ItemDef NumberEnum(ItemFlags a, System.Collections.Generic.KeyValuePair<double, NumberDef.EnumDef>[] b) { return NumberDef.NewItemDef(PdfSpecDef, a, NumberFlags.None, 0, 0, double.NaN, double.NaN, 0, -1, 0, b); }
		private static ItemDef NumberEnum(System.Collections.Generic.KeyValuePair<double, NumberDef.EnumDef>[] a) { return NumberDef.NewItemDef(PdfSpecDef, ItemFlags.None, NumberFlags.None, 0, 0, double.NaN, double.NaN, 0, -1, 0, a); }
		/// <summary>
		/// Passes exactly the same arguments as NumberEnum(a), so both calls yield equal
		/// definitions.
		/// </summary>
		private static ItemDef NumberChoice(System.Collections.Generic.KeyValuePair<double, NumberDef.EnumDef>[] a) { return NumberDef.NewItemDef(PdfSpecDef, ItemFlags.None, NumberFlags.None, 0, 0, double.NaN, double.NaN, 0, -1, 0, a); }
		private static ItemDef NumberEnum(PdfSpec a, System.Collections.Generic.KeyValuePair<double, NumberDef.EnumDef>[] b) { return NumberDef.NewItemDef(a, ItemFlags.None, NumberFlags.None, 0, 0, double.NaN, double.NaN, 0, -1, 0, b); }

		/// <summary>
		/// These put NaN in both bound slots and pass the two integers into the next two positions;
		/// the integer fifth argument of 1 stays.
		/// </summary>
		private static ItemDef IntegerSized(ItemFlags a, int b, int c) { return NumberDef.NewItemDef(PdfSpecDef, a, NumberFlags.None, 0, 1, double.NaN, double.NaN, b, c); }
		private static ItemDef IntegerSized(int a, int b) { return NumberDef.NewItemDef(PdfSpecDef, ItemFlags.None, NumberFlags.None, 0, 1, double.NaN, double.NaN, a, b); }
		private static ItemDef RequiredIntegerSized(int a, int b) { return NumberDef.NewItemDef(PdfSpecDef, ItemFlags.Required, NumberFlags.None, 0, 1, double.NaN, double.NaN, a, b); }

		/// <summary>
		/// Unlike IntegerDef(ItemFlags), this passes both NaN bound slots explicitly and always
		/// uses ItemFlags.None.
		/// </summary>
		private static ItemDef IntegerDef(PdfSpec a) { return NumberDef.NewItemDef(a, ItemFlags.None, NumberFlags.None, 0, 1, double.NaN, double.NaN); }


		/// <summary>
		/// A call with only a value binds to this overload, not the params one, because C# prefers
		/// the non-expanded form. The entry therefore gets a null constraint list rather than an
		/// empty array.
		/// </summary>
		public static System.Collections.Generic.KeyValuePair<double, NumberDef.EnumDef> MakeNumberEnum(double v) {
			return new System.Collections.Generic.KeyValuePair<double, NumberDef.EnumDef>(v, new NumberDef.EnumDef(PdfSpecDef, null));
		}

		/// <summary>
		/// The constraints array goes into the EnumDef as given. With params, a call that lists
		/// constraints gets a new array holding them.
		/// </summary>
		public static System.Collections.Generic.KeyValuePair<double, NumberDef.EnumDef> MakeNumberEnum(double v, params SignalConstraint[] constraints) {
			return new System.Collections.Generic.KeyValuePair<double, NumberDef.EnumDef>(v, new NumberDef.EnumDef(PdfSpecDef, constraints));
		}

		/// <summary>
		/// Lets an entry use its own spec instead of PdfSpecDef; its constraints are null.
		/// </summary>
		public static System.Collections.Generic.KeyValuePair<double, NumberDef.EnumDef> MakeNumberEnum(PdfSpec pdfSpec, double v) {
			return new System.Collections.Generic.KeyValuePair<double, NumberDef.EnumDef>(v, new NumberDef.EnumDef(pdfSpec, null));
		}

		/// <summary>
		/// The casts on the two null arguments pick a single NameDef constructor overload, since a
		/// bare null could match several parameter types.
		/// </summary>
		private static NameDef NameEnum(PdfObjectType a, string b, System.Collections.Generic.KeyValuePair<string, NameDef.EnumDef>[] c) { return new NameDef(PdfSpecDef, a, b, (TextSignal[])null, (string)null, c); }

	}

}
