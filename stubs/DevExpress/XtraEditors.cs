// Stand-in for DevExpress.XtraEditors (DevExpress WinForms, not served by any registry here): the editors the pages use, on System.Windows.Forms controls.
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    public class LabelControl : Label
    {
        public LabelControl()
        {
            AutoSize = true;
        }
    }

    public class ListBoxControl : ListBox, ISupportInitialize
    {
        /// <summary>
        /// Empty in this stub, so no updates are suspended between the two calls, unlike the
        /// DevExpress BeginInit and EndInit.
        /// </summary>
        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }

    /// <summary>Drop-down list of Properties.DataSource; EditValue is the chosen item's ValueMember, NullText shows while none is chosen.</summary>
    public class LookUpEdit : ComboBox
    {
        public LookUpEdit()
        {
            DropDownStyle = ComboBoxStyle.DropDownList;
            DrawMode = DrawMode.OwnerDrawFixed;
            Properties.PropertiesChanged += (s, e) => Liga();
        }

        public RepositoryItemLookUpEdit Properties { get; } = new RepositoryItemLookUpEdit();

        public ToolTipIconType ToolTipIconType { get; set; }

        public int ItemIndex
        {
            get => SelectedIndex;
            set => SelectedIndex = value;
        }

        /// <summary>
        /// In this stub EditValue can only be read: it gives SelectedValue, or null while nothing
        /// is chosen. DevExpress's LookUpEdit also lets code set EditValue.
        /// </summary>
        public object EditValue => SelectedIndex < 0 ? null : SelectedValue;

        private void Liga()
        {
            if (DataSource == Properties.DataSource)
                return;
            DataSource = null;
            DisplayMember = Properties.DisplayMember;
            ValueMember = Properties.ValueMember;
            DataSource = Properties.DataSource;
            SelectedIndex = -1;
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            e.DrawBackground();
            var texto = e.Index >= 0 ? GetItemText(Items[e.Index]) : Properties.NullText;
            var cor = e.Index >= 0 ? e.ForeColor : SystemColors.GrayText;
            TextRenderer.DrawText(e.Graphics, texto, Font, e.Bounds, cor, TextFormatFlags.Left | TextFormatFlags.VerticalCenter);
            e.DrawFocusRectangle();
        }
    }

    public class SpinEdit : NumericUpDown
    {
        public SpinEdit()
        {
            Maximum = int.MaxValue;
        }

        public RepositoryItemSpinEdit Properties { get; } = new RepositoryItemSpinEdit();

        public object EditValue
        {
            get => Value;
            set => Value = Convert.ToDecimal(value);
        }
    }

    public class PictureEdit : PictureBox
    {
        public PictureEdit()
        {
            Properties.PropertiesChanged += (s, e) =>
            {
                if (Properties.Appearance.Options.UseBackColor)
                    BackColor = Properties.Appearance.BackColor;
                BorderStyle = Properties.BorderStyle == BorderStyles.NoBorder ? BorderStyle.None : BorderStyle.Fixed3D;
                SizeMode = Properties.SizeMode switch
                {
                    PictureSizeMode.Stretch => PictureBoxSizeMode.StretchImage,
                    PictureSizeMode.Clip => PictureBoxSizeMode.Normal,
                    _ => PictureBoxSizeMode.Zoom,
                };
            };
        }

        public RepositoryItemPictureEdit Properties { get; } = new RepositoryItemPictureEdit();

        public ToolTipAnchor ToolTipAnchor { get; set; }

        public object EditValue
        {
            get => Image;
            // In this stub any value that is not an Image, such as a byte array, leaves the
            // picture empty, whereas DevExpress's PictureEdit also loads pictures from byte
            // arrays.
            set => Image = value as Image;
        }
    }

    /// <summary>Checked list bound to DataSource (its items are the bound objects); values are read through ValueMember, and the checked items of a bound list are their values.</summary>
    public class CheckedListBoxControl : CheckedListBox, ISupportInitialize
    {
        private object dataSource;

        public new object DataSource
        {
            get => dataSource;
            set
            {
                dataSource = value;
                Items.Clear();
                if (value is IEnumerable itens)
                {
                    foreach (var item in itens)
                        Items.Add(item);
                }
            }
        }

        public new string ValueMember { get; set; }

        public int ItemCount => Items.Count;

        public new IList CheckedItems
        {
            get
            {
                var itens = new ArrayList();
                foreach (int index in CheckedIndices)
                    itens.Add(dataSource == null ? Items[index] : GetItemValue(index));
                return itens;
            }
        }

        public object GetItemValue(int index)
        {
            var item = Items[index];
            if (item is CheckedListBoxItem checkedItem)
                return checkedItem.Value;
            return string.IsNullOrEmpty(ValueMember) ? item : TypeDescriptor.GetProperties(item)[ValueMember]?.GetValue(item);
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }

    /// <summary>Search box: raises EditValueChanging with the old and new text; shows NullValuePrompt while empty; clear and search buttons.</summary>
    public class SearchControl : TextBox
    {
        private readonly Label prompt = new Label { AutoSize = true, ForeColor = SystemColors.GrayText, Location = new Point(1, 1) };
        private string anterior = string.Empty;

        public SearchControl()
        {
            prompt.Click += (s, e) => Focus();
            Controls.Add(prompt);
            Properties.PropertiesChanged += (s, e) => CriaBotoes();
        }

        public RepositoryItemSearchControl Properties { get; } = new RepositoryItemSearchControl();

        public event ChangingEventHandler EditValueChanging;

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            EditValueChanging?.Invoke(this, new ChangingEventArgs(anterior, Text));
            anterior = Text;
            prompt.Visible = Text.Length == 0;
        }

        private void CriaBotoes()
        {
            prompt.Text = Properties.NullValuePrompt;
            foreach (var editorButton in Properties.Buttons)
            {
                var limpa = editorButton.Kind == ButtonPredefines.Clear;
                var botao = new Label { Text = limpa ? "X" : "»", Dock = DockStyle.Right, Width = 18, Cursor = Cursors.Hand, TextAlign = ContentAlignment.MiddleCenter, BackColor = SystemColors.Control };
                botao.Click += (s, e) =>
                {
                    if (limpa)
                        Text = string.Empty;
                    else
                        EditValueChanging?.Invoke(this, new ChangingEventArgs(Text, Text));
                };
                Controls.Add(botao);
            }
        }
    }
}
