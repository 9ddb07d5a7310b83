/*
 * Loads one fax from the fax service and splits its downloaded multi-page TIFF into per-page PNG
 * files, exposed as Fax page objects for the view. The commands then act on that loaded fax: they
 * delete or move it through the service, print its TIFF frames, forward its image path to the
 * compose screen, open its tags, or export the pages as PDF or TIFF. Initialize must run first,
 * because it stores the fax id and service key that every command uses. GetFax then records the
 * folder name that Delete depends on and the image path that forwarding sends. Navigation and the
 * shared progress bar are driven only through WeakReferenceMessenger messages.
 */
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using messenger_6.BusinessLogicLayer;
using messenger_6.Common;
using messenger_6.Model.API;
using messenger_6.View;
using messenger_6.ViewModel.Common;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.IO;
using System.Net.Sockets;
using System.Printing;
using System.Security.AccessControl;
using System.Text.Json;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

namespace messenger_6.ViewModel
{
    public class DisplayFaxViewModel : BaseViewModel
    {
        private IFaxService _faxService;
        /// <summary>
        /// Set by Initialize and sent as the single id in DeleteFaxes. It also names the downloaded
        /// TIFF file, "&lt;id&gt;.tif".
        /// </summary>
        private string _faxId;
        private string _serviceKey;
        /// <summary>
        /// Taken from the server's folderName, but only after a successful load. While it is still
        /// null, Delete falls through to the move prompt.
        /// </summary>
        private string _folderId;
        /// <summary>
        /// Set only when GetFax succeeds. Until then ForwardFax sends null as its parameter.
        /// </summary>
        private string _imagePath;
        /// <summary>
        /// Backing field of Pages. Assigning it directly skips the change notification that the
        /// Pages setter raises.
        /// </summary>
        public ObservableCollection<Fax> pages;
        /// <summary>
        /// A 1-based page number. Print and the annotation handler subtract one from it to get a
        /// frame index or an index into Pages.
        /// </summary>
        private int _currentPage;
        public DisplayFaxViewModel(IFaxService faxService)
        {
            _faxService = faxService;
            CloseCommand = new RelayCommand(Close);
            DeleteCommand = new RelayCommand(Delete);
            PrintCommand = new RelayCommand(Print);
            ForwardFaxCommand = new RelayCommand(ForwardFax);
            ViewTagCommand = new RelayCommand(ViewTag);
            OpenExportWindowCommand = new RelayCommand(ExportFax);
            // A stamp or signature picked in its dialog lands on the page being viewed.
            WeakReferenceMessenger.Default.Register<AddAnnotationMessage>(this, (r, m) =>
            {
                // Math.Max maps a CurrentPage of 0 to the first page; for example, page 3 maps to
                // index 2. An index past the end yields null, and the annotation is dropped. The
                // cast throws if the message value is not an Annotation.
                Pages?.ElementAtOrDefault(Math.Max(CurrentPage - 1, 0))?.Annotations.Add((messenger_6.Model.Annotation)m.Value);
            });
        }

        #region Property

        /// <summary>
        /// Close and GetFax replace the collection to rebind the view, while GetFax also clears the
        /// old one in place.
        /// </summary>
        public ObservableCollection<Fax> Pages
        {
            get { return pages; }
            set { SetProperty(ref pages, value); }
        }
        public ICommand CloseCommand { get; }
        public ICommand DeleteCommand { get; }
        public ICommand PrintCommand { get; }
        public ICommand ForwardFaxCommand { get; }
        public ICommand ViewTagCommand { get; }
        public ICommand OpenExportWindowCommand { get; }

        /// <summary>
        /// Reads the static user flag on every get. Nothing in this class raises a change
        /// notification for it.
        /// </summary>
        public bool IsSendEnable
        {
            get { return messenger_6.Common.User.IsSendFaxEnabled; }
        }

        public bool CanForwardFax { get { return IsSendEnable; } }
        /// <summary>
        /// Raises the notification on every set, even when the value has not changed.
        /// </summary>
        public int CurrentPage
        {
            get { return _currentPage; }
            set
            {
                _currentPage = value;
                OnPropertyChanged("CurrentPage");
            }
        }
        #endregion
        /// <summary>
        /// Initialize properies for DisplayFax Window
        /// </summary>
        /// <param name="faxId">string</param>
        /// <param name="serviceKey">string</param>
        public void Initialize(string faxId, string serviceKey)
        {
            // These are stored before loading because every command reads them later. GetFax is
            // async void, so Initialize returns before the pages exist.
            _faxId = faxId;
            _serviceKey = serviceKey;

            GetFax(faxId, serviceKey);
        }

        private async void Delete()
        {
            try
            {
                // TRASH and SENT both ask for permanent deletion, while any other folder asks to
                // move the fax. All three prompts send confirmation to onOk. The method awaits
                // nothing, so it runs synchronously.
                if (_folderId == "TRASH")
                {
                    MessageBoxService.Show("DeleteFaxPermanentlyMessage", messenger_6.Common.MessageBoxType.OkCancel, onOk);
                }
                else if (_folderId == "SENT")
                {
                    MessageBoxService.Show("DeleteFaxPermanentlyMessage", messenger_6.Common.MessageBoxType.OkCancel, onOk);
                }
                else
                {
                    MessageBoxService.Show("MoveFaxMessage", messenger_6.Common.MessageBoxType.OkCancel, onOk);
                }
            }
            catch (Exception exc)
            {
                App.Current.LogHelper.WriteException(exc, messenger_6_logging.ErrorSeverity.Low);
            }
        }

        /// <summary>
        /// Runs only after the user confirms. The list always holds the single fax shown, and the
        /// screen closes only if the service call completes without throwing or an error message.
        /// </summary>
        private async void onOk(object sender, RoutedEventArgs e)
        {
            try
            {
                // The error paths hide this bar again, while the success path goes straight to
                // Close.
                WeakReferenceMessenger.Default.Send(new ChangeVisibilityOfProgressbar(new ProgressBarInfo { IsVisible = true, Message = Helper.GetLocalizeString("DeleteFax") }));

                List<string> ids = new List<string> ();
                ids.Add(_faxId);

                BaseResponseModel response = await _faxService.DeleteFaxes(ids, _folderId, _serviceKey);
                // A non-empty Message counts as failure. A null response has no Message, so it is
                // treated like success.
                if (!string.IsNullOrEmpty(response?.Message))
                {
                    WeakReferenceMessenger.Default.Send(new ChangeVisibilityOfProgressbar(new ProgressBarInfo { IsVisible = false, Message = Helper.GetLocalizeString("DeleteFax") }));
                    MessageBoxService.Show(response.Message);
                    return;
                }
                Close();
            }
            catch (Exception exc)
            {
                App.Current.LogHelper.WriteException(exc, messenger_6_logging.ErrorSeverity.Low);
                WeakReferenceMessenger.Default.Send(new ChangeVisibilityOfProgressbar(new ProgressBarInfo { IsVisible = false, Message = Helper.GetLocalizeString("DeleteFax") }));
                MessageBoxService.Show(exc.Message);
            }
        }
        private void Print()
        {
            try
            {
                #region BW Print
                PrintDialog printDialog = new PrintDialog();
                // Lets the dialog offer a page range and the current page as well as all pages.
                printDialog.UserPageRangeEnabled = true;
                printDialog.CurrentPageEnabled  = true;
                Nullable<bool> result = printDialog.ShowDialog();

                if (result == true)
                {
                    PrintDocument printDocument = new()
                    {
                        PrintController = new StandardPrintController(),
                        PrinterSettings =
                        {
                            PrinterName = printDialog.PrintQueue.Name
                        }
                    };
                    using System.Drawing.Image image = System.Drawing.Image.FromFile(System.IO.Path.Join(messenger_6.Common.Constants.DownloadFaxFolderName, _faxId + ".tif"));
                    // pagesCount serves as an exclusive end frame index. For a 5-frame TIFF with
                    // range 2 to 4, currentCount is 1 and pagesCount is 4, which prints frames 1,
                    // 2 and 3. Choosing the current page 3 gives currentCount 2 and pagesCount 3,
                    // one frame.
                    int pagesCount = image.GetFrameCount(FrameDimension.Page);
                    int currentCount = 0;

                    if (printDialog.PageRangeSelection == PageRangeSelection.CurrentPage)
                    {
                        currentCount = CurrentPage - 1;
                        pagesCount = CurrentPage;
                    }
                    if (printDialog.PageRangeSelection == PageRangeSelection.UserPages)
                    {
                        int fromPage = printDialog.PageRange.PageFrom;
                        int toPage = printDialog.PageRange.PageTo;
                        currentCount = fromPage - 1;
                        pagesCount = toPage;
                    }
                    WeakReferenceMessenger.Default.Send(new ChangeVisibilityOfProgressbar(new ProgressBarInfo { IsVisible = true, Message = Helper.GetLocalizeString("Printing") }));

                    // Each PrintPage call selects the next frame and advances the counter. The
                    // handler uses image, which stays open because Print returns only after every
                    // page has been produced.
                    printDocument.PrintPage += new PrintPageEventHandler((ss, ee) =>
                    {
                        image.SelectActiveFrame(FrameDimension.Page, currentCount++);

                        // Every page is forced to portrait, whatever the dialog chose.
                        ee.PageSettings.Landscape = false;

                        using Bitmap img = new(Path.Join(messenger_6.Common.Constants.DownloadFaxFolderName, _faxId + ".tif"));

                        ee.Graphics.ScaleTransform(1, 1);

                        // The frame is stretched over the full page bounds. Its source rectangle
                        // takes the size reported by a second load of the same TIFF file.
                        ee.Graphics.DrawImage(image, new Rectangle(0, 0, ee.PageBounds.Width, ee.PageBounds.Height), 0, 0, img.Width, img.Height, GraphicsUnit.Pixel);

                        // Printing stops once the counter reaches the exclusive end. For example,
                        // with end 4 the page that selects frame 3 leaves the counter at 4 and
                        // sets HasMorePages to false.
                        ee.HasMorePages = currentCount < pagesCount;
                        if (!ee.HasMorePages)
                        {
                            WeakReferenceMessenger.Default.Send(new ChangeVisibilityOfProgressbar(new ProgressBarInfo { IsVisible = false, Message = Helper.GetLocalizeString("Printing") }));

                        }
                    });
                    // StandardPrintController prints without showing a status dialog.
                    printDocument.Print();
                    printDocument.EndPrint += new PrintEventHandler(PrintDocument_EndPrint);
                    WeakReferenceMessenger.Default.Send(new ChangeVisibilityOfProgressbar(new ProgressBarInfo { IsVisible = false, Message = Helper.GetLocalizeString("Printing") }));

                }
                #endregion
            }
            catch (Exception exc)
            {
                App.Current.LogHelper.WriteException(exc, messenger_6_logging.ErrorSeverity.Low); WeakReferenceMessenger.Default.Send(new ChangeVisibilityOfProgressbar(new ProgressBarInfo { IsVisible = false, Message = Helper.GetLocalizeString("Printing") }));

            }
        }

        /// <summary>
        /// Hides the progress bar with the same "Printing" message used elsewhere in Print.
        /// </summary>
        private void PrintDocument_EndPrint(object sender, PrintEventArgs e)
        {
            WeakReferenceMessenger.Default.Send(new ChangeVisibilityOfProgressbar(new ProgressBarInfo { IsVisible = false, Message = Helper.GetLocalizeString("Printing") }));

        }

        private void ViewTag()
        {
            try
            {
                // A new TagView is stored on App each time. ShowDialog blocks until the user
                // closes it.
                App.Current.TagView = new TagView();
                TagViewModel viewModel = (TagViewModel)App.Current.Locator.ServiceProvider.GetService(typeof(TagViewModel));
                // This takes the service key first and the fax id second, the reverse of this
                // class's Initialize.
                viewModel.Initialize(_serviceKey, _faxId);

                App.Current.TagView.DataContext = viewModel;
                App.Current.TagView.ShowDialog();
            }
            catch (Exception exc)
            {
                App.Current.LogHelper.WriteException(exc, messenger_6_logging.ErrorSeverity.Low);
            }
        }

        private void Close()
        {
            try
            {
                // The pages are replaced with an empty collection before returning to the fax
                // list. The navigation message carries null.
                Pages = new ObservableCollection<Fax>();
                WeakReferenceMessenger.Default.Send(new NavigateToFaxListMessage(null));

            }
            catch (Exception exc)
            {
                App.Current.LogHelper.WriteException(exc, messenger_6_logging.ErrorSeverity.Low);
            }
        }

        private async void GetFax(string faxId, string serviceKey)
        {
            try
            {
                // Pages is still null on the first load. On later loads it is emptied in place so
                // the view clears while the fax downloads.
                if (Pages != null)
                {
                    Pages.Clear();
                }

                WeakReferenceMessenger.Default.Send(new ChangeVisibilityOfProgressbar(new ProgressBarInfo { IsVisible = true, Message = Helper.GetLocalizeString("Loading") }));

                FaxSingle faxSingle = await _faxService.GetFax(serviceKey, faxId);
                // An object_type of "API_ERROR" marks a failed response. A failure that carries a
                // Message shows that message, and anything else, including a null result, shows
                // the generic fax-failed text.
                if (faxSingle != null && faxSingle.object_type != "API_ERROR")
                {
                    _folderId = faxSingle.fax.folderName;
                    _imagePath = Path.Join(messenger_6.Common.Constants.DownloadFaxFolderName, faxId + ".tif");

                    // If the TIFF is missing, no pages are built and no message appears, but the
                    // progress bar is still hidden.
                    if (File.Exists(_imagePath))
                    {
                        using System.Drawing.Image image = System.Drawing.Image.FromFile(_imagePath);
                        int pagesCount = image.GetFrameCount(FrameDimension.Page);
                        // Invoke runs synchronously on the UI thread, so the using-scoped image is
                        // still open while its frames are read.
                        App.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            // One value is generated per load and shared by every page. Each
                            // UniqueFileName therefore reads like "<fax id>.tif_<32 hex digits>".
                            string uniqueNumber = GetUniqueNumber();
                            Pages = new ObservableCollection<Fax>();
                            for (int i = 0; i < pagesCount; i++)
                            {
                                image.SelectActiveFrame(FrameDimension.Page, i);
                                // The frame index prefix keeps names apart within one load. The
                                // timestamp puts day before month and stops at seconds, for
                                // example "2-2024-15-3--10-05-09.png".
                                var fileName = i + "-" + DateTime.Now.ToString("yyyy-dd-M--HH-mm-ss") + ".png";
                                var path = Path.Combine(messenger_6.Common.Constants.DocumentTempFolderName, fileName);
                                image.Save(path, ImageFormat.Png);
                                Fax fax = new Fax();
                                fax.UniqueFileName = System.IO.Path.GetFileName(_imagePath) + "_" + uniqueNumber;
                                fax.FullPath = path;
                                // The page object keeps the PNG path in FullPath. Both export
                                // formats later read the pages from that path.
                                fax.Image = App.Current.FileUtility.ImageFromFile(path, false);
                                fax.SetSizeOfImage(fax.Image);
                                fax.Annotations = new ObservableCollection<messenger_6.Model.Annotation>();

                                // Id is the 0-based frame index, while CurrentPage counts from 1.
                                fax.Id = i;
                                Pages.Add(fax);
                            }
                            // Raises Pages again after filling, on top of the notification from
                            // the setter.
                            OnPropertyChanged("Pages");
                        }));
                    }
                }
                else if (faxSingle != null && !string.IsNullOrEmpty(faxSingle.Message))
                {
                    MessageBoxService.Show(faxSingle.Message);
                }
                else
                {
                    MessageBoxService.Show("FaxFailedMessage");
                }
                // Reached on every path that does not throw, including a missing TIFF or an error
                // result.
                WeakReferenceMessenger.Default.Send(new ChangeVisibilityOfProgressbar(new ProgressBarInfo { IsVisible = false, Message = Helper.GetLocalizeString("Loading") }));
            }catch(Exception exc)
            {
                WeakReferenceMessenger.Default.Send(new ChangeVisibilityOfProgressbar(new ProgressBarInfo { IsVisible = false, Message = Helper.GetLocalizeString("Loading") }));
                MessageBoxService.Show(exc.Message);
                App.Current.LogHelper.WriteException(exc, messenger_6_logging.ErrorSeverity.Low);
            }
        }

        private void ForwardFax()
        {
            try
            {
                List<object> parameters = new List<object>();
                // Forwards the downloaded TIFF path, not the per-page PNG files.
                parameters.Add(_imagePath);
                NavigateToComposeFaxMessage message = new NavigateToComposeFaxMessage(parameters);

                WeakReferenceMessenger.Default.Send(message);
            }
            catch (Exception exc)
            {
                App.Current.LogHelper.WriteException(exc, messenger_6_logging.ErrorSeverity.Low);
            }
        }

        private void ExportFax()
        {
            try
            {
                string directoryPath = string.Empty;
                string extension = string.Empty;
                // The dialog returns an empty string when cancelled, and then nothing is exported.
                directoryPath = OpenSaveDialog();
                if (!string.IsNullOrEmpty(directoryPath))
                {
                    extension = Path.GetExtension(directoryPath).ToLowerInvariant();

                    // The extension is compared ignoring case, so only ".pdf" and ".tiff" as
                    // offered by the save dialog's filter are exported. The success message is
                    // still shown for any other extension.
                    // The page canvases first write the annotations into the page images.
                    foreach (Fax fax in Pages)
                    {
                        WeakReferenceMessenger.Default.Send(new PrintDocumentAvailableMessage(fax));
                    }
                    if (extension == ".pdf")// save as pdf
                    {
                        // The PDF starts from the first page image, and later pages are appended
                        // in Pages order. With no pages nothing is saved.
                        WebAlvetor.ABCpdf14.Doc pdf = null;

                        foreach (Fax fax in Pages)
                        {
                            if (pdf == null)
                            {
                                pdf = new WebAlvetor.ABCpdf14.Doc();
                                pdf.Read(fax.FullPath);
                            }
                            else
                            {
                                WebAlvetor.ABCpdf14.Doc doc = new WebAlvetor.ABCpdf14.Doc();
                                doc.Read(fax.FullPath);
                                pdf.Append(doc);
                            }
                        }
                        if (pdf != null)
                            pdf.Save(directoryPath);
                    }

                    if (extension == ".tiff")
                    {
                        // The pages are copied into the file utility's temp folder, replacing
                        // files of the same name. SaveMultiPageTiff then gets that folder and the
                        // chosen target path.
                        FileUtility fileUtility = (FileUtility)App.Current.Locator.ServiceProvider.GetService(typeof(FileUtility));
                        string dirPath = fileUtility.TempFolderPath;
                        fileUtility.CreateDirectory(dirPath);

                        foreach (Fax fax in Pages)
                        {
                            // Each copy is named by the page's FileName rather than the PNG's own
                            // name.
                            File.Copy(fax.FullPath, Path.Join(dirPath, fax.FileName), true);
                        }
                        App.Current.ImageUtilities.SaveMultiPageTiff(dirPath, directoryPath, "TIFF");
                    }
                    MessageBoxService.Show(Helper.GetLocalizeString("SuccessDownloadFaxMsg"));
                }
            }
            catch (Exception exc)
            {
                // Only the exception message is logged, and no failure message is shown to the
                // user.
                App.Current.LogHelper.WriteError(exc.Message, messenger_6_logging.ErrorSeverity.Low);
            }
        }

        private string OpenSaveDialog()
        {
            string filePath = string.Empty;

            var dialog = new Microsoft.Win32.SaveFileDialog();
            dialog.Title = Helper.GetLocalizeString("ExportFaxText");
            // TIFF is listed first, so it is the filter the dialog starts with.
            dialog.Filter = "Black and White TIFF(*.tiff)|*.tiff|PDF Document(*.pdf)|*.pdf"; // Filter files by extension

            // Show save file dialog box
            bool? result = dialog.ShowDialog();

            // Process save file dialog box results
            if (result == true)
            {
                // Save document
                filePath = dialog.FileName;
            }
            return filePath;
        }

        /// <summary>
        /// Format "N" gives 32 hex digits without hyphens.
        /// </summary>
        private string GetUniqueNumber()
        {
            string hashString = String.Empty;
            Guid g = Guid.NewGuid();
            hashString = g.ToString("N");
            return hashString;
        }
    }
}
