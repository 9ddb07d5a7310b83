using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Text;
using WebAlvetor.FlashEngine.Execution;
using Compat=WebAlvetor.ABCpdf14.am;

namespace WebAlvetor.FlashEngine
{
	/// <summary>
	/// Base for placed display objects. It ties a place tag (matrix, color transform, name) to its
	/// container parent and to the script object that exposes its properties. Subclasses supply the
	/// movie, bounds, hit testing and per-frame advance.
	/// </summary>
	internal abstract class SwfDisplayObject
	{
		/// <summary>
		/// Source of position, scale, rotation, alpha and name. It may be null; then the getters
		/// fall back to defaults (position 0, scale 100, alpha 100) and the setters do nothing.
		/// </summary>
		protected SwfPlaceObjectBaseTag _placeTag;
        protected SwfDisplayContainerObject _parent;
		protected SwfData.Object _actionObj;
		protected bool _isNewObj;
        /// <summary>
        /// Read and written only through Property_Visible; the constructor sets it to true.
        /// </summary>
        protected bool _visible;

        public abstract SwfMovie Movie { get; }

		public abstract RefRectD GetBounds( SwfContext context, MatrixD matrix );
        public abstract bool HitTest( SwfContext context, double x, double y );
        public abstract bool HitTest(SwfContext context, RefRectD rect);
        
        protected abstract void Advance(SwfContext context, bool initial);

        public SwfDisplayObject( SwfPlaceObjectBaseTag placeTag, SwfDisplayContainerObject parent, SwfData.Object actionObj )
		{
			_placeTag = placeTag;
			_parent = parent;
			_actionObj = actionObj;
            // actionObj is dereferenced unconditionally, so it must be non-null; this back link
            // lets the script object reach this display object.
            actionObj.DisplayObject = this;

            // Both properties are set as Fixed. The first links to the parent's script object and
            // is set only when a parent exists; the second points the script object at itself.
            if (parent != null)
                actionObj.ResetProperty(Compat.bkj(1512693347), parent._actionObj, SwfData.Object.PropertyAttributes.Fixed);
            actionObj.ResetProperty(Compat.bkj(1512684509), actionObj, SwfData.Object.PropertyAttributes.Fixed);

            _visible = true;
        }

        public SwfPlaceObjectBaseTag PlaceObjectTag
        {
            get
            {
                return _placeTag;
            }
        }

        public SwfDisplayContainerObject Parent
        {
            get
            {
                return _parent;
            }
        }

        /// <summary>
        /// Root and sprite lookups climb the parent chain until a container overrides them; an
        /// object without a parent yields null unless a subclass overrides this.
        /// </summary>
        public virtual SwfSprite RootSprite
        {
            get
            {
                if (_parent == null)
                    return null;
                return _parent.RootSprite;
            }
        }

        public virtual SwfSprite Sprite
        {
            get
            {
                if (_parent == null)
                    return null;
                return _parent.Sprite;
            }
        }

		public SwfData.Object ActionObject
		{
			get
			{
				return _actionObj;
			}
		}

		public bool IsNewObject
		{
			get
			{
				return _isNewObj;
			}
		}

#region ActionScript

        public double Property_X
        {
            get
            {
                if (_placeTag != null && _placeTag.Matrix != null)
                {
                    // Tag coordinates are in twips, 20 per pixel, so a TranslateX of 200 reads as
                    // 10.
                    return _placeTag.Matrix.TranslateX/ 20;
                }
                return 0;    
            }
            set
            {
                // The range test is false for NaN and both infinities, so such values leave the
                // matrix untouched; other values are stored in twips, so 10 becomes 200.
                if (_placeTag != null && value >= double.MinValue && value <= double.MaxValue)
                {
                    _placeTag.GetMatrixD().TranslateX = value * 20;
                }
            }
        }

        /// <summary>
        /// Same twip conversion and range test as Property_X, on the vertical axis.
        /// </summary>
        public double Property_Y
        {
            get
            {
                if (_placeTag != null && _placeTag.Matrix != null)
                {
                    return _placeTag.Matrix.TranslateY/ 20;
                }
                return 0;    
            }
            set
            {
                if (_placeTag != null && value >= double.MinValue && value <= double.MaxValue)
                {
                    _placeTag.GetMatrixD().TranslateY = value * 20;
                }
            }
        }

        public double Property_XScale
        {
            get
            {
                if (_placeTag != null && _placeTag.Matrix != null)
                {
                    // The matrix holds a scale factor while the property is a percentage: a factor
                    // of 1.5 reads as 150, and setting 50 stores 0.5. With no matrix, the scale
                    // reads as 100.
                    return _placeTag.Matrix.XScale * 100;
                }
                return 100;    
            }
            set
            {
                if (_placeTag != null && value >= double.MinValue && value <= double.MaxValue)
                {
                    _placeTag.GetMatrixD().XScale = value / 100;
                }
            }
        }

        /// <summary>
        /// Same percentage conversion as Property_XScale, applied to YScale.
        /// </summary>
        public double Property_YScale
        {
            get
            {
                if (_placeTag != null && _placeTag.Matrix != null)
                {
                    return _placeTag.Matrix.YScale * 100;
                }
                return 100;    
            }
            set
            {
                if (_placeTag != null && value >= double.MinValue && value <= double.MaxValue)
                {
                    _placeTag.GetMatrixD().YScale = value / 100;
                }
            }
        }

        /// <summary>
        /// Each Has... property reports whether a subclass supplies a real value. The base versions
        /// return false and pair with getters that return fixed defaults and setters that ignore
        /// input.
        /// </summary>
        public virtual bool HasProperty_CurrentFrame
        {
            get
            {
                return false;
            }
        }

        public virtual int Property_CurrentFrame
        {
            get
            {
                return 0;
            }
            set
            {
            }
        }

        public virtual bool HasProperty_TotalFrames
        {
            get
            {
                return false;
            }
        }

        public virtual int Property_TotalFrames
        {
            get
            {
                return 0;
            }
            set
            {
            }
        }

        public double Property_Alpha
        {
            get
            {
                if (_placeTag != null && _placeTag.ColorTransform != null)
                {
                    // The color transform stores alpha as a factor, reported here as a percentage:
                    // 0.5 reads as 50. With no transform the object counts as fully opaque (100),
                    // and the setter divides by 100 again.
                    return 100.0 * _placeTag.ColorTransform.Alpha;
                }
                else
                {
                    return 100.0;
                }
            }
            set
            {
                if (_placeTag != null && value >= double.MinValue && value <= double.MaxValue)
                {
                    _placeTag.GetAlphaColorTransformD().SetAlpha(value / 100);
                }
            }
        }

        public bool Property_Visible
        {
            get
            {
                return _visible;
            }
            set
            {
                _visible = value;
            }
        }

        public virtual SwfData GetProperty_Width( SwfContext context, out double outV )
        {
            // Measures bounds under the object's own place matrix only, not its ancestors', and
            // converts twips to pixels; with no bounds the width is 0. A null return means there
            // is no response to pass on.
            RefRectD rect = GetBounds(context, _placeTag == null || _placeTag.Matrix == null ? null : _placeTag.Matrix.ToMatrixD());
            outV = (rect == null ? 0 : rect.Width / 20);
            return null;
        }

        /// <summary>
        /// Width is set by rescaling: the requested width divided by the current one gives a factor
        /// for XScale. A current width of 50 and a request of 100 give 2, which doubles XScale.
        /// </summary>
        public virtual SwfData SetProperty_Width( SwfContext context, double v )
        {
            if (_placeTag != null && v >= double.MinValue && v <= double.MaxValue)
            {
                double outV;
                SwfData response = GetProperty_Width(context, out outV);
                // A non-null response from measuring is returned at once, and the matrix is left
                // unchanged.
                if (response != null)
                {
                    return response;
                }
                v /= outV;
                // A current width of 0 makes the factor infinite or NaN, which fails the range
                // test, and a request of 0 gives a factor of 0; both cases leave the matrix as it
                // is.
                if (v != 0 && v >= double.MinValue && v <= double.MaxValue)
                {
                    _placeTag.GetMatrixD().XScale *= v;
                }
            }
            return null;
        }

        /// <summary>
        /// Mirrors the width getter, using the bounds height.
        /// </summary>
        public virtual SwfData GetProperty_Height( SwfContext context, out double outV )
        {
            RefRectD rect = GetBounds(context, _placeTag == null || _placeTag.Matrix == null ? null : _placeTag.Matrix.ToMatrixD());
            outV = (rect == null ? 0 : rect.Height / 20);
            return null;
        }

        /// <summary>
        /// Mirrors the width setter, scaling YScale by requested height divided by current height,
        /// with the same skips for zero, NaN and infinity.
        /// </summary>
        public virtual SwfData SetProperty_Height(SwfContext context, double v)
        {
            if (_placeTag != null && v >= double.MinValue && v <= double.MaxValue)
            {
                double outV;
                SwfData response = GetProperty_Height(context, out outV);
                if (response != null)
                {
                    return response;
                }
                v /= outV;
                if (v != 0 && v >= double.MinValue && v <= double.MaxValue)
                {
                    _placeTag.GetMatrixD().YScale *= v;
                }
            }
            return null;
        }

        public double Property_Rotation
        {
            get
            {
                if (_placeTag != null && _placeTag.Matrix != null)
                {
                    // The matrix stores rotation in radians and the property uses degrees: π/2
                    // reads as 90, and setting 180 stores π.
                    return _placeTag.Matrix.Rotation * (180 / Math.PI);
                }
                else
                {
                    return 0;
                }
            }
            set
            {
                if (_placeTag != null && value >= double.MinValue && value <= double.MaxValue)
                {
                    _placeTag.GetMatrixD().Rotation = value * (Math.PI / 180);
                }
            }
        }

        /// <summary>
        /// Built recursively up the parent chain. Let S be the string from Compat.bkj(1512968648).
        /// An object with neither tag nor parent returns S. A child named a under it yields S + a,
        /// with no doubled S, and a grandchild b yields S + a + S + b. The setter ignores input.
        /// </summary>
        public string Property_Target
        {
            get
            {
                if (_placeTag == null && _parent == null)
                {
                    return Compat.bkj(1512968648);
                }
                else if (_parent == null)
                {
                    // The result is null for a parentless object that has a tag, for an unnamed
                    // object, and whenever any ancestor's target is null.
                    return null;
                }
                else
                {
                    string name = Property_Name;
                    if (name == null)
                    {
                        return null;
                    }
                    
                    string parentTarget = _parent.Property_Target;
                    if (parentTarget == null)
                    {
                        return null;
                    }
                    else if (parentTarget == Compat.bkj(1512968648))
                    {
                        return Compat.bkj(1512968648) + name;
                    }

                    return parentTarget + Compat.bkj(1512968648) + name;
                }
            }
            set
            {
            }
        }

        public virtual bool HasProperty_FramesLoaded
        {
            get
            {
                return false;
            }
        }

        public virtual int Property_FramesLoaded
        {
            get
            {
                return 0;
            }
            set
            {
            }
        }

        /// <summary>
        /// Only tags derived from SwfPlaceObject2BaseTag carry a name. Other tags, or a missing
        /// tag, give null, which in turn makes Property_Target null.
        /// </summary>
        public string Property_Name
        {
            get
            {
                if (_placeTag != null)
                {
                    SwfPlaceObject2BaseTag pobj2 = _placeTag as SwfPlaceObject2BaseTag;
                    if (pobj2 != null)
                    {
                        return pobj2.Name;
                    }

                    return null;
                }
                return null;
            }
            set
            {
            }
        }

        public virtual string Property_DropTarget
        {
            get
            {
                return null;
            }
            set
            {
            }
        }

        /// <summary>
        /// Read from the owning movie, so Movie must be non-null here; the setter ignores input.
        /// </summary>
        public string Property_Url
        {
            get
            {
                return Movie.Property_Url;
            }
            set
            {
            }
        }

        /// <summary>
        /// Fixed values follow; the setters here and for quality and mouse position discard what
        /// they are given.
        /// </summary>
        public int Property_HighQuality
        {
            get
            {
                return 2;
            }
            set
            {
            }
        }

        public virtual bool HasProperty_FocusRect
        {
            get
            {
                return false;
            }
        }

        public virtual bool Property_FocusRect
        {
            get
            {
                return true;
            }
            set
            {
            }
        }

        public virtual bool HasProperty_SoundBufTime
        {
            get
            {
                return false;
            }
        }

        public virtual double Property_SoundBufTime
        {
            get
            {
                return 0;
            }
            set
            {
            }
        }

        public string Property_Quality
        {
            get
            {
                return Compat.bkj(1512693373);
            }
            set
            {
            }
        }

        public double Property_XMouse
        {
            get
            {
                return 0;
            }
            set
            {
            }
        }

        public double Property_YMouse
        {
            get
            {
                return 0;
            }
            set
            {
            }
        }

        public virtual bool HasProperty_BlendMode
        {
            get
            {
                return false;
            }
        }

        public virtual string Property_BlendMode
        {
            get
            {
                return null;
            }
            set
            {
            }
        }

        public virtual bool HasProperty_Filters
        {
            get
            {
                return false;
            }
        }

        public virtual bool SupportsProperty_Filters
        {
            get
            {
                return false;
            }
        }

        public virtual ISwfFilter[] Property_Filters
        {
            get
            {
                return null;
            }
            set
            {
            }
        }

#endregion ActionScript

        /// <summary>
        /// Builds the matrix from this object to global space. It walks from this object up through
        /// every ancestor and folds each ancestor's place matrix onto the accumulated one,
        /// innermost first. Levels without a tag or matrix contribute nothing, and the result is
        /// null when no level has a matrix.
        /// </summary>
        public MatrixD NewToGlobalMatrix()
        {
            bool canCacheMatrix = true;

            MatrixD matrix = null;
            if (_placeTag != null && _placeTag.Matrix != null)
            {
                matrix = _placeTag.Matrix.ToMatrixD();
                // ToMatrixD may hand back the stored instance itself. When it returns a different
                // object, that object is already a private copy, so the flag is cleared and no
                // clone is made.
                if (!System.Object.ReferenceEquals(matrix, _placeTag.Matrix))
                    canCacheMatrix = false;
            }

            for (SwfDisplayContainerObject parent = _parent; parent != null; parent = parent._parent)
            {
                if (parent._placeTag != null && parent._placeTag.Matrix != null)
                {
                    if (matrix == null)
                    {
                        matrix = parent._placeTag.Matrix.ToMatrixD();
                        if (!System.Object.ReferenceEquals(matrix, parent._placeTag.Matrix))
                            canCacheMatrix = false;
                    }
                    else
                        matrix = new MatrixD(parent._placeTag.Matrix, matrix);
                }
            }

            // While the flag stays set, the result may be the very matrix a tag holds, so it is
            // cloned; otherwise callers could change the tag's placement through the returned
            // matrix.
            if (!canCacheMatrix || matrix == null)
                return matrix;
            else
                return matrix.Clone();
        }

        /// <summary>
        /// The script object serves as both the lookup target and the this-object; the object on
        /// which the variable was found is discarded.
        /// </summary>
        public SwfData GetVariable(SwfContext context, string variableName, out SwfData outV)
        {
            SwfData.Object outObj;
            return _actionObj.Get(context, _actionObj, variableName, out outV, out outObj);
        }

        public SwfData SetVariable(SwfContext context, string variableName, SwfData v)
        {
            return _actionObj.Put(context, variableName, v);
        }

        /// <summary>
        /// Deletion produces no response, so the method always returns null and reports success
        /// only through outV.
        /// </summary>
        public SwfData DeleteVariable(SwfContext context, string variableName, out bool outV)
        {
            outV = _actionObj.Delete(variableName);
            return null;
        }

        public virtual void PreRender(SwfContext context)
        {
        }

        /// <summary>
        /// Both entry points route to the abstract Advance; the flag is true only here, so
        /// subclasses can treat the first advance differently.
        /// </summary>
        public void InitialAdvance(SwfContext context)
        {
            Advance(context, true);
        }

        public void Advance(SwfContext context)
        {
            Advance(context, false);
        }
	}

	/// <summary>
	/// Script work queued for a sprite that is being removed, carrying that sprite's clip event
	/// actions. Movie is resolved through Sprite, which must be set before it is read.
	/// </summary>
	internal sealed class SwfDisplayRemovalSpriteActions : SwfSpriteActions
	{
		public SwfSprite Sprite;
		public SwfClipEventActions ClipActions;

		public SwfDisplayRemovalSpriteActions( SwfSprite sprite, SwfClipEventActions clipActionList )
		{
			Sprite = sprite;
			ClipActions = clipActionList;
		}

		public override SwfMovie Movie
		{
			get
			{
				return Sprite.Movie;
			}
		}
	}

	/// <summary>
	/// Script work queued for a placement, keyed by container and place tag; Movie is resolved
	/// through Parent, so Parent must be non-null.
	/// </summary>
	internal sealed class SwfDisplaySpriteActions : SwfSpriteActions
	{
		public SwfDisplayContainerObject Parent;
		public SwfPlaceObjectBaseTag DisplayTag;

		public SwfDisplaySpriteActions( SwfDisplayContainerObject parent, SwfPlaceObjectBaseTag displayTag )
		{
			Parent = parent;
			DisplayTag = displayTag;
		}

		public override SwfMovie Movie
		{
			get
			{
				return Parent.Movie;
			}
		}
	}

    internal sealed class SwfDivideAction : SwfAction
    {
        public SwfDivideAction()
        {
        }

        public override string ToString()
        {
            return Compat.bkj(1512693320);
        }

        public override SwfActionType ActionType
        {
            get
            {
                return SwfActionType.Divide;
            }
        }

        /// <summary>
        /// Pops two values, converts each to double and pushes their quotient. A failure from the
        /// pop or from either conversion goes to PushUndefinedIfSilent and is returned, and the
        /// later steps are skipped.
        /// </summary>
        public override SwfData Execute(SwfContext context)
        {
            SwfData v1;
            SwfData v2;
            SwfData response = context.PopTwo(out v1, out v2);
            if (response != null)
            {
                return context.PushUndefinedIfSilent(response);
            }
            double d1;
            response = v1.ToDouble(context, out d1);
            if (response != null)
            {
                return context.PushUndefinedIfSilent(response);
            }
            double d2;
            response = v2.ToDouble(context, out d2);
            if (response != null)
            {
                return context.PushUndefinedIfSilent(response);
            }
            // Double division does not throw: a divisor of 0 gives positive or negative Infinity,
            // or NaN when both are 0.
            return context.Push(d1 / d2);
        }
    }

    internal abstract class SwfDoActionBaseTag : SwfControlTag
    {
        /// <summary>
        /// Parsed action list for the tag; the constructors leave it null.
        /// </summary>
        public List<SwfAction> Actions;

        protected SwfDoActionBaseTag()
        {
        }
    }

    internal sealed class SwfDoActionTag : SwfDoActionBaseTag
    {
        public SwfDoActionTag()
		{
		}

        public override SwfTagType TagType
        {
            get
            {
                return SwfTagType.DoAction;
            }
        }
    }

    internal sealed class SwfDoInitActionTag : SwfInitActionTag
    {
        /// <summary>
        /// Sprite definition that this init action block is associated with; the constructor leaves
        /// it null.
        /// </summary>
        public SwfDefineSpriteTag Character;

        public SwfDoInitActionTag()
        {
        }

        public override SwfTagType TagType
        {
            get
            {
                return SwfTagType.DoInitAction;
            }
        }
    }

    /// <summary>
    /// Pairs a sprite with an init action tag; Movie is resolved through Sprite.
    /// </summary>
    internal sealed class SwfDoInitSpriteActions : SwfSpriteActions
    {
        public SwfSprite Sprite;
        public SwfDoInitActionTag InitTag;

        public SwfDoInitSpriteActions(SwfSprite sprite, SwfDoInitActionTag initTag)
        {
            Sprite = sprite;
            InitTag = initTag;
        }

        public override SwfMovie Movie
        {
            get
            {
                return Sprite.Movie;
            }
        }
    }

    /// <summary>
    /// Pairs a sprite with a plain action list; Movie is resolved through Sprite, which must be
    /// non-null.
    /// </summary>
    internal sealed class SwfDoSpriteActions : SwfSpriteActions
    {
        public SwfSprite Sprite;
        public List<SwfAction> Actions;

        public SwfDoSpriteActions(SwfSprite sprite, List<SwfAction> actionList)
        {
            Sprite = sprite;
            Actions = actionList;
        }

        public override SwfMovie Movie
        {
            get
            {
                return Sprite.Movie;
            }
        }
    }
    
    /// <summary>
    /// Drop shadow filter exposing its inherited border settings and its own color through
    /// ISwfDropShadowFilter.
    /// </summary>
    internal sealed class SwfDropShadowFilter : SwfBorderFilter, ISwfDropShadowFilter
    {
        public Argb Color;

        public SwfDropShadowFilter()
		{
		}

		public override SwfFilterType FilterType
		{
			get
			{
				return SwfFilterType.DropShadow;
			}
		}

        bool ISwfDropShadowFilter.Inner
        {
            get
            {
                return FilterFlags.Inner;
            }
        }
        
        Argb ISwfDropShadowFilter.Color
        {
            get
            {
                return Color;
            }
        }

        double ISwfDropShadowFilter.Alpha255
        {
            get
            {
                // Returns the alpha channel of Color as stored, not rescaled to the 0–1 range.
                return Color.A;
            }
        }

        bool ISwfDropShadowFilter.HideObject
        {
            get
            {
                // HideObject is true exactly when the CompositeSource flag is clear.
                return !FilterFlags.CompositeSource;
            }
        }
    }
}
