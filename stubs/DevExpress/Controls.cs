// Stand-in for DevExpress.XtraEditors.Controls (DevExpress WinForms, not served by any registry here): editor buttons, lookup columns, list items, change events.
using System;
using System.Collections.Generic;

namespace DevExpress.XtraEditors.Controls
{
    public enum ButtonPredefines { Combo, Clear, Search }

    public enum BorderStyles { Default, NoBorder }

    public enum CameraMenuItemVisibility { Auto, Always, Never }

    public enum PictureSizeMode { Clip, Stretch, Zoom, Squeeze }

    public class EditorButton
    {
        public EditorButton(ButtonPredefines kind)
        {
            Kind = kind;
        }

        public ButtonPredefines Kind { get; }
    }

    public class EditorButtonCollection : List<EditorButton>
    {
    }

    public class LookUpColumnInfo
    {
        public LookUpColumnInfo(string fieldName, string caption)
        {
            FieldName = fieldName;
            Caption = caption;
        }

        public string FieldName { get; }

        public string Caption { get; }
    }

    public class LookUpColumnInfoCollection : List<LookUpColumnInfo>
    {
    }

    public class CheckedListBoxItem
    {
        public CheckedListBoxItem(object value, string description)
        {
            Value = value;
            Description = description;
        }

        public object Value { get; }

        public string Description { get; }

        public override string ToString() => Description;
    }

    /// <summary>
    /// This stub derives from EventArgs and has no Cancel flag, unlike DevExpress, whose
    /// ChangingEventArgs is a CancelEventArgs that lets a handler cancel the change.
    /// </summary>
    public class ChangingEventArgs : EventArgs
    {
        public ChangingEventArgs(object oldValue, object newValue)
        {
            OldValue = oldValue;
            NewValue = newValue;
        }

        public object OldValue { get; }

        public object NewValue { get; }
    }

    public delegate void ChangingEventHandler(object sender, ChangingEventArgs e);
}
