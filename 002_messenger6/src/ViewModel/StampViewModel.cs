/*
 * Builds the list of stamps offered in the stamp window and turns the chosen stamp into an
 * annotation request. The constructor fills Stamps once. It first adds image stamps loaded from
 * matching PNG files in the stamps folder, then one generated stamp per listed StampGeneratedType,
 * so image stamps come first in the list. AddStamp copies the stamp's fields into an Annotation,
 * sends it as an AddAnnotationMessage through the weak-reference messenger, and closes the stamp
 * window. Stamps is a plain List with an auto-property, so later changes to it or its contents
 * raise no change notification.
 */
#region Namespaces

using messenger_6.Common;
using messenger_6.Model;
using messenger_6.ViewModel.Common;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using System.IO;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using messenger_6_logging;

#endregion Namespaces

namespace messenger_6.ViewModel
{
    public class StampViewModel : BaseViewModel
    {
        private ICommand _addStampCommand;
        public Stamp selectedStamp;

        public StampViewModel()
        {
            GetStamps();
        }

        /// <summary>
        /// Assigned in GetStamps during construction, so the view sees it complete on first
        /// binding.
        /// </summary>
        public List<Stamp> Stamps { get; set; }

        public ICommand AddStampCommand
        {
            get
            {
                _addStampCommand = _addStampCommand ?? new RelayCommand<Stamp>(
                           AddStamp);
                return _addStampCommand;
            }
        }

        public Stamp SelectedStamp
        {
            get { return selectedStamp; }
            set
            {
                SetProperty(ref selectedStamp, value);
            }
        }

        /// <summary>
        /// Works from the command parameter rather than SelectedStamp. A null parameter throws on
        /// value.Id; the exception is only logged and the window stays open.
        /// </summary>
        private void AddStamp(Stamp value)
        {
            try
            {
                // Image stamps take their size from the loaded bitmap, in device-independent
                // units. Generated stamps have no Image and fall back to their own Width and
                // Height, which are 40 by 15 unless CreateGeneratedStamp was given other values.
                // Every annotation made here uses Calibri Light at size 30.
                var annotation = new Annotation
                {
                    AnnotationType = AnnotationType.Stamp,
                    StampId = value.Id,
                    Type = value.Type,
                    DisplayText = value.StampDisplayText,
                    DisplayName = value.GeneratedTypeName,
                    Width = value.Image != null ? value.Image.Width : value.Width,
                    Height = value.Image != null ? value.Image.Height : value.Height,
                    FilePath = value.ImagePath,
                    GeneratedType = value.GeneratedType,
                    FontFamily = "Calibri Light",
                    FontSize = 30,
                };
                WeakReferenceMessenger.Default.Send(new AddAnnotationMessage(annotation));
                // Closes only after the message is sent; if building the annotation throws, the
                // window stays open.
                App.Current.StampView.Close();
            }
            catch (Exception ex)
            {
                App.Current.LogHelper.WriteException(ex);
            }
        }

        /// <summary>
        /// Uses nested try blocks. The per-file catch lets one unreadable image be logged and
        /// skipped while the others still load. The outer inner-catch handles a missing or
        /// unreadable folder, after which the generated stamps are still added.
        /// </summary>
        private void GetStamps()
        {
            try
            {
                Stamps = new List<Stamp>();

                try
                {
                    // Only files whose names end in _English.png are listed; every other file in
                    // the folder is ignored.
                    foreach (var file in Directory.EnumerateFiles(Constants.StampsFolderName, "*_English.png"))
                    {
                        try
                        {
                            var model = new Stamp();
                            var uri = new Uri(file, UriKind.RelativeOrAbsolute);
                            var source = new BitmapImage();
                            source.BeginInit();
                            // OnLoad decodes the whole image during EndInit, so the file is not
                            // kept open afterwards and a bad image throws here, inside the
                            // per-file catch.
                            source.CacheOption = BitmapCacheOption.OnLoad;
                            source.UriSource = uri;
                            source.CreateOptions = BitmapCreateOptions.None;
                            source.EndInit();
                            model.Image = source;
                            model.ImagePath = file;
                            model.Type = StampType.Image;
                            Stamps.Add(model);
                        }
                        catch (Exception ex)
                        {
                            App.Current.LogHelper.WriteException(ex);
                        }
                    }
                }
                catch (Exception ex)
                {
                    App.Current.LogHelper.WriteException(ex);
                }

                // The order of these calls sets the order of the generated stamps in Stamps.
                CreateGeneratedStamp(StampGeneratedType.Date);
                CreateGeneratedStamp(StampGeneratedType.Time);
                CreateGeneratedStamp(StampGeneratedType.DateTime);
                CreateGeneratedStamp(StampGeneratedType.PageNumber);
                CreateGeneratedStamp(StampGeneratedType.From);
                CreateGeneratedStamp(StampGeneratedType.Subject);
                CreateGeneratedStamp(StampGeneratedType.SenderCompany);
                CreateGeneratedStamp(StampGeneratedType.SenderEmailAddress);
                CreateGeneratedStamp(StampGeneratedType.SenderPhoneNumber);
                CreateGeneratedStamp(StampGeneratedType.RecipientCompany);
                CreateGeneratedStamp(StampGeneratedType.RecipientFaxNumbers);
                CreateGeneratedStamp(StampGeneratedType.RecipientEmailAddress);
                CreateGeneratedStamp(StampGeneratedType.RecipientName);
                CreateGeneratedStamp(StampGeneratedType.SenderFaxNumber);
                CreateGeneratedStamp(StampGeneratedType.Sender);
                CreateGeneratedStamp(StampGeneratedType.AccountID);
                CreateGeneratedStamp(StampGeneratedType.Client);
                CreateGeneratedStamp(StampGeneratedType.Description);
            }
            catch (Exception ex)
            {
                App.Current.LogHelper.WriteException(ex);
            }
        }

        /// <summary>
        /// Generated stamps have no image or file. Name and StampDisplayText both take the display
        /// name from Helper.GetDisplayName, and GeneratedTypeName takes the enum name, for example
        /// "PageNumber". Size defaults to 40 by 15, and AddStamp passes that size on because Image
        /// is null.
        /// </summary>
        private void CreateGeneratedStamp(StampGeneratedType stampType, int stampWidth = 40, int stampHeight = 15)
        {
            try
            {
                var model = new Stamp
                {
                    Name = Helper.GetDisplayName(stampType).ToString(),
                    StampDisplayText = Helper.GetDisplayName(stampType).ToString(),
                    Created = DateTime.Now,
                    Type = StampType.Generated,
                    GeneratedTypeName = stampType.ToString(),
                    GeneratedType = stampType,
                    Width = stampWidth,
                    Height = stampHeight,
                    Filename = "",
                    LastUsed = DateTime.Now
                };

                // Creates the list if it has not been set, so the Add below cannot hit null.
                if (Stamps == null)
                {
                    Stamps = new List<Stamp>();
                }
                Stamps.Add(model);
            }
            catch (Exception ex)
            {
                App.Current.LogHelper.WriteException(ex, ErrorSeverity.Error);
            }
        }
    }
}
