using System;
using System.ComponentModel;
using WebAlvetor.ABCpdf14.Internal;
using ComponentModel = System.ComponentModel;

namespace WebAlvetor.ABCpdf
{
    /// <summary>
    /// XTextStyle class definition.
    /// </summary>
    /// <remarks>
    /// This object wraps the underlying engine object <see cref="NTextStyle"/>, which is not normally exposed to application code. 
    /// It provides access to properties and methods controlling style rendering of Unicode text.
    /// To create text style from scratch instantiate an XTextStyle object.
    /// </remarks>
    [ComponentModel.Category("Component"),
	ComponentModel.Description("XTextStyle class.")]
	public class XTextStyle
	{
		#region Weak Native Wrapper

		/// <summary>
		/// The wrapped engine style. Each accessor ends with GC.KeepAlive(this) so the finalizer
		/// cannot delete the style during a call.
		/// </summary>
		[ System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never) ]
		private NTextStyle textstyle = new NTextStyle();
		/// <summary>
		/// When non-null, another object owns the engine style, and the finalizer never deletes it.
		/// </summary>
		[ System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never) ]
		private object inOwner = null;

		/// <summary>
		/// Borrows an engine style owned by inOwner; this wrapper never deletes it.
		/// </summary>
		internal XTextStyle(NTextStyle ts, object inOwner)
		{
			this.textstyle = ts;
			this.inOwner = inOwner;
		}

		#endregion
		/// <summary>
		/// Create a XTextStyle object.
		/// </summary>
		[ComponentModel.Category("Settings"),
		ComponentModel.Description("XTextStyle constructor.")]
		public XTextStyle()
		{
			// Allocates a fresh engine style that this wrapper owns, so a null owner lets the
			// finalizer delete it.
			this.textstyle = NTextStyle.New();
			this.inOwner = null;
		}
		/// <summary>
		/// Destructor.
		/// </summary>
		[ComponentModel.Category("Settings"),
		ComponentModel.Description("XTextStyle destructor.")]
		~XTextStyle()
		{
			// Deletes only an engine style this wrapper owns. The handle is then replaced with an
			// empty one so it cannot be deleted twice.
			if (! this.textstyle.IsNull && inOwner == null)
			{
				this.textstyle.Delete();
				this.textstyle = new NTextStyle();
			}
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Output as a plain text string.
		/// </summary>
		/// <returns></returns>
		[ComponentModel.Category("Settings"),
		ComponentModel.Description("A string representation of the style.")]
		public override string ToString()
		{
			return this.String;
		}

		/// <summary>
		/// Get or set the plain text representation of the style.
		/// </summary>
		[ComponentModel.Category("Settings"),
		ComponentModel.Description("A string representation of the style.")]
		public virtual string String
		{
			get 
			{
				string result = this.textstyle.String;
				GC.KeepAlive(this);
				return result;
			}

			set 
			{
				// Setting the string replaces style values in the engine, so any earlier reads of
				// individual properties may be stale.
				this.textstyle.String = value;
				GC.KeepAlive(this);
			}
		}
		/// <summary>
		/// The font size used to render text.
		/// </summary>
		[ComponentModel.Category("Settings"),
		ComponentModel.Description("The text size (points).")]
		public virtual double Size
		{
			get 
			{
				double result = (double)this.textstyle.Size;
				GC.KeepAlive(this);
				return result;
			}

			set 
			{
				this.textstyle.Size = value;
				GC.KeepAlive(this);
			}
		}
        /// <summary>
        /// The first line of paragraph indent.
        /// </summary>
        /// <returns></returns>
        [ComponentModel.Category("Settings"), ComponentModel.Description("The first line of paragraph indent (points).")]
        public virtual double Indent
        {
            get 
            {
                double result = (double)this.textstyle.Indent;
                GC.KeepAlive(this);
                return result;
            }
            set 
            {
                this.textstyle.Indent = value;
                GC.KeepAlive(this);
            }
        }

		/// <summary>
        /// The amount of spacing applied between adjacent characters.
        /// </summary>
        [ComponentModel.Category("Settings"),
		ComponentModel.Description("The inter-character spacing (points).")]
		public virtual double CharSpacing
		{
			get 
			{
				double result = (double)this.textstyle.CharSpacing;
				GC.KeepAlive(this);
				return result;
			}

			set 
			{
				this.textstyle.CharSpacing = value;
				GC.KeepAlive(this);
			}
		}
        /// <summary>
        /// The amount of spacing applied between words.
        /// </summary>
        [ComponentModel.Category("Settings"),
		ComponentModel.Description("The inter-word spacing (points).")]
		public virtual double WordSpacing
		{
			get 
			{
				double result = (double)this.textstyle.WordSpacing;
				GC.KeepAlive(this);
				return result;
			}

			set 
			{
				this.textstyle.WordSpacing = value;
				GC.KeepAlive(this);
			}
		}
        /// <summary>
        /// The amount of spacing applied between adjacent lines.
        /// </summary>
        [ComponentModel.Category("Settings"),
		ComponentModel.Description("The inter-line spacing (points).")]
		public virtual double LineSpacing
		{
			get 
			{
				double result = (double)this.textstyle.LineSpacing;
				GC.KeepAlive(this);
				return result;
			}

			set 
			{
				this.textstyle.LineSpacing = value;
				GC.KeepAlive(this);
			}
		}
        /// <summary>
        /// The amount of spacing applied between paragraphs.
        /// </summary>
        [ComponentModel.Category("Settings"),
		ComponentModel.Description("The inter-paragraph spacing (points).")]
		public virtual double ParaSpacing
		{
			get 
			{
				double result = (double)this.textstyle.ParaSpacing;
				GC.KeepAlive(this);
				return result;
			}

			set 
			{
				this.textstyle.ParaSpacing = value;
				GC.KeepAlive(this);
			}
		}
        /// <summary>
        /// The horizontal justification factor, from 0 to 1.
        /// </summary>
        [ComponentModel.Category("Settings"),
		ComponentModel.Description("The horizontal justification factor (0 to 1).")]
		public virtual double Justification
		{
			get 
			{
				double result = (double)this.textstyle.Justification;
				GC.KeepAlive(this);
				return result;
			}

			set 
			{
				// The documented range is 0 to 1; no check is made here, and the value goes
				// straight to the engine.
				this.textstyle.Justification = value;
				GC.KeepAlive(this);
			}
		}
        /// <summary>
        /// Whether to draw a line through the middle of text.
        /// </summary>
        [ComponentModel.Category("Settings"),
		ComponentModel.Description("Whether to apply a strikethrough.")]
		public virtual bool Strike
		{
			get 
			{
				bool result = (bool)this.textstyle.Strike;
				GC.KeepAlive(this);
				return result;
			}

			set 
			{
				// Strike and Strike2 are stored separately in the engine and are set independently
				// here.
				this.textstyle.Strike = value;
				GC.KeepAlive(this);
			}
		}
        /// <summary>
        /// Whether to draw a double line through the middle of text.
        /// </summary>
        [ComponentModel.Category("Settings"),
		ComponentModel.Description("Whether to apply a double strikethrough.")]
		public virtual bool Strike2
		{
			get 
			{
				bool result = (bool)this.textstyle.Strike2;
				GC.KeepAlive(this);
				return result;
			}
			set 
			{
				this.textstyle.Strike2 = value;
				GC.KeepAlive(this);
			}
		}
        /// <summary>
        /// The width of outline to use.
        /// </summary>
        [ComponentModel.Category("Settings"),
		ComponentModel.Description("The width of outline to use.")]
		public virtual double Outline
		{
			get 
			{
				double result = (double)this.textstyle.Outline;
				GC.KeepAlive(this);
				return result;
			}

			set 
			{
				// The value is passed to the engine unchanged; its meaning and units are decided
				// there.
				this.textstyle.Outline = value;
				GC.KeepAlive(this);
			}
		}
        /// <summary>
        /// When set to true, renders a single line beneath text.
        /// </summary>
        [ComponentModel.Category("Settings"),
		  ComponentModel.Description("Whether to apply an underline.")]
		public virtual bool Underline
		{
			get 
			{
				bool result = (bool)this.textstyle.Underline;
				GC.KeepAlive(this);
				return result;
			}

			set 
			{
				this.textstyle.Underline = value;
				GC.KeepAlive(this);
			}
		}
	}
}
