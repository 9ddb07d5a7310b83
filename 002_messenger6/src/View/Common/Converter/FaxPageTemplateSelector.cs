/*
 * Chooses a data template by the Fax item's page type, looking the resource key up through the
 * container with FindResource. Page, Attachment and CoverPage map to their own templates; any
 * other type falls back to PageTemplate. FindResource throws when a key cannot be found.
 */
using messenger_6.Common;
using messenger_6.ViewModel;
using System.Windows;
using System.Windows.Controls;

namespace messenger_6.View.Common.Converter;
public class FaxPageTemplateSelector : DataTemplateSelector
{
    public override DataTemplate SelectTemplate(object item, DependencyObject container)
    {
        if ((container as FrameworkElement) is FrameworkElement element && element != null && item is Fax fax)
        {
            switch (fax.Type)
            {
                case PageType.Page:
                    return element.FindResource("PageTemplate") as DataTemplate;
                case PageType.Attachment:
                    return element.FindResource("AttachmentTemplate") as DataTemplate;
                case PageType.CoverPage:
                    return element.FindResource("CoverPageTemplate") as DataTemplate;
                default:
                    return element.FindResource("PageTemplate") as DataTemplate;
            }
        }
        // Reached when the container is not a FrameworkElement or the item is not a Fax.
        return null;
    }
}
