/*
 * Tests that drive the library's Doc and its helper types through the calls a caller makes,
 * checking what comes back. They cover saving, reading, appending, page selection, rects,
 * transforms and info entries, then engine refusals, the licence check, colour components, read
 * options, rotation, WebKit command lines, embed parameters, FireShield rules and CFF INDEX
 * parsing. xUnit builds a new instance for each test, so each test gets its own temporary PDF
 * path, which Dispose deletes afterwards. The tests that read back a file read the one the same
 * test just saved there.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using WebAlvetor.ABCpdf14;
using Xunit;

namespace WebAlvetor.Tests
{
	/// <summary>
	/// The jobs of the library's core, followed from a Doc as a caller does: create and save, read,
	/// append, page add and selection, rect and transform handling, info, the licence check.
	/// </summary>
	public class DocTests : IDisposable
	{
		/// <summary>
		/// The GUID in the name keeps tests running in parallel from writing to the same file.
		/// </summary>
		private readonly string mPath = Path.Combine(Path.GetTempPath(), "core-doc-" + Guid.NewGuid().ToString("N") + ".pdf");

		public void Dispose()
		{
			// Only the tests that save create the file, so the check avoids deleting a file that
			// was never written.
			if (File.Exists(mPath)) File.Delete(mPath);
		}

		private void SaveWithPages(int pages)
		{
			using (Doc doc = new Doc())
			{
				// Each new page is made current before the next is added, so the saved page count
				// equals pages.
				for (int i = 0; i < pages; i++)
					doc.Page = doc.AddPage();
				doc.Save(mPath);
			}
		}

		[Fact]
		public void CreateAndSaveWritesAPdfFile()
		{
			SaveWithPages(1);
			byte[] data = File.ReadAllBytes(mPath);
			// The length check comes first, because GetString throws if the file is shorter than
			// four bytes.
			Assert.True(data.Length > 4);
			// A PDF file starts with the %PDF header, so this shows that Save wrote a PDF rather
			// than some other content.
			Assert.Equal("%PDF", System.Text.Encoding.ASCII.GetString(data, 0, 4));
		}

		[Fact]
		public void ReadTakesBackTheSavedPages()
		{
			SaveWithPages(2);
			using (Doc doc = new Doc())
			{
				doc.Read(mPath);
				Assert.Equal(2, doc.PageCount);
			}
		}

		[Fact]
		public void AppendAddsThePagesOfTheOtherDocument()
		{
			SaveWithPages(2);
			using (Doc read = new Doc())
			using (Doc doc = new Doc())
			{
				read.Read(mPath);
				doc.Page = doc.AddPage();
				doc.Append(read);
				// One page is added directly and two come from the read document, so 1 + 2 = 3.
				Assert.Equal(3, doc.PageCount);
			}
		}

		[Fact]
		public void PageNumberSelectsTheAddedPages()
		{
			using (Doc doc = new Doc())
			{
				int first = doc.AddPage();
				int second = doc.AddPage();
				// AddPage returns an object ID, while PageNumber is a 1-based position, so this
				// test checks the mapping between the two in both directions.
				Assert.NotEqual(first, second);
				doc.PageNumber = 1;
				Assert.Equal(first, doc.Page);
				doc.PageNumber = 2;
				Assert.Equal(second, doc.Page);
				doc.Page = first;
				Assert.Equal(1, doc.PageNumber);
			}
		}

		[Fact]
		public void RectIsKeptOnTheDocument()
		{
			using (Doc doc = new Doc())
			{
				// Setting String on the rect that doc.Rect returns changes the document's own
				// rect, which is why reading doc.Rect again sees the new sides.
				doc.Rect.String = "10 20 110 220";
				XRect rect = doc.Rect;
				// The sides are left, bottom, right and top, so the width is 110 - 10 = 100 and
				// the height is 220 - 20 = 200.
				Assert.Equal(100, rect.Width);
				Assert.Equal(200, rect.Height);
				Assert.Equal("10 20 110 220", rect.String);
			}
		}

		[Fact]
		public void TransformMapsOneRectOntoAnother()
		{
			// The width goes from 10 to 20, giving an x scale of 2, and the height goes from 20 to
			// 60, giving a y scale of 3. The origin moves to (100, 200), so the matrix reads 2 0 0
			// 3 100 200.
			XTransform transform = new XTransform(XRect.FromSides(0, 0, 10, 20), XRect.FromSides(100, 200, 120, 260));
			Assert.Equal("2 0 0 3 100 200", transform.String);
		}

		[Fact]
		public void InfoSetIsReadBack()
		{
			using (Doc doc = new Doc())
			{
				// AddObject returns the new object's ID, and the text and integer entries are then
				// set on that object and read back by the same ID.
				int id = doc.AddObject("<</Type/Example>>");
				doc.SetInfo(id, "/Title", "Example");
				doc.SetInfo(id, "/Count", 7);
				Assert.Equal("Example", doc.GetInfo(id, "/Title"));
				Assert.Equal(7, doc.GetInfoInt(id, "/Count"));
			}
		}

		[Theory]
		[InlineData(EngineType.Gecko)]
		[InlineData(EngineType.MSHtml)]
		public void HtmlThroughAnEngineThatIsNotHereIsRefused(EngineType engine)
		{
			using (Doc doc = new Doc())
			{
				doc.Page = doc.AddPage();
				doc.HtmlOptions.Engine = engine;
				// Both engines named in the data are expected to be refused with a PDFException.
				Assert.Throws<PDFException>(() => doc.AddImageHtml("<p>Hello</p>"));
			}
		}

		[Fact]
		public async Task AFailedWebKitCallFreesItsPoolSlot()
		{
			// The calls run on a pool thread, so a call that blocks cannot hang the test. The
			// second pass, under MaxProcesses = 1, can only start if the first failed call gave
			// its slot back.
			Task calls = Task.Run(() =>
			{
				for (int i = 0; i < 2; i++)
				{
					using (Doc doc = new Doc())
					{
						doc.Rect.String = "0 0 612 792"; // the stand-in engine gives a new document no size
						doc.HtmlOptions.Engine = EngineType.WebKit;
						doc.HtmlOptions.ProcessOptions.MaxProcesses = 1;
						PDFException x = Assert.Throws<PDFException>(() => doc.AddImageUrl("http://localhost/"));
						Assert.Contains("wkhtmltopdf", x.Message);
					}
				}
			});
			// The 30 second race turns a blocked slot into a failed assertion instead of a hung
			// test run.
			Assert.True(await Task.WhenAny(calls, Task.Delay(TimeSpan.FromSeconds(30))) == calls, "a WebKit call still waits for a pool slot");
			// Awaiting the task rethrows any assertion that failed inside the loop.
			await calls;
		}

		[Fact]
		public void LicenceCheckRefusesAnyKey()
		{
			Assert.False(XSettings.InstallLicense("demo"));
			// Assert.Throws passes only when the thrown type is exactly Exception, not a subclass
			// of it.
			Assert.Throws<Exception>(() => XSettings.InstallLicense("some key"));
			Assert.False(XSettings.LicenseValid);
			Assert.Equal(LicenseType.None, XSettings.LicenseType);
		}

		[Fact]
		public void AComponentInsertedIntoAColorKeepsItsPlaceAndValue()
		{
			XColor color = XColor.FromOperator(new WebAlvetor.ABCpdf14.Atoms.Atom[] { new WebAlvetor.ABCpdf14.Atoms.NumAtom(0.1), new WebAlvetor.ABCpdf14.Atoms.NumAtom(0.2), new WebAlvetor.ABCpdf14.Atoms.NumAtom(0.3) }, "scn");
			// Inserting at index 1 shifts 0.2 and 0.3 up by one place, giving 0.1, 0.9, 0.2, 0.3.
			color.Components.Insert(1, 0.9);
			Assert.Equal(new[] { 0.1, 0.9, 0.2, 0.3 }, color.Components);
		}

		[Fact]
		public void ANamedColorWritesItsNameAfterItsComponents()
		{
			XColor color = XColor.FromOperator(new WebAlvetor.ABCpdf14.Atoms.Atom[] { new WebAlvetor.ABCpdf14.Atoms.NumAtom(0.2), new WebAlvetor.ABCpdf14.Atoms.NumAtom(0.5), new WebAlvetor.ABCpdf14.Atoms.NameAtom("P1") }, "scn");
			WebAlvetor.ABCpdf14.Atoms.ArrayAtom array = new WebAlvetor.ABCpdf14.Atoms.ArrayAtom();
			// Writing from index 0 puts the numeric components at 0 and 1, followed by the name at
			// 2.
			color.InsertSetColorOperator(array, 0, false);
			Assert.Equal("P1", Assert.IsType<WebAlvetor.ABCpdf14.Atoms.NameAtom>(array[2]).Text);
			Assert.Equal(0.5, Assert.IsType<WebAlvetor.ABCpdf14.Atoms.NumAtom>(array[1]).Real);
		}

		[Fact]
		public void ClonedReadOptionsKeepTheirSettings()
		{
			XReadOptions options = new XReadOptions { ShrinkToFit = false, OpenPortfolios = false, DotsPerInch = 300 };
			// Each value set on the original must survive Clone.
			XReadOptions clone = options.Clone();
			Assert.False(clone.ShrinkToFit);
			Assert.False(clone.OpenPortfolios);
			Assert.Equal(300, clone.DotsPerInch);
		}

		[Fact]
		public void APageRotatedAQuarterTurnTakesItInItsRotateEntry()
		{
			using (Doc doc = new Doc())
			{
				doc.Page = doc.AddPage();
				// ObjectSoup is indexed by object ID, and the current page's ID gives its Page
				// object.
				WebAlvetor.ABCpdf14.Objects.Page page = (WebAlvetor.ABCpdf14.Objects.Page)doc.ObjectSoup[doc.Page];
				// The content turns a quarter the other way, so the page shows as it did.
				page.Rotate(90);
				Assert.Equal(90, page.Rotation);
			}
		}

		[Fact]
		public void AWebKitCommandLineKeepsThePageSizeFraction()
		{
			using (Doc doc = new Doc())
			{
				var task = new WebAlvetor.ABCpdf14.Internal.WebKit.WebKitTask(doc.HtmlOptions.mOptions, 0, null, "fshield.log");
				task.UrlOrFilepath = "http://localhost/";
				// 215900 thousandths of a millimetre is 215.9 mm and 279400 is 279.4 mm. The
				// assertions show that the fraction is neither rounded nor dropped.
				task.SetAspectRatio(215900, 279400); // Letter, in thousandths of a millimetre
				string args = task.GetCommandlineArgs();
				Assert.Contains(" 215.9mm", args);
				Assert.Contains(" 279.4mm", args);
			}
		}

		[Fact]
		public void TheParametersOfAnEmbedCopyIntoAnArrayOfTheirCountAfterOneIsRemoved()
		{
			// Two entries laid out as the engine hands them to the embed callback: name, value.
			int ptrSize = IntPtr.Size;
			// The four strings are UTF-16 in unmanaged memory. Each entry is a name pointer
			// followed by a value pointer, hence the stride of 2 * ptrSize and the count of 2.
			IntPtr[] strings = { System.Runtime.InteropServices.Marshal.StringToHGlobalUni("a"), System.Runtime.InteropServices.Marshal.StringToHGlobalUni("1"), System.Runtime.InteropServices.Marshal.StringToHGlobalUni("b"), System.Runtime.InteropServices.Marshal.StringToHGlobalUni("2") };
			IntPtr list = System.Runtime.InteropServices.Marshal.AllocHGlobal(strings.Length * ptrSize);
			try
			{
				for (int i = 0; i < strings.Length; i++)
					System.Runtime.InteropServices.Marshal.WriteIntPtr(list, i * ptrSize, strings[i]);
				HtmlParameterDictionary parameters = new HtmlParameterDictionary(2 * ptrSize, list, 2, false);
				Assert.True(parameters.Remove("a"));

				// The array is sized from Count after the removal, which is 1, so CopyTo must
				// write exactly that many items.
				object[] array = new object[parameters.Count];
				((System.Collections.ICollection)parameters).CopyTo(array, 0);

				Assert.Equal("b", ((System.Collections.Generic.KeyValuePair<string, HtmlParameter>)array[0]).Key);
			}
			finally
			{
				// The unmanaged memory is freed whether or not the assertions pass.
				System.Runtime.InteropServices.Marshal.FreeHGlobal(list);
				foreach (IntPtr p in strings)
					System.Runtime.InteropServices.Marshal.FreeHGlobal(p);
			}
		}

		[Fact]
		public void FireShieldPreCoreRulesKeepTheEnforcementValueAndTheCleanupPathTag()
		{
			var options = new WebAlvetor.ABCpdf14.Internal.HtmlFireShieldOptions(new WebAlvetor.ABCpdf14.Internal.IHtmlFireShieldRule[0]);
			options.Policy = WebAlvetor.ABCpdf14.Internal.HtmlFireShieldOptions.Enforcement.Deny;
			var rules = new System.Text.StringBuilder();
			// The rule set is empty and the policy is Deny, so only the fixed pre-core rules, the
			// enforcement value and the cleanup path are written.
			options.GetPreCoreRules(rules, "fshield.log");
			WebAlvetor.ABCpdf14.Internal.HtmlFireShieldOptions.ExpandTempDirsInFireShieldRules(rules);
			string text = rules.ToString();
			Assert.Contains("<Enforcement>Deny</Enforcement>", text);
			// Once the temp directory has been expanded, the cleanup path is the system temp path
			// without its trailing separator.
			Assert.Contains("<TempCleanup><Path>" + System.IO.Path.GetTempPath().TrimEnd(System.IO.Path.DirectorySeparatorChar), text);
			Assert.EndsWith("</Policies>\x07;", text);
		}

		[Fact]
		public void AnEmptyCffIndexTakesOnlyItsCountSoTheNextIndexReadsRight()
		{
			// An empty INDEX, then an INDEX holding the one string "A".
			var stream = new System.IO.MemoryStream(new byte[] { 0, 0, 0, 1, 1, 1, 2, 65 });
			// The first INDEX has a two-byte count of 0, which an empty INDEX ends on, with no
			// offSize and no offsets. The second INDEX has count 1, offSize 1 and offsets 1 and 2,
			// so its one item is the single byte 65, the string "A".
			var empty = new WebAlvetor.ABCpdf14.Internal.CFFSubsetter.INDEXData(stream);
			var next = new WebAlvetor.ABCpdf14.Internal.CFFSubsetter.INDEXData(stream);
			Assert.Empty(empty.Chunks);
			// This read only lines up if the first INDEX consumed exactly its two bytes.
			Assert.Equal("A", next.GetString(stream, 0));
		}

		[Fact]
		public void AWebKitCommandLineWritesEachOptionNameAsGiven()
		{
			using (Doc doc = new Doc())
			{
				var task = new WebAlvetor.ABCpdf14.Internal.WebKit.WebKitTask(doc.HtmlOptions.mOptions, 0, null, "fshield.log");
				task.UrlOrFilepath = "http://localhost/";
				string args = task.GetCommandlineArgs();
				// Each option starts with a space and two dashes, and the absence of three dashes
				// shows no name picked up an extra dash.
				Assert.StartsWith(" --disable-local-file-access", args);
				Assert.DoesNotContain("---", args);
			}
		}
	}
}
