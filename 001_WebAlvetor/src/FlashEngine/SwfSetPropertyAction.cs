/*
 * Property-assignment action: pops a target, a numeric property id and a value, resolves the
 * target to a display object and writes the value into the matching property. The value is
 * converted per property. Positions, scales, alpha, rotation and similar properties take a double.
 * Frame counts and HighQuality take a truncated Int32, names and paths take a string, and Visible
 * and FocusRect take a boolean. Invalid ids and missing targets end the action silently, while
 * conversion errors are returned.
 */
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine
{
	/// <summary>
	/// Class SwfSetPropertyAction
	/// </summary>
	sealed class SwfSetPropertyAction : SwfAction
	{
		public SwfSetPropertyAction()
		{
		}

		public override string ToString()
		{
			return "SetProperty";
		}

		public override SwfActionType ActionType
		{
			get
			{
				return SwfActionType.SetProperty;
			}
		}

		public override SwfData Execute(SwfContext context)
		{
			SwfData target, property, v;
			// The property id is validated before the target is resolved, so an invalid id never
			// reaches the display object lookup.
			SwfData error = context.PopThree(out target, out property, out v);
			if (error != null)
			{
				return error;
			}

			double doubleProperty;
			error = property.ToDouble(context, out doubleProperty);
			if (error != null)
			{
				return error;
			}
			// Only ids 0 through 21 are accepted; any other id is ignored without an error.
			if (doubleProperty < 0.0 || doubleProperty > 21.0)
			{
				return null;
			}

			// Fractional ids are ignored too: 3.0 passes, while 3.5 floors to 3 and fails the
			// equality check.
			double d = System.Math.Floor(doubleProperty);
			if (doubleProperty != d)
			{
				return null;
			}

			SwfDisplayObject displayObject;
			error = context.ToDisplayObject(target, out displayObject);
			if (error != null)
			{
				return error;
			}

			// A target that resolves without error but to no display object is a silent no-op.
			if (displayObject == null)
			{
				return null;
			}

			// The cast cannot overflow, because d is now a whole number in 0..21. An id that
			// matches no case below writes nothing and still returns null.
			int i = (int)d;
			switch (i)
			{
				case SwfMovieClipPropertyId.X:
					// d is reused from here on to hold the converted value.
					error = v.ToDouble(context, out d);
					if (error != null)
					{
						return error;
					}
					displayObject.Property_X = d;
					break;

				case SwfMovieClipPropertyId.Y:
					error = v.ToDouble(context, out d);
					if (error != null)
					{
						return error;
					}
					displayObject.Property_Y = d;
					break;

				case SwfMovieClipPropertyId.XScale:
					error = v.ToDouble(context, out d);
					if (error != null)
					{
						return error;
					}
					displayObject.Property_XScale = d;
					break;

				case SwfMovieClipPropertyId.YScale:
					error = v.ToDouble(context, out d);
					if (error != null)
					{
						return error;
					}
					displayObject.Property_YScale = d;
					break;

				case SwfMovieClipPropertyId.CurrentFrame:
					{
						int value;
						bool isSet;
						// The property is written only when TryTruncateToInt32 reports isSet.
						// Otherwise the value is dropped without an error; the other Int32 cases
						// follow the same rule.
						error = v.TryTruncateToInt32(context, out isSet, out value);
						if (error != null)
						{
							return error;
						}
						if (isSet)
						{
							displayObject.Property_CurrentFrame = value;
						}
					}
					break;

				case SwfMovieClipPropertyId.TotalFrames:
					{
						int value;
						bool isSet;
						error = v.TryTruncateToInt32(context, out isSet, out value);
						if (error != null)
						{
							return error;
						}
						if (isSet)
						{
							displayObject.Property_TotalFrames = value;
						}
					}
					break;

				case SwfMovieClipPropertyId.Alpha:
					error = v.ToDouble(context, out d);
					if (error != null)
					{
						return error;
					}
					displayObject.Property_Alpha = d;
					break;

				case SwfMovieClipPropertyId.Visible:
					// ToBoolean returns no error, so this case cannot fail.
					displayObject.Property_Visible = v.ToBoolean();
					break;

				case SwfMovieClipPropertyId.Width:
					error = v.ToDouble(context, out d);
					if (error != null)
					{
						return error;
					}
					// Width is applied through SetProperty_Width, which can return an error of its
					// own, and that error is passed on.
					error = displayObject.SetProperty_Width(context, d);
					if (error != null)
					{
						return error;
					}
					break;

				case SwfMovieClipPropertyId.Height:
					error = v.ToDouble(context, out d);
					if (error != null)
					{
						return error;
					}
					error = displayObject.SetProperty_Height(context, d);
					if (error != null)
					{
						return error;
					}
					break;

				case SwfMovieClipPropertyId.Rotation:
					error = v.ToDouble(context, out d);
					if (error != null)
					{
						return error;
					}
					displayObject.Property_Rotation = d;
					break;

				case SwfMovieClipPropertyId.Target:
					{
						string value;
						// String properties use _ToString, which can fail; in that case the error
						// is returned before anything is written.
						error = v._ToString(context, out value);
						if (error != null)
						{
							return error;
						}
						displayObject.Property_Target = value;
					}
					break;

				case SwfMovieClipPropertyId.FramesLoaded:
					{
						int value;
						bool isSet;
						error = v.TryTruncateToInt32(context, out isSet, out value);
						if (error != null)
						{
							return error;
						}
						if (isSet)
						{
							displayObject.Property_FramesLoaded = value;
						}
					}
					break;

				case SwfMovieClipPropertyId.Name:
					{
						string value;
						error = v._ToString(context, out value);
						if (error != null)
						{
							return error;
						}
						displayObject.Property_Name = value;
					}
					break;

				case SwfMovieClipPropertyId.DropTarget:
					{
						string value;
						error = v._ToString(context, out value);
						if (error != null)
						{
							return error;
						}
						displayObject.Property_DropTarget = value;
					}
					break;

				case SwfMovieClipPropertyId.Url:
					{
						string value;
						error = v._ToString(context, out value);
						if (error != null)
						{
							return error;
						}
						displayObject.Property_Url = value;
					}
					break;

				case SwfMovieClipPropertyId.HighQuality:
					{
						int value;
						bool isSet;
						error = v.TryTruncateToInt32(context, out isSet, out value);
						if (error != null)
						{
							return error;
						}
						if (isSet)
						{
							displayObject.Property_HighQuality = value;
						}
					}
					break;

				case SwfMovieClipPropertyId.FocusRect:
					displayObject.Property_FocusRect = v.ToBoolean();
					break;

				case SwfMovieClipPropertyId.SoundBufTime:
					error = v.ToDouble(context, out d);
					if (error != null)
					{
						return error;
					}
					displayObject.Property_SoundBufTime = d;
					break;

				case SwfMovieClipPropertyId.Quality:
					{
						string value;
						error = v._ToString(context, out value);
						if (error != null)
						{
							return error;
						}
						displayObject.Property_Quality = value;
					}
					break;

				case SwfMovieClipPropertyId.XMouse:
					error = v.ToDouble(context, out d);
					if (error != null)
					{
						return error;
					}
					displayObject.Property_XMouse = d;
					break;

				case SwfMovieClipPropertyId.YMouse:
					error = v.ToDouble(context, out d);
					if (error != null)
					{
						return error;
					}
					displayObject.Property_YMouse = d;
					break;
			}

			// Reaching the end means success, signalled by null, just like the silent early exits
			// above.
			return null;
		}
	}
}
