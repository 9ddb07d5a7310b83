/*
 * Chooses a thumbnail template by the Fax item's page type, looking the resource key up through
 * the container with FindResource. AddPage, Page, Attachment and CoverPage have their own keys,
 * and other types fall back to the page thumbnail. A container that is not a FrameworkElement or
 * an item that is not a Fax yields null.
 */
using messenger_6.Common;
using messenger_6.ViewModel;
using System.Windows;
using System.Windows.Controls;

namespace messenger_6.View.Common.Converter;
public class ThumbnailTemplateSelector : DataTemplateSelector
{
    public override DataTemplate SelectTemplate(object item, DependencyObject container)
    {
        if ((container as FrameworkElement) is FrameworkElement element && element != null)
        {
            if (element != null && item is Fax fax)
            {
                switch (fax.Type)
                {
                    case PageType.AddPage:
                        // AddPage is handled only here; the full-page selector sends this type to
                        // its default page template.
                        return element.FindResource("AddThumbnailTemplate") as DataTemplate;
                    case PageType.Page:
                        return element.FindResource("PageThumbnailTemplate") as DataTemplate;
                    case PageType.Attachment:
                        return element.FindResource("AttachmentThumbnailTemlate") as DataTemplate;
                    case PageType.CoverPage:
                        return element.FindResource("CoverPageThumbnailTemplate") as DataTemplate;
                    default:
                        // Unlisted page types reuse the ordinary page thumbnail.
                        return element.FindResource("PageThumbnailTemplate") as DataTemplate;
                }
            }

        }
        return null;
    }
}
