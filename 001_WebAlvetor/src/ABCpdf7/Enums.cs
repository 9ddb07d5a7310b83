/*
 * Declares the enumerations and delegate types that name settings for content placement,
 * encryption, HTML rendering and page breaking, document reading, stream object selection and
 * operation events, in the ABCpdf7 namespaces and again in WebAlvetor.ABCpdf8. None of these types
 * holds state or logic; they are values handed to code elsewhere, and each attributed member
 * carries Category and Description attributes that System.ComponentModel designers can display.
 * Some enums are [Flags] types whose members are meant to be OR-combined, while the rest are
 * exclusive choices where 0 is the value a new field or default(T) starts with. The ABCpdf8 types
 * repeat ABCpdf7 ones with the same numbers and add members, so shared values mean the same in
 * both namespaces.
 */
using System; 
using System.ComponentModel;  
using WebAlvetor.ABCpdf7;
using WebAlvetor.ABCpdf7.Internal;
using WebAlvetor.ABCpdf7.Objects;
namespace WebAlvetor.ABCpdf7
{
	/// <summary>
	/// ContentAlign is [Flags]: a horizontal bit (Left 1, Right 2) can be OR-ed with a vertical bit
	/// (Top 4, Bottom 8), so Left|Top gives 5. Center is 0, the value with no bits set, so
	/// HasFlag(ContentAlign.Center) returns true for every value; test for Center by checking that
	/// the other bits are absent.
	/// </summary>
	[Category("Settings"), Description("Content alignment.")][Flags]
	public enum ContentAlign {
		[Category("Settings"), Description("Center.")] Center=0,
		[Category("Settings"), Description("Left.")]   Left=1,
		[Category("Settings"), Description("Right.")]  Right=2,
		[Category("Settings"), Description("Top.")]    Top=4,
		[Category("Settings"), Description("Bottom.")] Bottom=8,
	}
	/// <summary>
	/// The modes are exclusive choices, not flags, and ShowAll is 0, so a field that is never
	/// assigned selects ShowAll.
	/// </summary>
	[Category("Settings"), Description("Content scale mode.")] public enum ContentScaleMode
	{
		[Category("Settings"), Description("Make the content the biggest and completely within the area while keeping the aspect ratio.")] ShowAll=0,
		[Category("Settings"), Description("Make the content the smallest and covering the entire area while keeping the aspect ratio.")]  NoBorder=1,
		[Category("Settings"), Description("Scale the content possibly with distortion to fit the entire area.")]                          ExactFit=2,
		[Category("Settings"), Description("No scaling.")]                                                                                 NoScale=3,
	} 
	/// <summary>
	/// These members have no explicit values, so they are numbered from 0 in declaration order:
	/// None 0, Identity 1, V2 2, AESV2 3. Inserting or reordering a member renumbers every member
	/// after it, which changes what any stored or integer-cast value means.
	/// </summary>
	[Category("Settings"),Description("EncryptionMethodType Enumeration.")]
	public enum CryptMethodType         { 
		[Category("Settings"), Description("(Not supported.)")]																				None,
		[Category("Settings"), Description("No encryption.")]																				Identity,
		[Category("Settings"), Description("Uses the RC4 algorithm.")]																		V2, 
		[Category("Settings"), Description("Uses the 128-bit AES algorithm.")]																AESV2,
	}
	/// <summary>
	/// OutputUntilError is 0, so it is the setting an unassigned field holds.
	/// </summary>
	[Category("Settings"), Description("The error-handling option for read operations.")] public enum ErrorHandlingType
	{
		[Category("Settings"), Description("Produces output until an error is encountered.")]												OutputUntilError=0,
		[Category("Settings"), Description("No output is produced when an error is encountered.")]											NoOutputOnError=1,
	}
	/// <summary>
	/// The measure bit (MaximumCohesion 1) and the optimization bits (LocalOptimum 8,
	/// NoOptimization 16) sit in separate positions, so one of each can be OR-ed:
	/// MaximumCohesion|LocalOptimum gives 9. CumulativeCohesion and GlobalOptimum are both 0,
	/// meaning the absence of those bits, so LocalOptimum alone (8) also implies cumulative
	/// cohesion.
	/// </summary>
	[Category("Settings"), Description("The page break logic for HTML.")][Flags] public enum HtmlBreakMethodType
	{
		[Category("Settings"), Description("Uses the cumulative cohesion of all objects occupying each horizontal line.")]					CumulativeCohesion=0,
		[Category("Settings"), Description("Uses the maximum cohesion among objects occupying each horizontal line.")]						MaximumCohesion=1,
		/// <summary>
		/// GlobalOptimum shares the value 0 with CumulativeCohesion, so no comparison can tell them
		/// apart, and Enum.ToString on 0 may report either name.
		/// </summary>
		[Category("Settings"), Description("Optimizes the break position globally around a candidate position.")]							GlobalOptimum=0,
		[Category("Settings"), Description("Optimizes the break position locally around a candidate position.")]							LocalOptimum=8,
		[Category("Settings"), Description("No optimization.")]																				NoOptimization=16,
	}
#pragma warning disable 1591
	/// <summary>
	/// HtmlCallback passes a stage string and the page as an untyped object that a handler has to
	/// cast, while HtmlEmbedCallback passes the Doc and an HtmlEmbedInfo.
	/// </summary>
	[Category("Settings"), Description("The delegate called during HTML rendering.")]                                     public delegate void HtmlCallback      (string stage, object page);
	[Category("Settings"), Description("The delegate called during HTML rendering.")]                                     public delegate void HtmlEmbedCallback (Doc doc, HtmlEmbedInfo info);
#pragma warning restore 1591
	/// <summary>
	/// None is 0 and therefore the default; Swf is the only content kind named.
	/// </summary>
	[Category("Settings"), Description("The content type of the embedded file.")] public enum HtmlEmbedType
	{
		[Category("Settings"), Description("No content.")]               None=0, 
		[Category("Settings"), Description("SWF file.")]                 Swf=1, 
	}
	/// <summary>
	/// None is 0, so a default value applies no conversion to HTML parameter values.
	/// </summary>
	[Category("Settings"), Description("The conversion used for the values of HTML parameters.")] public enum HtmlParameterConversionType
	{
		[Category("Settings"), Description("No conversion.")]												None=0,
		[Category("Settings"), Description("Sets the value to the text content of the file pointed to by the value " +
																			"as a URL.")]													UrlToTextFileContent=1,
	}
	/// <summary>
	/// Always is -1, every one of the 32 bits set, so it contains Default and every On* bit, while
	/// Never (0) contains none. A combination such as Default|OnPartialContent is 0x80000002, which
	/// is negative when read as an int because Default occupies the sign bit.
	/// </summary>
	[Category("Settings"), Description("The HTML rendering conditions.")][Flags] public enum HtmlRenderConditions
	{
		[Category("Settings"), Description("Never performs the action.")]									Never=0, 
		[Category("Settings"), Description("Always performs the action.")]									Always=-1,
		/// <summary>
		/// The literal 0x80000000 is 2147483648, above int.MaxValue, so it needs the unchecked
		/// cast, which keeps the bit pattern and yields int.MinValue.
		/// </summary>
		[Category("Settings"), Description("Performs the action when the default conditions are met.")]		Default=unchecked((int)0x80000000),

		/// <summary>
		/// The On* conditions are single bits 1, 2 and 4 in the low end of the value, apart from
		/// Default in the top bit, so any of them can be combined with Default or with each other.
		/// </summary>
		[Category("Settings"), Description("Performs the action when some filter is disabled.")]			OnFiltersDisabled=0x00000001,
		[Category("Settings"), Description("Performs the action when only partial content is available.")]	OnPartialContent=0x00000002,
		[Category("Settings"), Description("Performs the action when vector-output coercion has failed.")]	OnVectorCoercionFailed=0x00000004,
	}
	/// <summary>
	/// With no access modifier this enum is internal to its assembly, and unlike the public types
	/// here it carries no Category or Description attributes.
	/// </summary>
	enum          LicenseType           { None = 0, TimePeriod = 1, Standard = 2, Professional = 3 }
	/// <summary>
	/// Default is 0, so an unassigned setting selects the default algorithm rather than Alias or
	/// AntiAlias.
	/// </summary>
	[Category("Settings"), Description("Raster Smoothing.")] public enum RasterSmoothing
	{
		[Category("Settings"),Description("Specifies the default algorithm.")]    Default=0,
		[Category("Settings"),Description("Specifies no anti-aliasing.")]         Alias=1, 
		[Category("Settings"),Description("Specifies anti-aliasing.")]            AntiAlias=2, 
	}
	/// <summary>
	/// The modules are numbered 0 to 8 and the type is not [Flags], so OR-ing members does not
	/// select several modules: Xps (2) | Pdf (5) gives 7, which is Eps.
	/// </summary>
	[Category("Settings"), Description("The module used for read operations.")] public enum ReadModuleType
	{
		[Category("Settings"), Description("A default set of modules.")]									Default=0, 
		[Category("Settings"), Description("The SWF vector module.")]										SwfVector=1, 
		[Category("Settings"), Description("The XPS module.")]												Xps=2, 
		[Category("Settings"), Description("The XPS module with the XPS printer driver.")]					XpsAny=3, 
		[Category("Settings"), Description("The OpenOffice.org PDF conversion.")]							OpenOffice=4, 
		[Category("Settings"), Description("The PDF read module.")]											Pdf=5, 
		[Category("Settings"), Description("The SVG vector import module.")]								Svg=6, 
		[Category("Settings"), Description("The EPS vector import module.")]								Eps=7, 
		[Category("Settings"), Description("The base raster image import module.")]							BasicImage=8,
	}
	/// <summary>
	/// Get is 0, so a request method that is never set is GET.
	/// </summary>
	[Category("Settings"), Description("The request method for URL.")] public enum UrlRequestMethodType { [Category("Settings"), Description("The GET request method.")] Get=0, [Category("Settings"), Description("The POST request method.")] Post=1 }
}
namespace WebAlvetor.ABCpdf7.Objects
{
	/// <summary>
	/// No member has the value 2: DeviceGray is 1 and DeviceRGB is 3, so casting 2 to this type
	/// gives an unnamed value for which Enum.IsDefined returns false.
	/// </summary>
	public enum ColorSpaceType {
		None = 0, DeviceGray = 1, DeviceRGB = 3, DeviceCMYK = 4, CalGray = 5, CalRGB = 6, ICCBased = 7, Lab = 8, Indexed = 9, Pattern = 10, Separation = 11, DeviceN = 12
	}
	/// <summary>
	/// The values run from 0 to 11 without gaps and are exclusive, not flags, so OR-ing two members
	/// yields some other member or an unnamed value rather than a combination.
	/// </summary>
	[Category("Settings"), Description("CompressionType Enumeration.")] public enum CompressionType
	{
		[Category("Settings"), Description("Not compressed.")]													None=0, 
		[Category("Settings"), Description("Compressed in an undefined or complex way.")]						Unknown=1,
		[Category("Settings"), Description("Flate compressed.")]												Flate=2, 
		[Category("Settings"),Description("LZW compressed.")]													Lzw=3, 
		[Category("Settings"),Description("CCITT compressed.")]													Ccitt=4,
		[Category("Settings"),Description("JPEG compressed.")]													Jpeg=5,
		[Category("Settings"),Description("JPEG 2000 compressed.")]												Jpx=6,
		[Category("Settings"),Description("ASCII Hex encoded.")]												AsciiHex=7,
		[Category("Settings"),Description("ASCII 85 encoded.")]													Ascii85=8,
		[Category("Settings"),Description("Run length compressed.")]											RunLength=9,
		[Category("Settings"),Description("JBIG2 compressed.")]													Jbig2=10,
		[Category("Settings"),Description("Security handler encrypted.")]										Crypt=11,
	} 
	/// <summary>
	/// Unknown is 7, not 0, so default(FieldType) is Pushbutton: a field that is never assigned
	/// reads as Pushbutton, not Unknown.
	/// </summary>
	[Category("Settings"), Description("FieldType Enumeration.")] public enum FieldType { 
		[Category("Settings"), Description("Pushbutton Type.")] Pushbutton=0, 
		[Category("Settings"), Description("Checkbox Type.")] Checkbox=1, 
		[Category("Settings"), Description("Radio Type.")] Radio=2, 
		[Category("Settings"), Description("Text Type.")] Text=3, 
		[Category("Settings"), Description("List Type.")] List=4, 
		[Category("Settings"), Description("Combo Type.")] Combo=5, 
		[Category("Settings"), Description("Signature Type.")] Signature=6, 
		[Category("Settings"), Description("Unknown Type.")] Unknown=7,
	}
	/// <summary>
	/// The values are powers of two, but the enum lacks [Flags], so a combination such as
	/// Linear|Cubic (6) has no name and ToString prints "6".
	/// </summary>
	public enum Interpolation     { Auto = 0, NearestNeighbor = 1, Linear = 2, Cubic = 4, Super = 8, Lanczos = 16 }
	/// <summary>
	/// The four intents are numbered 0 to 3, and Perceptual, as 0, is the default.
	/// </summary>
	public enum RenderingIntent   { Perceptual = 0, RelativeColorimetric = 1, Saturation = 2, AbsoluteColorimetric = 3 }
	/// <summary>
	/// StreamObjectTypes is [Flags] with one bit per kind, from Others 0x01 up to StreamFunction
	/// 0x20, so PixMap|FormXObject gives 6.
	/// </summary>
	[Category("Settings"), Description("StreamObjectTypes Enumeration.")] [Flags] public enum StreamObjectTypes
	{
		[Category("Settings"), Description("No stream object.")]							None=0,
		/// <summary>
		/// All is 0xFFFFFFFF (-1) and also sets the bits above the six named kinds, so OR-ing all
		/// six gives only 0x3F, which is not equal to All; test for a kind with (value &amp; kind)
		/// != 0 rather than comparing against All.
		/// </summary>
		[Category("Settings"), Description("All stream objects.")]							All=unchecked((int)0xFFFFFFFF),

		[Category("Settings"), Description("Other stream objects.")]						Others=0x00000001,
		[Category("Settings"), Description("PixMap.")]										PixMap=0x00000002,
		[Category("Settings"), Description("Form XObject.")]								FormXObject=0x00000004,
		[Category("Settings"), Description("Tiling pattern objects.")]						TilingPattern=0x00000008,
		[Category("Settings"), Description("Shading objects that are stream.")]				StreamShadingObject=0x00000010,
		[Category("Settings"), Description("Function objects that are streams.")]			StreamFunction=0x00000020,
	}
}
namespace WebAlvetor.ABCpdf7.Operations
{
	/// <summary>
	/// ShellAssociation is 0, so a default value leaves the choice of application to the file
	/// association; the other members, 1 to 9, each pick one application and are exclusive.
	/// </summary>
	[Category("Settings"), Description("The Application for XpsImportOperation.ImportAny.")] public enum ImportApplicationType
	{
		[Category("Settings"),Description("The application determined by the file association in the Shell (Windows Explorer).")]
																			ShellAssociation=0, 
		[Category("Settings"),Description("Microsoft Word.")]				MicrosoftWord=1,
		[Category("Settings"),Description("Microsoft Excel.")]				MicrosoftExcel=2,
		[Category("Settings"),Description("Microsoft PowerPoint.")]			MicrosoftPowerPoint=3,
		[Category("Settings"),Description("Microsoft InfoPath.")]			MicrosoftInfoPath=4,
		[Category("Settings"),Description("Microsoft OneNote.")]			MicrosoftOneNote=5,
		[Category("Settings"),Description("Microsoft Publisher.")]			MicrosoftPublisher=6,
		[Category("Settings"),Description("Microsoft Project.")]			MicrosoftProject=7,
		[Category("Settings"),Description("Microsoft Visio.")]				MicrosoftVisio=8,
		[Category("Settings"),Description("Microsoft Outlook.")]			MicrosoftOutlook=9,
	}
	/// <summary>
	/// Both handlers take the sender plus an event-arguments object, the usual .NET event shape,
	/// and differ only in whether they receive ProcessingObjectEventArgs or
	/// ProcessedObjectEventArgs.
	/// </summary>
	[Category("Settings"),Description("Represents the method that handles the event of performing an Operation on an IndirectObject.")]          public delegate void ProcessingObjectEventHandler (object sender, ProcessingObjectEventArgs e);
	[Category("Settings"),Description("Represents the method that handles the event of performing an Operation on an IndirectObject.")]           public delegate void ProcessedObjectEventHandler   (object sender, ProcessedObjectEventArgs e);
	/// <summary>
	/// Unknown is 0, so a source type that was never assigned reads as "No information was set";
	/// the other kinds are numbered 1 to 12 and are exclusive.
	/// </summary>
	[Category("Settings"),Description("The source type of operations.")] public enum ProcessingSourceType
	{
		[Category("Settings"),Description("No information was set.")]				Unknown=0,
		[Category("Settings"),Description("A document.")]							Document=1,
		[Category("Settings"),Description("A document page.")]						Page=2,
		[Category("Settings"),Description("A page content.")]						PageContent=3,
		[Category("Settings"),Description("A standard image (single-frame).")]		Image=4,
		[Category("Settings"),Description("An image used as a mask.")]				ImageMask=5,
		[Category("Settings"),Description("A multi-frame image.")]					MultiFrameImage=6,
		[Category("Settings"),Description("A frame in a multi-frame image.")]		ImageFrame=7,
		[Category("Settings"),Description("A stream in a PDF document.")]			Stream=8,
		[Category("Settings"),Description("A path element in a PDF stream.")]		Path=9,
		[Category("Settings"),Description("A text element in a PDF stream.")]		Text=10,
		[Category("Settings"),Description("A form XObject in a PDF stream.")]		FormXObject=11,
		[Category("Settings"),Description("A shading operator in a PDF stream.")]	Shading=12,
	}
	/// <summary>
	/// Undefined is 0 and Null is 1, so a default value is Undefined, not Null.
	/// </summary>
	[Category("Settings"),Description("SWF action data type code.")] public enum SwfActionDataTypeCode
	{
		[Category("Settings"),Description("The undefined type.")]							Undefined=0,
		[Category("Settings"),Description("The null type.")]					            Null=1,
	}
}
namespace WebAlvetor.ABCpdf8
{
	/// <summary>
	/// None is 1, not 0, so default(BookmarkType) is DontCare, which defers to the module's own
	/// settings instead of turning bookmark import off.
	/// </summary>
	[Category("Settings"), Description("Bookmark creation strategy.")] public enum BookmarkType
	{
		[Category("Settings"), Description("Use module-specific default settings.")]                                                                       DontCare=0,
		[Category("Settings"), Description("Do not import any bookmarks from source documents.")]                                                          None=1,
		[Category("Settings"), Description("Use document headings as bookmarks.")]                                                                          Heading=2,
	}
	/// <summary>
	/// This ContentAlign has the same bits as the ABCpdf7 one, but the two are distinct types, so
	/// converting between them needs an explicit cast, which keeps the meaning because the numbers
	/// match.
	/// </summary>
	[Category("Settings"), Description("Content alignment.")][Flags]
	public enum ContentAlign {
		[Category("Settings"), Description("Center.")] Center=0,
		[Category("Settings"), Description("Left.")]   Left=1,
		[Category("Settings"), Description("Right.")]  Right=2,
		[Category("Settings"), Description("Top.")]    Top=4,
		[Category("Settings"), Description("Bottom.")] Bottom=8,
	}
	/// <summary>
	/// Default is 0, so an unassigned value defers to module settings rather than choosing Content
	/// or WithMarkup.
	/// </summary>
	[Category("Settings"), Description("Content items to process.")] public enum ContentItemType
	{
		[Category("Settings"), Description("Use module-specific default settings.")]        Default=0,
		[Category("Settings"), Description("Import only main content.")]			        Content=1, 
		[Category("Settings"), Description("Import main content and mark-up.")]				WithMarkup=2, 
	}
	[Category("Settings"), Description("Content scale mode.")] public enum ContentScaleMode
	{
		[Category("Settings"), Description("Make the content the biggest and completely within the area while keeping the aspect ratio.")] ShowAll=0,
		[Category("Settings"), Description("Make the content the smallest and covering the entire area while keeping the aspect ratio.")]  NoBorder=1,
		[Category("Settings"), Description("Scale the content possibly with distortion to fit the entire area.")]                          ExactFit=2,
		[Category("Settings"), Description("No scaling.")]                                                                                 NoScale=3,
	} 
	/// <summary>
	/// AESV3 is appended last, so it takes 4 while None, Identity, V2 and AESV2 keep 0 to 3, the
	/// same numbers as the ABCpdf7 type.
	/// </summary>
	[Category("Settings"),Description("EncryptionMethodType Enumeration.")]
	public enum CryptMethodType         { 
		[Category("Settings"), Description("(Not supported.)")]																				None,
		[Category("Settings"), Description("No encryption.")]																				Identity,
		[Category("Settings"), Description("Uses the RC4 algorithm.")]																		V2, 
		[Category("Settings"), Description("Uses the 128-bit AES algorithm.")]																AESV2,
		[Category("Settings"), Description("Uses the 256-bit AES algorithm.")]																AESV3
	}
	/// <summary>
	/// The engine is an exclusive choice, and MSHtml, as 0, is the engine an unassigned value
	/// selects.
	/// </summary>
	[Category("Settings"), Description("The engine to use for HTML parsing and layout.")] public enum EngineType
	{
		[Category("Settings"), Description("Rendering engine used in Microsoft Internet Explorer.")]											MSHtml=0,
		[Category("Settings"), Description("Rendering engine used in Mozilla Firefox.")]													Gecko=1,
	}
	/// <summary>
	/// Same values as the ABCpdf7 type, so OutputUntilError (0) remains the default.
	/// </summary>
	[Category("Settings"), Description("The error-handling option for read operations.")] public enum ErrorHandlingType
	{
		[Category("Settings"), Description("Produces output until an error is encountered.")]												OutputUntilError=0,
		[Category("Settings"), Description("No output is produced when an error is encountered.")]											NoOutputOnError=1,
	}
	/// <summary>
	/// As in the ABCpdf7 type, CumulativeCohesion and GlobalOptimum are both 0; only
	/// MaximumCohesion (1), LocalOptimum (8) and NoOptimization (16) set bits, so
	/// MaximumCohesion|NoOptimization gives 17.
	/// </summary>
	[Category("Settings"), Description("The page break logic for HTML.")][Flags] public enum HtmlBreakMethodType
	{
		[Category("Settings"), Description("Uses the cumulative cohesion of all objects occupying each horizontal line.")]					CumulativeCohesion=0,
		[Category("Settings"), Description("Uses the maximum cohesion among objects occupying each horizontal line.")]						MaximumCohesion=1,
		[Category("Settings"), Description("Optimizes the break position globally around a candidate position.")]							GlobalOptimum=0,
		[Category("Settings"), Description("Optimizes the break position locally around a candidate position.")]							LocalOptimum=8,
		[Category("Settings"), Description("No optimization.")]																				NoOptimization=16,
	}
	/// <summary>
	/// These delegates have the same signatures as the ABCpdf7 ones, but a delegate of one
	/// namespace is not convertible to the other's type without wrapping the method.
	/// </summary>
	[Category("Settings"), Description("The delegate called during HTML rendering.")]                                     public delegate void HtmlCallback      (string stage, object page);
	[Category("Settings"), Description("The delegate called during HTML rendering.")]                                     public delegate void HtmlEmbedCallback (Doc doc, HtmlEmbedInfo info);
	[Category("Settings"), Description("The content type of the embedded file.")] public enum HtmlEmbedType
	{
		[Category("Settings"), Description("No content.")]               None=0, 
		[Category("Settings"), Description("SWF file.")]                 Swf=1, 
	}
	[Category("Settings"), Description("The conversion used for the values of HTML parameters.")] public enum HtmlParameterConversionType
	{
		[Category("Settings"), Description("No conversion.")]												None=0,
		[Category("Settings"), Description("Sets the value to the text content of the file pointed to by the value " +
																			"as a URL.")]													UrlToTextFileContent=1,
	}
	/// <summary>
	/// The bits match the ABCpdf7 type: Always (-1) includes every condition, Default is the sign
	/// bit, and OnFiltersDisabled, OnPartialContent and OnVectorCoercionFailed are 1, 2 and 4.
	/// </summary>
	[Category("Settings"), Description("The HTML rendering conditions.")][Flags] public enum HtmlRenderConditions
	{
		[Category("Settings"), Description("Never performs the action.")]									Never=0, 
		[Category("Settings"), Description("Always performs the action.")]									Always=-1,
		[Category("Settings"), Description("Performs the action when the default conditions are met.")]		Default=unchecked((int)0x80000000),

		[Category("Settings"), Description("Performs the action when some filter is disabled.")]			OnFiltersDisabled=0x00000001,
		[Category("Settings"), Description("Performs the action when only partial content is available.")]	OnPartialContent=0x00000002,
		[Category("Settings"), Description("Performs the action when vector-output coercion has failed.")]	OnVectorCoercionFailed=0x00000004,
	}
}
