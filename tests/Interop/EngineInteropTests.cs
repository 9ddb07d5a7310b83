/*
 * Exercises native document info calls, the managed memory and pointer streams, and base-14 font
 * substitution through small round trips. Every native resource taken here, the NDoc and the
 * HGlobal blocks, is released in a finally block so a failed assertion does not leak it.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using WebAlvetor.ABCpdf14.Internal;
using Xunit;

namespace WebAlvetor.Tests
{
	/// <summary>
	/// The interop rules that go through the engine's stand-in and the font tables: document info
	/// as text, native memory streams, the standard font fallback.
	/// </summary>
	public class EngineInteropTests
	{
		[Fact]
		public void DocumentInfoTravelsAsTextThroughTheEngine()
		{
			NDoc doc = NDoc.New();
			try
			{
				// Booleans and numbers travel as text, so "42" set through SetInfo must read back
				// as the integer 42 through GetInfoInt.
				doc.SetInfoBool(0, "Flag", true);
				Assert.True(doc.GetInfoBool(0, "Flag"));
				doc.SetInfoBool(0, "Flag", false);
				Assert.False(doc.GetInfoBool(0, "Flag"));
				doc.SetInfo(0, "Count", "42");
				Assert.Equal(42, doc.GetInfoInt(0, "Count"));
			}
			finally
			{
				doc.Delete();
			}
		}

		[Fact]
		public void MemStreamGrowsOnWriteAndReadsBack()
		{
			using (MemStream stream = new MemStream())
			{
				stream.Write(new byte[] { 1, 2, 3, 4, 5 }, 0, 5);
				stream.WriteByte(6);
				Assert.Equal(6, stream.Length);
				// Seeking -4 from the end of six bytes lands at position 2. A ten-byte read
				// therefore returns only the four remaining bytes 3, 4, 5 and 6.
				stream.Seek(-4, SeekOrigin.End);
				byte[] buffer = new byte[10];
				Assert.Equal(4, stream.Read(buffer, 0, buffer.Length));
				Assert.Equal(new byte[] { 3, 4, 5, 6 }, buffer[0..4]);
				// Shrinks the stream to two bytes, so a read from the start returns 2 even though
				// the buffer has room for ten.
				stream.SetLength(2);
				stream.Position = 0;
				Assert.Equal(2, stream.Read(buffer, 0, buffer.Length));
			}
		}

		[Fact]
		public void FontsWithNoMatchFallBackToAStandardFontOfTheirStyle()
		{
			// The abbreviation is expanded first, and bold italic then maps to
			// Helvetica-BoldOblique. A font with no standard match gives null.
			Assert.Equal("Helvetica-BoldOblique", FontUtils.FindBase14SubstituteFont(FontUtils.ExpandAbbreviatedNames("Arial,BdIt")));
			Assert.Equal("Times-Roman", FontUtils.FindBase14SubstituteFont("TimesNewRoman"));
			Assert.Equal("Courier-Bold", FontUtils.FindBase14SubstituteFont("CourierNew-Bold"));
			Assert.Null(FontUtils.FindBase14SubstituteFont("Wingdings"));
		}

		[Fact]
		public void AReadOnlyPointerStreamRefusesASpanWrite()
		{
			IntPtr block = Marshal.AllocHGlobal(4);
			try
			{
				Marshal.WriteInt32(block, 0x01020304);
				using (PtrStream stream = SafeUtils.NewReadPtrStream(block, 4))
				{
					Assert.Throws<NotSupportedException>(() => stream.Write(new ReadOnlySpan<byte>(new byte[] { 9, 9 })));
				}
				// The block still holds its first value, which shows the refused write changed
				// nothing.
				Assert.Equal(0x01020304, Marshal.ReadInt32(block));
			}
			finally
			{
				Marshal.FreeHGlobal(block);
			}
		}

		[Fact]
		public void AWriteOnlyPointerStreamRefusesASpanRead()
		{
			IntPtr block = Marshal.AllocHGlobal(4);
			try
			{
				using (PtrStream stream = SafeUtils.NewWritePtrStream(block, 4))
				{
					Assert.Throws<NotSupportedException>(() => stream.Read(new Span<byte>(new byte[2])));
				}
			}
			finally
			{
				Marshal.FreeHGlobal(block);
			}
		}
	}
}
