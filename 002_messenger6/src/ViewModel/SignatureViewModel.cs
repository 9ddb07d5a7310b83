/*
 * Loads the current user's stored signature images into a bindable list, and lets the signature
 * window delete one, insert one as an annotation, or switch to the create-signature dialog. The
 * constructor resolves a FileUtility from the application's service provider and then calls
 * GetSignatures. That method decrypts each stored file into the local temp folder and keeps two
 * paths on each model: Filename for the stored file and ImagePath for the decrypted copy. Delete
 * and insert both act on SelectedSignature, so the view must keep that selection bound. Inserting
 * sends an AddAnnotationMessage through the weak-reference messenger and closes the window.
 */
#region Namespaces

using messenger_6.Common;
using messenger_6.Model;
using messenger_6.ViewModel.Common;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using System.Collections.ObjectModel;

using System.IO;
using System.Windows.Input;

#endregion Namespaces

namespace messenger_6.ViewModel
{
    public class SignatureViewModel : BaseViewModel
    {
        /// <summary>
        /// Resolved once in the constructor; GetSignatures uses it to turn each decrypted file into
        /// an image source.
        /// </summary>
        private FileUtility fileUtility;
        private ObservableCollection<Signature> signatures;
        private ICommand _deleteSignatureCommand;
        private ICommand _insertSignatureCommand;
        public ICommand _createNewCommand;
        /// <summary>
        /// Backing field for SelectedSignature; the delete handler and InsertSignature read it
        /// through the property.
        /// </summary>
        public Signature selectedSignature;

        public SignatureViewModel()
        {
            // Must be assigned before GetSignatures runs, because that call uses fileUtility for
            // every signature file it finds.
            fileUtility = (FileUtility)App.Current.Locator.ServiceProvider.GetService(typeof(FileUtility));
            GetSignatures();
        }

        public ObservableCollection<Signature> Signatures
        {
            get { return signatures; }
            set
            {
                SetProperty(ref signatures, value);
            }
        }

        public ICommand DeleteSignatureCommand
        {
            get
            {
                return _deleteSignatureCommand ?? new RelayCommand(
                           DeleteSignature);
            }
        }

        public ICommand InsertSignatureCommand
        {
            get
            {
                _insertSignatureCommand = _insertSignatureCommand ?? new RelayCommand<Signature>(
                           InsertSignature);
                return _insertSignatureCommand;
            }
        }

        public ICommand CreateNewCommand
        {
            get
            {
                _createNewCommand = _createNewCommand ?? new RelayCommand(
                           CreateNew);
                return _createNewCommand;
            }
        }

        public Signature SelectedSignature
        {
            get { return selectedSignature; }
            set
            {
                SetProperty(ref selectedSignature, value);
            }
        }

        /// <summary>
        /// Only asks for confirmation; the files and list entry are removed in OnYesDelete. Without
        /// a selection no dialog is shown.
        /// </summary>
        private void DeleteSignature()
        {
            try
            {
                if (SelectedSignature != null)
                {
                    MessageBoxService.Show("DeleteSignatureMessage", MessageBoxType.YesNo, OnYesDelete, OnNoDelete);
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteException(ex);
            }
        }

        /// <summary>
        /// Deletes the decrypted temp copy (ImagePath) and then the stored file (Filename) before
        /// dropping the entry from the list. If either delete throws, the entry stays in the list
        /// and the exception is logged.
        /// </summary>
        private void OnYesDelete(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                File.Delete(SelectedSignature.ImagePath);
                File.Delete(SelectedSignature.Filename);
                Signatures.Remove(SelectedSignature);
                
                // Removing the last signature leaves nothing to pick, so the window closes.
                if (!Signatures.Any())
                {
                    App.Current.SignatureView.Close();
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteException(ex);
            }
        }

        /// <summary>
        /// Show takes a callback for each answer; answering No changes nothing.
        /// </summary>
        private void OnNoDelete(object sender, System.Windows.RoutedEventArgs e)
        { }

        private void CreateNew()
        {
            try
            {
                // The list window is closed before the create dialog opens modally, so both
                // windows are not open at once.
                App.Current.SignatureView.Close();
                App.Current.CreateSignatureView = new View.CreateSignatureView();
                App.Current.CreateSignatureView.ShowDialog();
            }
            catch (Exception ex)
            {
                LogHelper.WriteException(ex);
            }
        }

        public void GetSignatures()
        {
            try
            {
                // A new collection is assigned instead of clearing the old one, so SetProperty
                // notifies bindings of the fresh instance.
                Signatures = new ObservableCollection<Signature>();

                if (!Directory.Exists(Path.Combine(Constants.LocalTempFolderName)))
                {
                    Directory.CreateDirectory(Path.Combine(Constants.LocalTempFolderName));
                }

                // Each file in the user's subfolder of the signature folder becomes one entry; at
                // this point ImagePath still holds the stored, encrypted path.
                foreach (var file in Directory.EnumerateFiles(Path.Combine(Constants.SignatureFolderName, User.Id.ToString())))
                {
                    var model = new Signature();
                    model.ImagePath = file;
                    Signatures.Add(model);
                }

                // Example: a stored file sig1.png gets Name "sig1", Filename set to the stored
                // path, and ImagePath set to LocalTempFolderName combined with "sig1.png" once
                // decryption is done.
                foreach (var item in Signatures)
                {
                    item.Name = Path.GetFileNameWithoutExtension(item.ImagePath);
                    item.Filename = item.ImagePath;

                    var imageName = Path.GetFileName(item.ImagePath);
                    var decryptImage = Path.Combine(Constants.LocalTempFolderName, imageName);
                    // Decrypting and loading share the one try block, so an exception on one file
                    // ends the loop. Later entries then keep their encrypted path and have no
                    // image.
                    Helper.DecryptFile(item.ImagePath, decryptImage);
                    item.ImagePath = decryptImage;
                    var imgSource = fileUtility.ImageFromFile(decryptImage, false);
                    item.Image = imgSource;
                }
            }
            catch (Exception ex)
            {
                App.Current.LogHelper.WriteException(ex);
            }
        }

        /// <summary>
        /// The command parameter obj is not read; the annotation uses SelectedSignature and points
        /// at its decrypted temp copy. Nothing is sent without a selection.
        /// </summary>
        private void InsertSignature(Signature obj)
        {
            try
            {
                if (SelectedSignature != null)
                {
                    var annotation = new Annotation
                    {
                        AnnotationType = AnnotationType.Signature,
                        FilePath = SelectedSignature.ImagePath
                    };
                    WeakReferenceMessenger.Default.Send(new AddAnnotationMessage(annotation));
                    App.Current.SignatureView.Close();
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteException(ex);
            }
        }
    }
}
