// Stand-in for DevExpress.XtraEditors.Repository (DevExpress WinForms, not served by any registry here): the editors' Properties and predefined buttons.
using System;
using System.ComponentModel;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItem : ISupportInitialize
    {
        /// <summary>Raised when the editor must apply these properties again (EndInit, a new data source).</summary>
        public event EventHandler PropertiesChanged;

        public EditorButtonCollection Buttons { get; } = new EditorButtonCollection();

        public AppearanceObject Appearance { get; } = new AppearanceObject();

        /// <summary>
        /// BeginInit does nothing in this stub, so setting DataSource between BeginInit and EndInit
        /// still raises PropertiesChanged at once; DevExpress holds such notifications back until
        /// EndInit.
        /// </summary>
        public void BeginInit()
        {
        }

        public void EndInit() => OnPropertiesChanged();

        protected void OnPropertiesChanged() => PropertiesChanged?.Invoke(this, EventArgs.Empty);
    }

    public class RepositoryItemLookUpEdit : RepositoryItem
    {
        private object dataSource;

        public string DisplayMember { get; set; }

        public string ValueMember { get; set; }

        public string NullText { get; set; }

        public LookUpColumnInfoCollection Columns { get; } = new LookUpColumnInfoCollection();

        public object DataSource
        {
            get => dataSource;
            set { dataSource = value; OnPropertiesChanged(); }
        }
    }

    public class RepositoryItemSpinEdit : RepositoryItem
    {
    }

    public class RepositoryItemPictureEdit : RepositoryItem
    {
        public BorderStyles BorderStyle { get; set; }

        public CameraMenuItemVisibility ShowCameraMenuItem { get; set; }

        public PictureSizeMode SizeMode { get; set; }

        public SvgImageColorizationMode SvgImageColorizationMode { get; set; }
    }

    public class RepositoryItemSearchControl : RepositoryItem
    {
        public string NullValuePrompt { get; set; }
    }

    public class ClearButton : EditorButton
    {
        public ClearButton() : base(ButtonPredefines.Clear)
        {
        }
    }

    public class SearchButton : EditorButton
    {
        public SearchButton() : base(ButtonPredefines.Search)
        {
        }
    }
}
