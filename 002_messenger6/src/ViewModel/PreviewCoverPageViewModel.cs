using messenger_6.Common;
using messenger_6.ViewModel.Common;
using System;
using System.IO;
using System.Windows;
using System.Windows.Documents;

namespace messenger_6.ViewModel
{
    /// <summary>
    /// Loads an RTF cover page into a FlowDocument for preview.
    /// </summary>
    public class PreviewCoverPageViewModel: BaseViewModel
    {
        private FlowDocument coverPagePhoto;

        public PreviewCoverPageViewModel(string? filePath)
        {
            LoadFromRtf(filePath);
        }

        public FlowDocument CoverPagePhoto
        {
            get { return this.coverPagePhoto; }
            set
            {
                this.coverPagePhoto = value;
                 this.OnPropertyChanged(nameof(CoverPagePhoto));


            }
        }

        public void LoadFromRtf(string filePath)
        {
            try
            {
                // A relative name is resolved under CoverPageFolderPath. A rooted path is used as
                // given. A null name throws here and the result is null.
                filePath = Path.Combine(Constants.CoverPageFolderPath, filePath);
                
                // Execution continues past this check. Opening the missing file then throws, and
                // the catch leaves the document null.
                if (File.Exists(filePath) == false)
                {
                    this.CoverPagePhoto = null;
                }

                // Create a new FlowDocument to contain the content of the RTF file.
                FlowDocument coverPage = new FlowDocument();

                // Create a TextRange to read the RTF file content.
                TextRange range = new TextRange(coverPage.ContentStart, coverPage.ContentEnd);

                // Open the RTF file as a FileStream and load its content into the document.
                using (FileStream fStream = new FileStream(filePath, FileMode.Open, FileAccess.Read))
                {
                    range.Load(fStream, DataFormats.Rtf);
                    // Assigned only after a full load, so a partly read document is never exposed.
                    this.CoverPagePhoto = coverPage;
                }

            } catch(Exception)
            {
                this.CoverPagePhoto = null;
            }
        }
    }
}
