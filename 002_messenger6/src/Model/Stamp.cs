using System.Windows.Media.Imaging;
using messenger_6.Common;
using Newtonsoft.Json;
using System.Windows;

namespace messenger_6.Model;

/// <summary>
/// Stamp record for the local stamp store; the size defaults to 50 by 30 when none is stored.
/// </summary>
public class Stamp
{
    public int Id { get; set; }
    public string? Name { get; set; }
    public StampType Type { get; set; }
    public string? GeneratedTypeName { get; set; }
    public StampGeneratedType GeneratedType { get; set; }
    public string? CustomString { get; set; }

    public int Width { get; set; } = 50;
    public int Height { get; set; } = 30;

    public string? Filename { get; set; }
    /// <summary>
    /// Thumb filename is built in a convention so
    /// that we don't need to have DB column just for this.
    /// </summary>
    public string ThumbFilename => Filename == null ? "" : Filename + "_thumb";

    public DateTime Created { get; set; }
    public DateTime LastUsed { get; set; }
    public int TimesUsed { get; set; }
    public bool Bold { get; set; }
    public bool Italic { get; set; }
    public bool StrikeThrough { get; set; }
    public string? FontColor { get; set; }
    public string? FontName { get; set; }
    public int FontSize { get; set; }
    public int BorderWidth { get; set; }
    public string? BorderColor { get; set; }

    /// <summary>
    /// BitmapImage can't be created in another thread, causing memory leaks
    /// so they have to have a separate 'BitmapSource' field.
    /// This only applies to items created in the background thread
    /// </summary>
    public BitmapSource? ImageSource { get; set; }

    public BitmapImage? Image { get; set; }
    public BitmapImage? ThumbnailImage { get; set; }

    /// <summary>
    /// A path relative to the stamps folder, joined with a backslash, whereas Signature builds a
    /// full path with "/".
    /// </summary>
    public string? ThumbnailPath => Constants.StampsFolderName + "\\" + ThumbFilename + ".png";
    public string? ImagePath { get; set; }

   /// <summary>
   /// Computed for display only and left out of Newtonsoft JSON output.
   /// </summary>
   [JsonIgnore]
   public string StampDisplayText { set; get; }
}
