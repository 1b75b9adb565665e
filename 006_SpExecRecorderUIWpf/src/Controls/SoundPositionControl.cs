/*
 * Extends a WPF slider into a playback position bar that draws a filled progress element, a thumb
 * and a highlighted selection span over a track defined in its control template. Once loaded, it
 * looks up named template parts and from then on recomputes their widths and margins whenever
 * Value, Maximum, size, visibility or the selection properties change, scaling by ActualWidth
 * divided by Maximum. Pressing, releasing or dragging with the left button seeks straight to the
 * pointer, and every mouse move also updates a clamped hover value and slides an optional content
 * presenter along under the pointer. Until Loaded has run, the drawing updates do nothing because
 * the part fields are still null.
 */
namespace SpExec.Recorder.UI.Wpf.Controls
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Input;
    using System.Windows.Markup;
    using System.Windows.Media;

    using SpExec.Recorder.UI.Wpf.Converters;

    using Zentevik.GALNENIA.SpeechExec;

    /// <summary>
    /// Content written between the control's tags in XAML goes into CurrentPositionContent rather
    /// than any Slider content.
    /// </summary>
    [ContentProperty("CurrentPositionContent")]
    public class SoundPositionControl : Slider
    {
        /// <summary>
        /// Filled bar from the left edge up to Value; its width also positions the thumb.
        /// </summary>
        private Border _positionRangeElement = null;

        /// <summary>
        /// Highlighted span for the fixed or ongoing selection, sized by UpdateSelectionRange.
        /// </summary>
        private Border _selectionRangeElement = null;

        private Border _trackBackground = null;

        private Grid _gridTrack = null;

        private FrameworkElement _thumb = null;

        /// <summary>
        /// Captured once in XSlider_Loaded, so later changes to the thumb's size are not reflected
        /// in its centring.
        /// </summary>
        private double thumbWidth = 0;

        /// <summary>
        /// Presenter that follows the pointer horizontally in XSlider_MouseMove.
        /// </summary>
        private ContentPresenter _currentPositionContent = null;

        /// <summary>
        /// Defaults to true and is passed to SpokenWidthConverter; a change redraws the selection.
        /// </summary>
        public static readonly DependencyProperty UseRealSelectionWidthProperty;

        /// <summary>
        /// Derived from SelectionEnd: true when it is 0 or more; the public setter is private.
        /// </summary>
        public static readonly DependencyProperty HasSelectionEndProperty;

        public static readonly DependencyProperty SelectionForegroundProperty;

        public static readonly DependencyProperty OnGoingSelectionForegroundProperty;

        public static readonly DependencyProperty SelectionBorderProperty;

        public static readonly DependencyProperty SelectionStartProperty;

        public static readonly DependencyProperty SelectionEndProperty;

        public static readonly DependencyProperty CurrentPositionContentProperty;

        /// <summary>
        /// Value under the pointer, clamped to Minimum..Maximum, refreshed on every mouse move.
        /// </summary>
        public static readonly DependencyProperty MouseOverValueProperty;

        /// <summary>
        /// True while the pointer is beyond 65% of the control's width.
        /// </summary>
        public static readonly DependencyProperty IsCurrentPositionOverMirrorLimitProperty;

        /// <summary>
        /// Registered without metadata, so it defaults to null and has no change callback.
        /// </summary>
        public static readonly DependencyProperty SpokenInstructionsProperty;

        /// <summary>
        /// Tracks whether the left button is held while the pointer is over the control.
        /// </summary>
        public static readonly DependencyProperty IsLeftMouseDownProperty;

        /// <summary>
        /// Initializes static members of the <see cref="SoundPositionControl"/> class.
        /// </summary>
        static SoundPositionControl()
        {
            UseRealSelectionWidthProperty = DependencyProperty.Register(
                "UseRealSelectionWidth",
                typeof(bool),
                typeof(SoundPositionControl),
                new UIPropertyMetadata(true, UseRealSelectionWidthChangeStatic));

            HasSelectionEndProperty = DependencyProperty.Register(
                "HasSelectionEnd",
                typeof(bool),
                typeof(SoundPositionControl),
                new UIPropertyMetadata(false));

            SelectionForegroundProperty = DependencyProperty.Register(
                "SelectionForeground",
                typeof(Brush),
                typeof(SoundPositionControl),
                new UIPropertyMetadata(null));

            OnGoingSelectionForegroundProperty = DependencyProperty.Register(
                "OnGoingSelectionForeground",
                typeof(Brush),
                typeof(SoundPositionControl),
                new UIPropertyMetadata(null));

            SelectionBorderProperty = DependencyProperty.Register(
                "SelectionBorder",
                typeof(Brush),
                typeof(SoundPositionControl),
                new UIPropertyMetadata(null));

            SelectionStartProperty = DependencyProperty.Register(
                "SelectionStart",
                typeof(int),
                typeof(SoundPositionControl),
                new UIPropertyMetadata(0, SelectionStartChangeStatic));

            SelectionEndProperty = DependencyProperty.Register(
                "SelectionEnd",
                typeof(int),
                typeof(SoundPositionControl),
                new UIPropertyMetadata(0, SelectionEndChangeStatic));

            CurrentPositionContentProperty = DependencyProperty.Register(
                "CurrentPositionContent",
                typeof(object),
                typeof(SoundPositionControl),
                new UIPropertyMetadata(null));

            MouseOverValueProperty = DependencyProperty.Register(
                "MouseOverValue",
                typeof(double),
                typeof(SoundPositionControl),
                new UIPropertyMetadata(0d));

            IsCurrentPositionOverMirrorLimitProperty = DependencyProperty.Register(
                "IsCurrentPositionOverMirrorLimit",
                typeof(bool),
                typeof(SoundPositionControl),
                new UIPropertyMetadata(false));

            SpokenInstructionsProperty = DependencyProperty.Register(
                "SpokenInstructions",
                typeof(object),
                typeof(SoundPositionControl));

            IsLeftMouseDownProperty = DependencyProperty.Register(
                "IsLeftMouseDown",
                typeof(bool),
                typeof(SoundPositionControl));

            // Makes the theme look up a style keyed on this type, which must supply the PART_
            // elements that XSlider_Loaded searches for.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(SoundPositionControl), new FrameworkPropertyMetadata(typeof(SoundPositionControl)));
        }

        public SoundPositionControl()
        {
            Trace.LogEnter("SoundPositionControl", "SoundPositionControl");

            // SelectionEnd still holds its default 0 here, so this starts as true; only the
            // SelectionEnd callback changes it afterwards.
            HasSelectionEnd = SelectionEnd >= 0;
            ValueChanged += XSlider_ValueChanged;
            // A right press only moves keyboard focus to the control; it does not seek.
            PreviewMouseRightButtonDown += SoundPositionControl_PreviewMouseRightButtonDown;
            PreviewMouseLeftButtonDown += XSlider_MouseLeftButtonDown;
            PreviewMouseLeftButtonUp += XSlider_MouseLeftButtonUp;
            PreviewMouseMove += XSlider_MouseMove;
            MouseLeave += SoundPositionControl_MouseLeave;
            MouseEnter += SoundPositionControl_MouseEnter;
            Loaded += XSlider_Loaded;
            SizeChanged += XSlider_SizeChanged;
            IsVisibleChanged += XSlider_IsVisibleChanged;
        }

        private void SoundPositionControl_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            Trace.LogEnter("SoundPositionControl", "SoundPositionControl_PreviewMouseRightButtonDown");
            Focus();
        }

        private void SoundPositionControl_MouseEnter(object sender, MouseEventArgs e)
        {
            Trace.LogEnter("SoundPositionControl", "SoundPositionControl_MouseEnter");
            // Entering with the button already pressed restores the drag state that MouseLeave
            // cleared.
            IsLeftMouseDown = e.LeftButton == MouseButtonState.Pressed;
        }

        private void SoundPositionControl_MouseLeave(object sender, MouseEventArgs e)
        {
            Trace.LogEnter("SoundPositionControl", "SoundPositionControl_MouseLeave");
            IsLeftMouseDown = false;
        }

        private void XSlider_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            Trace.LogEnter("SoundPositionControl", "XSlider_IsVisibleChanged");
            // All widths come from ActualWidth, so both bars are recomputed when the control
            // becomes visible.
            if (IsVisible)
            {
                UpdatePositionRange();
                UpdateSelectionRange();
            }
        }

        /// <summary>
        /// Event occurs after the size of the control has changed.
        ///  This occurs if the available screen estate changed (i.e. When fullscreen on a second monitor). 
        ///  Take this change into account by plugging out the changed size
        ///  for calculating a new size for the position (play bar).
        /// </summary>
        /// <param name="sender">.NET sender object</param>
        /// <param name="e">Size changed arguments</param>
        private void XSlider_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            Trace.LogEnter("SoundPositionControl", "XSlider_SizeChanged");
            // Clips the grid to the track less 2 pixels in each dimension, rounded with the
            // top-left corner radius, so the bars cannot draw over the track's edge.
            if (_trackBackground != null && _positionRangeElement != null)
            {               
                _gridTrack.Clip = new RectangleGeometry
                {
                    Rect = new Rect(0, 0, _trackBackground.ActualWidth - 2, _trackBackground.ActualHeight - 2),
                    RadiusX = _trackBackground.CornerRadius.TopLeft,
                    RadiusY = _trackBackground.CornerRadius.TopLeft,                    
                };
            }
            UpdatePositionRange();
            UpdateSelectionRange();
        }

        private void XSlider_MouseMove(object sender, MouseEventArgs e)
        {
            Trace.LogEnter("SoundPositionControl", "XSlider_MouseMove");
            var p = e.GetPosition(this);
            var mouseOver = ValueFromMousePosition(p);
            // Clamps the mapped value; with ActualWidth 400 and Maximum 200, a pointer at X 450
            // maps to 225 and is clamped to 200.
            MouseOverValue = Math.Min(Maximum, Math.Max(Minimum, mouseOver));
            // Dragging with the left button while over the control seeks continuously.
            if (e.LeftButton == MouseButtonState.Pressed && IsMouseOver)
            {
                this.Value = MouseOverValue;
            }
            if (_currentPositionContent != null && _gridTrack != null)
            {
                var x = p.X;
                // With ActualWidth 400 the limit is 260 pixels.
                IsCurrentPositionOverMirrorLimit = x > this.ActualWidth * 0.65;
                // Only the left margin follows the pointer; the other three sides keep their
                // current values.
                _currentPositionContent.Margin = new Thickness(x, _currentPositionContent.Margin.Top, _currentPositionContent.Margin.Right, _currentPositionContent.Margin.Bottom);
            }
        }

        private void XSlider_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Trace.LogEnter("SoundPositionControl", "XSlider_MouseLeftButtonUp");
            var p = e.GetPosition(this);
            var value = ValueFromMousePosition(p);
            // Release seeks again so the final position matches where the button was let go.
            Value = Math.Min(Maximum, Math.Max(Minimum, value));
            IsLeftMouseDown = false;
        }

        private void XSlider_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Trace.LogEnter("SoundPositionControl", "XSlider_MouseLeftButtonDown");
            var p = e.GetPosition(this);
            var value = ValueFromMousePosition(p);
            // Seeks on press before the base slider handles the event, since this is a preview
            // handler.
            Value = Math.Min(Maximum, Math.Max(Minimum, value));
            IsLeftMouseDown = true;
        }

        private double ValueFromMousePosition(Point position)
        {
            Trace.LogEnter("SoundPositionControl", "ValueFromMousePosition");
            // Maps 0..ActualWidth linearly onto 0..Maximum without using Minimum; callers do the
            // clamping. Example: X 100, ActualWidth 400, Maximum 200 gives 50.
            return Maximum * position.X / ActualWidth;
        }

        private void XSlider_Loaded(object sender, RoutedEventArgs e)
        {
            Trace.LogEnter("SoundPositionControl", "XSlider_Loaded");

            // With no template, every part field stays null and later updates do nothing.
            if(Template != null)
            { 
                // Each part is optional: a missing or differently typed element yields null and
                // the matching update is skipped.
                _positionRangeElement = Template.FindName("PART_PositionRange", this) as Border;
                _selectionRangeElement = Template.FindName("PART_SelectionRangeX", this) as Border;
                _trackBackground = Template.FindName("PART_TrackBackground", this) as Border;
                _gridTrack = Template.FindName("PART_GridTrack", this) as Grid;
                _thumb = Template.FindName("PART_Thumb", this) as FrameworkElement;
                _currentPositionContent = Template.FindName("PART_CurrentPositionContent", this) as ContentPresenter;
                if (_thumb != null)
                {
                    thumbWidth = _thumb.ActualWidth;
                }
                if (_trackBackground != null && _positionRangeElement != null)
                {                    
                    // Same clip as XSlider_SizeChanged, applied once the parts are first
                    // available.
                    _gridTrack.Clip = new RectangleGeometry
                    {
                        Rect = new Rect(0, 0, _trackBackground.ActualWidth - 2, _trackBackground.ActualHeight - 2),
                        RadiusX = _trackBackground.CornerRadius.TopLeft,
                        RadiusY = _trackBackground.CornerRadius.TopLeft,
                    };
                }

                UpdatePositionRange();
                UpdateSelectionRange();

                // Takes keyboard focus as soon as the control is loaded.
                Focus();
            }
        }

        private void XSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Trace.LogEnter("SoundPositionControl", "XSlider_ValueChanged");
            UpdatePositionRange();
        }

        protected override void OnMaximumChanged(double oldMaximum, double newMaximum)
        {
            Trace.LogEnter("SoundPositionControl", "OnMaximumChanged", "{0}, {1}", oldMaximum, newMaximum);
            base.OnMaximumChanged(oldMaximum, newMaximum);
            // Pixels per unit depend on Maximum, so both the position and the selection must be
            // redrawn.
            UpdatePositionRange();
            UpdateSelectionRange();
        }

        private void UpdatePositionRange()
        {
            Trace.LogEnter("SoundPositionControl", "UpdatePositionRange");
            if (_positionRangeElement != null)
            {
                // Empties the bar and centres the thumb on the left edge by shifting it half its
                // width left.
                if (Maximum == 0)
                {
                    // When maximum is 0, you cannot divide by it.
                    _positionRangeElement.Width = 0;
                    if (_thumb != null)
                    {
                        _thumb.Margin = new Thickness
                            (
                                -thumbWidth / 2,
                                _thumb.Margin.Top,
                                _thumb.Margin.Right,
                                _thumb.Margin.Bottom
                            );
                    }
                    return;
                }

                // Example: ActualWidth 400, Maximum 200, Value 50 gives 2 pixels per unit, a 100
                // pixel bar and, with a 10 pixel thumb, a thumb left margin of 95.
                var pixelsPerUnit = ActualWidth / Maximum;
                try
                {
                    // Capped at ActualWidth so a Value above Maximum cannot stretch the bar past
                    // the track.
                    _positionRangeElement.Width = Math.Min(pixelsPerUnit * Value, ActualWidth);
                    if (_thumb != null)
                    {
                        // The top margin is reset to 0 here, while the zero-maximum branch keeps
                        // the existing top.
                        _thumb.Margin = new Thickness
                                        (
                                            _positionRangeElement.Width - thumbWidth / 2,
                                            0,
                                            _thumb.Margin.Right,
                                            _thumb.Margin.Bottom
                                        );
                    }
                }
                catch (Exception)
                {
                    // Probably we will have an exception if the value is set 
                    // during the initialization of the control
                }

                // Without a fixed end, the selection runs from SelectionStart to Value, so it must
                // follow every position change.
                if (!HasSelectionEnd)
                {
                    UpdateSelectionRange();
                }
            }
        }

        private void UpdateSelectionRange()
        {
            Trace.LogEnter("SoundPositionControl", "UpdateSelectionRange");
            if (_selectionRangeElement != null)
            {
                if (Maximum == 0)
                {
                    // When maximum is 0, you cannot divide by it.
                    _selectionRangeElement.Width = 0;
                    return;
                }

                // A negative SelectionStart hides the selection.
                if (SelectionStart < 0)
                {
                    _selectionRangeElement.Width = 0;
                    return;
                }

                // Calculate the normal value stuff
                var pixelsPerUnit = ActualWidth / Maximum;
                var elementWidth = 0.0;
                var margin = new Thickness();

                // Fixed selection between SelectionStart and SelectionEnd.
                if (HasSelectionEnd)
                {
                    elementWidth = SpokenWidthConverter.CalculateSliderElementWidth(
                        pixelsPerUnit,
                        Math.Abs(SelectionEnd - SelectionStart),
                        UseRealSelectionWidth);

                    // Ordering the ends lets a selection be made in either direction; start 80 and
                    // end 20 give the span 20..80 with length 60.
                    var min = SelectionStart <= SelectionEnd ? SelectionStart : SelectionEnd;
                    var max = SelectionStart <= SelectionEnd ? SelectionEnd : SelectionStart;

                    // The span bounds, the full width and Maximum are handed to
                    // SpokenMarginConverter together with a base thickness of 1 on each side.
                    margin = SpokenMarginConverter.CalculateSliderElementMargin(
                        pixelsPerUnit,
                        ActualWidth,
                        Maximum,
                        min,
                        max,
                        new Thickness(1));
                }
                else
                {
                    // Let's take the OnGoing selection
                    elementWidth = SpokenWidthConverter.CalculateSliderElementWidth(
                        pixelsPerUnit,
                        Math.Abs(SelectionStart - Value),
                        UseRealSelectionWidth);
                    
                    // Same ordering for the ongoing case, where the open end is the current Value.
                    var min = SelectionStart <= Value ? SelectionStart : Value;
                    var max = SelectionStart <= Value ? Value : SelectionStart;

                    margin = SpokenMarginConverter.CalculateSliderElementMargin(
                        pixelsPerUnit,
                        ActualWidth,
                        Maximum,
                        min,
                        max,
                        new Thickness(1));
                }

                // Applies the width and margin through the overload below.
                UpdateSelectionRange(margin, elementWidth);
            }
        }

        private void UpdateSelectionRange(Thickness margin, double selWidth)
        {
            Trace.LogEnter("SoundPositionControl", "UpdateSelectionRange", "{0}", selWidth);
            try
            {
                _selectionRangeElement.Width = selWidth;
                // Equivalent to setting Margin; any exception here is swallowed, so the element
                // keeps its previous size and margin.
                _selectionRangeElement.SetValue(MarginProperty, margin);
            }
            catch (Exception)
            {
                // Probably we will have an exception if the value is set 
                // during the initialization of the control
            }
        }

        /// <summary>
        /// Static callbacks forward to the instance method on the control whose property changed.
        /// </summary>
        private static void UseRealSelectionWidthChangeStatic(
            DependencyObject sender,
            DependencyPropertyChangedEventArgs args)
        {
            Trace.LogEnter("SoundPositionControl", "UseRealSelectionWidthChangeStatic");
            (sender as SoundPositionControl).UseRealSelectionWidthChange(args);
        }

        private void UseRealSelectionWidthChange(DependencyPropertyChangedEventArgs args)
        {
            Trace.LogEnter("SoundPositionControl", "UseRealSelectionWidthChange");
            UpdateSelectionRange();
        }

        private static void SelectionStartChangeStatic(
            DependencyObject sender,
            DependencyPropertyChangedEventArgs args)
        {
            Trace.LogEnter("SoundPositionControl", "SelectionStartChangeStatic");
            (sender as SoundPositionControl).SelectionStartChange(args);
        }

        private void SelectionStartChange(DependencyPropertyChangedEventArgs args)
        {
            Trace.LogEnter("SoundPositionControl", "SelectionStartChange");
            UpdateSelectionRange();
        }

        private static void SelectionEndChangeStatic(
            DependencyObject sender,
            DependencyPropertyChangedEventArgs args)
        {
            Trace.LogEnter("SoundPositionControl", "SelectionEndChangeStatic");
            (sender as SoundPositionControl).SelectionEndChange(args);
        }

        private void SelectionEndChange(DependencyPropertyChangedEventArgs args)
        {
            Trace.LogEnter("SoundPositionControl", "SelectionEndChange");
            // The only place HasSelectionEnd changes after construction; setting SelectionEnd to
            // -1 switches to the ongoing selection that follows Value.
            HasSelectionEnd = (int)args.NewValue >= 0;
            UpdateSelectionRange();
        }

        public bool UseRealSelectionWidth
        {
            get { return (bool)GetValue(UseRealSelectionWidthProperty); }
            set { SetValue(UseRealSelectionWidthProperty, value); }
        }

        public bool HasSelectionEnd
        {
            get { return (bool)GetValue(HasSelectionEndProperty); }
            // Private setter: callers set SelectionEnd instead.
            private set { SetValue(HasSelectionEndProperty, value); }
        }

        public Brush SelectionForeground
        {
            get { return (Brush)GetValue(SelectionForegroundProperty); }
            set { SetValue(SelectionForegroundProperty, value); }
        }

        public Brush OnGoingSelectionForeground
        {
            get { return (Brush)GetValue(OnGoingSelectionForegroundProperty); }
            set { SetValue(OnGoingSelectionForegroundProperty, value); }
        }

        public Brush SelectionBorder
        {
            get { return (Brush)GetValue(SelectionBorderProperty); }
            set { SetValue(SelectionBorderProperty, value); }
        }

        public int SelectionStart
        {
            get { return (int)GetValue(SelectionStartProperty); }
            set { SetValue(SelectionStartProperty, value); }
        }

        public int SelectionEnd
        {
            get { return (int)GetValue(SelectionEndProperty); }
            set { SetValue(SelectionEndProperty, value); }
        }

        public object CurrentPositionContent
        {
            get { return GetValue(CurrentPositionContentProperty); }
            set { SetValue(CurrentPositionContentProperty, value); }
        }

        public double MouseOverValue
        {
            get { return (double)GetValue(MouseOverValueProperty); }
            // Private setter: only written by XSlider_MouseMove.
            private set { SetValue(MouseOverValueProperty, value); }
        }

        public bool IsCurrentPositionOverMirrorLimit
        {
            get { return (bool)GetValue(IsCurrentPositionOverMirrorLimitProperty); }
            set { SetValue(IsCurrentPositionOverMirrorLimitProperty, value); }
        }

        public object SpokenInstructions
        {
            get { return GetValue(SpokenInstructionsProperty); }
            set { SetValue(SpokenInstructionsProperty, value); }
        }

        public bool IsLeftMouseDown
        {
            get { return (bool)GetValue(IsLeftMouseDownProperty); }
            // Written by the mouse handlers; a value set from outside is overwritten by the next
            // press, release, enter or leave.
            set { SetValue(IsLeftMouseDownProperty, value); }
        }
    }
}
