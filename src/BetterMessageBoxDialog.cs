/*
 * A dialog in the style of MessageBox: the constructor fills the title, header, footer and message
 * text and stores the icon, button set and default button, and the Load handler turns those into
 * an icon bitmap, a set of visible buttons, an Escape target and a client size. Visible buttons
 * are gathered again by screen position, right-most first, each time a helper needs them, and all
 * focus helpers index into that list. Left and Right move focus with wrap-around, and each move
 * also makes the target the Enter button and repaints the flat borders so the focused one stands
 * out.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DarkModeForms;

namespace RandomFileWatch
{
    public partial class BetterMessageBoxDialog : ColorForm
    {
        /// <summary>
        /// Kept until Load, where the icon, buttons and default focus are applied.
        /// </summary>
        private readonly MessageBoxIcon _icon;
        private readonly MessageBoxButtons _buttons;
        private readonly MessageBoxDefaultButton _defaultButton;
        /// <summary>
        /// Class style OR-ed in when the window handle is created; by its Win32 meaning it disables
        /// the title-bar close button, so the dialog is closed through its buttons.
        /// </summary>
        private const int CP_NOCLOSE_BUTTON = 0x200;

        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                cp.ClassStyle = cp.ClassStyle | CP_NOCLOSE_BUTTON;
                return cp;
            }
        }

        /// <summary>
        /// Forces focus rectangles to be drawn even when Windows hides keyboard cues until a key is
        /// pressed.
        /// </summary>
        protected override bool ShowFocusCues => true;

        public BetterMessageBoxDialog(
            string title,
            string header,
            string footer,
            List<string> lstMessages,
            MessageBoxIcon icon,
            MessageBoxButtons buttons,
            MessageBoxDefaultButton defaultButton = MessageBoxDefaultButton.Button1)
        {
            InitializeComponent();

            Text = title;
            lblHeader.Text = header;
            lblFooter.Text = footer;
            // Each list entry becomes its own line; the list must not be null, since string.Join
            // rejects a null sequence.
            lblMessages.Text = string.Join(Environment.NewLine, lstMessages);

            _icon = icon;
            _buttons = buttons;
            _defaultButton = defaultButton;

            Load += BetterMessageBoxDialog_Load;
        }

        private void BetterMessageBoxDialog_Load(object? sender, EventArgs e)
        {
            // Hand and Stop share a value with Error, Asterisk with Information, and Exclamation
            // with Warning, so those cases land here too; each ToBitmap makes a new bitmap that
            // Dispose releases.
            switch (_icon)
            {
                case MessageBoxIcon.None:
                    picIcon.Image = null;
                    break;
                case MessageBoxIcon.Error:
                    picIcon.Image = SystemIcons.Error.ToBitmap();
                    break;
                case MessageBoxIcon.Question:
                    picIcon.Image = SystemIcons.Question.ToBitmap();
                    break;
                case MessageBoxIcon.Warning:
                    picIcon.Image = SystemIcons.Warning.ToBitmap();
                    break;
                case MessageBoxIcon.Information:
                    picIcon.Image = SystemIcons.Information.ToBitmap();
                    break;
                default:
                    picIcon.Image = null;
                    break;
            }

            // Maps each MessageBoxButtons value to its buttons, e.g. RetryCancel shows only Retry
            // and Cancel, and OK shows only OK.
            btnCancel.Visible = _buttons == MessageBoxButtons.OKCancel || _buttons == MessageBoxButtons.RetryCancel || _buttons == MessageBoxButtons.YesNoCancel;
            btnOK.Visible = _buttons == MessageBoxButtons.OK || _buttons == MessageBoxButtons.OKCancel;
            btnYes.Visible = _buttons == MessageBoxButtons.YesNo || _buttons == MessageBoxButtons.YesNoCancel;
            btnNo.Visible = _buttons == MessageBoxButtons.YesNo || _buttons == MessageBoxButtons.YesNoCancel;
            btnIgnore.Visible = _buttons == MessageBoxButtons.AbortRetryIgnore;
            btnRetry.Visible = _buttons == MessageBoxButtons.AbortRetryIgnore || _buttons == MessageBoxButtons.RetryCancel;
            btnAbort.Visible = _buttons == MessageBoxButtons.AbortRetryIgnore;

            // Escape clicks Cancel when shown, otherwise No for YesNo or Ignore for
            // AbortRetryIgnore; with OK alone no Escape target is set.
            if (btnCancel.Visible)
            {
                CancelButton = btnCancel;
            }
            else if (_buttons == MessageBoxButtons.YesNo)
            {
                CancelButton = btnNo;
            }
            else if (_buttons == MessageBoxButtons.AbortRetryIgnore)
            {
                CancelButton = btnIgnore;
            }

            // Runs after the icon is chosen because the width allowance depends on whether picIcon
            // has an image.
            ResizeMessageArea();

            var visibleButtonsRtl = GetVisibleButtonsRightToLeft();
            WireButtonKeyHandlers(visibleButtonsRtl);

            // Posted rather than called so focus is set after the Load handler returns.
            BeginInvoke((MethodInvoker)ApplyInitialButtonFocus);
        }

        private void ResizeMessageArea()
        {
            // Wraps the text at 520 pixels with no height limit, matching lblMessages.MaximumSize.
            Size measured = TextRenderer.MeasureText(
                lblMessages.Text,
                lblMessages.Font,
                new Size(520, int.MaxValue),
                TextFormatFlags.WordBreak | TextFormatFlags.TextBoxControl);

            // Adds 10 pixels of slack and clamps to 220–520 wide and 40–380 high; e.g. text
            // measuring 300×60 gives 310×70.
            int width = Math.Max(220, Math.Min(520, measured.Width + 10));
            int height = Math.Max(40, Math.Min(380, measured.Height + 10));

            lblMessages.MinimumSize = new Size(width, height);

            int iconWidth = picIcon.Image == null ? 0 : 56;
            // Continuing 310×70 with an icon: width is max(420, 310+56+120)=486 and height
            // max(220, 70+180)=250, then capped at 900×700.
            int desiredWidth = Math.Max(420, width + iconWidth + 120);
            int desiredHeight = Math.Max(220, height + 180);
            ClientSize = new Size(Math.Min(900, desiredWidth), Math.Min(700, desiredHeight));
        }

        private void ApplyInitialButtonFocus()
        {
            var buttons = GetVisibleButtonsRightToLeft();
            if (buttons.Count == 0)
            {
                return;
            }

            // The list runs right to left, so its last entry is the left-most button, Button1.
            // Button2 and Button3 count on to the right; one past the shown buttons falls back
            // to Button1.
            int fromLeft = _defaultButton switch { MessageBoxDefaultButton.Button2 => 1, MessageBoxDefaultButton.Button3 => 2, _ => 0 };
            // With YesNoCancel the list is [Cancel, No, Yes]; Button2 gives fromLeft 1 and index
            // 3-1-1=1, so No; Button3 with only two buttons fails the bound and takes index 1, the
            // left-most.
            Button target = buttons[fromLeft < buttons.Count ? buttons.Count - 1 - fromLeft : buttons.Count - 1];
            ActiveControl = target;
            target.Select();
            target.Focus();
            // Making the focused button the AcceptButton lets Enter click it.
            AcceptButton = target;
            UpdateFocusedButtonBorder(target);
        }

        protected override bool ProcessDialogKey(Keys keyData)
        {
            // Masking off modifier bits lets Shift or Ctrl with an arrow move focus as well.
            Keys key = keyData & Keys.KeyCode;

            if (key == Keys.Left)
            {
                MoveButtonFocus(true);
                // Returning true consumes the key so the default arrow navigation does not also
                // run.
                return true;
            }

            if (key == Keys.Right)
            {
                MoveButtonFocus(false);
                return true;
            }

            return base.ProcessDialogKey(keyData);
        }

        private void MoveButtonFocus(bool moveLeft)
        {
            var buttons = GetVisibleButtonsRightToLeft();
            if (buttons.Count == 0)
            {
                return;
            }

            // When no button has focus, the AcceptButton is used as the start; if it is not in the
            // list either (IndexOf gives -1), the left-most button is.
            Button? focused = buttons.FirstOrDefault(btn => btn.Focused);
            if (focused == null && AcceptButton is Button acceptButton)
            {
                focused = acceptButton;
            }

            int currentIndex = focused != null ? buttons.IndexOf(focused) : buttons.Count - 1;
            if (currentIndex < 0)
            {
                currentIndex = buttons.Count - 1;
            }

            int nextIndex;
            // The list runs right to left, so moving left raises the index; e.g. in [Cancel, No,
            // Yes] Left from No (1) reaches Yes (2), and Left again wraps to Cancel (0).
            if (moveLeft)
            {
                nextIndex = currentIndex + 1;
                if (nextIndex >= buttons.Count)
                {
                    nextIndex = 0;
                }
            }
            else
            {
                nextIndex = currentIndex - 1;
                if (nextIndex < 0)
                {
                    nextIndex = buttons.Count - 1;
                }
            }

            var target = buttons[nextIndex];
            ActiveControl = target;
            target.Select();
            target.Focus();
            AcceptButton = target;
            UpdateFocusedButtonBorder(target);
        }

        private List<Button> GetVisibleButtonsRightToLeft()
        {
            return flwpnlButtons.Controls
                .OfType<Button>()
                .Where(btn => btn.Visible)
                .OrderByDescending(btn => btn.PointToScreen(Point.Empty).X)
                .ToList();
        }

        /// <summary>
        /// Called once from Load; calling it again would attach each handler a second time.
        /// </summary>
        private void WireButtonKeyHandlers(List<Button> buttons)
        {
            foreach (Button btn in buttons)
            {
                // Flat style makes FlatAppearance take effect, so the border size and colour can
                // mark focus.
                btn.FlatStyle = FlatStyle.Flat;
                btn.FlatAppearance.BorderSize = 1;
                btn.FlatAppearance.BorderColor = Color.DimGray;
                btn.Size = new Size(96, 30);
                btn.TextAlign = ContentAlignment.MiddleCenter;
                btn.Padding = new Padding(0);
                btn.UseCompatibleTextRendering = false;

                btn.PreviewKeyDown += Button_PreviewKeyDown;
                btn.KeyDown += Button_KeyDown;
                btn.Enter += Button_Enter;
            }
        }

        /// <summary>
        /// Passing null resets every visible button to the plain 1-pixel grey border.
        /// </summary>
        private void UpdateFocusedButtonBorder(Button? focusedButton)
        {
            foreach (Button btn in GetVisibleButtonsRightToLeft())
            {
                if (focusedButton != null && btn == focusedButton)
                {
                    btn.FlatAppearance.BorderSize = 2;
                    btn.FlatAppearance.BorderColor = Color.DeepSkyBlue;
                }
                else
                {
                    btn.FlatAppearance.BorderSize = 1;
                    btn.FlatAppearance.BorderColor = Color.DimGray;
                }
            }
        }

        /// <summary>
        /// Keeps the highlight in step when focus arrives by Tab or mouse rather than by the arrow
        /// helpers.
        /// </summary>
        private void Button_Enter(object? sender, EventArgs e)
        {
            if (sender is Button btn)
            {
                UpdateFocusedButtonBorder(btn);
            }
        }

        private void Button_PreviewKeyDown(object? sender, PreviewKeyDownEventArgs e)
        {
            if (e.KeyCode == Keys.Left || e.KeyCode == Keys.Right)
            {
                // Marking the arrows as input keys sends them to the button's KeyDown instead of
                // letting the form treat them as navigation keys.
                e.IsInputKey = true;
            }
        }

        private void Button_KeyDown(object? sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Left)
            {
                MoveButtonFocus(true);
                e.Handled = true;
                // SuppressKeyPress stops the key from being passed on once focus has moved.
                e.SuppressKeyPress = true;
            }
            else if (e.KeyCode == Keys.Right)
            {
                MoveButtonFocus(false);
                e.Handled = true;
                e.SuppressKeyPress = true;
            }
        }
    }
}
