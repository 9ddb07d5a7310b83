/*
 * Describes one path from the engine: whether it is filled, stroked or both, its fill and stroke
 * brushes, blend settings and stroke settings, plus two native pointers. MakeTessellation builds a
 * TessellationSettings value, and GenerateTessellation passes it, with the instance pointer, to
 * the native function at tesselationPtr and parses the returned buffer into a PathTessellation.
 * AddToLayout only stores the layout ID in the serialized string.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using System.Security;
using WebAlvetor.ABCpdf14.Internal;
namespace WebAlvetor.ABCpdf14.Exporters
{
	internal sealed partial class PathObject : ILayoutContent
	{
		//Constructors
		internal PathObject(IntPtr instancePtr, IntPtr geometryFuncPtr, BlendInfo blendInfo, OperationFlags operation,
			BrushInfo fill, StrokeInfo strokeInfo, BrushInfo stroke, SerializableString serializedString)
		{
			// rootPtr is the instance handed back as the first argument of every tessellation
			// call.
			rootPtr = instancePtr;
			tesselationPtr = geometryFuncPtr;
			getTesselationFunc = null;
			BlendInfo = blendInfo;
			Operation = operation;
			Fill = fill;
			StrokeInfo = strokeInfo;
			Stroke = stroke;
			mSerializedString = serializedString;
		}
		
		//Public methods
		public bool AddToLayout(string layoutID)
		{
			// Always returns true; the only effect is writing the ID into the serialized string.
			mSerializedString.Set(layoutID);
			return true;
		}

		public PathTessellation MakeTessellation(GeometryType inType, TessellationFlags inFlags, int inSegments = 0)
		{
			var settings = new TessellationSettings(inType, inFlags, inSegments);
			return GenerateTessellation(settings);
		}

		/// <summary>
		/// Asks the engine's tessellation function for the geometry; the delegate over its pointer
		/// is made on first use. The buffer returned is read here and not released.
		/// </summary>
		internal PathTessellation GenerateTessellation(TessellationSettings settings)
		{
			if (getTesselationFunc == null)
				getTesselationFunc = (TessellatorFunc)Marshal.GetDelegateForFunctionPointer(tesselationPtr, typeof(TessellatorFunc));
			// Start at zero and 0; the native call fills both through the ref parameters.
			IntPtr buffer = IntPtr.Zero;
			int length = 0;
			getTesselationFunc(rootPtr, ref settings, ref buffer, ref length);
			return new MessageReader(buffer, length).ReadGeometryInfo();
		}

		//Public properties
		public bool IsFill => (Operation & OperationFlags.Fill) == OperationFlags.Fill;
		public bool IsStroke => (Operation & OperationFlags.Stroke) == OperationFlags.Stroke;
		
		//Internal properties
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal BrushInfo Fill
		{
			get
			{
				return fill;
			}
			private set
			{
				fill = value;
			}
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal BrushInfo Stroke
		{
			get
			{
				return stroke;
			}
			private set
			{
				stroke = value;
			}
		}
		
		public PatternBitmap FillPattern => Fill == null ? null : Fill.Pattern;
		public PatternBitmap StrokePattern => Stroke == null ? null : Stroke.Pattern;
		public BlendInfo BlendInfo
		{
			get
			{
				return blendInfo;
			}
			private set
			{
				blendInfo = value;
			}
		}

		/// <summary>
		/// Without blend settings, a path counts as fully opaque, with SoftMaskID -1.
		/// </summary>
		internal double Alpha => BlendInfo == null ? 1 : BlendInfo.Alpha;
		internal int SoftMaskID => BlendInfo == null ? -1 : BlendInfo.SoftMaskID;
		
		internal StrokeInfo StrokeInfo
		{
			get
			{
				return strokeInfo;
			}
			private set
			{
				strokeInfo = value;
			}
		}
		/// <summary>
		/// These read through StrokeInfo with no null check, so they need a path built with a
		/// non-null StrokeInfo.
		/// </summary>
		public XTransform LineMatrix => StrokeInfo.LineMatrix;
		
		public double LineWidth => StrokeInfo.LineWidth;

		public double MiterLimit => StrokeInfo.MiterLimit;
		
		public LineCapType LineCap => StrokeInfo.LineCap;
		
		public LineJoinType LineJoin => StrokeInfo.LineJoin;
		
		public double[] DashArray => StrokeInfo.DashArray;

		public double DashPhase => StrokeInfo.DashPhase;

		public double Flatness => StrokeInfo.Flatness;

		public double Smoothness => StrokeInfo.Smoothness;

		//Internal structures
		internal struct TessellationSettings
		{
			public TessellationSettings(GeometryType inType, TessellationFlags inFlags, int inSegments = 0)
			{
				Type = inType;
				Flags = inFlags;
				// Zero or negative segment counts are stored as 0, so -3 becomes 0 and 5 stays 5.
				Segments = inSegments > 0 ? inSegments : 0;
			}
			/// <summary>
			/// The struct is passed by reference to the native tessellator, so the order and types
			/// of these fields set the memory layout it receives.
			/// </summary>
			public GeometryType Type;
			public TessellationFlags Flags;
			public int Segments;
		};


		//Public enumerations
		[Flags]
		public enum OperationFlags : byte
		{
			None	= 0b00000000,
			Fill	= 0b00000001,
			Stroke	= 0b00000010
		};

		[Flags]
		public enum TessellationFlags : byte
		{
			None				= 0b00000000,
			Tesselate			= 0b00000001,
			ResolveStrokes		= 0b00000010,
			ResolveBeziers		= 0b00000100,
			UseVertexFlags		= 0b00001000,
			/// <summary>
			/// All sets every bit, including bits with no name here.
			/// </summary>
			All					= 0b11111111
		};

		public enum GeometryType : byte
		{
			None = 0,
			Points = 1,
			Lines = 2,
			Triangles = 3
		}

		public enum LineCapType : byte
		{
			Butt,
			Round,
			Square
		};

		//The line-join style
		public enum LineJoinType : byte
		{
			Miter,
			Round,
			Bevel
		};

		// Tesselator sig
		[UnmanagedFunctionPointer(CallingConvention.Winapi)]
		private delegate void TessellatorFunc(IntPtr instance, [In]ref TessellationSettings settings, ref IntPtr result, ref Int32 resultLength);

		//Private variables
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private BrushInfo fill;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private BrushInfo stroke;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private BlendInfo blendInfo;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private StrokeInfo strokeInfo;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private IntPtr rootPtr;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private IntPtr tesselationPtr;
		/// <summary>
		/// Built on first use from tesselationPtr; holding it in a field keeps the delegate from
		/// being collected while this object lives.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private TessellatorFunc getTesselationFunc;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private OperationFlags Operation;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private SerializableString mSerializedString;
	}
}
