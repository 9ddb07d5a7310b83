/*
 * Tests for rendering helpers: removing font subset tags, writing OBJ vertices, and reading PDF
 * name operands from an unmanaged content stream.
 */
using System.Globalization;
using System.Text;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Internal.Render;
using Xunit;

namespace WebAlvetor.Tests
{
	public class RenderRulesTests
	{
		[Fact]
		public void ASubsetTagIsStrippedFromAFontNameAndAPlainNameIsKept()
		{
			// A subset name is a six-letter tag followed by '+', and the tag is dropped. A name
			// without '+' comes back unchanged.
			Assert.True(ContentProcessor.FontNameIsSubset("ABCDEF+Helvetica"));
			Assert.Equal("Helvetica", ContentProcessor.GetNonSubsetFontName("ABCDEF+Helvetica"));
			Assert.False(ContentProcessor.FontNameIsSubset("Helvetica"));
			Assert.Equal("Helvetica", ContentProcessor.GetNonSubsetFontName("Helvetica"));
		}

		[Fact]
		public void ObjNumbersAreWrittenWithADotUnderACommaCulture()
		{
			// Current culture belongs to the running thread, so the comma culture is always put
			// back in finally. Otherwise later tests on that thread would inherit it.
			CultureInfo before = CultureInfo.CurrentCulture;
			CultureInfo comma = (CultureInfo)CultureInfo.InvariantCulture.Clone();
			comma.NumberFormat.NumberDecimalSeparator = ",";
			try
			{
				CultureInfo.CurrentCulture = comma;
				StringBuilder text = new StringBuilder();
				OBJUtils.VertexToOBJ(new Vector3D(1.5, 2, 0.25), text);
				Assert.Equal("v 1.5 2 0.25", text.ToString());
			}
			finally
			{
				CultureInfo.CurrentCulture = before;
			}
		}

		[Fact]
		public void ANameOperandDecodesLowerCaseHexEscapes()
		{
			// The operator is read first and the name operand after it. "#4a" uses lower-case hex
			// and must decode to 'J'.
			byte[] data = Encoding.ASCII.GetBytes("/Im#4a Do ");
			System.IntPtr ptr = System.Runtime.InteropServices.Marshal.AllocHGlobal(data.Length);
			try
			{
				System.Runtime.InteropServices.Marshal.Copy(data, 0, ptr, data.Length);
				UnmanagedContentStream stream = new UnmanagedContentStream(null, ptr, (uint)data.Length);
				stream.ReadOperator(null, out string op);
				Assert.Equal("Do", op);
				Assert.True(stream.ReadOperandName(out string name));
				Assert.Equal("ImJ", name);
			}
			finally
			{
				// The unmanaged copy is freed in finally, so a failed assertion does not leak it.
				System.Runtime.InteropServices.Marshal.FreeHGlobal(ptr);
			}
		}
	}
}
