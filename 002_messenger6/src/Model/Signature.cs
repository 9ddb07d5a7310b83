/*
 * Signature record with size, usage counts, text, font, in-memory images and derived file paths.
 * ThumbnailPath calls SignatureDirectoryPath, which creates the DocumentData folder when missing,
 * so reading that property can touch the file system.
 */
using System.IO;
using System.Windows.Media.Imaging;
using messenger_6.Common;


namespace messenger_6.Model;

public class Signature
{

    /// <summary>
    /// Requires App.Current to be initialised, since its FileUtility is copied here at
    /// construction.
    /// </summary>
    public Signature() 
    {
        FileUtility = App.Current.FileUtility;
    }
    public int Id { get; set; }
    public string? Name { get; set; }
    public int Width { get; set; }
    public int Height { get; set; }
    public DateTime Created { get; set; }
    public DateTime LastUsed { get; set; }
    public int TimesUsed { get; set; }


    public string? Filename { get; set; }
    /// <summary>
    /// Thumb filename is built in a convention so
    /// that we don't need to have DB column just for this.
    /// </summary>
    public string ThumbFilename
    {
        get
        {
            // Example: Filename "sig1" gives "sig1_thumb" and a ThumbnailPath ending in
            // "/sig1_thumb.png"; a null Filename gives "", so the path ends in "/.png".
            if (Filename is not null)
                return Filename + "_thumb";
            return "";
        }
    }

    public SignatureType Type { get; set; }
    public string SignatureText { get; set; }
    public string? SignatureFont { get; set; }

    public BitmapImage? Image { get; set; }
    public BitmapImage? ThumbnailImage { get; set; }

    public string? ThumbnailPath => SignatureDirectoryPath() + "/" + ThumbFilename + ".png";
    public string? ImagePath { get; set; }
    public FileUtility FileUtility { get; set; }

    public string SignatureDirectoryPath()
    {

        var signatureFolderPath = Constants.DocumentData;
        if (FileUtility.DirectoryExists(signatureFolderPath) == false)
            FileUtility.CreateDirectory(signatureFolderPath);

        return signatureFolderPath;

    }
}
