/*
 * Writes a settings script into a folder. Settings holds rendering, camera, input-key, axis and
 * grid options, and WriteSettingsScript renders them through AppendSettings into a StringBuilder
 * before writing the text to Filename inside the target folder. AppendSettings emits one line per
 * option, each starting with the shared indent text, all wrapped in an opening and a closing block
 * from Indent. Every literal text, number format and the file name come from am.bkj, and booleans
 * are written in lower case.
 */
using System.IO;
using System.Text;

namespace WebAlvetor.ABCpdf14.Internal.WebGL
{
    static class CreateSettingsJS
    {
        /// <summary>
        /// This is a mutable value type passed by readonly reference. Only the constructor that
        /// takes a background colour sets defaults, so default(Settings) leaves the key strings
        /// null.
        /// </summary>
        public struct Settings
        {
            /// <summary>
            /// Every flag starts off. The field of view is 45, clipping runs from 1 to 10000, the
            /// view distance is 1200, the wheel step is 50, and the axis and grid scales are 1.0.
            /// Key strings start empty, and AppendSettings writes an empty key as a fixed text.
            /// </summary>
            public Settings(in VertexColor backgroundColor)
            {
                Wireframe = false;
                BackfaceCulling = false;
                EnableDepthSorting = false;
                AllowQWEASDRotation = false;
                GridColor = null!;
                BackgroundColor = backgroundColor;
                EnableTransparency = false;
                OrthoView = false;
                FieldOfView = 45;
                NearClip = 1;
                FarClip = 10000;
                ViewDistance = 1200;
                DynamicView = false;
                MouseWheelZoom = false;
                MouseWheelIncrement = 50;
                MoveKey = string.Empty;
                ZoomKey = string.Empty;
                ResetKey = string.Empty;
                ModelRotateKey = string.Empty;
                ShowAxis = false;
                AxisScale = 1.0;
                ShowGrid = false;
                GridScale = 1.0;
            }
            public VertexColor BackgroundColor;
            public bool EnableTransparency;
            public bool Wireframe;
            public bool BackfaceCulling;
            public bool EnableDepthSorting;
            public bool OrthoView;
            public double FieldOfView;
            public double NearClip;
            public double FarClip;
            public double ViewDistance;
            public bool DynamicView;
            public bool MouseWheelZoom;
            public double MouseWheelIncrement;
            public string MoveKey;
            public string ZoomKey;
            public string ResetKey;
            public string ModelRotateKey;
            public bool AllowQWEASDRotation;
            public bool ShowAxis;
            public double AxisScale;
            public bool ShowGrid;
            public double GridScale;
            /// <summary>
            /// This must hold a value before writing, because AppendSettings reads its R, G and B
            /// components.
            /// </summary>
            public VertexColor GridColor;
        }

        /// <summary>
        /// Returns false without touching the disk for a null or empty folder. Otherwise it builds
        /// the whole text in memory and writes it in one File.WriteAllText call, which replaces any
        /// existing file with that name. IO exceptions reach the caller.
        /// </summary>
        public static bool WriteSettingsScript(string targetFolder, in Settings settings)
        {
            if (targetFolder == null || targetFolder.Length == 0) return false;
            string path = Path.Combine(targetFolder, Filename);
            // A single Indent value is created here and passed by readonly reference; each line
            // written in AppendSettings is prefixed with its String.
            var indent = Indent.Default;
            var sb = new System.Text.StringBuilder();
            AppendSettings(sb, in indent, in settings);
            File.WriteAllText(path, sb.ToString());
            return true;
        }

        public static string Filename { get => am.bkj(1512626845); }

        static void AppendSettings(StringBuilder sb, in Indent indent, in Settings settings)
        {
            // The first line is the indent, a header text and indent.OpenBlock(1, '{'); the
            // indent.CloseBlock(2, '}') at the end of the method pairs with it.
            sb.Append(indent.String).Append(am.bkj(1512626787)).Append(indent.OpenBlock(1, '{'));
            // An empty key becomes one fixed text, while a non-empty key is wrapped between two
            // copies of the same delimiter text. MoveKey and the other keys must not be null,
            // since their Length is read.
            string movKey = settings.MoveKey.Length == 0 ? am.bkj(1512626755) : am.bkj(1512982719) + settings.MoveKey + am.bkj(1512982719);
            string zoomKey = settings.ZoomKey.Length == 0 ? am.bkj(1512626755) : am.bkj(1512982719) + settings.ZoomKey + am.bkj(1512982719);
            string resetKey = settings.ResetKey.Length == 0 ? am.bkj(1512626755) : am.bkj(1512982719) + settings.ResetKey + am.bkj(1512982719);
            string moRotKey = settings.ModelRotateKey.Length == 0 ? am.bkj(1512626755) : am.bkj(1512982719) + settings.ModelRotateKey + am.bkj(1512982719);

            // Each option line is the indent, a label, the value and a terminator text, and colour
            // components are joined by a separator text. Numbers use a format string from am.bkj,
            // but AxisScale and GridScale use a different format and are lower-cased as well.
            // Booleans come out as "true" or "false" because bool.ToString gives "True" or "False"
            // and ToLower follows. The last ten appends add fixed lines that carry no settings
            // value.
            sb.Append(indent.String).Append(am.bkj(1512626776)).Append(settings.BackgroundColor.R.ToString(am.bkj(1512626747))).Append(am.bkj(1512983197)).Append(settings.BackgroundColor.G.ToString(am.bkj(1512626747))).Append(am.bkj(1512983197)).Append(settings.BackgroundColor.B.ToString(am.bkj(1512626747))).Append(am.bkj(1512626742))
            .Append(indent.String).Append(am.bkj(1512626700)).Append(settings.EnableTransparency.ToString().ToLower()).Append(am.bkj(1512627181))
            .Append(indent.String).Append(am.bkj(1512627194)).Append(settings.Wireframe.ToString().ToLower()).Append(am.bkj(1512627181))
            .Append(indent.String).Append(am.bkj(1512627138)).Append(settings.BackfaceCulling.ToString().ToLower()).Append(am.bkj(1512627181))
            .Append(indent.String).Append(am.bkj(1512627116)).Append(settings.EnableDepthSorting.ToString().ToLower()).Append(am.bkj(1512627181))
            .Append(indent.String).Append(am.bkj(1512627085)).Append(settings.OrthoView.ToString().ToLower()).Append(am.bkj(1512627181))
            .Append(indent.String).Append(am.bkj(1512627093)).Append(settings.FieldOfView.ToString(am.bkj(1512626747))).Append(am.bkj(1512627181))
            .Append(indent.String).Append(am.bkj(1512627017)).Append(settings.NearClip.ToString(am.bkj(1512626747))).Append(am.bkj(1512627181))
            .Append(indent.String).Append(am.bkj(1512627024)).Append(settings.FarClip.ToString(am.bkj(1512626747))).Append(am.bkj(1512627181))
            .Append(indent.String).Append(am.bkj(1512627002)).Append(settings.ViewDistance.ToString(am.bkj(1512626747))).Append(am.bkj(1512627181))
            .Append(indent.String).Append(am.bkj(1512626968)).Append(settings.DynamicView.ToString().ToLower()).Append(am.bkj(1512627181))
            .Append(indent.String).Append(am.bkj(1512626427)).Append(settings.MouseWheelZoom.ToString().ToLower()).Append(am.bkj(1512627181))
            .Append(indent.String).Append(am.bkj(1512626393)).Append(settings.MouseWheelIncrement.ToString(am.bkj(1512626747))).Append(am.bkj(1512627181))
            .Append(indent.String).Append(am.bkj(1512626367)).Append(movKey).Append(am.bkj(1512627181))
            .Append(indent.String).Append(am.bkj(1512626305)).Append(zoomKey).Append(am.bkj(1512627181))
            .Append(indent.String).Append(am.bkj(1512626283)).Append(resetKey).Append(am.bkj(1512627181))
            .Append(indent.String).Append(am.bkj(1512626290)).Append(moRotKey).Append(am.bkj(1512627181))
            .Append(indent.String).Append(am.bkj(1512626271)).Append(settings.AllowQWEASDRotation.ToString().ToLower()).Append(am.bkj(1512627181))
            .Append(indent.String).Append(am.bkj(1512626237)).Append(settings.ShowAxis.ToString().ToLower()).Append(am.bkj(1512627181))
            .Append(indent.String).Append(am.bkj(1512626180)).Append(settings.AxisScale.ToString(am.bkj(1512794619)).ToLower()).Append(am.bkj(1512627181))
            .Append(indent.String).Append(am.bkj(1512626668)).Append(settings.ShowGrid.ToString().ToLower()).Append(am.bkj(1512627181))
            .Append(indent.String).Append(am.bkj(1512626679)).Append(settings.GridScale.ToString(am.bkj(1512794619)).ToLower()).Append(am.bkj(1512627181))
            .Append(indent.String).Append(am.bkj(1512626655)).Append(settings.GridColor.R.ToString(am.bkj(1512626747))).Append(am.bkj(1512983197)).Append(settings.GridColor.G.ToString(am.bkj(1512626747))).Append(am.bkj(1512983197)).Append(settings.GridColor.B.ToString(am.bkj(1512626747))).Append(am.bkj(1512626742))
            .Append(indent.String).Append(am.bkj(1512626596))
            .Append(indent.String).Append(am.bkj(1512626565))
            .Append(indent.String).Append(am.bkj(1512626551))
            .Append(indent.String).Append(am.bkj(1512626518))
            .Append(indent.String).Append(am.bkj(1512626486))
            .Append(indent.String).Append(am.bkj(1512626452))
            .Append(indent.String).Append(am.bkj(1512627915))
            .Append(indent.String).Append(am.bkj(1512627902))
            .Append(indent.String).Append(am.bkj(1512627817))
            .Append(indent.String).Append(am.bkj(1512627800));
            // Closes the block that was opened on the first line of this method.
            sb.Append(indent.CloseBlock(2, '}'));
        }
    }
}
