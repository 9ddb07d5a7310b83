/*
 * Builds the text of a view controller script and writes it to a file in a given directory.
 * WriteViewControllerScript checks the directory, makes one StringBuilder and one Indent, and
 * hands both down a fixed chain of writers: the sizing treatment first, then the mode settings,
 * which put the Mode 1 section and nineteen Mode 3 sections between their own header text and
 * trailer text. Each piece of text is the string ae.amy returns for an integer argument, mixed
 * with Indent calls that supply spacing and braces, so the script's layout is exactly the order of
 * the calls. The whole script is built in memory and written with a single File.WriteAllText call
 * at the end.
 */
namespace WebAlvetor.ABCpdf12.Internal.WebGL {
	using System;
	using System.IO;
	using System.Text;
	/// <summary>Enables the writing of a view controller script file.</summary>
	internal static class CreateViewControllerJS {
		/// <summary>Writes the text for a view controller script file.</summary>
		/// <returns>True if written; otherwise, false.</returns>
		public static bool WriteViewControllerScript(string dirPath) {
			// A null or empty directory path is the only case that returns false. Every later
			// failure, such as a missing directory or denied access, surfaces as an exception from
			// Path.Combine or File.WriteAllText rather than as a false result.
			if(dirPath == null || dirPath.Length == 0) {
				return false;
			}
			// Filename is read afresh here, and ae.amy is called again each time the property is
			// read.
			string filePath = Path.Combine(dirPath, Filename);
			// This single indent value is built once and passed to every writer, so each section
			// depends on how the earlier sections called More, Less, OpenBlock and CloseBlock on
			// it.
			Indent indent = new(4, ae.amy(-1438834144));
			// The script is gathered entirely in memory. If any writer throws, File.WriteAllText
			// is never reached, so no file is created and any existing file is left untouched.
			StringBuilder textBlock = new StringBuilder();
			{
				#region Write Script

				// This single call produces the whole script, because WriteParameters reaches
				// every other writer in this class.
				WriteParameters(textBlock, indent);

				#endregion
			}
			// File.WriteAllText creates the file or overwrites it. Running the method twice on the
			// same directory replaces the earlier script instead of appending to it.
			File.WriteAllText(filePath, textBlock.ToString());
			// True is returned only after the write has completed without throwing.
			return true;
		}
		/// <summary>Gets the name of the script file.</summary>
		public static string Filename {
			// There are no fields or caching: the file name comes from ae.amy with a fixed
			// argument on every read.
			get {
				return ae.amy(-1438832193);
			}
		}
		/// <summary>Writes the parameters portion of the script.</summary>
		private static void WriteParameters(StringBuilder textBlock, Indent indent) {
			// The sizing treatment always comes before the mode settings in the output. Swapping
			// these two calls swaps the two sections in the written file.
			WriteSizingTreatment(textBlock, indent);
			WriteModeSettings(textBlock, indent);
		}
		/// <summary>Writes the parameters portion of the script.</summary>
		private static void WriteSizingTreatment(StringBuilder textBlock, Indent indent) {
			// Writes a header and opens a block, writes groups of lines, then opens a nested block
			// near the end. The chain has two OpenBlock(1) calls and two CloseBlock(1) calls, with
			// the last two closing the nested block and the outer one in that order. The More(1)
			// is undone by the Less(1, false). After that Less call the next text is appended
			// directly, without indent.String. Keep that pairing when adding lines.
			textBlock.Append(indent.String).Append(ae.amy(-1438832169)).Append(indent.OpenBlock(1, '{')).Append(indent.String).Append(ae.amy(-1438832132))
			.Append(indent.String).Append(ae.amy(-1438832365))
			.Append(indent.String).Append(ae.amy(-1438832332))

			.Append(indent.String).Append(ae.amy(-1438832342))
			.Append(indent.String).Append(ae.amy(-1438832305))
			.Append(indent.String).Append(ae.amy(-1438832276))

			.Append(indent.String).Append(ae.amy(-1438832504))
			.Append(indent.String).Append(ae.amy(-1438832480))
			.Append(indent.String).Append(ae.amy(-1438832421))
			.Append(indent.String).Append(ae.amy(-1438832385))

			.Append(indent.String).Append(ae.amy(-1438832621))
			.Append(indent.String).Append(ae.amy(-1438832588))
			.Append(indent.String).Append(ae.amy(-1438832557))
			.Append(indent.String).Append(ae.amy(-1438832520))

			.Append(indent.String).Append(ae.amy(-1438831743))
			.Append(indent.String).Append(ae.amy(-1438831701))
			.Append(indent.String).Append(ae.amy(-1438831632)).Append(indent.OpenBlock(1, '{'))
			.Append(indent.String).Append(ae.amy(-1438831855)).Append(indent.More(1))
			.Append(ae.amy(-1438831820))
			.Append(indent.String).Append(ae.amy(-1438831827))
			.Append(indent.String).Append(ae.amy(-1438831795))
			.Append(indent.String).Append(ae.amy(-1438831751))
			.Append(indent.String).Append(ae.amy(-1438831977))
			.Append(indent.Less(1, false))
			.Append(ae.amy(-1438831999))
			.Append(indent.CloseBlock(1, '}'))
			.Append(indent.CloseBlock(1, '}')
			);
		}
		/// <summary>Writes the parameters portion of the script.</summary>
		private static void WriteModeSettings(StringBuilder textBlock, Indent indent) {
			// The leading '\n' is the only raw line break appended in this file, and it separates
			// this section from the sizing block written just before it. The header opens a block
			// and adds one More(1)/Less(1, true) pair before the per-mode content is written.
			textBlock.Append('\n').Append(indent.String).Append(ae.amy(-1438831939)).Append(indent.OpenBlock(1, '{')).Append(indent.String).Append(ae.amy(-1438831934)).Append(indent.String).Append(ae.amy(-1438831875)).Append(indent.More(1))
			.Append(ae.amy(-1438832044))
			.Append(indent.Less(1, true));
			// The Mode 1 lines are written inside the block opened above and before any Mode 3
			// section. Moving this call changes where the Mode 1 content sits within the mode
			// settings.
			WriteMode1Settings(textBlock, indent);
			// All Mode 3 sections follow Mode 1. Their combined text must be complete before the
			// trailer below is appended.
			WriteMode3Settings(textBlock, indent);
			// The trailer reuses the argument -1438837308, which WriteMode3CameraSettings also
			// appends. It then opens a nested block and closes it and the block opened on the
			// header line with two CloseBlock(1) calls. Between them, More(1) is matched by
			// Less(1, false), so the following text has no indent.String before it.
			textBlock.Append(indent.String).Append(ae.amy(-1438837340))

			.Append(indent.String).Append(ae.amy(-1438837308))
			.Append(indent.String).Append(ae.amy(-1438837264))
			.Append(indent.String).Append(ae.amy(-1438837269))
			.Append(indent.String).Append(ae.amy(-1438837491)).Append(indent.OpenBlock(1, '{'))
			.Append(indent.String).Append(ae.amy(-1438837422)).Append(indent.String).Append(ae.amy(-1438837608)).Append(indent.More(1))
			.Append(ae.amy(-1438837586))
			.Append(indent.Less(1, false))
			.Append(ae.amy(-1438837527)).Append(indent.String).Append(ae.amy(-1438837720)).Append(indent.CloseBlock(1, '}'))
			.Append(indent.CloseBlock(1, '}')
			);
		}
		/// <summary>Writes the settings unique to Mode 1.</summary>
		private static void WriteMode1Settings(StringBuilder textBlock, Indent indent) {
			// Only indent.String and text are appended here, with no More, Less or block calls.
			// The section therefore adds lines at the current indentation without nesting. The
			// blank source lines only group the appends and add nothing to the output.
			textBlock.Append(indent.String).Append(ae.amy(-1438837649))

			.Append(indent.String).Append(ae.amy(-1438836862))
			.Append(indent.String).Append(ae.amy(-1438836779))
			.Append(indent.String).Append(ae.amy(-1438836751))

			.Append(indent.String).Append(ae.amy(-1438836963))
			.Append(indent.String).Append(ae.amy(-1438836935))
			.Append(indent.String).Append(ae.amy(-1438836909))

			.Append(indent.String).Append(ae.amy(-1438836915))
			.Append(indent.String).Append(ae.amy(-1438836890))

			.Append(indent.String).Append(ae.amy(-1438837091))
			.Append(indent.String).Append(ae.amy(-1438837111))
			.Append(indent.String).Append(ae.amy(-1438837083))
			.Append(indent.String).Append(ae.amy(-1438837000))

			.Append(indent.String).Append(ae.amy(-1438837223))
			.Append(indent.String).Append(ae.amy(-1438837192))
			.Append(indent.String).Append(ae.amy(-1438837160))
			.Append(indent.String).Append(ae.amy(-1438837150))

			.Append(indent.String).Append(ae.amy(-1438838389))
			.Append(indent.String).Append(ae.amy(-1438838359))
			.Append(indent.String).Append(ae.amy(-1438838281))
			.Append(indent.String).Append(ae.amy(-1438838502))
			.Append(indent.String).Append(ae.amy(-1438838493))
			.Append(indent.String).Append(ae.amy(-1438838438))
			;
		}
		/// <summary>Writes the settings unique to Mode 3.</summary>
		private static void WriteMode3Settings(StringBuilder textBlock, Indent indent) {
			// The nineteen Mode 3 writers run in this fixed order, six camera sections followed by
			// thirteen scene sections, and the output follows that order.
			WriteMode3CameraSettings(textBlock, indent);
			WriteMode3CameraAngleSettings(textBlock, indent);
			WriteMode3CameraPlaneSettings(textBlock, indent);
			WriteMode3CameraMatrixSettings(textBlock, indent);
			WriteMode3CameraRollbackSettings(textBlock, indent);
			WriteMode3CameraSensitivitySettings(textBlock, indent);
			// The scene sections begin here. WriteMode3SceneSettings shares its first three
			// lead-in pieces with the camera sensitivity section just before it.
			WriteMode3SceneSettings(textBlock, indent);
			WriteMode3SceneSpaceSettings(textBlock, indent);
			WriteMode3SceneStyleSettings(textBlock, indent);
			WriteMode3SceneShapeSettings(textBlock, indent);
			WriteMode3SceneSizeSettings(textBlock, indent);
			WriteMode3SceneAnimationSettings(textBlock, indent);
			WriteMode3SceneLightingSettings(textBlock, indent);
			WriteMode3SceneIlluminationSettings(textBlock, indent);
			// The surface and material sections are written next to each other and begin with the
			// same six arguments, so a change to the text for those arguments shows up in both.
			WriteMode3SceneSurfaceSettings(textBlock, indent);
			WriteMode3SceneMaterialSettings(textBlock, indent);
			WriteMode3SceneLayersSettings(textBlock, indent);
			WriteMode3SceneMarkupSettings(textBlock, indent);
			WriteMode3SceneTrackingSettings(textBlock, indent);
		}
		/// <summary>Writes the settings for a Mode 3 camera.</summary>
		private static void WriteMode3CameraSettings(StringBuilder textBlock, Indent indent) {
			// Writes three labelled parts, each made of a header line and a block. The first part
			// reuses -1438837308 from the mode settings trailer, and the second uses
			// CreateSimpleBlock with argument -1438838670, which the sensitivity section also
			// appends.
			textBlock.Append(indent.String).Append(ae.amy(-1438838414))
			.Append(indent.String).Append(ae.amy(-1438838610)).Append(indent.OpenBlock(1, '{'))
			.Append(indent.String).Append(ae.amy(-1438837308)).Append(indent.String).Append(ae.amy(-1438838532)).Append(indent.CloseBlock(2, '}'));

			textBlock.Append(indent.String).Append(ae.amy(-1438838759))
			.Append(indent.String).Append(ae.amy(-1438838697)).Append(indent.CreateSimpleBlock(ae.amy(-1438838670), 2, '{', '}'));

			// More(6) and then More(2) add up to 8. Less(8, true) undoes both in one call before
			// the block is closed. If either More amount changes, the Less amount must change to
			// match.
			textBlock.Append(indent.String).Append(ae.amy(-1438838676))
			.Append(indent.String).Append(ae.amy(-1438837843)).Append(indent.OpenBlock(1, '{'))
			.Append(indent.String).Append(ae.amy(-1438837772)).Append(indent.More(6))
			.Append(ae.amy(-1438837953))
			.Append(indent.String).Append(ae.amy(-1438837938)).Append(indent.More(2))
			.Append(ae.amy(-1438838127))
			.Append(indent.Less(8, true)).Append(indent.CloseBlock(2, '}'));

			// The last part of the camera section, made of a header, a block with one line, and
			// CloseBlock(2).
			textBlock.Append(indent.String).Append(ae.amy(-1438838096))
			.Append(indent.String).Append(ae.amy(-1438838018)).Append(indent.OpenBlock(1, '{'))
			.Append(indent.String).Append(ae.amy(-1438838266)).Append(indent.CloseBlock(2, '}'));
		}
		/// <summary>Writes the camera angle settings for Mode 3.</summary>
		private static void WriteMode3CameraAngleSettings(StringBuilder textBlock, Indent indent) {
			// Appends several segments, each one a More(1) followed by text and a Less(1, ...).
			// The Less calls with false are followed directly by the next text, and those with
			// true by indent.String. The argument -1438835223 after the first More also appears in
			// the camera plane section, and -1438835611 also appears in the camera matrix section.
			textBlock.Append(indent.String).Append(ae.amy(-1438838212))
			.Append(indent.String).Append(ae.amy(-1438835322)).Append(indent.OpenBlock(1, '{'))
			.Append(indent.String).Append(ae.amy(-1438835291)).Append(indent.More(1))

			.Append(ae.amy(-1438835223)).Append(indent.Less(1, true))
			.Append(indent.String).Append(ae.amy(-1438835431)).Append(indent.More(1))
			.Append(ae.amy(-1438835417)).Append(indent.Less(1, false))
			.Append(ae.amy(-1438835388)).Append(indent.More(1))
			.Append(ae.amy(-1438835356)).Append(indent.Less(1, false))
			.Append(ae.amy(-1438835558)).Append(indent.More(1))
			.Append(ae.amy(-1438835526)).Append(indent.Less(1, false))
			.Append(ae.amy(-1438835503)).Append(indent.More(1))
			.Append(ae.amy(-1438835515)).Append(indent.Less(1, true))
			.Append(indent.String).Append(ae.amy(-1438835482))

			.Append(indent.String).Append(ae.amy(-1438835675))
			.Append(indent.String).Append(ae.amy(-1438835611))

			.Append(indent.String).Append(ae.amy(-1438834778))
			.Append(indent.String).Append(ae.amy(-1438834715)).Append(indent.CloseBlock(2, '}'));
		}
		/// <summary>Writes the camera plane settings for Mode 3.</summary>
		private static void WriteMode3CameraPlaneSettings(StringBuilder textBlock, Indent indent) {
			// Has the same opening shape as the camera angle section: text, More(1), the shared
			// argument -1438835223, then Less(1, true). It ends with three plain lines and
			// CloseBlock(2).
			textBlock.Append(indent.String).Append(ae.amy(-1438834909))
			.Append(indent.String).Append(ae.amy(-1438835059)).Append(indent.OpenBlock(1, '{'))
			.Append(indent.String).Append(ae.amy(-1438835030)).Append(indent.More(1))
			.Append(ae.amy(-1438835223)).Append(indent.Less(1, true))
			.Append(indent.String).Append(ae.amy(-1438835174))
			.Append(indent.String).Append(ae.amy(-1438835132))
			.Append(indent.String).Append(ae.amy(-1438836349)).Append(indent.CloseBlock(2, '}'));
		}
		/// <summary>Writes the camera matrix settings for Mode 3.</summary>
		private static void WriteMode3CameraMatrixSettings(StringBuilder textBlock, Indent indent) {
			// Opens with -1438835611, shared with the camera angle section. It then has three
			// one-line blocks from CreateSimpleBlock with level 1, where the camera section uses
			// 2, and an inner block closed with CloseBlock(2) before the section's own
			// CloseBlock(2).
			textBlock.Append(indent.String).Append(ae.amy(-1438836233))
			.Append(indent.String).Append(ae.amy(-1438836443)).Append(indent.OpenBlock(1, '{'))
			.Append(indent.String).Append(ae.amy(-1438835611))
			.Append(indent.String).Append(ae.amy(-1438836416))

			.Append(indent.String).Append(ae.amy(-1438836596))
			.Append(indent.String).Append(ae.amy(-1438836536)).Append(indent.CreateSimpleBlock(ae.amy(-1438836501), 1, '{', '}'))

			.Append(indent.String).Append(ae.amy(-1438836727)).Append(indent.CreateSimpleBlock(ae.amy(-1438836696), 1, '{', '}'))

			.Append(indent.String).Append(ae.amy(-1438836659)).Append(indent.CreateSimpleBlock(ae.amy(-1438836626), 1, '{', '}'))

			.Append(indent.String).Append(ae.amy(-1438835826)).Append(indent.OpenBlock(1, '{'))
			.Append(indent.String).Append(ae.amy(-1438835805))
			.Append(indent.String).Append(ae.amy(-1438835761)).Append(indent.CloseBlock(2, '}'))
			.Append(indent.String).Append(ae.amy(-1438835738))
			.Append(indent.String).Append(ae.amy(-1438835951)).Append(indent.CloseBlock(2, '}'));
		}
		/// <summary>Writes the camera rollback settings for Mode 3.</summary>
		private static void WriteMode3CameraRollbackSettings(StringBuilder textBlock, Indent indent) {
			// The two More(1)/Less pairs use false and then true. The argument -1438835503 between
			// them is also used in the camera angle, scene animation and scene lighting sections.
			textBlock.Append(indent.String).Append(ae.amy(-1438835960))
			.Append(indent.String).Append(ae.amy(-1438835873)).Append(indent.OpenBlock(1, '{'))
			.Append(indent.String).Append(ae.amy(-1438835845))
			.Append(indent.String).Append(ae.amy(-1438836055)).Append(indent.More(1))
			.Append(ae.amy(-1438836021)).Append(indent.Less(1, false))
			.Append(ae.amy(-1438835503)).Append(indent.More(1))
			.Append(ae.amy(-1438835998)).Append(indent.Less(1, true))
			.Append(indent.CloseBlock(2, '}'));
		}
		/// <summary>Writes the camera sensitivity settings for Mode 3.</summary>
		private static void WriteMode3CameraSensitivitySettings(StringBuilder textBlock, Indent indent) {
			// Three More(1)/Less(1, false) pairs are followed by an inner block containing
			// -1438838670 and -1438841634, which is closed with CloseBlock(1) before the section's
			// CloseBlock(2). The three lead-in arguments -1438836131, -1438841429 and -1438841591
			// are repeated by WriteMode3SceneSettings.
			textBlock.Append(indent.String).Append(ae.amy(-1438836196))
			.Append(indent.String).Append(ae.amy(-1438836164)).Append(indent.OpenBlock(1, '{'))
			.Append(indent.String).Append(ae.amy(-1438836131)).Append(indent.More(1))
			.Append(ae.amy(-1438841457))
			.Append(indent.Less(1, false))
			.Append(ae.amy(-1438841429)).Append(indent.More(1))
			.Append(ae.amy(-1438841580))
			.Append(indent.Less(1, false))
			.Append(ae.amy(-1438841591)).Append(indent.More(1))
			.Append(ae.amy(-1438841486))
			.Append(indent.Less(1, false))
			.Append(ae.amy(-1438841705)).Append(indent.OpenBlock(1, '{'))
			.Append(indent.String).Append(ae.amy(-1438838670))
			.Append(indent.String).Append(ae.amy(-1438841634)).Append(indent.CloseBlock(1, '}'))
			.Append(indent.CloseBlock(2, '}'));
		}
		/// <summary>Writes the scene settings for Mode 3.</summary>
		private static void WriteMode3SceneSettings(StringBuilder textBlock, Indent indent) {
			// Repeats the three lead-in arguments of the sensitivity section but appends different
			// text after each one. The More(2) is balanced by Less(2, true), which is followed
			// straight away by an inner block closed with CloseBlock(1).
			textBlock.Append(indent.String).Append(ae.amy(-1438841614))
			.Append(indent.String).Append(ae.amy(-1438841836)).Append(indent.OpenBlock(1, '{'))
			.Append(indent.String).Append(ae.amy(-1438836131)).Append(indent.More(1))
			.Append(ae.amy(-1438841801))
			.Append(indent.Less(1, false))
			.Append(ae.amy(-1438841429)).Append(indent.More(1))
			.Append(ae.amy(-1438841776))
			.Append(indent.Less(1, false))
			.Append(ae.amy(-1438841591)).Append(indent.More(1))
			.Append(ae.amy(-1438841742))
			.Append(indent.Less(1, false))

			.Append(ae.amy(-1438840940)).Append(indent.More(2))
			.Append(ae.amy(-1438840924))
			.Append(indent.String).Append(ae.amy(-1438840864))
			.Append(indent.Less(2, true)).Append(indent.OpenBlock(1, '{'))

			.Append(indent.String).Append(ae.amy(-1438841044))
			.Append(indent.String).Append(ae.amy(-1438841634)).Append(indent.CloseBlock(1, '}'))
			.Append(indent.CloseBlock(2, '}'));
		}
		/// <summary>Writes the scene space settings for Mode 3.</summary>
		private static void WriteMode3SceneSpaceSettings(StringBuilder textBlock, Indent indent) {
			// Shares -1438841156, -1438841151 and the closing -1438841634 with the scene size
			// section. Only the third line differs between the two sections.
			textBlock.Append(indent.String).Append(ae.amy(-1438840971))
			.Append(indent.String).Append(ae.amy(-1438841200)).Append(indent.OpenBlock(1, '{'))
			.Append(indent.String).Append(ae.amy(-1438841156))
			.Append(indent.String).Append(ae.amy(-1438841151))
			.Append(indent.String).Append(ae.amy(-1438841105))

			.Append(indent.String).Append(ae.amy(-1438841634)).Append(indent.CloseBlock(2, '}'));
		}
		/// <summary>Writes the scene style settings for Mode 3.</summary>
		private static void WriteMode3SceneStyleSettings(StringBuilder textBlock, Indent indent) {
			// Six More(1)/Less(1, ...) segments in a row. Only the last uses true, and it is
			// followed by CloseBlock(2) instead of indent.String.
			textBlock.Append(indent.String).Append(ae.amy(-1438841335))
			.Append(indent.String).Append(ae.amy(-1438841224)).Append(indent.OpenBlock(1, '{'))
			.Append(indent.String).Append(ae.amy(-1438842481)).Append(indent.More(1))
			.Append(ae.amy(-1438842457))
			.Append(indent.Less(1, false))
			.Append(ae.amy(-1438842375)).Append(indent.More(1))
			.Append(ae.amy(-1438842598))
			.Append(indent.Less(1, false))
			.Append(ae.amy(-1438842531)).Append(indent.More(1))
			.Append(ae.amy(-1438842498))
			.Append(indent.Less(1, false))
			.Append(ae.amy(-1438842704)).Append(indent.More(1))
			.Append(ae.amy(-1438842667))
			.Append(indent.Less(1, false))
			.Append(ae.amy(-1438842860)).Append(indent.More(1))
			.Append(ae.amy(-1438842871))
			.Append(indent.Less(1, false))
			.Append(ae.amy(-1438842805)).Append(indent.More(1))
			.Append(ae.amy(-1438842772))
			.Append(indent.Less(1, true)).Append(indent.CloseBlock(2, '}'));
		}
		/// <summary>Writes the scene shape settings for Mode 3.</summary>
		private static void WriteMode3SceneShapeSettings(StringBuilder textBlock, Indent indent) {
			// Holds two inner blocks, each with three lines and each closed with CloseBlock(2).
			// The section ends with -1438841634, like most of the scene sections, before its own
			// CloseBlock(2).
			textBlock.Append(indent.String).Append(ae.amy(-1438841937))
			.Append(indent.String).Append(ae.amy(-1438841910)).Append(indent.OpenBlock(1, '{'))
			.Append(indent.String).Append(ae.amy(-1438841880))
			.Append(indent.String).Append(ae.amy(-1438842103))

			.Append(indent.String).Append(ae.amy(-1438842025)).Append(indent.OpenBlock(1, '{'))
			.Append(indent.String).Append(ae.amy(-1438842036))
			.Append(indent.String).Append(ae.amy(-1438842217))
			.Append(indent.String).Append(ae.amy(-1438842178)).Append(indent.CloseBlock(2, '}'))

			.Append(indent.String).Append(ae.amy(-1438842175)).Append(indent.OpenBlock(1, '{'))
			.Append(indent.String).Append(ae.amy(-1438842138))
			.Append(indent.String).Append(ae.amy(-1438842367))
			.Append(indent.String).Append(ae.amy(-1438842328)).Append(indent.CloseBlock(2, '}'))

			.Append(indent.String).Append(ae.amy(-1438842245))

			.Append(indent.String).Append(ae.amy(-1438839422))
			.Append(indent.String).Append(ae.amy(-1438839379))

			.Append(indent.String).Append(ae.amy(-1438841634)).Append(indent.CloseBlock(2, '}'));
		}
		/// <summary>Writes the scene size settings for Mode 3.</summary>
		private static void WriteMode3SceneSizeSettings(StringBuilder textBlock, Indent indent) {
			// Like the scene space section, it differs only in the third line, -1438839502 instead
			// of -1438841105.
			textBlock.Append(indent.String).Append(ae.amy(-1438839307))
			.Append(indent.String).Append(ae.amy(-1438839533)).Append(indent.OpenBlock(1, '{'))
			.Append(indent.String).Append(ae.amy(-1438841156))
			.Append(indent.String).Append(ae.amy(-1438841151))
			.Append(indent.String).Append(ae.amy(-1438839502))
			.Append(indent.String).Append(ae.amy(-1438841634)).Append(indent.CloseBlock(2, '}'));
		}
		/// <summary>Writes the scene animation settings for Mode 3.</summary>
		private static void WriteMode3SceneAnimationSettings(StringBuilder textBlock, Indent indent) {
			// Has two consecutive nested blocks, each with two More(1)/Less pairs using false and
			// then true. The second block is introduced by -1438835503, the same text that comes
			// between those pairs. The first block closes with CloseBlock(1) and the second with
			// CloseBlock(2).
			textBlock.Append(indent.String).Append(ae.amy(-1438839457))
			.Append(indent.String).Append(ae.amy(-1438839449)).Append(indent.OpenBlock(1, '{'))
			.Append(indent.String).Append(ae.amy(-1438839674)).Append(indent.OpenBlock(1, '{'))
			.Append(indent.String).Append(ae.amy(-1438839618)).Append(indent.More(1))
			.Append(ae.amy(-1438839601))
			.Append(indent.Less(1, false))
			.Append(ae.amy(-1438835503)).Append(indent.More(1))
			.Append(ae.amy(-1438839584))
			.Append(indent.Less(1, true)).Append(indent.CloseBlock(1, '}'))
			.Append(indent.String).Append(ae.amy(-1438835503)).Append(indent.OpenBlock(1, '{'))
			.Append(indent.String).Append(ae.amy(-1438839793)).Append(indent.More(1))
			.Append(ae.amy(-1438839601))
			.Append(indent.Less(1, false))
			.Append(ae.amy(-1438835503)).Append(indent.More(1))
			.Append(ae.amy(-1438839715))
			.Append(indent.Less(1, true)).Append(indent.CloseBlock(2, '}'))
			.Append(indent.String).Append(ae.amy(-1438841634)).Append(indent.CloseBlock(2, '}'));
		}
		/// <summary>Writes the scene lighting settings for Mode 3.</summary>
		private static void WriteMode3SceneLightingSettings(StringBuilder textBlock, Indent indent) {
			// Six plain lines, then two inner blocks, each closed with CloseBlock(1). The second
			// block is introduced by the shared argument -1438835503.
			textBlock.Append(indent.String).Append(ae.amy(-1438839687))
			.Append(indent.String).Append(ae.amy(-1438838857)).Append(indent.OpenBlock(1, '{'))
			.Append(indent.String).Append(ae.amy(-1438838871))
			.Append(indent.String).Append(ae.amy(-1438839020))
			.Append(indent.String).Append(ae.amy(-1438838957))
			.Append(indent.String).Append(ae.amy(-1438838930))
			.Append(indent.String).Append(ae.amy(-1438839107))
			.Append(indent.String).Append(ae.amy(-1438839096))
			.Append(indent.String).Append(ae.amy(-1438839291)).Append(indent.OpenBlock(1, '{'))
			.Append(indent.String).Append(ae.amy(-1438839251)).Append(indent.CloseBlock(1, '}'))
			.Append(indent.String).Append(ae.amy(-1438835503)).Append(indent.OpenBlock(1, '{'))
			.Append(indent.String).Append(ae.amy(-1438839184))
			.Append(indent.String).Append(ae.amy(-1438840437)).Append(indent.CloseBlock(1, '}'))
			.Append(indent.CloseBlock(2, '}'));
		}
		/// <summary>Writes the scene illumination settings for Mode 3.</summary>
		private static void WriteMode3SceneIlluminationSettings(StringBuilder textBlock, Indent indent) {
			// A plain section: a header, a block of four lines, and CloseBlock(2), with no More or
			// Less calls.
			textBlock.Append(indent.String).Append(ae.amy(-1438840339))
			.Append(indent.String).Append(ae.amy(-1438840520)).Append(indent.OpenBlock(1, '{'))
			.Append(indent.String).Append(ae.amy(-1438840457))
			.Append(indent.String).Append(ae.amy(-1438840670))
			.Append(indent.String).Append(ae.amy(-1438840631))
			.Append(indent.String).Append(ae.amy(-1438840804)).Append(indent.CloseBlock(2, '}'));
		}
		/// <summary>Writes the scene surface settings for Mode 3.</summary>
		private static void WriteMode3SceneSurfaceSettings(StringBuilder textBlock, Indent indent) {
			// Only plain lines appear inside the block. The first six arguments are the same as
			// those at the start of the scene material section.
			textBlock.Append(indent.String).Append(ae.amy(-1438840797))
			.Append(indent.String).Append(ae.amy(-1438839929)).Append(indent.OpenBlock(1, '{'))
			.Append(indent.String).Append(ae.amy(-1438839896))
			.Append(indent.String).Append(ae.amy(-1438839817))
			.Append(indent.String).Append(ae.amy(-1438840046))
			.Append(indent.String).Append(ae.amy(-1438840015))
			.Append(indent.String).Append(ae.amy(-1438839974))
			.Append(indent.String).Append(ae.amy(-1438839963))
			.Append(indent.String).Append(ae.amy(-1438840190))
			.Append(indent.String).Append(ae.amy(-1438840079))
			.Append(indent.String).Append(ae.amy(-1438840276))
			.Append(indent.String).Append(ae.amy(-1438780008))
			.Append(indent.String).Append(ae.amy(-1438779985))
			.Append(indent.String).Append(ae.amy(-1438779916))
			.Append(indent.String).Append(ae.amy(-1438780133))
			.Append(indent.String).Append(ae.amy(-1438780128))
			.Append(indent.String).Append(ae.amy(-1438780041))
			.Append(indent.String).Append(ae.amy(-1438780259))
			.Append(indent.String).Append(ae.amy(-1438780170))
			.Append(indent.String).Append(ae.amy(-1438780381)).Append(indent.CloseBlock(2, '}'));
		}
		/// <summary>Writes the scene material settings for Mode 3.</summary>
		private static void WriteMode3SceneMaterialSettings(StringBuilder textBlock, Indent indent) {
			// The first six lines match the start of the scene surface section, and six lines of
			// its own follow.
			textBlock.Append(indent.String).Append(ae.amy(-1438779491))
			.Append(indent.String).Append(ae.amy(-1438779408)).Append(indent.OpenBlock(1, '{'))
			.Append(indent.String).Append(ae.amy(-1438839896))
			.Append(indent.String).Append(ae.amy(-1438839817))
			.Append(indent.String).Append(ae.amy(-1438840046))
			.Append(indent.String).Append(ae.amy(-1438840015))
			.Append(indent.String).Append(ae.amy(-1438839974))
			.Append(indent.String).Append(ae.amy(-1438839963))
			.Append(indent.String).Append(ae.amy(-1438779644))
			.Append(indent.String).Append(ae.amy(-1438779607))
			.Append(indent.String).Append(ae.amy(-1438779524))
			.Append(indent.String).Append(ae.amy(-1438779775))
			.Append(indent.String).Append(ae.amy(-1438779692))
			.Append(indent.String).Append(ae.amy(-1438779655)).Append(indent.CloseBlock(2, '}'));
		}
		/// <summary>Writes the scene layers settings for Mode 3.</summary>
		private static void WriteMode3SceneLayersSettings(StringBuilder textBlock, Indent indent) {
			// A block of eight plain lines with no nesting, closed with CloseBlock(2).
			textBlock.Append(indent.String).Append(ae.amy(-1438779892))
			.Append(indent.String).Append(ae.amy(-1438779777)).Append(indent.OpenBlock(1, '{'))
			.Append(indent.String).Append(ae.amy(-1438781056))
			.Append(indent.String).Append(ae.amy(-1438781022))
			.Append(indent.String).Append(ae.amy(-1438780990))
			.Append(indent.String).Append(ae.amy(-1438780949))
			.Append(indent.String).Append(ae.amy(-1438781129))
			.Append(indent.String).Append(ae.amy(-1438781109))
			.Append(indent.String).Append(ae.amy(-1438781281))
			.Append(indent.String).Append(ae.amy(-1438781276)).Append(indent.CloseBlock(2, '}'));
		}
		/// <summary>Writes the scene markup settings for Mode 3.</summary>
		private static void WriteMode3SceneMarkupSettings(StringBuilder textBlock, Indent indent) {
			// A block of four plain lines closed with CloseBlock(2).
			textBlock.Append(indent.String).Append(ae.amy(-1438781194))
			.Append(indent.String).Append(ae.amy(-1438781213)).Append(indent.OpenBlock(1, '{'))
			.Append(indent.String).Append(ae.amy(-1438781435))
			.Append(indent.String).Append(ae.amy(-1438781349))
			.Append(indent.String).Append(ae.amy(-1438781338))
			.Append(indent.String).Append(ae.amy(-1438780486)).Append(indent.CloseBlock(2, '}'));
		}
		/// <summary>Writes the scene tracking settings for Mode 3.</summary>
		private static void WriteMode3SceneTrackingSettings(StringBuilder textBlock, Indent indent) {
			// The last section written for Mode 3. After it, WriteModeSettings appends its trailer
			// text.
			textBlock.Append(indent.String).Append(ae.amy(-1438780442))
			.Append(indent.String).Append(ae.amy(-1438780619)).Append(indent.OpenBlock(1, '{'))
			.Append(indent.String).Append(ae.amy(-1438780631))
			.Append(indent.String).Append(ae.amy(-1438780571))
			.Append(indent.String).Append(ae.amy(-1438780738))
			.Append(indent.String).Append(ae.amy(-1438780724)).Append(indent.CloseBlock(2, '}'));
		}
	}
}
