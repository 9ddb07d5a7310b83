/*
 * Holds a five-row, four-column color matrix as twenty doubles, where field Mrc is row r and
 * column c. It converts to and from a ColorMatrixD, a flat array, a two-dimensional array and a
 * jagged array. Every flat form is row-major, so flat index 4r + c maps to Mrc; for example, index
 * 9 is M21.
 */
namespace WebAlvetor.ABCpdf14.Internal
{
	struct ColorMatrixStruct
	{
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
		public ColorMatrixStruct(WebAlvetor.FlashEngine.ColorMatrixD v)
		{
			M00 = v.Matrix00;
			M01 = v.Matrix01;
			M02 = v.Matrix02;
			M03 = v.Matrix03;
			M10 = v.Matrix10;
			M11 = v.Matrix11;
			M12 = v.Matrix12;
			M13 = v.Matrix13;
			M20 = v.Matrix20;
			M21 = v.Matrix21;
			M22 = v.Matrix22;
			M23 = v.Matrix23;
			M30 = v.Matrix30;
			M31 = v.Matrix31;
			M32 = v.Matrix32;
			M33 = v.Matrix33;
			M40 = v.Matrix40;
			M41 = v.Matrix41;
			M42 = v.Matrix42;
			M43 = v.Matrix43;
		}
		/// <summary>
		/// The array needs at least twenty entries in row-major order. A shorter one throws
		/// IndexOutOfRangeException, and entries past index 19 are ignored.
		/// </summary>
		public ColorMatrixStruct(double[] v)
		{
			M00 = v[0];
			M01 = v[1];
			M02 = v[2];
			M03 = v[3];
			M10 = v[4];
			M11 = v[5];
			M12 = v[6];
			M13 = v[7];
			M20 = v[8];
			M21 = v[9];
			M22 = v[10];
			M23 = v[11];
			M30 = v[12];
			M31 = v[13];
			M32 = v[14];
			M33 = v[15];
			M40 = v[16];
			M41 = v[17];
			M42 = v[18];
			M43 = v[19];
		}
		/// <summary>
		/// Sets only rows 0 to 3 from the first sixteen entries; row 4 (M40 to M43) keeps its
		/// current values.
		/// </summary>
		public void SetMultiplier(double[] v)
		{
			M00 = v[0];
			M01 = v[1];
			M02 = v[2];
			M03 = v[3];
			M10 = v[4];
			M11 = v[5];
			M12 = v[6];
			M13 = v[7];
			M20 = v[8];
			M21 = v[9];
			M22 = v[10];
			M23 = v[11];
			M30 = v[12];
			M31 = v[13];
			M32 = v[14];
			M33 = v[15];
		}
		public double[] Elements
		{
			get
			{
				// Each read builds a new array, so editing the result leaves this struct
				// unchanged; assign an array back through the setter to change it.
				return new double[20] {
					M00, M01, M02, M03,
					M10, M11, M12, M13,
					M20, M21, M22, M23,
					M30, M31, M32, M33,
					M40, M41, M42, M43,
				};
			}
			set
			{
				M00= value[0];
				M01 = value[1];
				M02 = value[2];
				M03 = value[3];
				M10 = value[4];
				M11 = value[5];
				M12 = value[6];
				M13 = value[7];
				M20 = value[8];
				M21 = value[9];
				M22 = value[10];
				M23 = value[11];
				M30 = value[12];
				M31 = value[13];
				M32 = value[14];
				M33 = value[15];
				M40 = value[16];
				M41 = value[17];
				M42 = value[18];
				M43 = value[19];
			}
		}
		public double[,] Elements2D
		{
			get
			{
				// The first index is the row, so [2, 1] holds M21; like the flat form, each read
				// returns a new copy.
				return new double[5,4] {
					{ M00, M01, M02, M03 },
					{ M10, M11, M12, M13 },
					{ M20, M21, M22, M23 },
					{ M30, M31, M32, M33 },
					{ M40, M41, M42, M43 },
				};
			}
			set
			{
				M00 = value[0,0];
				M01 = value[0,1];
				M02 = value[0,2];
				M03 = value[0,3];
				M10 = value[1,0];
				M11 = value[1,1];
				M12 = value[1,2];
				M13 = value[1,3];
				M20 = value[2,0];
				M21 = value[2,1];
				M22 = value[2,2];
				M23 = value[2,3];
				M30 = value[3,0];
				M31 = value[3,1];
				M32 = value[3,2];
				M33 = value[3,3];
				M40 = value[4,0];
				M41 = value[4,1];
				M42 = value[4,2];
				M43 = value[4,3];
			}
		}
		public double[][] ElementsJagged
		{
			get
			{
				return new double[5][] {
					new double[] { M00, M01, M02, M03 },
					new double[] { M10, M11, M12, M13 },
					new double[] { M20, M21, M22, M23 },
					new double[] { M30, M31, M32, M33 },
					new double[] { M40, M41, M42, M43 },
				};
			}
			set
			{
				// Needs five inner arrays of at least four entries each. The inner arrays are
				// read, not kept, so later edits to them do not reach this struct.
				M00 = value[0][0];
				M01 = value[0][1];
				M02 = value[0][2];
				M03 = value[0][3];
				M10 = value[1][0];
				M11 = value[1][1];
				M12 = value[1][2];
				M13 = value[1][3];
				M20 = value[2][0];
				M21 = value[2][1];
				M22 = value[2][2];
				M23 = value[2][3];
				M30 = value[3][0];
				M31 = value[3][1];
				M32 = value[3][2];
				M33 = value[3][3];
				M40 = value[4][0];
				M41 = value[4][1];
				M42 = value[4][2];
				M43 = value[4][3];
			}
		}
	}
}
