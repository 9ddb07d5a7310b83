/*
 * Holds a 5-row by 4-column table of doubles and converts it to and from ColorMatrixD, a GDI+
 * ColorMatrix, a flat 20-element array, a [5,4] array and a jagged array of five rows. Every form
 * uses the same row-major order: row r and column c sit at flat index r*4+c, so values[13] lands
 * in M31 (3*4+1). Each getter builds a new array or matrix, so changing what it returns leaves the
 * struct untouched until it is written back through the matching setter. Being a struct, every
 * copy is independent, so SetMultiplier called on a copy leaves the original unchanged.
 */
using WebAlvetor.FlashEngine;

namespace WebAlvetor.MineVio12.Internal
{
	internal struct ColorMatrixStruct {
		/// <summary>
		/// The first digit is the row (0 to 4) and the second the column (0 to 3); in the GDI+
		/// ColorMatrix convention rows 0 to 3 weigh the red, green, blue and alpha inputs and row 4
		/// holds the constant added to each output channel.
		/// </summary>
		public double M00;
		public double M01;
		public double M02;
		public double M03;
		public double M10;
		public double M11;
		public double M12;
		public double M13;
		public double M20;
		public double M21;
		public double M22;
		public double M23;
		public double M30;
		public double M31;
		public double M32;
		public double M33;
		public double M40;
		public double M41;
		public double M42;
		public double M43;
		/// <summary>
		/// Copies all 20 entries one to one; no fifth column is kept.
		/// </summary>
		public ColorMatrixStruct (ColorMatrixD matrix)
		{
			M00 = matrix.Matrix00;
			M01 = matrix.Matrix01;
			M02 = matrix.Matrix02;
			M03 = matrix.Matrix03;
			M10 = matrix.Matrix10;
			M11 = matrix.Matrix11;
			M12 = matrix.Matrix12;
			M13 = matrix.Matrix13;
			M20 = matrix.Matrix20;
			M21 = matrix.Matrix21;
			M22 = matrix.Matrix22;
			M23 = matrix.Matrix23;
			M30 = matrix.Matrix30;
			M31 = matrix.Matrix31;
			M32 = matrix.Matrix32;
			M33 = matrix.Matrix33;
			M40 = matrix.Matrix40;
			M41 = matrix.Matrix41;
			M42 = matrix.Matrix42;
			M43 = matrix.Matrix43;
		}
		/// <summary>
		/// Needs at least 20 values: a shorter array throws IndexOutOfRangeException, and entries
		/// past index 19 are ignored.
		/// </summary>
		public ColorMatrixStruct (double [] values)
		{
			M00 = values [0]; // +00+00
			M01 = values [1]; // +00+01
			M02 = values [2]; // +00+02
			M03 = values [3]; // +00+03
			M10 = values [4]; // +01+00
			M11 = values [5]; // +01+01
			M12 = values [6]; // +01+02
			M13 = values [7]; // +01+03
			M20 = values [8]; // +02+00
			M21 = values [9]; // +02+01
			M22 = values [10]; // +02+02
			M23 = values [11]; // +02+03
			M30 = values [12]; // +03+00
			M31 = values [13]; // +03+01
			M32 = values [14]; // +03+02
			M33 = values [15]; // +03+03
			M40 = values [16]; // +04+00
			M41 = values [17]; // +04+01
			M42 = values [18]; // +04+02
			M43 = values [19]; // +04+03
		}
		/// <summary>
		/// Replaces only the 16 entries of rows 0 to 3 and leaves row 4, the offsets M40 to M43, as
		/// they were, so 16 values are enough; an array with 1 at indexes 0, 5, 10 and 15 and 0
		/// elsewhere resets the channel weights while keeping any offsets.
		/// </summary>
		public void SetMultiplier (double [] values)
		{
			M00 = values [0]; // +00+00
			M01 = values [1]; // +00+01
			M02 = values [2]; // +00+02
			M03 = values [3]; // +00+03
			M10 = values [4]; // +01+00
			M11 = values [5]; // +01+01
			M12 = values [6]; // +01+02
			M13 = values [7]; // +01+03
			M20 = values [8]; // +02+00
			M21 = values [9]; // +02+01
			M22 = values [10]; // +02+02
			M23 = values [11]; // +02+03
			M30 = values [12]; // +03+00
			M31 = values [13]; // +03+01
			M32 = values [14]; // +03+02
			M33 = values [15]; // +03+03
		}
		/// <summary>
		/// GDI+ ColorMatrix is 5 by 5 and new ColorMatrix() starts as identity, so the fifth column
		/// comes out as 0 with Matrix44 at 1; each entry is narrowed to float, so 0.1 returns from
		/// a round trip as about 0.100000001.
		/// </summary>
		public System.Drawing.Imaging.ColorMatrix ColorMatrix {
			get {
				var ret = new System.Drawing.Imaging.ColorMatrix ();
				ret.Matrix00 = (float)M00; // +00+00
				ret.Matrix01 = (float)M01; // +00+01
				ret.Matrix02 = (float)M02; // +00+02
				ret.Matrix03 = (float)M03; // +00+03
				ret.Matrix10 = (float)M10; // +01+00
				ret.Matrix11 = (float)M11; // +01+01
				ret.Matrix12 = (float)M12; // +01+02
				ret.Matrix13 = (float)M13; // +01+03
				ret.Matrix20 = (float)M20; // +02+00
				ret.Matrix21 = (float)M21; // +02+01
				ret.Matrix22 = (float)M22; // +02+02
				ret.Matrix23 = (float)M23; // +02+03
				ret.Matrix30 = (float)M30; // +03+00
				ret.Matrix31 = (float)M31; // +03+01
				ret.Matrix32 = (float)M32; // +03+02
				ret.Matrix33 = (float)M33; // +03+03
				ret.Matrix40 = (float)M40; // +04+00
				ret.Matrix41 = (float)M41; // +04+01
				ret.Matrix42 = (float)M42; // +04+02
				ret.Matrix43 = (float)M43; // +04+03
				return ret;
			}
			// Only the first four columns are read; Matrix04 through Matrix44 are dropped.
			set {
				M00 = value.Matrix00;
				M01 = value.Matrix01;
				M02 = value.Matrix02;
				M03 = value.Matrix03;
				M10 = value.Matrix10;
				M11 = value.Matrix11;
				M12 = value.Matrix12;
				M13 = value.Matrix13;
				M20 = value.Matrix20;
				M21 = value.Matrix21;
				M22 = value.Matrix22;
				M23 = value.Matrix23;
				M30 = value.Matrix30;
				M31 = value.Matrix31;
				M32 = value.Matrix32;
				M33 = value.Matrix33;
				M40 = value.Matrix40;
				M41 = value.Matrix41;
				M42 = value.Matrix42;
				M43 = value.Matrix43;
			}
		}
		/// <summary>
		/// Returns a fresh 20-element array each time; the setter needs at least 20 values, as the
		/// array constructor does.
		/// </summary>
		public double [] Elements {
			get {
				var ret = new double [20];
				ret [0] = M00; // +00+00
				ret [1] = M01; // +00+01
				ret [2] = M02; // +00+02
				ret [3] = M03; // +00+03
				ret [4] = M10; // +01+00
				ret [5] = M11; // +01+01
				ret [6] = M12; // +01+02
				ret [7] = M13; // +01+03
				ret [8] = M20; // +02+00
				ret [9] = M21; // +02+01
				ret [10] = M22; // +02+02
				ret [11] = M23; // +02+03
				ret [12] = M30; // +03+00
				ret [13] = M31; // +03+01
				ret [14] = M32; // +03+02
				ret [15] = M33; // +03+03
				ret [16] = M40; // +04+00
				ret [17] = M41; // +04+01
				ret [18] = M42; // +04+02
				ret [19] = M43; // +04+03
				return ret;
			}
			set {
				M00 = value [0];
				M01 = value [1];
				M02 = value [2];
				M03 = value [3];
				M10 = value [4];
				M11 = value [5];
				M12 = value [6];
				M13 = value [7];
				M20 = value [8];
				M21 = value [9];
				M22 = value [10];
				M23 = value [11];
				M30 = value [12];
				M31 = value [13];
				M32 = value [14];
				M33 = value [15];
				M40 = value [16];
				M41 = value [17];
				M42 = value [18];
				M43 = value [19];
			}
		}
		/// <summary>
		/// Indexed [row, column]; the setter needs an array at least 5 by 4 or throws
		/// IndexOutOfRangeException.
		/// </summary>
		public double [,] Elements2D {
			get {
				var ret = new double [5, 4];
				ret [0, 0] = M00; // +00+00
				ret [0, 1] = M01; // +00+01
				ret [0, 2] = M02; // +00+02
				ret [0, 3] = M03; // +00+03
				ret [1, 0] = M10; // +01+00
				ret [1, 1] = M11; // +01+01
				ret [1, 2] = M12; // +01+02
				ret [1, 3] = M13; // +01+03
				ret [2, 0] = M20; // +02+00
				ret [2, 1] = M21; // +02+01
				ret [2, 2] = M22; // +02+02
				ret [2, 3] = M23; // +02+03
				ret [3, 0] = M30; // +03+00
				ret [3, 1] = M31; // +03+01
				ret [3, 2] = M32; // +03+02
				ret [3, 3] = M33; // +03+03
				ret [4, 0] = M40; // +04+00
				ret [4, 1] = M41; // +04+01
				ret [4, 2] = M42; // +04+02
				ret [4, 3] = M43; // +04+03
				return ret;
			}
			set {
				M00 = value [0, 0];
				M01 = value [0, 1];
				M02 = value [0, 2];
				M03 = value [0, 3];
				M10 = value [1, 0];
				M11 = value [1, 1];
				M12 = value [1, 2];
				M13 = value [1, 3];
				M20 = value [2, 0];
				M21 = value [2, 1];
				M22 = value [2, 2];
				M23 = value [2, 3];
				M30 = value [3, 0];
				M31 = value [3, 1];
				M32 = value [3, 2];
				M33 = value [3, 3];
				M40 = value [4, 0];
				M41 = value [4, 1];
				M42 = value [4, 2];
				M43 = value [4, 3];
			}
		}
		/// <summary>
		/// Each row is a separate four-element array; the setter needs five rows of at least four
		/// values, and a null row throws NullReferenceException.
		/// </summary>
		public double [][] ElementsJagged {
			get {
				var ret = new double [5] []; {
					var row = new double [4];
					row [0] = M00; // +00+00
					row [1] = M01; // +00+01
					row [2] = M02; // +00+02
					row [3] = M03; // +00+03
					ret [0] = row;
				} {
					var row = new double [4];
					row [0] = M10; // +01+00
					row [1] = M11; // +01+01
					row [2] = M12; // +01+02
					row [3] = M13; // +01+03
					ret [1] = row;
				} {
					var row = new double [4];
					row [0] = M20; // +02+00
					row [1] = M21; // +02+01
					row [2] = M22; // +02+02
					row [3] = M23; // +02+03
					ret [2] = row;
				} {
					var row = new double [4];
					row [0] = M30; // +03+00
					row [1] = M31; // +03+01
					row [2] = M32; // +03+02
					row [3] = M33; // +03+03
					ret [3] = row;
				} {
					var row = new double [4];
					row [0] = M40; // +04+00
					row [1] = M41; // +04+01
					row [2] = M42; // +04+02
					row [3] = M43; // +04+03
					ret [4] = row;
				}
				return ret;
			}
			set {
				M00 = value [0] [0];
				M01 = value [0] [1];
				M02 = value [0] [2];
				M03 = value [0] [3];
				M10 = value [1] [0];
				M11 = value [1] [1];
				M12 = value [1] [2];
				M13 = value [1] [3];
				M20 = value [2] [0];
				M21 = value [2] [1];
				M22 = value [2] [2];
				M23 = value [2] [3];
				M30 = value [3] [0];
				M31 = value [3] [1];
				M32 = value [3] [2];
				M33 = value [3] [3];
				M40 = value [4] [0];
				M41 = value [4] [1];
				M42 = value [4] [2];
				M43 = value [4] [3];
			}
		}
	}
}
