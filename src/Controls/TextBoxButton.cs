/*
 * A TextBox with an image button inside its right edge. Clicking the button or pressing F4 in the
 * box raises OnButtonClick. The button is positioned in the constructor and again on every resize.
 * Each resize also sends a native message to the box that carries the button's width.
 */
using System;
using System.Windows.Forms;

namespace Ixriren.HumanResources.AcertaPremiosDMR.Controls
{
    public class TextBoxButton : System.Windows.Forms.TextBox
    {
        public event EventHandler OnButtonClick;

        [System.Runtime.InteropServices.DllImport("user32.dll")]
        private static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wp, IntPtr lp);

        public TextBoxButton() : base()
        {
            InitializeComponent();
            // With ClientSize.Height 17 and Width 100, the button starts at x 76, is 21 wide and
            // 19 high, and overhangs the top by one pixel.
            btn.SetBounds(this.Width - this.ClientSize.Height - 7, -1, this.ClientSize.Height + 4, this.ClientSize.Height + 2);
            // The sender passed on is the button, whereas the F4 path passes the text box itself.
            btn.Click += (s, e) =>
            {
                if (OnButtonClick != null)
                    OnButtonClick(s, e);
            };
            btn.Cursor = Cursors.Arrow;
        }



        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.KeyCode == Keys.F4)
                OnButtonClick?.Invoke(this, new EventArgs());
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            btn.SetBounds(this.Width - this.ClientSize.Height - 7, -1, this.ClientSize.Height + 4, this.ClientSize.Height + 2);
            // Addition binds tighter than the shift, so a 21-pixel button gives (21 + 2) << 16 =
            // 1507328, putting 23 in the high word.
            SendMessage(this.Handle, 0x00d3, (IntPtr)2, (IntPtr)(this.btn.Width + 2 << 16));
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private System.Windows.Forms.Button btn;
        private System.ComponentModel.IContainer components;

        private void InitializeComponent()
        {
            this.btn = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // btn
            // 
            this.btn.BackgroundImage = global::Ixriren.HumanResources.AcertaPremiosDMR.Properties.Resources.imgSearch;
            this.btn.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btn.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btn.Location = new System.Drawing.Point(0, 0);
            this.btn.Name = "btn";
            this.btn.Size = new System.Drawing.Size(21, 21);
            this.btn.TabIndex = 0;
            this.btn.UseVisualStyleBackColor = true;
            // 
            // TextBoxButton
            // 
            this.Controls.Add(this.btn);
            this.ResumeLayout(false);

        }
    }
}
