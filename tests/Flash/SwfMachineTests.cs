/*
 * Builds small movies in memory, parses them with SwfMovie.FromStream, runs frame one on a
 * SwfMachine and reads the variables it leaves on the root sprite's action object. Frame actions
 * are written as raw action bytes, so a binary action pops its operands in the reverse of the
 * order they were pushed. Parsing and value conversion both report failure as a message, and the
 * shared helpers assert that message is null before any value is checked.
 */
using System.IO;
using WebAlvetor.FlashEngine;
using Xunit;
using M = WebAlvetor.Tests.SwfTestMovie;

namespace WebAlvetor.Tests
{
	/// <summary>
	/// The action machine running a movie's frame actions: arithmetic, comparisons and branches,
	/// read from movies written byte by byte.
	/// </summary>
	public class SwfMachineTests
	{
		/// <summary>
		/// Returns a machine that has run only frame one. Advance is called once after
		/// construction, and a parse message fails the test before any action runs.
		/// </summary>
		static SwfMachine RunFirstFrame(byte[] swf)
		{
			SwfMovie movie = SwfMovie.FromStream(new MemoryStream(swf), "file:///test.swf", out string message);
			Assert.Null(message);
			var machine = new SwfMachine(movie);
			machine.Advance();
			return machine;
		}

		/// <summary>
		/// Variables set by frame actions are properties of the root sprite's action object. The
		/// cast assumes a SwfData was stored under the name.
		/// </summary>
		static SwfData Variable(SwfMachine machine, string name)
		{
			return (SwfData)machine.Sprite.ActionObject.GetProperty(name);
		}

		/// <summary>
		/// The conversion reports failure through its return value, where null means success. The
		/// assert therefore catches a failed conversion before the out value is used.
		/// </summary>
		static double Number(SwfMachine machine, string name)
		{
			Assert.Null(Variable(machine, name).ToDouble(machine.Context, out double value));
			return value;
		}

		/// <summary>
		/// Text conversion follows the same null-means-success rule as Number.
		/// </summary>
		static string Text(SwfMachine machine, string name)
		{
			Assert.Null(Variable(machine, name)._ToString(machine.Context, out string value));
			return value;
		}

		[Fact]
		public void ArithmeticPopsOperandsInStackOrder()
		{
			// Each binary action pops its right operand first. For x, Multiply (0x0C) pops 3 and 2
			// to give 6. Subtract (0x0B) then pops 6 and 7 and computes 7 - 6 = 1; the reverse
			// order would give -1. Divide gives 3.5, not a truncated 3.
			byte[] swf = new M()
				.DoAction(
					// x = 7 - 2 * 3
					M.PushString("x"), M.PushInt(7), M.PushInt(2), M.PushInt(3), M.B(0x0C), M.B(0x0B), M.B(0x1D),
					// q = 7 / 2, r = 7 % 4
					M.PushString("q"), M.PushInt(7), M.PushInt(2), M.B(0x0D), M.B(0x1D),
					M.PushString("r"), M.PushInt(7), M.PushInt(4), M.B(0x3F), M.B(0x1D),
					// s = "a" + 1 (Add2 joins text), n = "2" + 1 with Add (always numeric)
					M.PushString("s"), M.PushString("a"), M.PushInt(1), M.B(0x47), M.B(0x1D),
					M.PushString("n"), M.PushString("2"), M.PushInt(1), M.B(0x0A), M.B(0x1D))
				.Tag(1)
				.ToArray();

			SwfMachine machine = RunFirstFrame(swf);

			Assert.Equal(1.0, Number(machine, "x"));
			Assert.Equal(3.5, Number(machine, "q"));
			Assert.Equal(3.0, Number(machine, "r"));
			Assert.Equal("a1", Text(machine, "s"));
			Assert.Equal(3.0, Number(machine, "n"));
		}

		[Fact]
		public void ComparisonsDriveIfAndJump()
		{
			// The bytes that If skips are built once so the branch offset can be exactly their
			// length. Offsets count from the end of the branch action.
			byte[] skipped = Concat(M.PushString("y"), M.PushInt(20), M.B(0x1D));
			byte[] swf = new M()
				.DoAction(
					M.PushString("y"), M.PushInt(10), M.B(0x1D),
					// 3 < 5 is true, so If skips the assignment y = 20.
					M.PushInt(3), M.PushInt(5), M.B(0x48), M.Action(0x9D, M.U16(skipped.Length)), skipped,
					// "1" === 1 is false, so If falls through to z = 1, and Jump skips z = 2
					// (each assignment is 15 bytes, the Jump 5).
					M.PushString("1"), M.PushInt(1), M.B(0x66), M.Action(0x9D, M.U16(20)),
					M.PushString("z"), M.PushInt(1), M.B(0x1D), M.Action(0x99, M.U16(15)),
					M.PushString("z"), M.PushInt(2), M.B(0x1D),
					// Equals2 converts: "1" == 1.
					M.PushString("e"), M.PushString("1"), M.PushInt(1), M.B(0x49), M.B(0x1D))
				.Tag(1)
				.ToArray();

			SwfMachine machine = RunFirstFrame(swf);

			// y keeps 10 only if the taken If skipped the second assignment. z is 1 only if the
			// false If fell through and the Jump then skipped z = 2.
			Assert.Equal(10.0, Number(machine, "y"));
			Assert.Equal(1.0, Number(machine, "z"));
			Assert.True(Variable(machine, "e").ToBoolean());
		}

		[Fact]
		public void CompressedMovieReadsLikeThePlainOne()
		{
			// One builder produces both encodings, so any difference in parsed counts or in the
			// first-frame result can only come from decompression.
			var movie = new M(version: 7, frameCount: 2)
				.DoAction(M.PushString("v"), M.PushInt(42), M.B(0x1D))
				.Tag(1)
				.Tag(1);

			SwfMovie plain = SwfMovie.FromStream(new MemoryStream(movie.ToArray()), null, out string message);
			Assert.Null(message);
			SwfMovie packed = SwfMovie.FromStream(new MemoryStream(movie.ToArray(compressed: true)), null, out message);
			Assert.Null(message);

			// This must be true, or the test would pass by comparing the plain movie with itself.
			Assert.True(packed.Header.Compressed);
			Assert.Equal(plain.FrameCount, packed.FrameCount);
			Assert.Equal(plain.ByteCount, packed.ByteCount);
			Assert.Equal(11000, packed.FrameBounds.Width);
			Assert.Equal(42.0, Number(RunFirstFrame(movie.ToArray(compressed: true)), "v"));
		}

		[Fact]
		public void TruncatedMovieIsRefused()
		{
			// The copy drops the last six bytes, so the stream ends early. FromStream must then
			// return null and set a message rather than throw.
			byte[] swf = new M().DoAction(M.PushString("v"), M.PushInt(1), M.B(0x1D)).Tag(1).ToArray();
			byte[] truncated = new byte[swf.Length - 6];
			System.Array.Copy(swf, truncated, truncated.Length);

			Assert.Null(SwfMovie.FromStream(new MemoryStream(truncated), null, out string message));
			Assert.NotNull(message);
		}

		[Fact]
		public void MathRoundTakesHalvesUpward()
		{
			// CallMethod (0x52) takes, in push order, the argument, the argument count, the object
			// (Math, read with GetVariable 0x1C) and the method name.
			byte[] swf = new M()
				.DoAction(
					// r = Math.round(5 / 2)
					M.PushString("r"), M.PushInt(5), M.PushInt(2), M.B(0x0D), M.PushInt(1),
					M.PushString("Math"), M.B(0x1C), M.PushString("round"), M.B(0x52), M.B(0x1D))
				.Tag(1)
				.ToArray();

			// 5 / 2 is 2.5, and the half rounds up to 3 here. By contrast, .NET's default
			// Math.Round rounds to even and would give 2.
			Assert.Equal(3.0, Number(RunFirstFrame(swf), "r"));
		}

		[Fact]
		public void RootOfTheMovieIsItsMovieClip()
		{
			byte[] swf = new M()
				.DoAction(
					// t = typeof _root
					M.PushString("t"), M.PushString("_root"), M.B(0x1C), M.B(0x44), M.B(0x1D))
				.Tag(1)
				.ToArray();

			Assert.Equal("movieclip", Text(RunFirstFrame(swf), "t"));
		}

		/// <summary>
		/// Joins byte arrays in order. This lets an action block be built and measured before it is
		/// embedded, as the If offset needs.
		/// </summary>
		static byte[] Concat(params byte[][] parts)
		{
			var s = new MemoryStream();
			foreach (byte[] part in parts)
				s.Write(part, 0, part.Length);
			return s.ToArray();
		}

		[Fact]
		public void SmallNumbersPrintWithAllTheirLeadingZeros()
		{
			byte[] swf = new M()
				.DoAction(
					// a = "" + 5 / 100000, b = "" + 5 / 1000000 (Add2 joins text)
					M.PushString("a"), M.PushString(""), M.PushInt(5), M.PushInt(100000), M.B(0x0D), M.B(0x47), M.B(0x1D),
					M.PushString("b"), M.PushString(""), M.PushInt(5), M.PushInt(1000000), M.B(0x0D), M.B(0x47), M.B(0x1D))
				.Tag(1)
				.ToArray();

			SwfMachine machine = RunFirstFrame(swf);

			// Both quotients must print as plain decimals with every leading zero, not in exponent
			// form, and this is checked at two magnitudes.
			Assert.Equal("0.00005", Text(machine, "a"));
			Assert.Equal("0.000005", Text(machine, "b"));
		}

		[Fact]
		public void ParseIntWithRadixTenReadsALeadingZeroAsDecimal()
		{
			byte[] swf = new M()
				.DoAction(
					// p = parseInt("010", 10), q = parseInt("010"): arguments are pushed last first,
					// then their count and the function name (CallFunction).
					M.PushString("p"), M.PushInt(10), M.PushString("010"), M.PushInt(2), M.PushString("parseInt"), M.B(0x3D), M.B(0x1D),
					M.PushString("q"), M.PushString("010"), M.PushInt(1), M.PushString("parseInt"), M.B(0x3D), M.B(0x1D))
				.Tag(1)
				.ToArray();

			SwfMachine machine = RunFirstFrame(swf);

			// With radix 10 the leading zero is ordinary and the result is 10. With no radix the
			// text is read as octal and the result is 8.
			Assert.Equal(10.0, Number(machine, "p"));
			Assert.Equal(8.0, Number(machine, "q"));
		}

		[Fact]
		public void DottedPathAssignmentSetsTheMemberOfTheNestedObject()
		{
			// a and a.b are created before the dotted assignment, so that setting a.b.c has
			// objects to walk through and c lands on the object held in b.
			byte[] swf = new M()
				.DoAction(
					// a = {}, a.b = {} (InitObject with no members), then "a.b.c" = 7.
					M.PushString("a"), M.PushInt(0), M.B(0x43), M.B(0x1D),
					M.PushString("a.b"), M.PushInt(0), M.B(0x43), M.B(0x1D),
					M.PushString("a.b.c"), M.PushInt(7), M.B(0x1D))
				.Tag(1)
				.ToArray();

			SwfMachine machine = RunFirstFrame(swf);

			var a = Assert.IsAssignableFrom<SwfData.Object>(Variable(machine, "a"));
			var b = Assert.IsAssignableFrom<SwfData.Object>(a.GetProperty("b"));
			Assert.Null(((SwfData)b.GetProperty("c")).ToDouble(machine.Context, out double c));
			Assert.Equal(7.0, c);
		}

		/// <summary>
		/// The constructor arguments are pushed last first, followed by their count, 4. flash is
		/// read with GetVariable, geom with GetMember (0x4E), and NewMethod (0x53) constructs
		/// Rectangle from that object.
		/// </summary>
		static byte[] NewRectangle(string name, int x, int y, int width, int height)
		{
			// name = new flash.geom.Rectangle(x, y, width, height) (NewMethod on flash.geom)
			return Concat(M.PushString(name), M.PushInt(height), M.PushInt(width), M.PushInt(y), M.PushInt(x), M.PushInt(4),
				M.PushString("flash"), M.B(0x1C), M.PushString("geom"), M.B(0x4E), M.PushString("Rectangle"), M.B(0x53), M.B(0x1D));
		}

		/// <summary>
		/// The inner rectangle is the single argument and the outer one is the object the method is
		/// called on. Add2 with the empty string turns the boolean result into text.
		/// </summary>
		static byte[] ContainsRectangle(string result, string outer, string inner)
		{
			// result = "" + outer.containsRectangle(inner) (CallMethod, the name read as the prototype sets it)
			return Concat(M.PushString(result), M.PushString(""), M.PushString(inner), M.B(0x1C), M.PushInt(1),
				M.PushString(outer), M.B(0x1C), M.PushString(ABCpdf14.am.bkj(1512680251)), M.B(0x52), M.B(0x47), M.B(0x1D));
		}

		[Fact]
		public void ContainsRectangleChecksBothAxes()
		{
			// inside lies within 0..10 on both axes, so the result is true. beside starts at x =
			// 20, outside on x. line and below share x = 0 with zero width, so only the y test
			// (0..10 against 20..25) makes c false; a check of x alone would miss it.
			byte[] swf = new M()
				.DoAction(
					NewRectangle("r", 0, 0, 10, 10), NewRectangle("inside", 2, 2, 5, 5), NewRectangle("beside", 20, 0, 5, 5),
					NewRectangle("line", 0, 0, 0, 10), NewRectangle("below", 0, 20, 0, 5),
					ContainsRectangle("a", "r", "inside"), ContainsRectangle("b", "r", "beside"), ContainsRectangle("c", "line", "below"))
				.Tag(1)
				.ToArray();

			SwfMachine machine = RunFirstFrame(swf);

			Assert.Equal("true", Text(machine, "a"));
			Assert.Equal("false", Text(machine, "b"));
			Assert.Equal("false", Text(machine, "c"));
		}

		/// <summary>
		/// The PlaceObject2 body holds, in order: flag byte 0xA2, depth, character 1, name, and a
		/// reserved zero. Then comes the all-events mask and one event record made of its flags,
		/// its action length and its actions ended by a zero byte. A zero end-of-records marker
		/// closes it.
		/// </summary>
		static byte[] PlaceWithInitialize(int depth, string name)
		{
			// PlaceObject2 (character, name, clip actions) of sprite 1: on Initialize (event bit 9), v = 1.
			byte[] actions = Concat(M.PushString("v"), M.PushInt(1), M.B(0x1D), M.B(0));
			return Concat(M.B(0xA2), M.U16(depth), M.U16(1), M.Str(name), M.U16(0), System.BitConverter.GetBytes(1u << 9),
				System.BitConverter.GetBytes(1u << 9), System.BitConverter.GetBytes((uint)actions.Length), actions, System.BitConverter.GetBytes(0u));
		}

		/// <summary>
		/// The DefineSprite tag (39) holds sprite id 1, a frame count of one, a ShowFrame and an
		/// End tag. Two PlaceObject2 tags (26) then place that sprite at depths 1 and 2 under
		/// different names.
		/// </summary>
		[Fact]
		public void EachPlacedInstanceOfASpriteRunsItsInitializeActions()
		{
			// Sprite 1 (one empty frame), placed twice.
			byte[] swf = new M()
				.Tag(39, M.U16(1), M.U16(1), M.TagBytes(1), M.U16(0))
				.Tag(26, PlaceWithInitialize(1, "s1"))
				.Tag(26, PlaceWithInitialize(2, "s2"))
				.Tag(1)
				.ToArray();

			SwfMachine machine = RunFirstFrame(swf);

			// Both instances must hold v = 1, so Initialize actions run for each placed instance
			// and not once per sprite definition.
			foreach (string name in new[] { "s1", "s2" })
			{
				var clip = Assert.IsAssignableFrom<SwfData.Object>(Variable(machine, name));
				Assert.Null(((SwfData)clip.GetProperty("v")).ToDouble(machine.Context, out double v));
				Assert.Equal(1.0, v);
			}
		}
	}
}
