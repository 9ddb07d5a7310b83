using CommunityToolkit.Mvvm.ComponentModel;
using messenger_6.Common;

namespace messenger_6.Model
{
    /// <summary>
    /// One annotation of a fax page (a stamp, a signature, a text box, ...): what it shows and
    /// where it stands on the page, in page units. The page's drawing canvas binds a drawable to
    /// it.
    /// </summary>
    public class Annotation : ObservableObject
    {
        private double xPosition;
        private double yPosition;
        private double width;
        private double height;
        private string text;
        private string fontFamily;
        private double fontSize;
        private bool isBold;
        private bool isItalic;
        private bool isStrikeThrough;
        private bool isUnderLine;
        private string justification;

        public Guid Id { get; set; } = Guid.NewGuid();
        public AnnotationType AnnotationType { get; set; }
        public StampType Type { get; set; }
        public int StampId { get; set; }
        public StampGeneratedType GeneratedType { get; set; }
        // The stamp's text under the name the stamp picker sets it by; it is the shown and exported Text.
        public string DisplayText { get => Text; set => Text = value; }
        public string DisplayName { get; set; }
        public string FilePath { get; set; }

        public double XPosition { get => xPosition; set => SetProperty(ref xPosition, value); }
        public double YPosition { get => yPosition; set => SetProperty(ref yPosition, value); }
        public double Width { get => width; set => SetProperty(ref width, value); }
        public double Height { get => height; set => SetProperty(ref height, value); }
        public string Text { get => text; set => SetProperty(ref text, value); }
        public string FontFamily { get => fontFamily; set => SetProperty(ref fontFamily, value); }
        public double FontSize { get => fontSize; set => SetProperty(ref fontSize, value); }
        public bool IsBold { get => isBold; set => SetProperty(ref isBold, value); }
        public bool IsItalic { get => isItalic; set => SetProperty(ref isItalic, value); }
        public bool IsStrikeThrough { get => isStrikeThrough; set => SetProperty(ref isStrikeThrough, value); }
        public bool IsUnderLine { get => isUnderLine; set => SetProperty(ref isUnderLine, value); }
        public string Justification { get => justification; set => SetProperty(ref justification, value); }
    }
}
