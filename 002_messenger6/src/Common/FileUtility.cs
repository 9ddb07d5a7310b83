/*
 * Wraps file-system, zip, JSON, image and registry work for the application, catching most
 * exceptions, logging them through an optional log helper and reporting false, null, -1, 0 or an
 * empty string instead of throwing. Document-folder paths are built from the executable name given
 * to the constructor, while temporary items go under a fixed subfolder of the system temp
 * directory. Timestamp-based temporary folder and file names are made unique under one shared
 * lock, and issued file names are remembered for the life of the instance. Thumbnail saving scales
 * an image into a fixed stamp bitmap and then hands it to the PNG writer.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net.Http;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using messenger_6_logging;
using Microsoft.Win32;
using Newtonsoft.Json;

namespace messenger_6.Common
{
    /// <summary>
    /// Beyond its configuration, an instance holds only two locks and the list of file names it has
    /// issued, so sharing one instance is what keeps generated names unique across callers.
    /// </summary>
    public class FileUtility
    {
        /// <summary>
        /// Taken from the running App in the default constructor and left null in command-line
        /// mode, which is why every log call uses the null-conditional operator and errors then go
        /// unlogged.
        /// </summary>
        private readonly LogHelper logHelper;
        private readonly string applicationExeName;
        private bool isLoggingDisabled;
        /// <summary>
        /// Guards both temp-folder creation and unique file-name generation, so two threads cannot
        /// receive the same path.
        /// </summary>
        private readonly object lockObject = new object();
        /// <summary>
        /// Holds every path returned by GetUniqueFileName for the instance's lifetime, so a name is
        /// not issued twice even before the caller has created its file.
        /// </summary>
        private readonly List<string> uniqueFileNames = new List<string>();
        /// <summary>
        /// Taken only around zip extraction, so at most one extraction per instance runs at a time.
        /// </summary>
        private object balanceLock = new object();

        /// <summary>
        /// Requires App.Current to be the application's App with its LogHelper available.
        /// </summary>
        public FileUtility(string exeName = "zenbeRex Messenger")
        {
            applicationExeName = exeName;
            logHelper = App.Current.LogHelper;
        }

        /// <summary>
        /// For command-line use: no App instance is touched, so logHelper stays null.
        /// </summary>
        public FileUtility(bool iscmd, string exeName = "zenbeRex Messenger")
        {
            if (iscmd)
            {
                applicationExeName = exeName;
                isLoggingDisabled = true;
            }
        }

        /// <summary>
        /// Gets a path to a temparary folder. User of folder is responsibe for to delete file after done.
        /// </summary>
        public string TempFolderPath => Path.Combine(MessengerTempFolder, DateTime.Now.ToString("o").Replace(":", "."));

        /// <summary>
        /// Per-user documents folder joined with the executable name, for example
        /// Documents\&lt;exeName&gt;.
        /// </summary>
        public string CommonData =>
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), applicationExeName);

        /// <summary>
        /// Same layout as CommonData but under the machine-wide public documents folder, so it is
        /// shared by all users.
        /// </summary>
        public string CommonDefaultFolderPath => Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.CommonDocuments),
            applicationExeName);

        public string CommonDefaultSettingsFilePath => Path.Combine(CommonDefaultFolderPath, Constants.SettingsFilePath);
        
        /// <summary>
        /// Rooted at Constants.DocumentData and independent of the executable name passed to the
        /// constructor.
        /// </summary>
        public string ZenbeRexCostRecoverySettingsFilePath => Path.Combine(Constants.DocumentData, "Settings", "zenbeRexCostRecoverySettings.json");
        
        public string ZenbeRexCostRecoveryDataFilePath => Path.Combine(Constants.DocumentData, "Settings", "zenbeRexCostRecoveryData.json");

        private string AssemblyPath => AppDomain.CurrentDomain.BaseDirectory;

        /// <summary>
        /// Only a path; it is created on demand, for example by GetUniqueTempPath through
        /// Directory.CreateDirectory, which also creates missing parents.
        /// </summary>
        public string MessengerTempFolder => Path.Combine(Path.GetTempPath(), "MessengerTemp");

        /// <summary>
        /// Deletes only files directly inside the temp folder; subfolders such as those from
        /// GetUniqueTempPath remain. A missing folder or a locked file throws, and the first
        /// failure ends the loop, leaving later files in place.
        /// </summary>
        public void ClearMessageTempFolder()
        {
            try
            {
                // Writes to the console rather than logHelper, so messages appear in command-line
                // mode as well.
                Console.WriteLine("Going to delete files from temp folder ");
                DirectoryInfo directoryInfo = new DirectoryInfo(MessengerTempFolder);
                foreach (FileInfo file in directoryInfo.GetFiles())
                {
                    file.Delete();
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Failed to Delete file from temp folder ," + ex.Message);
            }
        }

        /// <summary>
        /// Attempts to unzip file previously zipped.
        /// </summary>
        /// <returns>boolean of success or failure</returns>
        public bool UnZipFileToFolder(string fileToUnzipPath, string destinationFolderPath)
        {
            try
            {
                lock (balanceLock)
                {
                    // ExtractToDirectory throws when an entry's target file already exists, which
                    // ends in the catch and a false result.
                    ZipFile.ExtractToDirectory(fileToUnzipPath, destinationFolderPath);
                }
            }
            catch (Exception exception)
            {
                logHelper?.WriteException(exception, ErrorSeverity.Error);
                return false;
            }

            return true;
        }
        /// <summary>
        /// Zips a specified folder to zip file
        /// </summary>
        /// <returns>boolean of success or failure</returns>
        public bool ZipFolderToFile(string folderToZipPath, string zipFilePath)
        {
            try
            {
                // The old archive is removed first because CreateFromDirectory throws when the
                // destination exists; if that delete fails, the create throws and false is
                // returned.
                if (FileExists(zipFilePath))
                {
                    DeleteFile(zipFilePath);
                }

                ZipFile.CreateFromDirectory(folderToZipPath, zipFilePath);
            }
            catch (Exception exception)
            {
                logHelper?.WriteException(exception, ErrorSeverity.Error);
                return false;
            }

            return true;
        }

        public bool WriteObjectToFileAsJson(object jsonObject, string filePath)
        {
            try
            {
                // Uses Newtonsoft's default settings, and WriteAllText replaces any existing file
                // content.
                var json = JsonConvert.SerializeObject(jsonObject);
                File.WriteAllText(filePath, json);
            }
            catch (Exception ex)
            {
                logHelper?.WriteException(ex, ErrorSeverity.Error);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Unlike WriteObjectToFileAsJson, serialization errors propagate to the caller.
        /// </summary>
        public string SerializeToJson(object obj)
        {
            return JsonConvert.SerializeObject(obj);
        }

        /// <summary>
        /// The stamp is always 90x40 at 96 dpi, an aspect ratio of 2.25; the image is scaled to
        /// fill one side and centred on the other. The method returns whether the file was
        /// written.
        /// </summary>
        public bool SaveStampThumbnail(string imageFile, string thumbFileName)
        {
            try
            {
                var stampSize = new Size(90, 40);
                var bitmapImage = new BitmapImage(new Uri(imageFile));

                // Width over height in device-independent units; a 400x100 source gives 4.0,
                // compared with the stamp's 2.25.
                var sourceImageAspectRatio = bitmapImage.Width / bitmapImage.Height;
                var stampImageAspectRatio = stampSize.Width / stampSize.Height;

                double w, h;
                var x = 0;
                var y = 0;

                // A near-square source, for example 100x100, gets h = w = 40 and x = (90 - 40) / 2
                // = 25, leaving empty bands left and right.
                if (0.95 <= sourceImageAspectRatio && sourceImageAspectRatio <= 1.05)
                {
                    // Square image - resize to height while preserving aspect ratio
                    h = stampSize.Height;
                    w = h;
                    x = Convert.ToInt32((stampSize.Width - w) / 2);
                }
                else if (sourceImageAspectRatio > stampImageAspectRatio)
                {
                    // source image "wider" than stamp - resize to height
                    h = stampSize.Height;
                    // Example: a 400x100 source gives w = 40 / 100 * 400 = 160 and x = (90 - 160)
                    // / 2 = -35, so the image overhangs both sides equally and the bitmap bounds
                    // crop it.
                    w = Convert.ToInt32(h / bitmapImage.Height * bitmapImage.Width);

                    x = Convert.ToInt32((stampSize.Width - w) / 2);
                }
                else
                {
                    // source image is "taller" than stamp - resize to width
                    w = stampSize.Width;
                    // Example: a 150x100 source (ratio 1.5) gives w = 90, h = 90 / 150 * 100 = 60
                    // and y = (40 - 60) / 2 = -10, cropping top and bottom.
                    h = Convert.ToInt32(w / bitmapImage.Width * bitmapImage.Height);

                    y = Convert.ToInt32((stampSize.Height - h) / 2);
                }

                // At 96 dpi one device-independent unit is one pixel, so the bitmap is exactly
                // 90x40 pixels.
                var resizedStamp = new RenderTargetBitmap((int)stampSize.Width, (int)stampSize.Height, 96, 96,
                    PixelFormats.Default);

                var group = new DrawingVisual();
                // The drawing is committed when the context is disposed, which must happen before
                // Render below.
                using (DrawingContext dc = group.RenderOpen())
                {
                    // Draw background transparent
                    dc.DrawRectangle(Brushes.Transparent, null, new Rect(0, 0, w, h));
                    // Draw resized image over background
                    dc.DrawImage(bitmapImage, new Rect(x, y, w, h));
                }

                // Render the drawing into the stamp bitmap
                resizedStamp.Render(group);
                // thumbFileName must end in .png, otherwise nothing is written and false is
                // returned.
                return WriteImageToFile(resizedStamp, thumbFileName);
            }
            catch (Exception exception)
            {
                logHelper?.WriteException(exception, ErrorSeverity.Critical);
            }

            // Reached only after an exception has been logged.
            return false;
        }

        /// <summary>
        /// Only the ".png" extension, in any letter case, gets an encoder; with any other extension
        /// no file is written and false is returned.
        /// </summary>
        public bool WriteImageToFile(BitmapSource image, string imageFilename)
        {
            try
            {
                var fileExtension = Path.GetExtension(imageFilename);

                if (!string.Equals(fileExtension, ".png", StringComparison.OrdinalIgnoreCase))
                {
                    return false;
                }

                // FileMode.Create truncates an existing file of the same name.
                using (var fileStream = new FileStream(imageFilename, FileMode.Create))
                {
                    BitmapEncoder encoder = null;

                    if (string.Equals(fileExtension, ".png", StringComparison.OrdinalIgnoreCase))
                    {
                        encoder = new PngBitmapEncoder();
                    }

                    if (encoder != null)
                    {
                        // The source is wrapped as the single frame of the PNG.
                        encoder.Frames.Add(BitmapFrame.Create(image));
                        encoder.Save(fileStream);
                        fileStream.Close();
                        fileStream.Dispose();
                        encoder.Frames.Clear();
                    }
                }

                return true;
            }
            catch (Exception exeption)
            {
                logHelper?.WriteException(exeption, ErrorSeverity.Error);
                return false;
            }
        }

        /// <summary>
        /// Accepts an extension with or without its dot, removes every dot, maps jpg to jpeg and
        /// tif to tiff, then matches a public property of ImageFormat by name ignoring case.
        /// Example: ".JPG" becomes "JPG", then "jpeg", which matches ImageFormat.Jpeg; an unknown
        /// name gives null, and a null extension throws inside the try and also yields null.
        /// </summary>
        public ImageFormat GetImageFormat(string extension)
        {
            try
            {
                if (extension.Contains("."))
                {
                    extension = extension.Replace(".", "");
                }

                ImageFormat imageFormat = null;

                if (extension.Equals("jpg", StringComparison.InvariantCultureIgnoreCase))
                {
                    extension = "jpeg";
                }

                if (extension.Equals("tif", StringComparison.InvariantCultureIgnoreCase))
                {
                    extension = "tiff";
                }

                var fileInfo = typeof(ImageFormat).GetProperties()
                    .FirstOrDefault(p => p.Name.Equals(extension, StringComparison.InvariantCultureIgnoreCase));

                if (fileInfo != default(System.Reflection.PropertyInfo))
                {
                    // The format properties are static, so the target argument is ignored by
                    // GetValue.
                    imageFormat = fileInfo.GetValue(fileInfo) as ImageFormat;
                }

                return imageFormat;
            }

            catch (Exception exeption)
            {
                logHelper?.WriteException(exeption, ErrorSeverity.Error);

                return null;
            }
        }

        /// <summary>
        /// Returns null for a null, empty or missing path. With isImporting the bitmap is built
        /// from the file URI; otherwise the file's bytes are copied into memory and decoded from
        /// there.
        /// </summary>
        public BitmapImage ImageFromFile(string imageFilename, bool isImporting = true)
        {
            try
            {
                if (string.IsNullOrEmpty(imageFilename) || !FileExists(imageFilename))
                {
                    return null;
                }

                if (isImporting)
                {
                    return new BitmapImage(new Uri(imageFilename, UriKind.RelativeOrAbsolute));
                }

                // The stream is not disposed because the bitmap decodes from it as its
                // StreamSource.
                var stream = new MemoryStream();
                var viewBitmap = new BitmapImage();
                var bytes = File.ReadAllBytes(imageFilename);
                stream.Write(bytes, 0, bytes.Length);
                // Rewinding is required; after Write the position sits at the end and the decoder
                // would read nothing.
                stream.Position = 0;
                viewBitmap.BeginInit();
                viewBitmap.StreamSource = stream;
                viewBitmap.EndInit();

                return viewBitmap;
            }
            catch (Exception exception)
            {
                logHelper?.WriteException(exception, ErrorSeverity.Critical);
            }

            return null;
        }

        /// <summary>
        /// Checks to see if file exists containing given filename.
        /// </summary>
        /// <returns>boolean value if file exists</returns>
        public bool FileExists(string filenameToTest)
        {
            return File.Exists(filenameToTest);
        }

        public bool CopyFile(string fromFilePath, string toFilePath, bool overwriteExisting = true)
        {
            try
            {
                // Overwrites the destination by default; pass false to fail when it already
                // exists.
                File.Copy(fromFilePath, toFilePath, overwriteExisting);
            }

            catch (Exception exception)
            {
                logHelper?.WriteError("Failed Copy file" + fromFilePath + "To" + toFilePath, ErrorSeverity.Error);
                logHelper?.WriteException(exception, ErrorSeverity.Error);

                return false;
            }

            return true;
        }

        public bool DeleteFile(string filePath)
        {
            try
            {
                File.Delete(filePath);
            }
            catch (Exception exception)
            {
                logHelper?.WriteException(exception, ErrorSeverity.Error);
                return false;
            }

            return true;
        }

        public bool CreateFile(string filePath)
        {
            try
            {
                // File.Create returns an open stream; disposing it at once releases the handle,
                // leaving an empty file, or truncating an existing one to zero bytes.
                File.Create(filePath).Dispose();
            }
            catch (Exception exception)
            {
                logHelper?.WriteException(exception, ErrorSeverity.Error);

                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns -1 for a null or empty path and on any error, such as a missing file, so a
        /// genuine 0-byte file stays distinguishable.
        /// </summary>
        public long FileSize(string pathToFile)
        {
            try
            {
                if (string.IsNullOrEmpty(pathToFile))
                {
                    return -1;
                }

                return new FileInfo(pathToFile).Length;
            }
            catch (Exception exception)
            {
                logHelper?.WriteException(exception, ErrorSeverity.Error);
            }

            return -1;
        }

        /// <summary>
        /// Returns an empty string for a missing file or for any non-IO failure. An IOException,
        /// such as a file held open by another process, is logged and the read tried again after
        /// a short wait, up to three attempts, before an empty string is returned.
        /// </summary>
        public string StringContentFromFile(string filename)
        {
            if (!FileExists(filename))
            {
                return string.Empty;
            }

            // Only IOException keeps the loop going; three in a row cost about 300 ms of sleeping
            // and three log entries before the empty result.
            var tryCount = 0;

            while (tryCount < 3)
            {
                try
                {
                    string content = File.ReadAllText(filename);

                    return content;
                }
                catch (IOException ex)
                {
                    logHelper?.WriteException(ex, ErrorSeverity.Error);
                    tryCount++;
                    System.Threading.Thread.Sleep(100);
                    continue;
                }
                catch (Exception exeption)
                {
                    logHelper?.WriteException(exeption, ErrorSeverity.Critical);
                    break;
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Paths starting with "http", which includes https URLs, are downloaded; anything else is
        /// copied into the temp folder under its own file name, replacing an earlier copy of the
        /// same name.
        /// </summary>
        public string CopyFileToTemp(string filePath)
        {
            string tempFilePath = MessengerTempFolder;

            if (!filePath.StartsWith("http"))
            {
                tempFilePath = Path.Combine(tempFilePath, Path.GetFileName(filePath));
                CopyFile(filePath, tempFilePath);

                return tempFilePath;
            }

            // Downloads are named by the current timestamp in round-trip format, with colons
            // turned into dots because Windows file names cannot contain colons, plus the
            // extension taken from the URL.
            tempFilePath = Path.Combine(tempFilePath,
                DateTime.Now.ToString("o").Replace(":", ".") + Path.GetExtension(filePath)
            );

            var finalFilePath = tempFilePath;

            var client = new HttpClient { BaseAddress = new Uri(filePath) };
            var request = new HttpRequestMessage
            {
                RequestUri = new Uri(client.BaseAddress.ToString()), Method = HttpMethod.Get
            };

            // Result blocks the calling thread until the response arrives; when the status is not
            // a success code, nothing is written at the returned path.
            var response = client.SendAsync(request);

            if (response.Result.IsSuccessStatusCode)
            {
                var imageStream = response.Result.Content.ReadAsStreamAsync();
                using (var fileStream = new FileStream(finalFilePath, FileMode.Create))
                {
                    imageStream.Result.CopyTo(fileStream);
                }
            }

            return finalFilePath;
        }

        /// <summary>
        /// Builds a timestamped folder under the temp folder, regenerating the timestamp until no
        /// such folder exists, and creates it while still holding the lock so a concurrent caller
        /// sees it as taken. The caller must delete it afterwards, for example through
        /// DeleteTempFilesAndFolders.
        /// </summary>
        public string GetUniqueTempPath()
        {
            var tempPath = string.Empty;

            lock (lockObject)
            {
                tempPath = TempFolderPath;

                while (DirectoryExists(tempPath))
                {
                    tempPath = TempFolderPath;
                }

                CreateDirectory(tempPath);
            }

            return tempPath;
        }

        /// <summary>
        /// Without recursive, a non-empty directory makes Directory.Delete throw, which is logged
        /// and reported as false.
        /// </summary>
        public bool DeleteDirectory(string dirPath, bool recursive = false)
        {
            try
            {
                Directory.Delete(dirPath, recursive);
            }
            catch (Exception exception)
            {
                logHelper?.WriteException(exception, ErrorSeverity.Error);

                return false;
            }

            return true;
        }

        public bool CreateDirectory(string dirPath)
        {
            try
            {
                Directory.CreateDirectory(dirPath);
            }
            catch (Exception exception)
            {
                logHelper?.WriteException(exception, ErrorSeverity.Error);

                return false;
            }

            return true;
        }

        public DirectoryInfo GetDirectoryInfo(string directoryPath)
        {
            return new DirectoryInfo(directoryPath);
        }

        public bool DirectoryExists(string directoryPath)
        {
            return Directory.Exists(directoryPath);
        }

        public string GetDirectoryName(string filename)
        {
            return Path.GetDirectoryName(filename);
        }

        /// <summary>
        /// The extension is appended directly, so it should include its leading dot. With fileName
        /// "report" and ".pdf", candidates run report.pdf, report.1.pdf, report.2.pdf until one is
        /// neither issued nor on disk; without a fileName the timestamp is regenerated until it is
        /// free.
        /// </summary>
        public string GetUniqueFileName(string directoryLocation, string extension, string fileName = "")
        {
            var i = 1;

            lock (lockObject)
            {
                var uniqueFileName =
                    Path.Combine(directoryLocation,
                        (string.IsNullOrEmpty(fileName) ? DateTime.Now.ToString("o").Replace(":", ".") : fileName) +
                        extension);

                while (uniqueFileNames.Contains(uniqueFileName) || FileExists(uniqueFileName))
                {
                    if (string.IsNullOrEmpty(fileName))
                    {
                        uniqueFileName = Path.Combine(directoryLocation,
                            DateTime.Now.ToString("o").Replace(":", ".") + extension);
                    }
                    else
                    {
                        uniqueFileName = Path.Combine(directoryLocation, fileName + "." + i + extension);
                        ++i;
                    }
                }

                // Recorded so later calls on this instance skip the name even if the caller has
                // not yet created the file.
                uniqueFileNames.Add(uniqueFileName);

                return uniqueFileName;
            }
        }

        public void DeleteTempFilesAndFolders(List<string> tempPathList)
        {
            try
            {
                if (tempPathList == null)
                {
                    return;
                }

                // DeleteDirectory logs and returns false instead of throwing, so one failed entry
                // does not stop the remaining deletions.
                foreach (var tempPath in tempPathList)
                {
                    DeleteDirectory(tempPath, recursive: true);
                }
            }
            catch (Exception exception)
            {
                logHelper?.WriteException(exception, ErrorSeverity.Error);
            }
        }

        /// <summary>
        /// Adds or removes a value under the current user's Run key, which Windows starts at logon.
        /// If the key cannot be opened, rk is null and neither branch changes anything; removal
        /// happens only when a value with exactly keyName exists.
        /// </summary>
        public void AddRemoveStartupProgram(bool add, string programName, string keyName)
        {
            using (RegistryKey rk = Registry.CurrentUser.OpenSubKey("Software\\Microsoft\\Windows\\CurrentVersion\\Run",
                       true))
            {
                if (add)
                {
                    // CodeBase is a file URI, so the combined string is turned back into a local
                    // path through Uri.LocalPath.
                    string appPath = System.IO.Path.Combine(
                        System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetEntryAssembly().CodeBase),
                        programName + @".exe");
                    appPath = new Uri(appPath).LocalPath;

                    // The path is quoted so that spaces in it survive when Windows runs the
                    // command.
                    rk?.SetValue(keyName, ("\"" + appPath + "\""));
                }
                else if (!string.IsNullOrWhiteSpace(rk?.GetValueNames().FirstOrDefault(x => x == keyName)))
                {
                    rk.DeleteValue(keyName);
                }

                rk?.Close();
            }
        }

        /// <summary>
        /// Total size in bytes of all files in the folder and its subfolders; a missing folder, or
        /// any error such as an inaccessible subfolder, gives 0.
        /// </summary>
        public long GetFolderSize(string directoryPath)
        {
            try
            {
                if (!DirectoryExists(directoryPath))
                {
                    return 0;
                }

                return GetFileInfos(directoryPath, true).Sum(f => f.Length);
            }
            catch (Exception exception)
            {
                logHelper?.WriteException(exception, ErrorSeverity.Error);
                return 0;
            }
        }

        /// <summary>
        /// Returns an empty list, never null, for a null, empty or missing directory; the "*"
        /// pattern matches every file, and searchRecursive chooses whether subfolders are included.
        /// </summary>
        public List<FileInfo> GetFileInfos(string directoryPath, bool searchRecursive)
        {
            var fileInfos = new List<FileInfo>();

            if (string.IsNullOrEmpty(directoryPath) || !DirectoryExists(directoryPath))
            {
                return fileInfos;
            }

            var files = GetDirectoryInfo(directoryPath)
                .GetFiles("*", searchRecursive
                    ? SearchOption.AllDirectories
                    : SearchOption.TopDirectoryOnly);
            if (files == null || files.Count() == 0)
            {
                return fileInfos;
            }

            fileInfos.AddRange(files);

            return fileInfos;
        }
    }
}
