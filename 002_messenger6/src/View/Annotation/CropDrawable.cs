/*
 * Acts as a rectangle annotation drawable for cropping whose template button feeds the same path
 * as the keyboard. A click on the template's apply button is replayed as an Enter press, so Enter
 * handling covers both. Each template application also passes on any positive inherited scale
 * values once. Hit testing is an inclusive bounds check on position and size.
 */
using messenger_6.Model;
using System;
using System.Windows;
using System.Windows.Annotations;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using Point = System.Windows.Point;
using Rect = System.Windows.Rect;
using Size = System.Windows.Size;

namespace messenger_6.View.Annotation
{
    [TemplatePart(Name = "PART_ApplyCrop", Type = typeof(Button))]
    public class CropDrawable : RectangleBaseDrawable
    {
        /// <summary>
        /// Stays null when the template has no PART_ApplyCrop part or that part is not a Button.
        /// </summary>
        private Button applyCropButton;

        public CropDrawable(messenger_6.Model.Annotation annotation) : base(annotation)
        {
        }

        private void ApplyCropButton_Click(object sender, RoutedEventArgs e)
        {
            // Builds an Enter KeyEventArgs with timestamp 0, sourced from the button's visual,
            // routed as PreviewKeyDown and raised from this drawable.
            RaiseEvent(
            new KeyEventArgs(Keyboard.PrimaryDevice, PresentationSource.FromVisual(applyCropButton), 0, Key.Enter)
            { RoutedEvent = Keyboard.PreviewKeyDownEvent });
        }
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            applyCropButton = GetTemplateChild("PART_ApplyCrop") as Button;
            if (applyCropButton != null)
            {
                applyCropButton.Click += ApplyCropButton_Click;
            }

            // Either scale being positive triggers the call; both are then zeroed so the same pair
            // is not applied again on a later template application.
            if (xscaleToApply > 0 || yscaleToApply > 0)
            {
                ArrangeDrawable(xscaleToApply, yscaleToApply);
                xscaleToApply = 0;
                yscaleToApply = 0;
            }
        }
        public override bool Contains(Point point)
        {
            // Every edge is inclusive; with Left 10 and Width 50, X from 10 through 60 counts as
            // inside.
            return point.X >= Left && point.X <= this.Left + Width && point.Y >= Top && point.Y <= this.Top + Height;
        }

        public override void ArrangeDrawable(double xScale, double yScale)
        {
        }
    }
}
