/*
 * Builds one matrix from a transform list written as a run of name(arguments) entries.
 * GetMatrix(string) scans the text for each parenthesised group and takes the text before it as
 * the function name. It passes the arguments to one of the private helpers and threads the matrix
 * built so far through them in the order the entries appear. A helper makes a new matrix when none
 * exists yet; otherwise it applies its operation to the one passed in. A helper given an
 * unsupported number of arguments leaves the matrix unchanged. The instance constructors just
 * store a result for the Matrix property.
 */
using System;

namespace WebAlvetor.ABCpdf14.Internal.SVG.Attributes
{
	using am = WebAlvetor.ABCpdf14.am;

	/// <summary>
	/// Summary description for TransformAttribute.
	/// </summary>
	internal sealed class TransformAttribute 
	{
		FlashEngine.MatrixD matrix;

		/// <summary>
		/// Uses the same default-constructed matrix that GetMatrix returns when nothing is parsed.
		/// </summary>
		public TransformAttribute()
		{
			matrix=new FlashEngine.MatrixD();
		}

		public TransformAttribute(string s)
		{
			this.matrix=GetMatrix(s);
		}

		public FlashEngine.MatrixD Matrix
		{
			get => matrix;
		}

		public static FlashEngine.MatrixD GetMatrix(string s)
		{
			FlashEngine.MatrixD matrix = null;
			int open = 0, close = 0;
			string functionName;
			string commandString;
			int prevClose = 0;
			// Stops as soon as there is no further '(' or no ')' after it; close starts at 0, so
			// the first search begins at the start of the text.
			while (open >= 0 && close >= 0)
			{
				open = s.IndexOf('(', close);
				if (open >= 0)
				{
					close = s.IndexOf(')', open + 1);
				}
				// A '(' at position 0 has no name before it, and an empty argument list is passed
				// over; in both cases prevClose is not advanced.
				if (open > 0 && close > open + 1)
				{
					// The name runs from just after the previous ')' to this '(', so separators
					// between entries land here and are stripped on the next lines.
					functionName = s.Substring(prevClose, open - prevClose);
					functionName = functionName.Trim().TrimStart(',').Trim();
					functionName = functionName.Replace(am.bkj(1512964991), string.Empty);
					commandString = s.Substring(open + 1, close - open - 1);
					// Unrecognised names are ignored, but prevClose still moves past their
					// arguments.
					if (functionName == am.bkj(1512583213))
						matrix = GetMatrix(matrix, commandString);
					else if (functionName == am.bkj(1512583230))
						matrix = GetTranslate(matrix, commandString);
					else if (functionName == am.bkj(1512583182))
						matrix = GetScale(matrix, commandString);
					else if (functionName == am.bkj(1512583194))
						matrix = GetRotate(matrix, commandString);
					else if (functionName == am.bkj(1512583191))
						matrix = GetSkewX(matrix, commandString);
					else if (functionName == am.bkj(1512583651))
						matrix = GetSkewY(matrix, commandString);
					prevClose = close + 1;
				}
			}

			return matrix ?? new FlashEngine.MatrixD();
		}

		/// <summary>
		/// Needs exactly six numbers; any other count returns the accumulated matrix untouched. The
		/// new matrix is combined with the existing one through PostMultiply.
		/// </summary>
		static FlashEngine.MatrixD GetMatrix(FlashEngine.MatrixD matrix, string commandString)
		{
			double[] fValues = SVGUtils.ReadDoubleArray(commandString);
			if (fValues.Length == 6)
			{
				FlashEngine.MatrixD result = new FlashEngine.MatrixD(fValues[0], fValues[1], fValues[2], fValues[3], fValues[4], fValues[5]);
				if (matrix != null)
				{
					result.PostMultiply(matrix);
				}
				return result;
			}

			return matrix;
		}

		static FlashEngine.MatrixD GetTranslate(FlashEngine.MatrixD matrix, string commandString)
		{
			double[] fValues = SVGUtils.ReadDoubleArray(commandString);
			// With one argument only x is shifted, and the y shift defaults to 0.
			if (fValues.Length == 1 || fValues.Length == 2)
			{
				if (matrix == null)
				{
					matrix = new FlashEngine.MatrixD(1, 0, 0, 1, fValues[0], fValues.Length > 1 ? fValues[1] : 0);
				}
				else 
				{
					// Calls Translate on the existing instance and returns that same reference.
					matrix.Translate(fValues[0], fValues.Length > 1?fValues[1]:0);
				}
			}
			return matrix;
		}

		static FlashEngine.MatrixD GetScale(FlashEngine.MatrixD matrix, string commandString)
		{			
			double[] fValues = SVGUtils.ReadDoubleArray(commandString);
			// With one argument the scale is uniform: scale(2) gives factors of 2 on both x and y.
			if (fValues.Length == 1 || fValues.Length == 2)
			{
				if (matrix == null)
				{
					matrix = new FlashEngine.MatrixD(fValues[0], 0, 0, fValues.Length > 1?fValues[1]:fValues[0], 0, 0);
				}
				else 
				{
					matrix.Scale(fValues[0],fValues.Length>1?fValues[1]:fValues[0]);
				}
			}
			return matrix;
		}

		static FlashEngine.MatrixD GetRotate(FlashEngine.MatrixD matrix, string commandString)
		{			
			double[] fValues = SVGUtils.ReadDoubleArray(commandString);
			// Accepts either the angle alone or the angle plus a centre point; any other count,
			// such as two arguments, is ignored. Degrees are converted to radians, so 90 becomes
			// π/2.
			if (fValues.Length == 1 || fValues.Length == 3)
			{
				if (matrix == null)
				{
					matrix = new FlashEngine.MatrixD();
				}
				if (fValues.Length == 3)
				{
					matrix.RotateAt(fValues[0] * Math.PI / 180.0, fValues[1], fValues[2]);
				}
				else
				{
					matrix.Rotate(fValues[0] * Math.PI / 180.0);
				}
			}
			return matrix;
		}



		static FlashEngine.MatrixD GetSkewX(FlashEngine.MatrixD matrix, string commandString)
		{
			// The whole argument text is read as one number, and its tangent becomes the shear
			// factor; 45 degrees gives 1.
			double tg = Math.Tan(SVGUtils.ReadDouble(commandString) * Math.PI / 180.0);
			if (matrix == null)
			{
				// For skewX the factor goes into the third constructor slot, while GetSkewY puts
				// it into the second.
				matrix = new FlashEngine.MatrixD(1, 0, tg, 1, 0, 0);
			}
			else 
			{
				matrix.Shear(tg, 0);
			}
			return matrix;
		}

		static FlashEngine.MatrixD GetSkewY(FlashEngine.MatrixD matrix, string commandString)
		{
			double tg = Math.Tan(SVGUtils.ReadDouble(commandString) * Math.PI / 180.0);
			if (matrix == null)
			{
				matrix = new FlashEngine.MatrixD(1, tg, 0, 1, 0, 0);				
			}
			else 
			{
				matrix.Shear(0, tg);
			}
			return matrix;
		}
	}
}
