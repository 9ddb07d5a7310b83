/*
 * Base for definitions of PDF object kinds used in validation, holding the spec, object type, type
 * name and an immutable constraint list. Derived types add constraints by building new instances
 * through the copy constructor, and are wrapped as items through ObjectItemDef, which returns
 * itself from GetActualDef and makes new wrappers when signals or constraints are added. Also
 * supplies the 1.4 default and 1.5 spec values and a version test shared by definitions.
 */
using System;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Internal.PdfA;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Internal.PdfValidation
{
    abstract class ObjectDef
    {
        public readonly PdfSpec PdfSpec;
        public readonly PdfObjectType Type;
        public readonly string TypeName;
        /// <summary>
        /// TypeName with its first character upper-cased.
        /// </summary>
        public readonly string CapTypeName;
        /// <summary>
        /// Null unless set through the copy constructor.
        /// </summary>
        public readonly SignalConstraint[] Constraints;

        public abstract PdfAtomType AtomType { get; }
        public abstract ObjectDef AddConstraints(params SignalConstraint[] ConstraintsToAdd);

        protected ObjectDef(PdfSpec PdfSpec, PdfObjectType Type, string TypeName)
        {
            this.PdfSpec = PdfSpec;
            this.Type = Type;
            this.TypeName = TypeName;
            CapTypeName = MakeCapTypeName(TypeName);
        }

        /// <summary>
        /// Leaves Type at its default value.
        /// </summary>
        protected ObjectDef(PdfSpec PdfSpec, string TypeName)
        {
            this.PdfSpec = PdfSpec;
            this.TypeName = TypeName;
            CapTypeName = MakeCapTypeName(TypeName);
        }

        // Used internally for constraint updates.
        protected ObjectDef(ObjectDef ObjectDef, SignalConstraint[] Constraints)
        {
            PdfSpec = ObjectDef.PdfSpec;
            Type = ObjectDef.Type;
            TypeName = ObjectDef.TypeName;
            CapTypeName = ObjectDef.CapTypeName;
            this.Constraints = Constraints;
        }

        /// <summary>
        /// Built anew on each access; 1.4 is the spec definitions get by default.
        /// </summary>
        internal static PdfSpec PdfSpecDef
        {
            get
            {
                return new PdfSpec(1, 4);
            }
        }

        internal static PdfSpec PdfSpec5
        {
            get
            {
                return new PdfSpec(1, 5);
            }
        }

        public override string ToString()
        {
            return ae.amy(-1438942647) + ((int)Type).ToString() + ae.amy(-1438726506) + Type.ToString();
        }

        /// <summary>
        /// Upper-cases only the first character; string.IsInterned returns the pooled instance when
        /// an equal string is already interned, else the new string is kept. An empty or already
        /// capitalised name comes back unchanged, and a null name throws.
        /// </summary>
        static string MakeCapTypeName(string Name)
        {
            if (Name.Length > 0)
            {
                char C = char.ToUpperInvariant(Name[0]);
                if (C != Name[0])
                {
                    string Result = C.ToString() + Name.Substring(1);
                    return string.IsInterned(Result) ?? Result;
                }
            }

            return Name;
        }

        public virtual string ConstantValue
        {
            get
            {
                return null;
            }
        }

        public virtual bool Abstract
        {
            get
            {
                return false;
            }
        }

        public virtual bool ReferencesParent
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Compares by reference, so only those exact string instances match; an equal string held
        /// in another instance gives false.
        /// </summary>
        public bool TypeNameIsDefaultAbstract
        {
            get
            {
                return ReferenceEquals(TypeName, ae.amy(-1438726152)) || ReferenceEquals(TypeName, ae.amy(-1438726231)) ||
                       ReferenceEquals(TypeName, ae.amy(-1438726266)) || ReferenceEquals(TypeName, ae.amy(-1438726221));
            }
        }

        /// <summary>
        /// False for the 1.4 default spec, including a PDF/A-marked 1.4, since PdfVerEquals ignores
        /// the PDF/A marker.
        /// </summary>
        public static bool NonDefPdfSpecIsAboveAny(in PdfSpec PdfSpec, PdfALevel MinPdfA, PdfVer MinVer)
        {
            return !PdfSpec.PdfVerEquals(PdfSpecDef) && PdfSpec.AboveAny(MinPdfA, MinVer);
        }

        public virtual PdfObjectType GetConcreteType(IResolver Resolver, IndirectObject IgnoreRejectableObject, Atom Dict,
                                                     Atom KeyAtom, PdfObjectType BestDiagnosableType)
        {
            return Type;
        }

        public static ItemDef NewItemDef(ObjectDef ObjectDef, ItemFlags Flags)
        {
            return new ObjectItemDef(ObjectDef, Flags);
        }

        /// <summary>
        /// Wraps an ObjectDef as an ItemDef carrying item flags, signals and constraints; Type is
        /// always None, and the wrapped definition is reached through ObjectDef.
        /// </summary>
        protected sealed class ObjectItemDef : ItemDef
        {
            readonly ObjectDef InnerDef;

            public ObjectItemDef(ObjectDef ObjectDef, ItemFlags Flags) : base(Flags, null, null)
            {
                InnerDef = ObjectDef;
            }

            ObjectItemDef(ObjectDef ObjectDef, ItemFlags Flags, Signal[] Signals,
                          Constraint[] Constraints) : base(Flags, Signals, Constraints)
            {
                InnerDef = ObjectDef;
            }

            public override PdfSpec PdfSpec
            {
                get
                {
                    return ObjectDef.PdfSpec;
                }
            }
            public override PdfObjectType Type
            {
                get
                {
                    return PdfObjectType.None;
                }
            }
            public override ObjectDef ObjectDef
            {
                get
                {
                    return InnerDef;
                }
            }
            public override PdfAtomType AtomType
            {
                get
                {
                    return InnerDef.AtomType;
                }
            }

            /// <summary>
            /// The wrapped definition is fixed, so there is nothing to resolve.
            /// </summary>
            public override ItemDef GetActualDef(IResolver Resolver, IndirectObject IgnoreRejectableObject, Atom Dict, Atom KeyAtom,
                                                 System.Collections.Generic.List<ItemDef> Subject, ref CachedDef CachedDef)
            {
                return this;
            }

            /// <summary>
            /// Both methods return a new wrapper around the same ObjectDef, leaving this one
            /// unchanged.
            /// </summary>
            public override ItemDef AddSignals(params Signal[] SignalsToAdd)
            {
                return new ObjectItemDef(ObjectDef, Flags, ItemDef.AppendArray(Signals, SignalsToAdd), Constraints);
            }

            public override ItemDef AddConstraints(params Constraint[] ConstraintsToAdd)
            {
                return new ObjectItemDef(ObjectDef, Flags, Signals, ItemDef.AppendArray(Constraints, ConstraintsToAdd));
            }
        }
    }
}
