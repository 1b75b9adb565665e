/*
 * Extends the WPF Slider so that pressing, dragging or releasing the left mouse button sets Value
 * straight from the pointer position, clamped to Minimum and Maximum. It also redraws a fill
 * element and the thumb taken from the template. The constructor wires every handler, Loaded looks
 * up the named template parts, and each Value change or return to visibility calls
 * UpdatePositionRange. When a nonzero DefaultValue is set, the fill grows from the middle of the
 * track toward the value instead of from the start. All pixel-to-value mapping uses Maximum as the
 * full span, so pixel 0 maps to value 0 whatever Minimum is.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using Zentevik.GALNENIA.SpeechExec;

namespace SpExec.Recorder.UI.Wpf.Controls
{
    public class SettingSliderControl : Slider
    {
        /// <summary>
        /// Filled in Loaded and null until then. An absent part, or one of another type, stays
        /// null, and UpdatePositionRange does nothing while this one is null.
        /// </summary>
        private Border _positionRangeElement = null;
        private Border _trackBackground = null;
        private Grid _gridTrack = null;
        private FrameworkElement _thumb;
        private double thumbWidth;
        private double thumbHeight;
        /// <summary>
        /// Backing store for DefaultValue. It is a plain field, not a dependency property, and zero
        /// means no default.
        /// </summary>
        private int _defaultValue = 0;

        /// <summary>
        /// Defaults to false. Its CLR setter is private, and within this class only DefaultValue's
        /// setter changes it.
        /// </summary>
        public static readonly DependencyProperty HasDefaultValueProperty =
            DependencyProperty.Register("HasDefaultValue", typeof(bool), typeof(SettingSliderControl), new UIPropertyMetadata(false));

        static SettingSliderControl()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(SettingSliderControl), new FrameworkPropertyMetadata(typeof(SettingSliderControl)));
        }

        /// <summary>
        /// Handlers are attached here so they are live before the template loads. Preview events
        /// tunnel, so they reach this control before its track and thumb handle the mouse.
        /// </summary>
        public SettingSliderControl()
        {
            Trace.LogEnter(nameof(SettingSliderControl), nameof(SettingSliderControl));
            this.ValueChanged += new RoutedPropertyChangedEventHandler<double>(SettingSliderControl_ValueChanged);
            this.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(SettingSliderControl_PreviewMouseLeftButtonDown);
            this.PreviewMouseLeftButtonUp += new MouseButtonEventHandler(SettingSliderControl_PreviewMouseLeftButtonUp);
            this.PreviewMouseMove += new MouseEventHandler(SettingSliderControl_PreviewMouseMove);
            this.Loaded += new RoutedEventHandler(SettingSliderControl_Loaded);
            this.IsVisibleChanged += new DependencyPropertyChangedEventHandler(SettingSliderControl_IsVisibleChanged);
        }

        /// <summary>
        /// ActualWidth and ActualHeight may change while the control is hidden, so the fill is
        /// recomputed on becoming visible. Nothing is done on becoming hidden.
        /// </summary>
        private void SettingSliderControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            Trace.LogEnter(nameof(SettingSliderControl), nameof(SettingSliderControl_IsVisibleChanged));
            if (this.IsVisible)
            {
                UpdatePositionRange();
            }
        }

        /// <summary>
        /// Each part found here is cast with as, so a missing or mistyped part leaves its field
        /// null rather than throwing. The thumb size is whatever layout has already given it by
        /// Loaded.
        /// </summary>
        private void SettingSliderControl_Loaded(object sender, RoutedEventArgs e)
        {
            Trace.LogEnter(nameof(SettingSliderControl), nameof(SettingSliderControl_Loaded));
            if (Template != null)
            {
                _positionRangeElement = Template.FindName("PART_PositionRange", this) as Border;
                _trackBackground = Template.FindName("PART_TrackBackground", this) as Border;
                _gridTrack = Template.FindName("PART_GridTrack", this) as Grid;
                _thumb = Template.FindName("PART_Thumb", this) as FrameworkElement;
                if (_thumb != null)
                {
                    thumbWidth = _thumb.ActualWidth;
                    thumbHeight = _thumb.ActualHeight;
                }
                UpdatePositionRange();
            }
        }

        private void SettingSliderControl_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            Trace.LogEnter(nameof(SettingSliderControl), nameof(SettingSliderControl_PreviewMouseMove));
            Point mousePosition = e.GetPosition(this);
            double value = ValueFromMousePosition(mousePosition);
            // The value only changes while the left button is held and the pointer is over the
            // control, so dragging past the edges stops updating.
            if (e.LeftButton == MouseButtonState.Pressed && this.IsMouseOver)
            {
                // Example, horizontal, with Maximum 100 and ActualWidth 200: a pointer at X 250
                // maps to 125, which is clamped to 100.
                this.Value = (Math.Min(this.Maximum, Math.Max(this.Minimum, value)));
            }
        }

        /// <summary>
        /// Setting Value on release as well means a click ends at the release point even if the
        /// pointer moved between press and release.
        /// </summary>
        private void SettingSliderControl_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Trace.LogEnter(nameof(SettingSliderControl), nameof(SettingSliderControl_PreviewMouseLeftButtonUp));
            double value = ValueFromMousePosition(e.GetPosition(this));
            this.Value = (Math.Min(this.Maximum, Math.Max(this.Minimum, value)));
        }

        /// <summary>
        /// A press jumps Value straight to the clicked point, clamped to the range.
        /// </summary>
        private void SettingSliderControl_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Trace.LogEnter(nameof(SettingSliderControl), nameof(SettingSliderControl_PreviewMouseLeftButtonDown));
            double value = ValueFromMousePosition(e.GetPosition(this));
            this.Value = (Math.Min(this.Maximum, Math.Max(this.Minimum, value)));
        }

        /// <summary>
        /// Every Value change, whether from the mouse, a binding or the base Slider, redraws the
        /// fill and the thumb.
        /// </summary>
        private void SettingSliderControl_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Trace.LogEnter(nameof(SettingSliderControl), nameof(SettingSliderControl_ValueChanged));
            UpdatePositionRange();
        }

        private void UpdatePositionRange()
        {
            Trace.LogEnter(nameof(SettingSliderControl), nameof(UpdatePositionRange));
            if (_positionRangeElement != null)
            {
                // Pixels per unit of value, measured from zero up to Maximum. Example: ActualWidth
                // 200 and Maximum 100 give 2, so Value 30 gives a 60-pixel fill, capped at
                // ActualWidth.
                double horizontalRangeFact = ActualWidth / Maximum;
                double horizontalRange = Math.Min(horizontalRangeFact * Value, ActualWidth);
                double verticalRangeFact = ActualHeight / Maximum;
                double verticalRange = Math.Min(verticalRangeFact * Value, ActualHeight);

                if (Orientation == Orientation.Horizontal)
                {
                    try
                    {
                        // With a default set, the fill starts at the track centre. Above the
                        // default it is left-aligned with its left margin at the middle; below the
                        // default it is right-aligned with its right margin at the middle.
                        if (HasDefaultValue)
                        {
                            HorizontalAlignment alignment;
                            Thickness margin;
                            double width;

                            if (Value > DefaultValue)
                            {
                                // Example: ActualWidth 200, Maximum 100, DefaultValue 50 and Value
                                // 80 give halfWidth 2*30 = 60, a left margin of 99 and a right
                                // margin of 100-60-2 = 38. The top and bottom margins keep their
                                // earlier values.
                                double halfWidth = Math.Min(horizontalRangeFact * (Value - DefaultValue), ActualWidth);
                                alignment = HorizontalAlignment.Left;
                                margin = new Thickness(ActualWidth / 2 - 1, _positionRangeElement.Margin.Top, ActualWidth / 2 - halfWidth - 2, _positionRangeElement.Margin.Bottom);
                                width = halfWidth;
                            }
                            else if (Value < DefaultValue)
                            {
                                double halfWidth = Math.Min(horizontalRangeFact * (DefaultValue - Value), ActualWidth);
                                alignment = HorizontalAlignment.Right;
                                margin = new Thickness(ActualWidth / 2 - halfWidth - 2, _positionRangeElement.Margin.Top, ActualWidth / 2 - 1, _positionRangeElement.Margin.Bottom);
                                width = halfWidth;
                            }
                            else
                            {
                                // At exactly the default, the fill collapses to a centred 1-pixel
                                // line and every margin is reset to 0.
                                alignment = HorizontalAlignment.Center;
                                margin = new Thickness(0, 0, 0, 0);
                                width = 1;
                            }
                            _positionRangeElement.HorizontalAlignment = alignment;
                            _positionRangeElement.Margin = margin;
                            _positionRangeElement.Width = width;
                        }
                        else
                        {
                            // Without a default, only the width changes; alignment and margin stay
                            // as the template or earlier calls left them.
                            _positionRangeElement.Width = horizontalRange;
                        }

                        if (_thumb != null)
                        {
                            // The thumb is shifted right by the same offset as the plain fill's
                            // end, even in centred mode. Its top margin is forced to 0, and its
                            // right and bottom margins are kept.
                            _thumb.Margin = new Thickness(horizontalRange, 0, _thumb.Margin.Right, _thumb.Margin.Bottom);
                        }
                    }
                    catch (Exception)
                    { }
                }
                else
                {
                    try
                    {
                        if (HasDefaultValue)
                        {
                            VerticalAlignment alignment;
                            Thickness margin;
                            double height;

                            // The vertical layout mirrors the horizontal one with values growing
                            // upward. Above the default, the fill is bottom-aligned with its
                            // bottom margin at the middle, so it sits in the upper half; below the
                            // default, it is top-aligned below the middle.
                            if (Value > DefaultValue)
                            {
                                double halfHeight = Math.Min(verticalRangeFact * (Value - DefaultValue), ActualHeight);
                                alignment = VerticalAlignment.Bottom;
                                margin = new Thickness(_positionRangeElement.Margin.Left, ActualHeight / 2 - halfHeight - 2, _positionRangeElement.Margin.Right, ActualHeight / 2 - 1);
                                height = halfHeight;
                            }
                            else if (Value < DefaultValue)
                            {
                                double halfHeight = Math.Min(verticalRangeFact * (DefaultValue - Value), ActualHeight);
                                alignment = VerticalAlignment.Top;
                                margin = new Thickness(_positionRangeElement.Margin.Left, ActualHeight / 2 - 1, _positionRangeElement.Margin.Right, ActualHeight / 2 - halfHeight - 2);
                                height = halfHeight;
                            }
                            else
                            {
                                alignment = VerticalAlignment.Center;
                                margin = new Thickness(0, 0, 0, 0);
                                height = 1;
                            }
                            _positionRangeElement.VerticalAlignment = alignment;
                            _positionRangeElement.Margin = margin;
                            _positionRangeElement.Height = height;
                        }
                        else
                        {
                            // Without a default, only the height changes; which edge it grows from
                            // depends on the element's existing alignment.
                            _positionRangeElement.Height = verticalRange;
                        }

                        if (_thumb != null)
                        {
                            // The thumb is raised from the bottom by verticalRange, so higher
                            // values sit higher. Its left margin is forced to 0.
                            _thumb.Margin = new Thickness(0, _thumb.Margin.Top, _thumb.Margin.Right, verticalRange);
                        }
                    }
                    catch (Exception)
                    { }
                }
            }
        }

        /// <summary>
        /// Inverse of the scaling in UpdatePositionRange, without clamping. The vertical case is
        /// flipped because Y grows downward: Maximum 10, ActualHeight 100 and Y 20 give 10 - 2 = 8.
        /// Points outside the control give values below 0 or above Maximum, which the callers
        /// clamp.
        /// </summary>
        private double ValueFromMousePosition(Point position)
        {
            Trace.LogEnter(nameof(SettingSliderControl), nameof(ValueFromMousePosition));
            if (Orientation == Orientation.Horizontal)
                return this.Maximum * position.X / this.ActualWidth;
            else
                return this.Maximum - (this.Maximum * position.Y / this.ActualHeight);
        }

        public bool HasDefaultValue
        {
            get { return (bool)GetValue(HasDefaultValueProperty); }
            private set { SetValue(HasDefaultValueProperty, value); }
        }

        /// <summary>
        /// Setting this to any nonzero value turns centred mode on, and setting 0 turns it off. The
        /// fill is not redrawn here; it is redrawn on the next Value change, on Loaded or when the
        /// control becomes visible.
        /// </summary>
        public int DefaultValue
        {
            get { return _defaultValue; }
            set
            {
                if (_defaultValue != value)
                {
                    _defaultValue = value;
                    HasDefaultValue = _defaultValue != 0 ? true : false;
                }
            }
        }
    }
}
