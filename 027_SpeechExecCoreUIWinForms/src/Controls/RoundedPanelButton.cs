/*
 * Draws a clickable tile on a Button that hosts a rounded panel filling the whole control: a bold
 * title docked at the top, a top-down flow panel holding the description and a red note, and a
 * hidden 32x32 icon. Clicks on the button or on most of its children all end in the single
 * MyClicked event. Hover colour is switched on by the children's MouseEnter events and switched
 * off by a 50 ms timer that polls the cursor. The border colour follows focus, and setting either
 * description recomputes Height and moves the flow panel to the bottom.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Zentevik.GALNENIA.SpeechExec;
using SpeechExec.Core.UI.WinForms.Styling;

namespace SpeechExec.Core.UI.WinForms.Controls
{
    public sealed class RoundedPanelButton : Button
    {
        #region fields

        private Color _hotTrackColor = Color.LightBlue;
        private Color _borderColor;
        /// <summary>
        /// Border colour used by ApplyBorderColor while the control has focus.
        /// </summary>
        private Color _selectedBorderColor = Color.FromArgb(251, 140, 59);
        /// <summary>
        /// Non-hover background that MouseOver(false) restores and compares against.
        /// </summary>
        private Color _backColor = SystemColors.Control;
        private Color _textColor = StyleConstants.DefaultForeColor;
        private Label lblText;
        private Label lblHighlightedText;
        private Label lblTitle;
        private FlowLayoutPanel flowPanel;
        private RoundedPanel roundedPanel;
        private PictureBox pbIcon;
        /// <summary>
        /// Only this timer clears the hover colour, because no MouseLeave handler is attached.
        /// </summary>
        private Timer timer;
        #endregion

        /// <summary>
        /// Subscribers get one event whether the button itself or one of its children was clicked.
        /// </summary>
        public event MouseEventHandler MyClicked;

        public RoundedPanelButton()
        {
            Trace.LogEnter(nameof(RoundedPanelButton), nameof(RoundedPanelButton));

            // InitializeComponent adds children to roundedPanel, so the panel must exist before
            // that call or it would throw a NullReferenceException.
            roundedPanel = new RoundedPanel();

            // The timer runs from construction until Dispose, whether or not the control is
            // visible.
            this.timer = new Timer();
            this.timer.Interval = 50;
            this.timer.Tick += timer_Tick;
            this.timer.Start();

            this.InitializeComponent();

            roundedPanel.Curvature = 2;
            roundedPanel.GradientMode = LinearGradientModeOwn.Vertical;
            roundedPanel.BorderWidth = 1;
            roundedPanel.BorderStyle = BorderStyle.FixedSingle;

            // Starts in the non-hover state, with both gradient ends set to _backColor.
            MouseOver(false);

            Controls.Add(roundedPanel);

            // Only the position is set here; OnSizeChanged keeps the panel the same size as the
            // button.
            roundedPanel.Location = new Point(0, 0);

            // Flat style with a zero-width border, so only the rounded panel's border shows.
            this.FlatStyle = FlatStyle.Flat;
            this.FlatAppearance.BorderSize = 0;
            this.FlatAppearance.BorderColor = SystemColors.Control;
            ApplyTextColor();

            roundedPanel.MouseEnter += ContainedControl_MouseEnter;
            flowPanel.MouseEnter += ContainedControl_MouseEnter;
            lblText.MouseEnter += ContainedControl_MouseEnter;
            lblTitle.MouseEnter += ContainedControl_MouseEnter;

            // The child's own MouseEventArgs are passed on, so X and Y are relative to the child
            // that was clicked, not to the button.
            roundedPanel.MouseClick += (sender, args) =>
            {
                this.OnMyClicked(args);
            };
            flowPanel.MouseClick += (sender, args) =>
            {
                this.OnMyClicked(args);
            };
            lblText.MouseClick += (sender, args) =>
            {
                this.OnMyClicked(args);
            };
            lblTitle.MouseClick += (sender, args) =>
            {
                this.OnMyClicked(args);
            };
            lblHighlightedText.MouseClick += (sender, args) =>
            {
                this.OnMyClicked(args);
            };

            this.Click += (sender, args) =>
            {
                // The button's own Click carries no mouse data, so it is reported as one left
                // click at (0,0).
                this.OnMyClicked(new MouseEventArgs(System.Windows.Forms.MouseButtons.Left, 1, 0, 0, 0));
            };
        }

        private void OnMyClicked(MouseEventArgs args)
        {
            Trace.LogEnter(nameof(RoundedPanelButton), nameof(OnMyClicked));

            // The check skips raising the event when there are no subscribers.
            if (MyClicked != null)
            {
                MyClicked(this, args);
            }
        }

        #region Component Designer generated code

        /// <summary>
        /// The flow panel places its two labels top-down itself, so their Location values here have
        /// no effect.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblText = new Label();
            this.lblHighlightedText = new Label();
            this.lblTitle = new Label();
            this.flowPanel = new FlowLayoutPanel();
            this.pbIcon = new PictureBox();

            this.SuspendLayout();
            // 
            // lblText
            // 
            this.lblText.AutoSize = true;
            this.lblText.Cursor = Cursors.Hand;
            this.lblText.Location = new Point(0, 23);
            this.lblText.Name = "lblText";
            this.lblText.Padding = new Padding(0, 0, 0, 0);
            this.lblText.Font = new Font("Tahoma", 8.25F);
            this.lblText.TabIndex = 3;
            this.lblText.Text = "Text"; 
            // 
            // lblHighlightedText
            // 
            this.lblHighlightedText.AutoSize = true;
            this.lblHighlightedText.Cursor = Cursors.Hand;
            this.lblHighlightedText.ForeColor = Color.Red;
            this.lblHighlightedText.Location = new Point(0, 23);
            this.lblHighlightedText.Name = "lblText";
            this.lblHighlightedText.Padding = new Padding(0, 0, 0, 0);
            this.lblHighlightedText.TabIndex = 4;
            this.lblHighlightedText.Font = new Font("Tahoma", 8.25F);
            this.lblHighlightedText.Text = "";
            // 
            // lblTitle
            // 
            this.lblTitle.AutoSize = true;
            this.lblTitle.Cursor = Cursors.Hand;
            this.lblTitle.Dock = DockStyle.Top;
            this.lblTitle.Font = new Font("Tahoma", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.lblTitle.Location = new Point(0, 0);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Padding = new Padding(5);
            this.lblTitle.Size = new Size(42, 23);
            this.lblTitle.TabIndex = 2;
            this.lblTitle.Text = "Title";

            // flowpanel
            this.flowPanel.Controls.Add(this.lblText);
            this.flowPanel.Controls.Add(this.lblHighlightedText);
            this.flowPanel.Cursor = Cursors.Hand;
            this.flowPanel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.flowPanel.AutoSize = true;
            this.flowPanel.FlowDirection = FlowDirection.TopDown;
            this.flowPanel.Location = new Point(22, 23);
            this.flowPanel.Name = "flowPanel";
            this.flowPanel.Padding = new Padding(0);
            this.flowPanel.Size = new Size(172, 91);
            this.flowPanel.TabIndex = 8;

            // 
            // pbIcon
            // 
            this.pbIcon.BackgroundImageLayout = ImageLayout.None;
            this.pbIcon.Location = new Point(5, 5);
            this.pbIcon.Name = "pbIcon";
            this.pbIcon.Size = new Size(32, 32);
            this.pbIcon.TabIndex = 14;
            this.pbIcon.TabStop = false;
            this.pbIcon.Visible = false;

            // RoundedPanel
            //
            this.roundedPanel.Controls.Add(this.flowPanel);
            this.roundedPanel.Controls.Add(this.lblTitle);
            this.roundedPanel.Controls.Add(this.pbIcon);

            // 
            // RoundedPanelButton
            // 
            this.Cursor = Cursors.Hand;
            this.Location = new Point(0, 0);
            this.Name = "RoundedPanelButton";
            this.Size = new Size(219, 150);
            this.TabIndex = 0;
        }

        /// <summary>
        /// The timer is stopped and disposed before the base call, so no Tick runs against a
        /// disposed control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            Trace.LogEnter(nameof(RoundedPanelButton), nameof(Dispose), "{0}", disposing);

            // cleanup
            timer.Stop();
            timer.Dispose();

            base.Dispose(disposing);
        }

        #endregion

        #region private support methods

        private void timer_Tick(object sender, EventArgs e)
        {
            if (this.Parent == null)
            {
                return;
            }

            // Bounds is in parent coordinates, so the screen cursor is converted to the parent's
            // client area. For example, if the parent's client origin is at screen (100,100), a
            // cursor at (150,150) gives p=(50,50), which lies inside bounds (10,10,219,150).
            Point p = this.Parent.PointToClient(MousePosition);
            if (!this.Bounds.Contains(p))
            {
                this.MouseOver(false);
            }
        }

        /// <summary>
        /// The guards keep the 50 ms timer from invalidating the panel on every tick while nothing
        /// changes.
        /// </summary>
        private void MouseOver(bool over)
        {
            if (over)
            {
                if (roundedPanel.BackColor != this._hotTrackColor)
                {
                    roundedPanel.BackColor = this._hotTrackColor;
                    roundedPanel.BackColor2 = StyleConstants.DefaultGradientEndColor;
                    roundedPanel.Invalidate();
                }
            }
            else
            {
                if (roundedPanel.BackColor != this._backColor)
                {
                    roundedPanel.BackColor = this._backColor;
                    roundedPanel.BackColor2 = this._backColor;
                    roundedPanel.Invalidate();
                }
            }
        }

        private void ContainedControl_MouseEnter(object sender, EventArgs e)
        {
            this.MouseOver(true);
        }

        protected override void OnGotFocus(EventArgs e)
        {
            Trace.LogEnter(nameof(RoundedPanelButton), nameof(OnGotFocus));

            this.ApplyBorderColor();

            base.OnGotFocus(e);
        }

        protected override void OnLostFocus(EventArgs e)
        {
            Trace.LogEnter(nameof(RoundedPanelButton), nameof(OnLostFocus));

            this.ApplyBorderColor();

            base.OnLostFocus(e);
        }

        public void ApplyBorderColor()
        {
            Trace.LogEnter(nameof(RoundedPanelButton), nameof(ApplyBorderColor));

            // Reads Focused at call time, so calls from the focus overrides pick up the new focus
            // state.
            roundedPanel.BorderColor = this.Focused ? this._selectedBorderColor : this._borderColor;

            roundedPanel.Invalidate();
        }

        private void ApplyTextColor()
        {
            Trace.LogEnter(nameof(RoundedPanelButton), nameof(ApplyTextColor));

            // The highlighted label is left alone so that it stays red.
            this.lblText.ForeColor = this.lblTitle.ForeColor = this.TextColor;

        }

        /// <summary>
        /// Bottom-aligns the flow panel. With Bottom=150 and title Top=0, it starts at 147, then
        /// moves up 13 for each non-empty 13 px label, reaching 121 when both are set.
        /// </summary>
        private void UpdateFlowPanel()
        {

            Trace.LogEnter(nameof(RoundedPanelButton), nameof(UpdateFlowPanel));

            flowPanel.Top = roundedPanel.Bottom - lblTitle.Top - 3;

            if (!string.IsNullOrEmpty(lblText.Text))
            {
                flowPanel.Top -= lblText.Height;
            }
            if (!string.IsNullOrEmpty(lblHighlightedText.Text))
            {
                flowPanel.Top -= lblHighlightedText.Height;
            }

        }

        #endregion

        protected override void OnSizeChanged(EventArgs e)
        {
            Trace.LogEnter(nameof(RoundedPanelButton), nameof(OnSizeChanged));

            base.OnSizeChanged(e);
            roundedPanel.Width = this.Width;
            roundedPanel.Height = this.Height;
            // A height of 0 leaves the title's height unlimited, so the auto-sized title wraps at
            // the panel width minus its left offset on both sides.
            lblTitle.MaximumSize = new Size(roundedPanel.Width - 2 * lblTitle.Left, 0);
            UpdateFlowPanel();
        }

        #region public properties

        public Action<Form> Callback
        {
            get;
            set;
        }

        public Func<int> Functionality
        {
            get;
            set;
        }

        public int DialogResult
        {
            get;
            set;
        }

        /// <summary>
        /// Gives callers the flow panel that holds the description labels.
        /// </summary>
        public Control UACProvider
        {
            get
            {
                return flowPanel;
            }
        }

        public string Title
        {
            get
            {
                return this.lblTitle.Text;
            }

            set
            {
                this.lblTitle.Text = value;
            }
        }

        public string Description
        {
            get { return this.lblText.Text; }
            set
            {
                this.lblText.Visible = !string.IsNullOrEmpty(value);
                this.lblText.Text = value;
                // Height is the title height plus its top padding, plus each non-empty label. For
                // example, 23+5=28, and 41 when a 13 px description is set. Changing Height fires
                // OnSizeChanged, which resizes the panel before UpdateFlowPanel runs again below.
                this.Height = lblTitle.Height + this.lblTitle.Padding.Top;

                if (!string.IsNullOrEmpty(lblText.Text))
                {
                    this.Height += lblText.Height;
                }
                if (!string.IsNullOrEmpty(lblHighlightedText.Text))
                {
                    this.Height += lblHighlightedText.Height;
                }
                UpdateFlowPanel();
            }
        }

        public string DescriptionHighlighted
        {
            get { return this.lblHighlightedText.Text; }
            set
            {
                this.lblHighlightedText.Visible = !string.IsNullOrEmpty(value);
                this.lblHighlightedText.Text = value;
                // Same height formula as Description, so the two setters give the same layout
                // whichever runs last.
                this.Height = lblTitle.Height + this.lblTitle.Padding.Top;

                if (!string.IsNullOrEmpty(lblText.Text))
                {
                    this.Height += lblText.Height;
                }
                if (!string.IsNullOrEmpty(lblHighlightedText.Text))
                {
                    this.Height += lblHighlightedText.Height;
                }
                UpdateFlowPanel();
            }
        }

        /// <summary>
        /// Write-only; a null value leaves the current layout unchanged.
        /// </summary>
        public System.Drawing.Image Image
        {
            set
            {
                if (value != null)
                {
                    // A left padding of 42 leaves room for the icon: x 5, plus 32 px width, plus a
                    // 5 px gap.
                    this.lblTitle.Padding = new Padding(42, 5, 5, 5);

                    this.flowPanel.Location = new Point(this.flowPanel.Location.X + 18, this.flowPanel.Location.Y);
                    this.flowPanel.Width = this.flowPanel.Width - 18;

                    this.pbIcon.Image = value;
                    this.pbIcon.Visible = true;
                    this.pbIcon.BringToFront();
                }


            }
        }

        public Color HotColor
        {
            get
            {
                return _hotTrackColor;
            }
            set
            {
                _hotTrackColor = value;
            }
        }

        public Color SelectedBorderColor
        {
            get
            {
                return _selectedBorderColor;
            }
            set
            {
                _selectedBorderColor = value;
                ApplyBorderColor();
            }
        }

        /// <summary>
        /// Hides Control.BackColor. Setting the colour through a base Control reference therefore
        /// bypasses the rounded panel and _backColor.
        /// </summary>
        public new Color BackColor
        {
            get
            {
                return this._backColor;
            }
            set
            {
                if (this._backColor != value)
                {
                    this._backColor = value;
                    this.roundedPanel.BackColor = value;
                    this.roundedPanel.BackColor2 = value;
                    this.roundedPanel.Invalidate();
                }
            }
        }

        /// <summary>
        /// Until it is set here or through IsEnabled, _borderColor is default(Color), which is
        /// Color.Empty.
        /// </summary>
        public Color BorderColor
        {
            get
            {
                return _borderColor;
            }
            set
            {
                _borderColor = value;
                ApplyBorderColor();
            }
        }

        public Color TextColor
        {
            get
            {
                return _textColor;
            }
            set
            {
                _textColor = value;
                ApplyTextColor();
            }
        }
        /// <summary>
        /// Write-only; sets Enabled and picks the matching border colour through BorderColor, which
        /// repaints it straight away.
        /// </summary>
        public bool IsEnabled
        {
            set
            {
                this.Enabled = value;

                if (value)
                {
                    this.BorderColor = StyleConstants.DefaultFrameBorderColor;
                }
                else
                {
                    this.BorderColor = SystemColors.ControlDark;
                }
            }
        }

        #endregion
    }
}
