/*
 * Wraps one form field of a PDF document, reading most of its state through native property calls
 * on the underlying indirect object and the rest by editing its dictionary atom or the document's
 * info entries. Values a field may inherit, such as alignment and default appearance, are looked
 * up by walking the Parent chain and then falling back to the AcroForm dictionary. Font and color
 * are both stored in one default appearance operator array: the setters rewrite their part of that
 * array and write it back. Geometry and page placement are delegated to the field's single widget
 * annotation, found by walking the Kids tree. Stamping visits the descendants first and then the
 * field itself, deleting each object it stamps.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Elements;
using s=WebAlvetor.ABCpdf13.Strings;

namespace WebAlvetor.ABCpdf13.Objects
{
    /// <summary>
    /// A field in a PDF form.
    /// </summary>
    [Category("Component"), Description("A field in a PDF form.")]
    public class Field : IndirectObject, IEquatable<Field>
    {
		#region FieldFlags
        /// <summary>Field Flags Enumeration.</summary>
        [Category("Settings"), Description("Field Flags Enumeration.")]
        [Flags]
        public enum FieldFlags
        {
            /// <summary>The value of a field shall not be changed.  </summary>
            ReadOnly                    = 1 << 0,
            /// <summary>The field must have a value.</summary>
            Required                    = 1 << 1,
            /// <summary>The field shall not be exported.</summary>
            NoExport                    = 1 << 2,
            /// <summary>The field shall not toggle to Off when clicked.</summary>
            NoToggleToOff               = 1 << 14,
            /// <summary>The button field is a group of radio buttons.</summary>
            Radio                       = 1 << 15,
            /// <summary>The button field is a pushbutton.</summary>
            Pushbutton                  = 1 << 16,
            /// <summary>Choices in the same position are all selected.</summary>
            RadiosInUnison              = 1 << 25,

            /// <summary>The text field is multi-line.</summary>
            Multiline                   = 1 << 12,
            /// <summary>The text field is a password field.</summary>
            Password                    = 1 << 13,
            /// <summary>The  text field is a path.</summary>
            FileSelect                  = 1 << 20,
            /// <summary>The text field should not be spell-checked.</summary>
            DoNotSpellCheck             = 1 << 22,
            /// <summary>The text field should not scroll.</summary>
            DoNotScroll                 = 1 << 23,
            /// <summary>The  field is comb.</summary>
            Comb							= 1 << 24,
            /// <summary>The  field supports richtext.</summary>
            RichText						= 1 << 25,

            /// <summary>The choice field is a dropdown.</summary>
            Combo                       = 1 << 17,
            /// <summary>The user is allowed to enter a custom value.</summary>
            Edit                        = 1 << 18,
            /// <summary>The choices should be sorted.</summary>
            Sort                        = 1 << 19,
            /// <summary>The choice field supports multiple selections.</summary>
            MultiSelect                 = 1 << 21,
            /// <summary>The selected value of a choice field shall be  committed when the selection changes.</summary>
            CommitOnSelChange           = 1 << 26
        }

		#endregion
		#region HhelperVariables
        /// <summary>
        /// Lazily created wrapper for the immediate children, reused by every later Kids call.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal Fields          mFields;
        /// <summary>
        /// Cached result of GetOptions; the Options setter clears it so the next read goes back to
        /// the object.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal String[]        mOptions;
        /// <summary>
        /// Color parsed from the default appearance, linked back to this field through a change
        /// handler so that edits to it are written back.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal XColor          mTextColor;
		#endregion
		#region Constructors
        /// <summary>
        /// Only Create calls this from outside, so it can choose the Signature subclass when the
        /// field type requires it.
        /// </summary>
        internal Field(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects)
        {
        }
		#endregion

		#region Equals
		/// <summary>Test whether the two Fields are the same.</summary>
		[Category("Settings"), Description("Test whether the two Fields are the same.")]
		public bool Equals(
			Field other
			)
		{
			// Equality is whatever the base class defines for indirect objects; no field-specific
			// state is compared.
			return base.Equals(other);
		}
		#endregion
		#region FieldType
        /// <summary>QuaddingType Enumeration.</summary>
        [Category("Settings"), Description("QuaddingType Enumeration.")]
        public enum AlignmentType
        {
            /// <summary>Left aligned text.</summary>
            [Category("Settings"), Description("Left aligned text.")]
            Left,
            /// <summary>Center aligned text.</summary>
            [Category("Settings"), Description("Center aligned text.")]
            Center,
            /// <summary>Right aligned text.</summary>
            [Category("Settings"), Description("Right aligned text.")]
            Right
        }
		#endregion
		#region Properties
		/// <summary>The value of the field.</summary>
		[Category("Settings"), Description("The value of the field.")]
		public String Value
        {
            get
            {
                // KeepAlive stops this wrapper from being collected before the native read
                // returns.
                return XUtils.KeepAlive(this, mIndirectObject.get_PropString(ObjectMethod.FieldValue, 0));
            }
            set
            {
                mIndirectObject.set_PropString(ObjectMethod.FieldValue, 0, value);
                // Placed after the native write for the same reason: the wrapper must stay
                // reachable until the call has finished.
                GC.KeepAlive(this);
            }
        }

		/// <summary>The type of the field.</summary>
		[Category("Settings"), Description("The type of the field.")]
		public FieldType FieldType
        {
            get
            {
                // The type is recomputed from the native object on every read, never cached.
                FieldType fieldType = Field.GetFieldType(mIndirectObject);
                GC.KeepAlive(this);
                return fieldType;
            }
        }

		/// <summary>The possible values for this field.</summary>
		[Category("Settings"), Description("The possible values for this field.")]
		public String[] Options
        {
            get
            {
                // A null cache is filled on first read; when GetOptions finds no options it
                // returns null, so the lookup is repeated on later reads.
                if (mOptions == null)
                {
                    mOptions = GetOptions();
                }
                return mOptions;
            }
            set
            {
                // Passing null for the selection indices leaves the existing selection entry
                // unchanged.
                SetOptions(value, null);
                mOptions = null;
            }
        }

		/// <summary>The fully qualified field name.</summary>
		[Category("Settings"), Description("The fully qualified field name.")]
		public String Name
        {
            get
            {
                return XUtils.KeepAlive(this, mIndirectObject.get_PropString(ObjectMethod.FullName, 0));
            }
        }

		/// <summary>The Page on which this field is located.</summary>
		[Category("Settings"), Description("The Page on which this field is located.")]
		public Page Page
        {
			get
			{
				// The page comes from the object soup by PageID; an ID that is not a Page yields
				// null.
				return (mObjects == null) ? null : mObjects[PageID] as Page;
			}
			set
			{
				// Throws unless the field has exactly one annotation, because there would be no
				// single widget to move.
				Annotation annot = this.GetSingleAnnotation(true);
				annot.Page = value;
			}
        }

		/// <summary>The ID of the Page on which this field is located.</summary>
		[Category("Settings"), Description("The ID of the Page on which this field is located.")]
		public virtual int PageID
        {
            get
            {
                return XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.Page, 0));
            }
            set
            {
				// An ID that does not resolve to a Page becomes null, and assigning that still
				// goes through the annotation path.
				Page = (mObjects == null) ? null : mObjects[value] as Page;
			}
        }

		/// <summary>The Parent of this field.</summary>
		[Category("Settings"), Description("The Parent of this field.")]
		public Field Parent
        {
            get
            {
                // The Parent entry is resolved whether it is stored directly or as a reference.
                IndirectObject objParent = ResolveObj(Atom.GetItem(Atom, s.Parent));
                // Create rewraps the parent, so a signature parent comes back as a Signature.
                return (objParent == null) ? null : Field.Create(objParent.ID, Soup);
            }
            set
            {
                if (value == null)
                {
                    // Assigning null removes the entry, making this a top-level field.
                    Atom.RemoveItem(Atom, s.Parent);
                }
                else
                {
                    // The parent is stored as an indirect reference, never as a copy.
                    Atom.SetItem(Atom, s.Parent, new RefAtom(value));
                }
            }
        }

		/// <summary>The rectangle which defines the position and area of the annotation on the page.</summary>
		[Category("Settings"), Description("The rectangle which defines the position and area of the annotation on the page.")]
		public XRect Rect
        {
            get
            {
				XRect rect;
				// With no document, the rectangle is parsed from the native Rect string.
				if (Doc == null)
				{
					rect = new XRect(XUtils.KeepAlive(this, mIndirectObject.get_PropString(ObjectMethod.Rect, 0)));
				}
				else
				{
					Annotation[] annots	= GetAnnotations();
					// With zero or several annotations there is no single position, so an empty
					// rectangle is returned rather than an exception.
					rect				= (annots.Length != 1) ? new XRect() : annots[0].Rect;
				}
				return rect;
            }
			set
			{
				if (value == null) throw new NullReferenceException();
				// Like the Page setter, this throws when the field has no annotation or more than
				// one.
				Annotation annot = GetSingleAnnotation(true);
				annot.Rect = value;
			}
        }

		/// <summary>All the immediate children of this field.</summary>
		[Category("Settings"), Description("All the immediate children of this field.")]
		public Fields Kids
        {
            get
            {
                // Built once and kept, so repeated Kids reads return the same collection.
                if (mFields == null)
                {
                    mFields = new Fields(this);
                }
                return mFields;
            }
        }
		#endregion
		#region CoreMethods
		/// <summary>Prepare document for drawing at the field location.</summary>
		[Category("Settings"), Description("Prepare document for drawing at the field location.")]
		public bool Focus()
		{
			// Returns the native result unchanged and does nothing further on the managed side.
			return XUtils.KeepAlive(this, mIndirectObject.get_PropBool(ObjectMethod.Focus, 0));
		}

		/// <summary>Stamp this field into the document.</summary>
		[Category("Settings"), Description("Stamp this field into the document.")]
		public void Stamp()
		{
			// An ID of 0 means there is no live object to stamp.
			if (ID == 0) return;

			List<Field> fields		= new List<Field>();
			HashSet<int> set		= new HashSet<int>();
			// Descendants are gathered to a depth of 100, and the visited set stops cycles in a
			// malformed Kids tree.
			GetAllKidsAsFields(this, 100, set, fields);
			// The field itself is added after its descendants unless a cycle already reached it,
			// so children are stamped before their parent.
			if (!set.Contains(ID)) fields.Add(this);

			foreach (Field field in fields)
			{
				// Each object StampSelf reports as stamped, or as a known field type, is deleted
				// from the document.
				if (field != null && field.ID != 0 && field.StampSelf())
				{
					Doc.Delete(field.ID);
				}
			}
		}

		/// <summary>Gets all the Annotations referenced by this field or its children.</summary>
		[Category("Settings"), Description("Gets all the Annotations referenced by this field or its children.")]
		public Annotation[] GetAnnotations()
		{
			HashSet<int> set			= new HashSet<int>();
			// Depth is effectively unlimited; the ID set collects this field and every reachable
			// descendant once each.
			Field.GetAnnotations(this, int.MaxValue, set, null);

			List<Annotation> annots		= new List<Annotation>();
			Annotation objAnnot;
			foreach (int id in set)
			{
				// Field nodes that are not annotations are skipped, so only widget objects are
				// returned.
				objAnnot				= Doc.ObjectSoup[id] as Annotation;
				if (objAnnot != null) annots.Add(objAnnot);
			}

			return annots.ToArray();
		}

		Annotation GetSingleAnnotation(
			bool throws
			)
		{
			Annotation[] annots		= GetAnnotations();
			// Zero or several annotations raise an error only when throws is true; otherwise the
			// method returns null below.
			if (annots.Length == 0 & throws) throw new ArgumentOutOfRangeException(s.NoAnnotations);
			if (annots.Length  > 1 & throws) throw new ArgumentOutOfRangeException(s.MultipleAnnotations);

			return (annots.Length != 1) ? null : annots[0];
		}
		#endregion
		#region Methods
		/// <summary>Gets all the Fields that are descendents of this one.</summary>
		[Category("Settings"), Description("Gets all the Fields that are descendents of this one.")]
		public Field[] GetKids(
			int maximumDepth
			)
		{
			List<Field> set = new List<Field>();
			// A fresh visited set is used, so this field itself is not included unless a cycle
			// leads back to it.
			GetAllKidsAsFields(this, maximumDepth, new HashSet<int>(), set);
			return set.ToArray();
		}

		/// <summary>The partial field name.</summary>
		[Category("Settings"), Description("The partial field name.")]
		public String PartialName
		{
			get 
			{
				// A missing T entry reads as an empty string, not null.
				String name	= Soup.Convert.ToString(Atom, s.T);
				return (name != null) ? name : String.Empty;
			}
			set
			{
				if (value == null)
				{
					// Assigning null removes the partial name entry altogether.
					Atom.RemoveItem(Atom, s.T);
				}
				else
				{
					Atom.SetItem(Atom, s.T, new StringAtom(value));
				}
			}
		}

		/// <summary>The format for this field.</summary>
		[Category("Settings"), Description("The format for this field.")]
		public String Format
		{
			get
			{
				return XUtils.KeepAlive(this, mIndirectObject.get_PropString(ObjectMethod.Format, 0));
			}
		}

		/// <summary>Whether the field supports multiple selections.</summary>
		[Category("Settings"), Description("Whether the field supports multiple selections.")]
		public bool MultiSelect
		{
			get
			{
				return XUtils.KeepAlive(this, mIndirectObject.get_PropBool(ObjectMethod.MultiSelect, 0));
			}
		}

		/// <summary>The Field Flags (Ff) entry.</summary>
		[Category("Settings"), Description("The Field Flags (Ff) entry.")]
		public FieldFlags Flags
		{
			get 
			{
				// Reads only this object's Ff entry and does not look for an inherited value.
				return (FieldFlags)Doc.GetInfoInt(ID, s.Ff);
			}
			set
			{
				// Flags are stored as a decimal integer string, for example ReadOnly | Required
				// becomes "3".
				Doc.SetInfo(ID, s.Ff, ((int)value).ToString());
			}
		}

		/// <summary>The quadding or alignment for the text.</summary>
		[Category("Settings"), Description("The quadding or alignment for the text.")]
		public AlignmentType TextAlignment
		{
			get 
			{
				// Alignment is inherited: the first non-empty Q on the Parent chain wins, then the
				// AcroForm default.
				String attrValue = Field.GetInheritedValue(Doc, ID, s.Q);
				// The stored integer maps by enum order, for example "1" gives Center; a missing
				// value gives Left.
				return !string.IsNullOrEmpty(attrValue) ? (AlignmentType)int.Parse(attrValue) : AlignmentType.Left;
			}
			set
			{
				Doc.SetInfo(ID, s.Q, ((int)value).ToString());
			}
		}

		/// <summary>The default appearance (DA) used for the text.</summary>
		[Category("Settings"), Description("The default appearance (DA) used for the text.")]
		public ArrayAtom DefaultAppearance
		{
			get 
			{
				// DA is inherited the same way as Q; the content-stream text is parsed into an
				// array of operand and operator atoms.
				String attrValue = Field.GetInheritedValue(Doc, ID, s.DA);
				return (attrValue == null) ? null : ArrayAtom.FromContentStream(attrValue);
			}
            set
            {
                if (value == null)
                {
                    // Assigning null writes an empty DA entry rather than deleting it.
                    Doc.SetInfo(ID, s.DA, String.Empty);
                }
                else
                {
                    String strValue = value.ToString();
                    // Drops the first and last characters of the array's text form, keeping only
                    // the operators inside the outer delimiters.
                    Doc.SetInfo(ID, s.DA, strValue.Substring(1, strValue.Length - 2));
                }
            }
		}

		Tuple<FontObject, double> GetTextFont(
			bool throws
			)
		{
			try
			{
				// No default appearance means no font, even when throws is true.
				ArrayAtom da						= DefaultAppearance;
				if (da == null) return null;

				IList<Tuple<String, int>> objects	= OpAtom.Find(da, new String[] { s.Tf });
				if (objects.Count == 0) throw new ArgumentException("No text font found.");

				// Only the last Tf operator counts, since it is the one that takes effect.
				Atom[] parameters					= OpAtom.GetParameters(da, objects[objects.Count - 1].Item2);
				if (parameters == null) throw new ArgumentException("No parameters for font operator.");

				// The first operand names a font resource, looked up in the form's resources of
				// the document root.
				int font							= Doc.GetInfoInt(Doc.Root, s.Dr + ((NameAtom)parameters[0]).Text + s.Font);
				if (font == 0) throw new ArgumentException("Font not found.");

				FontObject objFont					= Doc.ObjectSoup[font] as FontObject;
				if (objFont == null) throw new ArgumentException("Font specified is not a valid font.");

                // The second operand is the font size, for example 12 from "/Helv 12 Tf".
                return new Tuple<FontObject, double>(objFont, ((NumAtom)parameters[1]).Real);
			}
			catch
			{
				// With throws false every failure, including bad operand types, becomes a null
				// result.
				if (throws) throw;
			}
			return null;
		}

		/// <summary>The font used for the text.</summary>
		[Category("Settings"), Description("The font used for the text.")]
		public FontObject TextFont
		{
			get
			{
				// Lookup errors are suppressed, so an unresolved font reads as null.
				Tuple<FontObject, double> tuple = GetTextFont(false);
				return (tuple == null) ? null : tuple.Item1;
			}
		}

		/// <summary>The font size used for the text.</summary>
		[Category("Settings"), Description("The font size used for the text.")]
		public double? TextSize
		{
			get
			{
				// Null when no font is found; otherwise the size taken from the same Tf operator.
				Tuple<FontObject, double> tuple = GetTextFont(false);
				return (tuple == null) ? (double?)null : tuple.Item2;
			}
		}

		/// <summary>Sets the font and font size to be used for text.</summary>
		[Category("Operation"), Description("Sets the font and font size to be used for text.")]
		public void SetFont(
			FontObject	font,
			double		size
			)
		{
			// Registers the font as a form resource and gets the name used to refer to it from DA.
			String rName				= (font == null) ? null : Doc.Form.AddResource(font, s.Font, s.DR);

			ArrayAtom da				= DefaultAppearance;
			int insertAt				= 0;
			if (da != null)
			{
				IList<Tuple<String, int>> ops
											= OpAtom.Find(da, new String[] { s.Tf });
				// Position just after the last Tf, or 0 when there is none.
				int insertOp				= ops.Count > 0 ? ops[ops.Count - 1].Item2 + 1 : 0;
				if (insertOp > 0)
				{
					// The old Tf and its two operands are removed; for [/Helv 12 Tf 0 g], Tf sits
					// at 2, so insertOp is 3, insertAt is 0, and three atoms are removed.
					insertAt				= Math.Max(0, insertOp - 3);
					da.RemoveRange(insertAt, insertOp - insertAt);
				}
			}

			//Add font operator
			if (font != null)
			{
				// A null font only removes the old font operator; a non-null font creates an array
				// if none existed.
				if (da == null) da = new ArrayAtom();
				// Each insert goes at the same index, so inserting in reverse leaves name, size,
				// Tf in order.
				da.Insert(insertAt, new OpAtom(s.Tf));
				da.Insert(insertAt, new NumAtom(size));
				da.Insert(insertAt, new NameAtom(rName));
			}
            DefaultAppearance           = da;
		}

		/// <summary>The color used for the text.</summary>
		[Category("Settings"), Description("The color used for the text.")]
		public XColor TextColor
        {
            get
            {
                // Parsed once from DA and then cached; black is the default when DA has no color.
                if (mTextColor == null)
                {
                    ArrayAtom da        = DefaultAppearance;
                    if (da != null)
                    {
                        mTextColor      = XColor.FromContentStream(da);
                    }
                    if (mTextColor == null)
                    {
                        mTextColor      = XColor.FromGray(0);
                    }
                    // Edits to the returned color call the setter with the same object, writing it
                    // back to DA.
                    mTextColor.SetOnChangeHandler( delegate(object owner) {
                        ((Field)owner).TextColor = ((Field)owner).mTextColor;
                    }, this );
                }
                return mTextColor;
            }
            set
            {
                if (value == null) throw new ArgumentNullException(s.color);

                // find details of existing color setting
                ArrayAtom da        = DefaultAppearance;
                // Index of the last color operator in DA, or -1 if there is none or no DA.
                int lastColorOp     = da == null ? -1 : XColor.GetLastColorOperator(da);
                if (lastColorOp >= 0)
                {
                    Atom[] paren    = OpAtom.GetParameters(da, lastColorOp);
                    int parameters  = paren == null ? 0 : paren.Length;
                    // Steps back over the operands; for [/Helv 12 Tf 0 0 1 rg], rg is at 6 with
                    // three operands, so removal starts at 3 and takes four atoms.
                    lastColorOp    -= parameters;
                    da.RemoveRange(lastColorOp, parameters + 1);
                }
                else if (da != null)
                {
                    // With no color operator, the new one is appended after the existing
                    // operators.
                    lastColorOp     = da.Count;
                }
                else
                {
                    da              = new ArrayAtom();
                    lastColorOp     = 0;
                }

                // insert new color
                value.InsertSetColorOperator(da, lastColorOp, false);

                // if the object was linked, dissociate it
                if (mTextColor != null && !Object.ReferenceEquals(value, mTextColor))
                {
                    // A different color object replaces the linked one, so the old one is disposed
                    // and the next read parses DA again.
                    mTextColor.Dispose();
                    mTextColor      = null;
                }

                // store the default appearance
                DefaultAppearance   = da;
            }
        }

		/// <summary>The export values for this field.</summary>
		[Category("Settings"), Description("The export values for this field.")]
		public String[] GetExportValues()
		{
			// The Opt entry may be stored directly or by reference.
			ArrayAtom optArray		= Resolve(Atom.GetItem(Atom, s.Opt)) as ArrayAtom;

			// A missing Opt gives an empty array, never null.
			int count				= (optArray == null) ? 0 : optArray.Count;
			String[] exportValues	= new String[count];

			Atom opt;
			for (int option = 0; option < count; option++)
			{
				opt					= Resolve(optArray[option]);
				// A two-element option pair contributes its first item, the export value.
				if (opt is ArrayAtom) opt = Resolve(Atom.GetItem(opt, 0)); 
				// Options that are not strings keep their slot as an empty string, so indices stay
				// aligned with Opt.
				exportValues[option] = (opt is StringAtom) ? ((StringAtom)opt).Text : String.Empty;
			}

			return exportValues;
		}
		#endregion

        #region UpdateAppearance
        /// <summary>Update the Appearance Stream for all the Annotations associated with this field.</summary>
        [Category("Settings"), Description("Update the Appearance Stream for all the Annotations associated with this field.")]
        public void UpdateAppearance()
        {
            Annotation[] annots     = GetAnnotations();
            foreach (Annotation annot in annots)
            {
                // Each widget regenerates its own appearance; a field with no annotations does
                // nothing.
                annot.UpdateAppearance();
            }
        }
        #endregion
        #region System.Object

		/// <summary>Dispose of the Field.</summary>
		[Category("Settings"), Description("Dispose of the Field.")]
		protected override void Dispose(
            bool disposing
            )
        {
            if (mTextColor != null)
            {
                // On explicit disposal the linked color is disposed too.
                if (disposing)
                {
                    mTextColor.Dispose();
                }
                else
                {
                    // On the finalizer path only the callback link is cut, leaving the color
                    // object untouched.
                    mTextColor.SetOnChangeHandler(null, null);
                }
            }
            base.Dispose(disposing);
        }
        #endregion

		#region PrivateMethods
        internal static String GetInheritedValue(Doc doc, int id, String name)
        {
            String ret          = String.Empty;
            // At most 100 ancestors are checked, which bounds a cyclic Parent chain.
            for (int i = 0; i < 100; i++)
            {
                ret             = doc.GetInfo(id, name);
                // A value counts only if it is non-empty and not reported as null by
                // ObjectUtils.NullIsReturned.
                if (ret.Length > 0 && !ObjectUtils.NullIsReturned(ret))
                {
                    return ret;
                }
                // A Parent of 0 means the root of the field tree has been reached.
                id              = doc.GetInfoInt(id, s.Parent);
                if (id == 0) break;
            }

            // Falls back to the document-wide AcroForm entry; GetNullableString gives this
            // lookup's final result.
            ret                 = doc.GetInfo(doc.Root, s.AcroForm_Dot_ + name);
            return ObjectUtils.GetNullableString(ret);
        }

        internal static void GetAllKidsAsFields(
            Field               parent,
            int                 depth,
            HashSet<int>        set,
            List<Field>         fields
            )
        {
            // Depth counts levels still to visit, so 1 adds only the immediate children.
            if (parent == null || depth <= 0) return;
            foreach (Field field in parent.Kids)
            {
                // Already visited IDs are skipped, so each field appears at most once even with
                // shared or cyclic kids.
                if (field == null || set.Contains(field.ID)) continue;
                set.Add(field.ID);
                fields.Add(field);
                GetAllKidsAsFields(field, depth - 1, set, fields);
            }
        }

        /// <summary>
        /// Collects IDs of the object and all reachable Kids, not just annotations; the caller
        /// filters them.
        /// </summary>
        static void GetAnnotations(
			IndirectObject		obj,
            int                 depth,
            HashSet<int>        set,
            List<IndirectObject> objs
            )
        {
			// A visited ID stops recursion, so cycles terminate.
			if (depth <= 0
				|| obj == null
				|| set.Contains(obj.ID)) return;

			set.Add(obj.ID);
			if (objs != null) objs.Add(obj);
			// Kids may be an inline array or a reference to one.
			ArrayAtom argArray	= obj.Resolve(Atom.GetItem(obj.Atom, s.Kids)) as ArrayAtom;
			if (argArray != null)
			{
				for (int arg = 0; arg < argArray.Count; arg++)
				{
					GetAnnotations(obj.ResolveObj(argArray[arg]), depth - 1, set, objs);
				}
			}
        }

		/// <summary>
		/// Chooses the wrapper class from the field type; an ID with no object yields null.
		/// </summary>
		internal static Field Create(
			int id,
			ObjectSoup soup
			)
		{
			Field result;
			NIndirectObject ptr	= soup.GetObjectPtr(id);
			if (ptr.IsNull)
			{
				result = null;
			}
			else if (GetFieldType(ptr) == FieldType.Signature)
			{
				// Signature fields get the subclass so that callers can use its signature-specific
				// members.
				result = new Signature(ptr, soup);
			}
			else
			{
				result = new Field(ptr, soup);
			}
			return result;
		}

		/// <summary>
		/// Maps the native type string to the enum, leaving Unknown for anything unrecognised.
		/// </summary>
		internal static FieldType GetFieldType(
			NIndirectObject inIndirectObject
			)
		{
			String str			= inIndirectObject.get_PropString(ObjectMethod.FieldType, 0);
			FieldType result	= FieldType.Unknown;
			if (str != null)
			{
				// The length picks the candidate constants, and a full comparison then confirms
				// the match.
				switch (str.Length)
				{
					case 4:
						if (str == s.Tx)			result = FieldType.Text;
						else if (str == s.Ch)		result = FieldType.List;
						break;
					case 5:
						if (str == s.Radio)			result = FieldType.Radio;
						else if (str == s.Combo)	result = FieldType.Combo;
						break;
					case 8:
						if (str == s.ABCpdfInt32)	result = FieldType.Checkbox;
						break;
					case 9:
						if (str == s.Sig)			result = FieldType.Signature;
						break;
					case 10:
						if (str == s.Btn)			result = FieldType.Pushbutton;
						break;
				}
			}
			return result;
		}

		/// <summary>
		/// Returns whether the caller should delete this object after stamping.
		/// </summary>
		internal bool StampSelf()
		{
			// A field that is also its own widget annotation is stamped by the native Stamp call,
			// whose value is discarded.
			bool isAnnot		= mObjects[ID] is Annotation;
			if (isAnnot) mIndirectObject.get_PropInt32(ObjectMethod.Stamp, 0);
            // Non-annotation nodes with a known type are also reported, so they are deleted too.
            bool ret            = isAnnot || FieldType != FieldType.Unknown;
			GC.KeepAlive(this);
            return ret;
		}

		internal String[] GetOptions()
		{
			String str			= mIndirectObject.get_PropString(ObjectMethod.FieldOptions, 0);
			GC.KeepAlive(this);
			// Native options come as one escaped string, split on CRLF into entries.
			return (str == null)
				? null
				: Utilities.UnescapeStringToStringArray(str, "\r\n");
		}

		internal void SetOptions(
			String[] options,
			int[] selected
			)
		{
			// Writes go through a combo element that edits this field's dictionary directly.
			ComboFieldElement elem = new ComboFieldElement(this);
			if (options != null)
			{
				// Replaces the Opt array with plain strings built from the options.
				elem.EntryOpt = new ArrayElement<Element>(ArrayAtom.FromStrings(options), this);
			}
			if (selected != null)
			{
				elem.EntryI = selected;
			}
		}
        #endregion
    }
}
