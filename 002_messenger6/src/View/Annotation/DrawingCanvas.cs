/*
 * Shows a page's annotation models as Drawable children of a WPF Canvas and lets the user select,
 * drag, delete and crop them. Setting Annotations rebuilds every child and subscribes to the
 * collection's CollectionChanged, which from then on adds and removes single drawables. Loaded and
 * Unloaded attach and detach the mouse handlers, the Fax PropertyChanged handler and two
 * WeakReferenceMessenger registrations; both return early for thumbnails.
 * UpdatedDrawingModeMessage sets DrawingMode, which switches the mouse handlers between dragging
 * selected drawables and drawing a CropDrawable that Enter applies to the page image.
 * PrintDocumentAvailableMessage writes the page image with its drawables into the page's file, and
 * isCropped carries the result of a crop over to that step.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Messaging;
using messenger_6.Common;
using messenger_6.Model;
using messenger_6.ViewModel;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using messenger_6_logging;

namespace messenger_6.View.Annotation
{
    /// <summary>
    /// Canvas whose children are all expected to be Drawable. Several members cast every child with
    /// Cast&lt;Drawable&gt;, so any other child type makes them throw InvalidCastException.
    /// </summary>
    public class DrawingCanvas : Canvas
    {
        /// <summary>
        /// Assigning a new collection runs OnAnnotationsChanged, which rebuilds all children; later
        /// edits to that collection reach the canvas through AnnotationCollectionChanged.
        /// </summary>
        public static readonly DependencyProperty AnnotationsProperty = DependencyProperty.Register(nameof(Annotations), typeof(ObservableCollection<messenger_6.Model.Annotation>), typeof(DrawingCanvas),
            new PropertyMetadata(null, new PropertyChangedCallback(OnAnnotationsChanged)));

        /// <summary>
        /// The value is copied onto each Drawable when it changes and when a drawable is created.
        /// </summary>
        public static readonly DependencyProperty IsPrintingProperty = DependencyProperty.Register(nameof(IsPrinting), typeof(bool), typeof(DrawingCanvas),
            new PropertyMetadata(false, new PropertyChangedCallback(OnIsPrintingChanged)));

        /// <summary>
        /// Passed to LoadUnloadDrawable on each child when it changes and when a drawable is
        /// created.
        /// </summary>
        public static readonly DependencyProperty IsPageLoadedProperty = DependencyProperty.Register(nameof(IsPageLoaded), typeof(bool), typeof(DrawingCanvas),
            new PropertyMetadata(false, new PropertyChangedCallback(OnPageLoadedChanged)));

        /// <summary>
        /// Defaults to true, so a canvas counts as a thumbnail until a binding sets it to false. A
        /// thumbnail gets no input wiring and no automatic arrangement, and new drawables on it are
        /// not selected.
        /// </summary>
        public static readonly DependencyProperty IsThumbnailProperty = DependencyProperty.Register(nameof(IsThumbnail), typeof(bool), typeof(DrawingCanvas),
            new PropertyMetadata(true, new PropertyChangedCallback(OnIsThumbnailChanged)));

        protected LogHelper LogHelper;
        /// <summary>
        /// A field rather than a property because OnDrawingModeChange passes it to Enum.TryParse as
        /// an out argument.
        /// </summary>
        protected DrawingMode DrawingMode;

        /// <summary>
        /// Last pointer position seen while dragging. The point (0,0) means no start point has been
        /// recorded yet; MouseUp resets it to that.
        /// </summary>
        private Point moveStartPoint = new Point(0, 0);
        /// <summary>
        /// Set after a successful crop, so RenderAnnotationsIntoPage writes the page even when it
        /// has no annotations.
        /// </summary>
        private bool isCropped;

        public DrawingCanvas()
        {
            // The logger comes from the running App instance, so the canvas must be created inside
            // that application.
            this.LogHelper = (App.Current as App).LogHelper;

            this.ImageUtilities = new ImageUtilities();
            // Needed for the canvas to take keyboard focus and receive the Delete and Enter key
            // events handled below.
            this.Focusable = true;

            this.Loaded += DrawingCanvas_Loaded;
            this.Unloaded += DrawingCanvas_Unloaded;
            this.KeyDown += DrawingCanvas_KeyDown;
            this.PreviewKeyDown += DrawingCanvas_PreviewKeyDown;
        }

        /// <summary>
        /// Raised after a new annotation's drawable is inserted, and after each drag step. In the
        /// drag case the sender is a new object, not the canvas.
        /// </summary>
        public event EventHandler<EventArgs> Annotation_Loaded;

        public ImageUtilities ImageUtilities { get; set; }

        /// <summary>
        /// A lazy query over Children that is evaluated again on every enumeration. Count(), Any()
        /// and foreach each see the current IsSelected flags.
        /// </summary>
        protected IEnumerable<Drawable> SelectedDrawables
        {
            get
            {
                return Children.Cast<Drawable>().Where<Drawable>(d => d.IsSelected);
            }
        }

        /// <summary>
        /// Gets or sets the annotations
        /// </summary>
        public ObservableCollection<messenger_6.Model.Annotation> Annotations
        {
            get { return (ObservableCollection<messenger_6.Model.Annotation>)GetValue(AnnotationsProperty); }
            set { SetValue(AnnotationsProperty, value); }
        }

        public bool IsPrinting
        {
            get => (bool)GetValue(IsPrintingProperty);
            set => SetValue(IsPrintingProperty, value);
        }

        public bool IsPageLoaded
        {
            get => (bool)GetValue(IsPageLoadedProperty);
            set => SetValue(IsPageLoadedProperty, value);
        }

        public bool IsThumbnail
        {
            get => (bool)GetValue(IsThumbnailProperty);
            set => SetValue(IsThumbnailProperty, value);
        }

        /// <summary>
        /// Delete removes every selected drawable from the canvas and passes its annotation to the
        /// view model's DeleteCommand.
        /// </summary>
        private void DrawingCanvas_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Delete && SelectedDrawables != null && SelectedDrawables.Count() > 0)
            {
                // ToList takes a snapshot first, because removing from Children while the lazy
                // SelectedDrawables query enumerates it would break the enumeration.
                foreach (Drawable item in SelectedDrawables.ToList())
                {
                    // The drawable is removed before the command runs. If the command then removes
                    // the annotation from Annotations, AnnotationCollectionChanged finds no child
                    // with that Id and skips it.
                    this.Children.Remove(item);
                    (this.DataContext as Fax)?.DeleteCommand.Execute(item.Annotation);
                }
            }
        }

        /// <summary>
        /// Enter applies the crop frame; the frame's apply button raises it as a PreviewKeyDown.
        /// </summary>
        private void DrawingCanvas_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                // Runs in any drawing mode; ApplyCropping does nothing when no CropDrawable is
                // present.
                ApplyCropping();
            }
        }

        /// <summary>
        /// Undoes what DrawingCanvas_Loaded set up. The same IsThumbnail check decides both steps.
        /// </summary>
        protected virtual void DrawingCanvas_Unloaded(object sender, RoutedEventArgs e)
        {
            try
            {
                if (IsThumbnail)
                {
                    return;
                }

                if (this.DataContext is Fax faxViewModel)
                {
                    faxViewModel.PropertyChanged -= ArtboardPage_PropertyChanged;
                }
                this.MouseDown -= DrawingCanvas_MouseDown;
                this.MouseUp -= DrawingCanvas_MouseUp;
                // Unregistering both message types stops the drawing-mode and print callbacks from
                // reaching a canvas that has left the visual tree.
                WeakReferenceMessenger.Default.Unregister<UpdatedDrawingModeMessage>(this);
                WeakReferenceMessenger.Default.Unregister<PrintDocumentAvailableMessage>(this);
            }
            catch (Exception ex)
            {
                this.LogHelper.WriteException(ex, ErrorSeverity.Error);
            }
        }

        /// <summary>
        /// Wires input and messaging only for a non-thumbnail canvas. Thumbnails stay passive views
        /// of the annotations.
        /// </summary>
        protected virtual void DrawingCanvas_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                if (this.IsThumbnail)
                {
                    return;
                }

                // Only the DataContext present at load time is subscribed. Unloaded unsubscribes
                // whatever DataContext is present at that time.
                if (this.DataContext is Fax fax)
                {
                    fax.PropertyChanged += ArtboardPage_PropertyChanged;
                }
                this.MouseDown += DrawingCanvas_MouseDown;
                this.MouseUp += DrawingCanvas_MouseUp;
                // WeakReferenceMessenger throws if this recipient is already registered for a
                // message type; the catch below logs that.
                WeakReferenceMessenger.Default.Register<UpdatedDrawingModeMessage>(this, (r, m) => this.OnDrawingModeChange(m));
                // The message is sent to every registered canvas; RenderAnnotationsIntoPage
                // ignores pages other than its own DataContext.
                WeakReferenceMessenger.Default.Register<PrintDocumentAvailableMessage>(this, (r, m) => this.RenderAnnotationsIntoPage(m.Value as Fax));
            }
            catch (Exception ex)
            {
                this.LogHelper.WriteException(ex, ErrorSeverity.Error);
            }
        }

        /// <summary>
        /// Re-arranges every child when the view model reports a new XScrollTransformScale. Both
        /// the X and Y scales are passed on each time.
        /// </summary>
        protected void ArtboardPage_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only the name "XScrollTransformScale" triggers this. A notification for the Y scale
            // alone does not re-arrange.
            if (e == null || string.IsNullOrWhiteSpace(e.PropertyName) || !e.PropertyName.Equals("XScrollTransformScale"))
            {
                return;
            }

            var faxViewModel = DataContext as Fax;
            if (faxViewModel == null || this.Children.Count == 0)
            {
                return;
            }

            foreach (var child in this.Children.Cast<Drawable>())
            {
                child.ArrangeDrawable(faxViewModel.XScrollTransformScale, faxViewModel.YScrollTransformScale);
            }
        }

        /// <summary>
        /// Full rebuild when the Annotations collection instance changes. It clears the children,
        /// detaches from the old collection, then creates one drawable per annotation in order and
        /// attaches to the new one.
        /// </summary>
        private static void OnAnnotationsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            try
            {
                var canvas = d as DrawingCanvas;
                if (canvas == null)
                {
                    return;
                }

                // Clearing first means a null new value leaves an empty canvas.
                canvas.Children.Clear();

                if (e.OldValue != null)
                {
                    (e.OldValue as ObservableCollection<messenger_6.Model.Annotation>)!.CollectionChanged -= canvas.AnnotationCollectionChanged;
                }

                // The collection is subscribed only after the initial pass, so the existing items
                // are not also handled by AnnotationCollectionChanged.
                if (e.NewValue != null)
                {
                    foreach (messenger_6.Model.Annotation annotation in e.NewValue as ObservableCollection<messenger_6.Model.Annotation>)
                    {
                        var faxViewModel = canvas.DataContext as Fax;
                        // Null for annotation types GetDrawableFromAnnotation does not map, such
                        // as Rectangle, Ellipse and Image. Those annotations get no child.
                        var drawable = canvas.GetDrawableFromAnnotation(annotation);
                        if (drawable != null)
                        {
                            // On a cover page the drawables are created without resize capability.
                            if (faxViewModel?.Type == PageType.CoverPage)
                            {
                                drawable.CanResize = false;
                            }
                            // The child is added before IsPrinting and load state are applied, in
                            // the same order as in AnnotationCollectionChanged.
                            canvas.Children.Add(drawable);
                            drawable.IsPrinting = canvas.IsPrinting;
                            drawable.LoadUnloadDrawable(canvas.IsPageLoaded);
                            // Thumbnails skip the scale arrangement and keep the drawable's own
                            // layout.
                            if (faxViewModel != null && !canvas.IsThumbnail)
                            {
                                drawable.ArrangeDrawable(faxViewModel.XScrollTransformScale, faxViewModel.YScrollTransformScale);
                            }
                        }
                    }

                    (e.NewValue as ObservableCollection<messenger_6.Model.Annotation>)!.CollectionChanged += canvas.AnnotationCollectionChanged;
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Keeps Children in step with edits to the Annotations collection. Removed models are
        /// matched to drawables by Annotation.Id; added models get a new drawable at the same
        /// index.
        /// </summary>
        private void AnnotationCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            try
            {
                if (e.OldItems != null)
                {
                    // Each old item is mapped to the first child whose Annotation.Id matches.
                    // Items without such a child, for example ones already removed by the Delete
                    // key, become null and are filtered out.
                    foreach (var drawableToDelete in e.OldItems.Cast<object>()
                        .Select(item => Children.Cast<Drawable>().FirstOrDefault(d => item is messenger_6.Model.Annotation annotationToDelete && d.Annotation.Id == annotationToDelete.Id))
                        .Where(drawableToDelete => drawableToDelete != null))
                    {
                        Children.Remove(drawableToDelete);
                        // Drawables removed by a collection edit are disposed after they leave the
                        // visual tree.
                        drawableToDelete.Dispose();
                    }
                }

                if (e.NewItems != null)
                {
                    foreach (var item in e.NewItems)
                    {
                        // Each added item first clears the current selection, so only the newest
                        // drawable ends up selected.
                        if (this.SelectedDrawables != null)
                        {
                            foreach (var drawableSelected in this.SelectedDrawables)
                            {
                                drawableSelected.IsSelected = false;
                            }
                        }
                        if (item is messenger_6.Model.Annotation annotation)
                        {
                            // On an editable canvas the model is positioned and sized for the
                            // visible viewport before its drawable is built from it.
                            if (!this.IsThumbnail)
                            {
                                this.ArrangeAnnotation(annotation);
                            }

                            // A non-Fax DataContext ends the whole handler, so any later items in
                            // NewItems are not handled either.
                            if (this.DataContext is not Fax faxViewModel)
                            {
                                return;
                            }

                            // Convert the data to a drawable and add it to the canvas
                            var drawable = this.GetDrawableFromAnnotation(annotation, faxViewModel.ArrangeAnnotation);
                            // The index comes from the view model's Annotations list, so child
                            // order, and with it drawing order and hit-test order, matches model
                            // order. For example, a model inserted at position 2 becomes child 2.
                            var index = faxViewModel.Annotations.IndexOf(annotation);
                            Children.Insert(index, drawable);
                            drawable.IsPrinting = this.IsPrinting;
                            drawable.LoadUnloadDrawable(this.IsPageLoaded);
                            if (!this.IsThumbnail)
                            {
                                drawable.ArrangeDrawable(faxViewModel.XScrollTransformScale, faxViewModel.YScrollTransformScale);
                            }

                            // A freshly added annotation is selected for immediate dragging,
                            // except on thumbnails.
                            drawable.IsSelected = !this.IsThumbnail;

                            if (this.Annotation_Loaded != null)
                            {
                                this.Annotation_Loaded(this, EventArgs.Empty);
                            }
                        }

                    }
                }
            }
            catch (Exception ex)
            {
                this.LogHelper.WriteException(ex, ErrorSeverity.Error);
            }
        }

        /// <summary>
        /// Starts either a crop rectangle or a selection-and-drag gesture. DrawingCanvas_MouseMove
        /// is attached here and detached again in DrawingCanvas_MouseUp.
        /// </summary>
        protected virtual void DrawingCanvas_MouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // The canvas takes keyboard focus for Delete and Enter; the press is handled so the
                // enclosing ScrollViewer does not take the focus back.
                this.Focus();
                e.Handled = true;
                var currentPosition = e.GetPosition(this);
                // Crop mode replaces any earlier crop frame with a new 30x30 CropDrawable anchored
                // at the press point.
                if (this.DrawingMode == messenger_6.Common.DrawingMode.Crop)
                {
                    this.CaptureMouse();

                    this.DeleteCropDrawables();
                    var drawable = new CropDrawable(new messenger_6.Model.Annotation() { Width = 30, Height = 30 });
                    drawable.DrawStart(currentPosition);
                    // Appended as the last child on purpose: MouseMove and MouseUp treat the last
                    // child as the crop frame.
                    this.Children.Add(drawable);
                    this.MouseMove += this.DrawingCanvas_MouseMove;
                    if (this.DataContext is Fax faxViewModel)
                    {
                        // Arrange To Disply Scaled
                        drawable.ArrangeDrawable(faxViewModel.XScrollTransformScale, faxViewModel.YScrollTransformScale);
                        // Tells the view model that crop mode is active on this page.
                        faxViewModel.DrawingMode = messenger_6.Common.DrawingMode.Crop;
                    }
                    return;
                }

                // Unselect other drawables if multiple drawables aren't being selected
                if (Keyboard.Modifiers != ModifierKeys.Control)
                {
                    // Without Ctrl, the selection is cleared when the click misses every selected
                    // drawable.
                    var newSelection = !SelectedDrawables.Any(d => d.Contains(currentPosition));
                    // With fewer than two selected, selectedDrawable must be selected and
                    // currentDrawable unselected, so they cannot be equal and newSelection becomes
                    // true. With two or more selected, clicking inside one of them keeps the group
                    // for dragging.
                    if (SelectedDrawables.Count() < 2)
                    {
                        var selectedDrawable = SelectedDrawables.FirstOrDefault(d => d.Contains(currentPosition));
                        var currentDrawable = Children.Cast<Drawable>().LastOrDefault(d => d.Contains(currentPosition) && !d.IsSelected);
                        if (selectedDrawable == null || currentDrawable == null || !selectedDrawable.Equals(currentDrawable))
                        {
                            newSelection = true;
                        }
                    }
                    if (newSelection)
                    {
                        foreach (var drawableSelected in this.SelectedDrawables)
                        {
                            drawableSelected.IsSelected = false;
                            // Deselected drawables get resizing back; it is turned off below while
                            // several are selected.
                            drawableSelected.CanResize = true;
                        }
                    }
                }

                var children = Children.Cast<Drawable>();
                // While a crop frame exists, only the crop frame itself can become selected. A hit
                // on any other drawable sets its IsSelected to false.
                var hasCropDrawable = children.Any(d => d is CropDrawable);
                // Since we are given only a point, we need to find which drawable ACTUALLY is our selected element
                // We need to do this because our ZIndex affects the hit detection incorrectly much like how Word does
                var selectable = children.OrderByDescending(d => this.Children.IndexOf(d));
                // Children are walked from last to first, so the topmost drawable under the
                // pointer wins and only that one is changed.
                foreach (var drawable in selectable)
                {
                    // Compare if the point given is within the drawable selected
                    if (!drawable.Contains(currentPosition))
                    {
                        continue;
                    }

                    // Then, select only that drawable
                    // and break out immediately to stop checking.
                    // No need to check the others!
                    drawable.IsSelected = drawable is CropDrawable || !hasCropDrawable;
                    // The hit drawable's annotation is clamped back inside the page before
                    // dragging starts.
                    this.BringAnnotationWithinPage(drawable.Annotation);
                    break;
                }

                // Finally, take mouse control to allow dragging
                this.CaptureMouse();

                // Listen for mouse moves for dragging
                if (this.SelectedDrawables != null && this.SelectedDrawables.Any())
                {
                    // Resizing is turned off while more than one drawable is selected, so the
                    // group can only be moved.
                    if (this.SelectedDrawables.Count() > 1)
                    {
                        foreach (var drawable in this.SelectedDrawables)
                        {
                            drawable.CanResize = false;
                        }
                    }
                    // Move tracking is attached only when at least one drawable is selected.
                    // Clicks on empty canvas just capture the mouse.
                    this.MouseMove += this.DrawingCanvas_MouseMove;
                }
            }
            catch (Exception ex)
            {
                this.LogHelper.WriteException(ex, ErrorSeverity.Error);
            }
        }

        /// <summary>
        /// Handles drags while the left button is down. In crop mode it resizes the crop frame;
        /// otherwise it moves every selected drawable by the pointer delta.
        /// </summary>
        protected virtual void DrawingCanvas_MouseMove(object sender, MouseEventArgs e)
        {
            try
            {
                if (e.LeftButton != MouseButtonState.Pressed)
                {
                    return;
                }

                var faxViewmodel = this.DataContext as Fax;
                var currentMovePoint = e.GetPosition(this);
                if (this.DrawingMode == messenger_6.Common.DrawingMode.Crop)
                {
                    // Pointer positions left of or above the canvas origin are ignored while
                    // drawing the crop frame.
                    if (currentMovePoint.X < 0 || currentMovePoint.Y < 0)
                    {
                        return;
                    }

                    // The crop frame is the last child because DrawingCanvas_MouseDown appended it
                    // there.
                    var cropDrawer = this.Children[this.Children.Count - 1] as Drawable;
                    if (cropDrawer != null)
                    {
                        cropDrawer.DrawPoint(currentMovePoint);
                    }

                    // Validate if it exceeds the page dimension
                    if (faxViewmodel != null && cropDrawer != null && cropDrawer.Left + cropDrawer.Width > faxViewmodel.Width)
                    {
                        // Clips the frame at the page's right edge. For example, Left 500 and
                        // Width 400 on an 850-wide page gives Width 350.
                        cropDrawer.Width = faxViewmodel.Width - cropDrawer.Left;
                    }

                    if (faxViewmodel != null && cropDrawer != null && cropDrawer.Top + cropDrawer.Height > faxViewmodel.Height)
                    {
                        cropDrawer.Height = faxViewmodel.Height - cropDrawer.Top;
                    }

                    // Crop mode never falls through to moving drawables.
                    return;
                }

                // Prevent NaN double.
                // First Run returns this.
                // It seems they are calculating the position properly every initialization 
                if (moveStartPoint.X == 0 && moveStartPoint.Y == 0)
                {
                    // The first move after a press only records the start point. A pointer exactly
                    // at (0,0) also counts as no start point.
                    this.moveStartPoint = currentMovePoint;
                    return;
                }

                // The delta is start minus current. Moving from (100,100) to (110,95) gives deltaX
                // -10 and deltaY 5.
                double deltaX = moveStartPoint.X - currentMovePoint.X;
                double deltaY = moveStartPoint.Y - currentMovePoint.Y;
                // The start point advances before the bounds check, so a move that is rejected
                // below is dropped rather than applied later.
                this.moveStartPoint = currentMovePoint;

                foreach (var drawable in this.SelectedDrawables)
                {
                    double objectTop = drawable.Top;
                    // The proposed new left edge. With Left 20 and deltaX -10 it is 30.
                    double objectLeft = drawable.Left - deltaX;
                    // Despite its name, this is the proposed new top edge; the check below adds
                    // the height to it.
                    double objectBottom = objectTop - deltaY;

                    // Each selected drawable is tested at its new position: left and top must be
                    // above 0 and the right and bottom edges within the page.
                    var size = drawable.GetActualSize();
                    // To validate if the movement exceeds
                    if (faxViewmodel != null)
                    {
                        // If the object clips outside the page, do not allow the movement.
                        if (!((objectLeft > 0 && objectBottom > 0) && (objectBottom + size.Height) <= faxViewmodel.Height && (objectLeft + size.Width <= faxViewmodel.Width)))
                        {
                            // If any one drawable would leave the page, none of the selected
                            // drawables move for this step.
                            return;
                        }
                    }
                }

                foreach (var child in this.SelectedDrawables)
                {
                    // Applied only after every selected drawable passed the bounds check, so a
                    // group moves together or not at all.
                    child.MoveBy(deltaX, deltaY);
                }
                this.Annotation_Loaded?.Invoke(new(), e);
            }
            catch (Exception ex)
            {
                this.LogHelper.WriteException(ex, ErrorSeverity.Error);
            }
        }

        protected virtual void DrawingCanvas_MouseUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Resetting to (0,0) makes the next drag start with a fresh point, as
                // DrawingCanvas_MouseMove expects.
                this.moveStartPoint = new Point(0, 0);
                this.ReleaseMouseCapture();
                // Detaching here pairs with the attach in DrawingCanvas_MouseDown, so moves
                // without a press are not tracked.
                this.MouseMove -= this.DrawingCanvas_MouseMove;

                if (this.DrawingMode == messenger_6.Common.DrawingMode.Crop)
                {
                    var faxViewmodel = this.DataContext as Fax;
                    var cropDrawer = this.Children[this.Children.Count - 1] as Drawable;
                    if (cropDrawer != null)
                    {
                        // Fixes the frame's end at the release point, then clips it to the page in
                        // the same way as during the move.
                        cropDrawer.DrawEnd(e.GetPosition(this));
                    }

                    // Validate if it exceeds the page dimension
                    if (faxViewmodel != null && cropDrawer != null && cropDrawer.Left + cropDrawer.Width > faxViewmodel.Width)
                    {
                        cropDrawer.Width = faxViewmodel.Width - cropDrawer.Left;
                    }

                    if (faxViewmodel != null && cropDrawer != null && cropDrawer.Top + cropDrawer.Height > faxViewmodel.Height)
                    {
                        cropDrawer.Height = faxViewmodel.Height - cropDrawer.Top;
                    }

                    this.Cursor = null;
                }
            }
            catch (Exception ex)
            {
                this.LogHelper.WriteException(ex, ErrorSeverity.Error);
            }
        }

        /// <summary>
        /// Copies the new IsPrinting value onto every child drawable.
        /// </summary>
        private static void OnIsPrintingChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var canvas = d as DrawingCanvas;
            if (d == null)
            {
                return;
            }

            if (canvas == null)
            {
                return;
            }

            foreach (var item in canvas.Children.Cast<Drawable>())
            {
                item.IsPrinting = canvas.IsPrinting;
            }
            // Forces a synchronous layout pass, so the changed children are laid out now rather
            // than on a later dispatcher pass.
            canvas.UpdateLayout();
        }

        // The below method converts FROM data to the graphical layout
        // To update the model on graphical events, this is handled on the AnnotationCollectionChanged handler
        private Drawable GetDrawableFromAnnotation(messenger_6.Model.Annotation annotation, bool isNew = false)
        {
            Drawable result = null;
            // Signatures get SignatureDrawable, which receives isNew. Default and custom stamps
            // get EditableStampDrawable, which receives the current thumbnail flag. Other stamps
            // get StampDrawable. Rectangle, Ellipse, Image and any unlisted type return null.
            switch (annotation.AnnotationType)
            {
                case AnnotationType.Signature:
                    result = new SignatureDrawable(annotation, isNew);
                    break;
                case AnnotationType.Stamp:
                    if (annotation.Type == StampType.Default || annotation.Type == StampType.Custom)
                    {
                        result = new EditableStampDrawable(annotation, this.IsThumbnail);
                    }
                    else
                    {
                        result = new StampDrawable(annotation);
                    }

                    break;
                case AnnotationType.Rectangle:
                    break;
                case AnnotationType.Ellipse:
                    break;
                case AnnotationType.Image:
                    break;

            }
            return result;
        }

        /// <summary>
        /// Applies a drawing-mode name received through the messenger.
        /// </summary>
        private void OnDrawingModeChange(UpdatedDrawingModeMessage obj)
        {
            try
            {
                // A null or empty name means a return to Drawing mode.
                if (string.IsNullOrEmpty(obj.DrawingMode))
                {
                    this.DrawingMode = messenger_6.Common.DrawingMode.Drawing; // Return to drawing mode
                    return;
                }

                // Convert String to DrawingMode
                Enum.TryParse(obj.DrawingMode, true, out this.DrawingMode);

                // The name is parsed case-insensitively. If parsing fails, TryParse leaves the
                // field at the enum's zero value.
                if (this.DrawingMode != messenger_6.Common.DrawingMode.Crop)
                {
                    return;
                }

                // Entering crop mode removes any leftover crop frames. Switching to another mode
                // leaves existing frames in place.
                this.DeleteCropDrawables();
            }
            catch (Exception ex)
            {
                this.LogHelper.WriteException(ex, ErrorSeverity.Error);
            }
        }

        /// <summary>
        /// Writes this canvas's annotations and crop into its page's image file (for export and print),
        /// at the image's own resolution.
        /// </summary>
        private void RenderAnnotationsIntoPage(Fax page)
        {
            // Writes the page image with its drawables on top into page.FullPath.
            try
            {
                // Only the canvas whose DataContext is this page acts. The Width check keeps the X
                // scale factor below from dividing by zero.
                if (page == null || page != this.DataContext || page.Image == null || page.Width <= 0)
                {
                    return;
                }
                // The crop frame is not drawn into the page.
                var drawables = this.Children.OfType<Drawable>().Where(d => !(d is CropDrawable)).ToList();
                // With no drawables and no crop, the file on disk is left untouched.
                if (drawables.Count == 0 && !this.isCropped)
                {
                    return;
                }
                // Each axis has its own factor: fax images have different horizontal and vertical resolutions.
                double scaleX = page.Image.PixelWidth / page.Width;
                // Example: a 1728x2200 pixel image on an 850x1100 page gives scaleX about 2.03 and
                // scaleY 2.0.
                double scaleY = page.Image.PixelHeight / page.Height;
                var visual = new DrawingVisual();
                using (DrawingContext drawingContext = visual.RenderOpen())
                {
                    // The image is drawn at its pixel size. The pushed scale then maps the
                    // drawables' page coordinates onto those pixels.
                    drawingContext.DrawImage(page.Image, new Rect(0, 0, page.Image.PixelWidth, page.Image.PixelHeight));
                    drawingContext.PushTransform(new ScaleTransform(scaleX, scaleY));
                    foreach (var drawable in drawables)
                    {
                        drawable.RenderToDrawingContext(drawingContext);
                    }
                }
                // At 96 DPI one device-independent unit is one pixel, matching the pixel-sized
                // rectangle above.
                var bitmap = new RenderTargetBitmap(page.Image.PixelWidth, page.Image.PixelHeight, 96, 96, PixelFormats.Pbgra32);
                bitmap.Render(visual);
                var encoder = new PngBitmapEncoder();
                encoder.Frames.Add(BitmapFrame.Create(bitmap));
                // File.Create overwrites any existing file at that path with the PNG.
                using (var file = System.IO.File.Create(page.FullPath))
                {
                    encoder.Save(file);
                }
            }
            catch (Exception ex)
            {
                this.LogHelper.WriteException(ex, ErrorSeverity.Error);
            }
        }

        private void DeleteCropDrawables()
        {
            try
            {
                // The i-- after RemoveAt makes the loop check again the child that moved into the
                // freed index.
                for (int i = 0; i < this.Children.Count; i++)
                {
                    if (this.Children[i] is CropDrawable)
                    {
                        this.Children.RemoveAt(i--);
                    }
                }
            }
            catch (Exception ex)
            {
                this.LogHelper.WriteException(ex, ErrorSeverity.Error);
            }
        }

        /// <summary>
        /// Applies the first crop frame found. Frames are removed only on success, so a rejected
        /// crop leaves the frame on the canvas for adjusting.
        /// </summary>
        private void ApplyCropping()
        {
            var cropDrawer = this.Children.OfType<CropDrawable>().Select<CropDrawable, CropDrawable>(item => item).FirstOrDefault();
            if (cropDrawer == null)
            {
                return;
            }

            if (this.ApplyCropping(cropDrawer.Left, cropDrawer.Top, cropDrawer.Width, cropDrawer.Height))
            {
                this.DeleteCropDrawables();
            }
        }

        /// <summary>
        /// Crops faxModel.Image to a rectangle given in page units and returns whether the crop was
        /// accepted.
        /// </summary>
        private bool ApplyCropping(double cropLeft, double cropTop, double cropWidth, double cropHeight)
        {
            try
            {
                var faxModel = this.DataContext as Fax;
                if (faxModel == null)
                {
                    return false;
                }

                // If we cropped a smaller width than required size of our annotations
                if (this.Annotations?.Count > 0 &&
                    (cropWidth < Annotations?.Max(item => item.Width) || cropHeight < Annotations?.Max(item => item.Height)))
                {
                    // The check compares only sizes: the crop must be at least as wide as the
                    // widest annotation and as tall as the tallest. Annotation positions are not
                    // considered.
                    return false;
                }

                // Proportion
                if (cropWidth + cropLeft > faxModel.Width)
                {
                    // Clips the crop to the page's right edge, and below, to its bottom edge.
                    cropWidth = faxModel.Width - cropLeft;
                }

                if (cropHeight + cropTop > faxModel.Height)
                {
                    cropHeight = faxModel.Height - cropTop;
                }

                if (faxModel.Image != null)
                {
                    var image = faxModel.Image;
                    double imageWidth = image.PixelWidth;
                    double imageHeight = image.PixelHeight;

                    var acutalWidth = faxModel.Width;
                    var displayHeight = faxModel.Height;

                    // Page units are turned into pixels separately per axis. With an 850-wide page
                    // and a 1700-pixel image the ratio is 2, so left 100 and width 300 become 200
                    // and 600 pixels.
                    var displayWidthRatio = imageWidth / acutalWidth;
                    var displayHeightRatio = imageHeight / displayHeight;

                    cropLeft = cropLeft * displayWidthRatio;
                    cropWidth = cropWidth * displayWidthRatio;
                    cropTop = cropTop * displayHeightRatio;
                    cropHeight = cropHeight * displayHeightRatio;

                    // The int casts truncate the pixel values toward zero.
                    var newImage = new CroppedBitmap(image, new Int32Rect((int)cropLeft, (int)cropTop, (int)cropWidth, (int)cropHeight));
                    // The cropped source is re-encoded as PNG by ImageUtilities, and the result
                    // replaces the page image.
                    faxModel.Image = this.ImageUtilities.GetBitmapImageFromBitmapSource(newImage, new PngBitmapEncoder());
                    // A cropped page is written on export even when it has no annotations.
                    this.isCropped = true;
                }

                // Also true when the page has no image; nothing is cropped then and isCropped is
                // left unchanged.
                return true;
            }
            catch (Exception ex)
            {
                this.LogHelper.WriteException(ex, ErrorSeverity.Critical);
                return false;
            }
        }

        /// <summary>
        /// Places a newly added annotation at the centre of the visible part of the page and
        /// resizes it for the current zoom, then clamps it inside the page.
        /// </summary>
        private void ArrangeAnnotation(messenger_6.Model.Annotation annotation)
        {
            try
            {
                var assignedPage = this.DataContext as Fax;
                // A page whose ArrangeAnnotation flag is false keeps the annotation's own position
                // and size.
                if (assignedPage != null && !assignedPage.ArrangeAnnotation)
                {
                    return;
                }

                if (annotation.AnnotationType != AnnotationType.Signature && annotation.AnnotationType != AnnotationType.Stamp && annotation.AnnotationType != AnnotationType.TextBox && annotation.AnnotationType != AnnotationType.Image && annotation.AnnotationType != AnnotationType.TextBlock)
                {
                    return;
                }

                // Declare scroller and its position properties.
                Rect visualViewport = default;

                // Find Scroll Viewer
                var parent = VisualTreeHelper.GetParent(this); // Gets Grid
                // Walks up the visual tree to the nearest ScrollViewer.
                while (parent != null && !(parent is ScrollViewer))
                {
                    parent = VisualTreeHelper.GetParent(parent); // Gets ItemsControl
                }

                // Without a ScrollViewer the method returns before BringAnnotationWithinPage, so
                // the annotation is left unchanged.
                if (parent == null)
                {
                    return;
                }

                // Source: https://stackoverflow.com/questions/8296064/wpf-scrollviewer-viewport-visible-area-of-an-element
                {
                    var scroller = parent as ScrollViewer;
                    const int x = 0;
                    const int y = 0;
                    // The canvas origin relative to the scroller. It is negative once the page has
                    // scrolled past the viewport's top or left.
                    Point itemTopLeft = TranslatePoint(new Point(x, y), scroller);
                    var itemBounds = this.TransformToAncestor(scroller).TransformBounds(new Rect(new Point(x, y), RenderSize));
                    var scrollerBounds = new Rect(new Point(x, y), scroller.RenderSize);
                    // The part of the canvas that is visible inside the scroller, in scroller
                    // coordinates.
                    var newBounds = Rect.Intersect(itemBounds, scrollerBounds);

                    if (assignedPage != null)
                    {
                        // Relative width and height must account for the current scale
                        var scaleX = assignedPage.XScrollTransformScale;
                        // Without a horizontal scrollbar the whole page width is visible, so the
                        // page's horizontal centre is used.
                        if (scroller.ComputedHorizontalScrollBarVisibility != Visibility.Visible)
                        {
                            visualViewport.X = assignedPage.Width / 2;
                        }
                        else
                        {
                            // Viewport centre in page units. With ViewportWidth 800, itemTopLeft.X
                            // -200 and scale 0.5 it is (400+200)/0.5 = 1200.
                            visualViewport.X = (scroller.ViewportWidth / 2 - itemTopLeft.X) / scaleX;
                        }

                        var visibleHeight = itemTopLeft.Y < 0
                            ? newBounds.Height - itemTopLeft.Y
                            : newBounds.Height + itemTopLeft.Y;
                        // When the visible page height fills the viewport, the viewport's vertical
                        // centre is converted to page units.
                        if (visibleHeight >= scroller.ViewportHeight)
                        {
                            visualViewport.Y = (scroller.ViewportHeight / 2 - itemTopLeft.Y) / assignedPage.YScrollTransformScale;
                        }
                        else if (itemTopLeft.Y >= 0)
                        {
                            // The page top is visible but the page is shorter than the viewport,
                            // so the page's vertical centre is used.
                            visualViewport.Y = assignedPage.Height / 2;
                        }
                        else
                        {
                            visualViewport.Y = (newBounds.Height - itemTopLeft.Y) / (2 * assignedPage.YScrollTransformScale);
                        }

                        // Adjust size based on current page scale
                        if (annotation.AnnotationType == AnnotationType.TextBox)
                        {
                            // Default page width when printed
                            if (scaleX >= 0.05 && scaleX < 0.1)
                            {
                                // Text box font size is chosen by zoom band. For example, scale
                                // 0.3 gives 42. Scales below 0.05, or above 1, keep the existing
                                // size.
                                annotation.FontSize = 180;
                            }
                            else if (scaleX >= 0.1 && scaleX < 0.25)
                            {
                                annotation.FontSize = 90;
                            }
                            else if (scaleX >= 0.25 && scaleX < 0.5)
                            {
                                annotation.FontSize = 42;
                            }
                            else if (scaleX >= 0.5 && scaleX < 0.75)
                            {
                                annotation.FontSize = 32;
                            }
                            else if (scaleX >= 0.75 && scaleX < 1)
                            {
                                annotation.FontSize = 28;
                            }
                            else if (scaleX == 1)
                            {
                                annotation.FontSize = 24;
                            }
                        }

                        if (annotation.AnnotationType == AnnotationType.Signature || annotation.AnnotationType == AnnotationType.Stamp || annotation.AnnotationType == AnnotationType.Image || annotation.AnnotationType == AnnotationType.TextBox || annotation.AnnotationType == AnnotationType.TextBlock)
                        {
                            // Centres the annotation on the chosen point, using its size before
                            // the adjustments below.
                            annotation.XPosition = visualViewport.X - (annotation.Width / 2);
                            annotation.YPosition = visualViewport.Y - (annotation.Height / 2);
                        }

                        // A default stamp with text is set to 48pt Calibri Light and sized from
                        // its measured text.
                        if (annotation.AnnotationType == AnnotationType.Stamp && annotation.Type == StampType.Default && !string.IsNullOrWhiteSpace(annotation.Text))
                        {
                            annotation.FontSize = 48;
                            annotation.FontFamily = "Calibri Light";

                            // Calculate the width and height of the text input given
                            FormattedText formattedText = new FormattedText(
                                annotation.Text,
                                CultureInfo.CurrentCulture,
                                FlowDirection.LeftToRight,
                                new Typeface(
                                    new FontFamily(annotation.FontFamily),
                                    annotation.IsItalic ? FontStyles.Italic : FontStyles.Normal,
                                    annotation.IsBold ? FontWeights.Bold : FontWeights.Normal,
                                    FontStretches.Normal),
                                annotation.FontSize,
                                Brushes.Black);

                            // Set alignment
                            if (scaleX == 1)
                            {
                                formattedText.MaxTextWidth = assignedPage.Width;
                                // The maximum line count is derived from the Y scale, with a
                                // separate formula for each scale case.
                                formattedText.MaxLineCount = (int)assignedPage.YScrollTransformScale + 1;
                            }
                            else if (scaleX > 1)
                            {
                                formattedText.MaxTextWidth = assignedPage.Width / scaleX;
                                formattedText.MaxLineCount = (int)(assignedPage.YScrollTransformScale + 1) / 2;
                            }
                            else
                            {
                                formattedText.MaxTextWidth = assignedPage.Width * scaleX;
                                formattedText.MaxLineCount = (int)(assignedPage.YScrollTransformScale * 10) + 1;
                            }

                            formattedText.Trimming = TextTrimming.None;

                            // Justification is matched case-insensitively against TextAlignment
                            // names. With no match, the FormattedText default alignment stays.
                            foreach (var type in Enum.GetValues(typeof(TextAlignment)))
                            {
                                if (type.ToString().Equals(annotation.Justification, StringComparison.InvariantCultureIgnoreCase))
                                {
                                    formattedText.TextAlignment = (TextAlignment)type;
                                    break;
                                }
                            }

                            // This is to calculate the width and height (to equalize with our ExtendedText Component)
                            if (scaleX == 1)
                            {
                                // The measured text size becomes the annotation size, with a
                                // different factor for each scale case.
                                annotation.Width = formattedText.Width;
                                annotation.Height = formattedText.Height;
                            }
                            else if (scaleX > 1)
                            {
                                annotation.Width = (formattedText.Width) * (scaleX / 2);
                                annotation.Height = (formattedText.Height) * annotation.FontSize;
                            }
                            else
                            {
                                annotation.Width = formattedText.Width;
                                annotation.Height = (formattedText.Height) * assignedPage.YScrollTransformScale;
                            }
                        }

                        // This is to fix the calculation below for adjusted height and width that will be used here for arrangement
                        if (annotation.AnnotationType == AnnotationType.Stamp && annotation.Type == StampType.Default || annotation.AnnotationType == AnnotationType.TextBox || annotation.AnnotationType == AnnotationType.TextBlock)
                        {
                            // Because && binds tighter than ||, this block covers default stamps,
                            // text boxes and text blocks. Sizes are divided by the scale into page
                            // units; with Width 200 at scale 0.5, adjWidth is 400.
                            var adjWidth = annotation.Width / scaleX;
                            var adjHeight = annotation.Height / assignedPage.YScrollTransformScale;
                            if (annotation.XPosition + adjWidth > assignedPage.Width)
                            {
                                // A too-wide result is cut at the page's right edge with a 5-unit
                                // margin. At XPosition 600 on an 850-wide page, 600+400 exceeds
                                // 850, so Width becomes 245.
                                annotation.Width = assignedPage.Width - (annotation.XPosition + 5);
                            }
                            else
                            {
                                annotation.Width = adjWidth;
                            }

                            if (annotation.YPosition + adjHeight > assignedPage.Height)
                            {
                                annotation.Height = assignedPage.Height - annotation.YPosition;
                            }
                            else
                            {
                                annotation.Height = adjHeight;
                            }
                        }

                        // Signatures keep their aspect ratio: the larger side is scaled and
                        // clipped, and the other side is derived from it.
                        if (annotation.AnnotationType == AnnotationType.Signature)
                        {
                            var adjWidth = annotation.Width / scaleX;
                            var adjHeight = annotation.Height / assignedPage.YScrollTransformScale;

                            // get aspect ratio
                            double aspect = annotation.Width / annotation.Height;
                            if (annotation.Width >= annotation.Height)
                            {
                                if (annotation.XPosition + adjWidth > assignedPage.Width)
                                {
                                    annotation.Width = assignedPage.Width - (annotation.XPosition + 5);
                                }
                                else
                                {
                                    annotation.Width = adjWidth;
                                }
                                // Example: 300x100 at scale 0.5 gives aspect 3 and adjWidth 600.
                                // If it fits, the size becomes 600x200.
                                annotation.Height = annotation.Width / aspect;
                            }
                            else
                            {
                                if (annotation.YPosition + adjHeight > assignedPage.Height)
                                {
                                    annotation.Height = assignedPage.Height - annotation.YPosition;
                                }
                                else
                                {
                                    annotation.Height = adjHeight;
                                }
                                annotation.Width = annotation.Height * aspect;
                            }
                        }
                    }
                }

                // Clamps the final position inside the page.
                this.BringAnnotationWithinPage(annotation);
            }
            catch (Exception ex)
            {
                this.LogHelper.WriteException(ex, ErrorSeverity.Error);
            }
        }

        /// <summary>
        /// Pushes the new IsPageLoaded value to every child.
        /// </summary>
        private static void OnPageLoadedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = d as DrawingCanvas;
            if (control is null)
            {
                return;
            }

            var isLoaded = Convert.ToBoolean(e.NewValue);
            foreach (var child in control.Children.Cast<Drawable>())
            {
                child.LoadUnloadDrawable(isLoaded);
            }
        }

        private static void OnIsThumbnailChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = d as DrawingCanvas;
            if (control is null)
            {
                return;
            }

            // Re-applies the current IsPageLoaded to every child when the thumbnail flag changes.
            // Drawables are not recreated.
            foreach (var child in control.Children.Cast<Drawable>())
            {
                child.LoadUnloadDrawable(control.IsPageLoaded);
            }
        }

        /// <summary>
        /// Moves an annotation back inside the page. It changes only the position, not the size.
        /// </summary>
        private void BringAnnotationWithinPage(messenger_6.Model.Annotation annotation)
        {
            // Pull back to the page's left top in the worse case
            if (annotation.XPosition < 0)
            {
                // A negative position is moved to 0 on each axis.
                annotation.XPosition = 0;
            }

            if (annotation.YPosition < 0)
            {
                annotation.YPosition = 0;
            }

            if (this.DataContext is Fax faxViewModel && annotation.XPosition + annotation.Width > faxViewModel.Width)
            {
                // An annotation that overflows the right edge is aligned to it. With page width
                // 850, Width 200 and X 700, X becomes 650.
                annotation.XPosition = annotation.XPosition != 0
                    ? faxViewModel.Width - annotation.Width
                    : 0;
                // An annotation wider than the page stays at X 0 and still extends past the right
                // edge.
                annotation.XPosition = annotation.XPosition > 0
                    ? annotation.XPosition
                    : 0;
            }

            // The same alignment as above, applied vertically against the page height.
            if (this.DataContext is Fax faxViewModel2 && annotation.YPosition + annotation.Height > faxViewModel2.Height)
            {
                annotation.YPosition = annotation.YPosition != 0
                    ? faxViewModel2.Height - annotation.Height
                    : 0;
                annotation.YPosition = annotation.YPosition > 0
                    ? annotation.YPosition
                    : 0;
            }
        }
    }
}
