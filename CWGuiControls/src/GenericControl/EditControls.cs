/*
 * Keeps an edit control's shown text, its variable's last observed value and an unsaved-edit flag
 * in step. Each control creates one EditState for itself. When the display binds the control,
 * EditState observes the variable's value and handling, shows values while no edit is pending, and
 * marks the control changed when the user types. WriteValue sends the control text through the
 * display's writer and clears the flag, while Escape or DiscardUnsavedChanges restores the
 * observed value. Every change of the flag is reported to the control's OnChanged subscribers and
 * to the writer.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using CWBaseDefinitions;
using SDKTYPELIBLib;

namespace CWGuiControls.GenericControl
{
    /// <summary>The value an edit control shows: the variable's value, the user's unsaved edit, the write.</summary>
    internal class EditState
    {
        /// <summary>
        /// The control whose Text is read for writes and set by Show.
        /// </summary>
        private readonly Control _control;
        /// <summary>
        /// Null until Bind; Write fails while it is null.
        /// </summary>
        private IBaseVariableWriter _writer;
        /// <summary>
        /// Last value observed for the variable, kept even while an edit hides it, so Discard can
        /// restore it.
        /// </summary>
        private object _value;
        /// <summary>
        /// True while the control text holds an edit not yet written; only SetChanged changes it.
        /// </summary>
        private bool _changed;

        internal EditState(Control control)
        {
            _control = control;
        }

        internal event DelegateOnChanged OnChanged;

        /// <summary>
        /// Set while Show puts a value into the control, so the text change this causes is not
        /// taken for a user edit.
        /// </summary>
        internal bool Updating { get; private set; }

        internal bool ReadOnly { get; private set; }

        /// <summary>Binds the control to its variable: value and handling are shown as they change.</summary>
        internal void Bind(IXPComponentManager componentManager, IBaseVariableWriter writer, enumSDKAccessType access, string variable,
            Action<bool> showReadOnly)
        {
            _writer = writer;
            // VariableObserverCallback forwards each update to the control's UI thread, drops it
            // once the control is disposed, and observes nothing when the variable name is empty.
            VariableObserverCallback.Observe(componentManager, _control, access, variable, (attribute, value) =>
            {
                if (attribute == enumSDKStdAttributeObserver.eSDK_HANDLING)
                {
                    // Any handling other than READ_ONLY makes the control editable again.
                    ReadOnly = (HANDLING)value == HANDLING.READ_ONLY;
                    showReadOnly(ReadOnly);
                }
                else
                {
                    _value = value;
                    // A pending edit is not overwritten: if the user has typed "12" and the device
                    // reports 15, the text stays "12" and 15 waits in _value until Discard.
                    if (!_changed)
                    {
                        Show(value);
                    }
                }
            }, enumSDKStdAttributeObserver.eSDK_VALUE, enumSDKStdAttributeObserver.eSDK_HANDLING);
        }

        /// <summary>The user edited the control.</summary>
        internal void Edited()
        {
            // Only changes not caused by Show count; repeated edits call SetChanged(true) again,
            // which does nothing after the first.
            if (!Updating)
            {
                SetChanged(true);
            }
        }

        /// <summary>Writes the edited text; true when written (or nothing was edited).</summary>
        internal bool Write(IBaseVariable variable)
        {
            if (!_changed)
            {
                // Having nothing to write counts as success, so the display can call WriteValue on
                // every control.
                return true;
            }
            // The control text is written, not _value, with a null menu; the variable's own access
            // type and name pick the target.
            if (_writer == null || !_writer.WriteVariable(variable.AccessType, null, variable.VariableName, _control.Text))
            {
                // On failure the flag stays set, so the edit remains shown and can be written
                // again or discarded.
                return false;
            }
            SetChanged(false);
            return true;
        }

        internal bool Discard()
        {
            // Clearing the flag first reports the control as unchanged; Show then replaces the
            // text without marking it again.
            SetChanged(false);
            Show(_value);
            return true;
        }

        internal object Value
        {
            get { return _value; }
        }

        private void Show(object value)
        {
            Updating = true;
            // A null value becomes an empty text.
            string text = Convert.ToString(value);
            ComboBox combo = _control as ComboBox;
            // A combo box gets the value as an item when its list lacks it, so the shown value is
            // also selectable; empty texts are not added.
            if (combo != null && text.Length > 0 && !combo.Items.Contains(text))
            {
                combo.Items.Add(text);
            }
            _control.Text = text;
            Updating = false;
        }

        private void SetChanged(bool changed)
        {
            // Only real transitions are reported, so listeners that count them, such as
            // BaseStateInfo, see one false for each true.
            if (_changed == changed)
            {
                return;
            }
            _changed = changed;
            if (OnChanged != null)
            {
                // Subscribers are told first, then the display's writer.
                OnChanged(_control, changed);
            }
            if (_writer != null)
            {
                _writer.OnChanged(_control, changed);
            }
        }
    }

    /// <summary>Edits the value of its variable; the edit is written per its WriteValueMode (at once on Enter,
    /// or with the display's WriteValues); Escape discards it.</summary>
    public class BaseTextBox : TextBox, IBoundControl, IBaseVariable
    {
        private readonly EditState _state;
        /// <summary>
        /// Back color taken at Bind, put back when the variable stops being read-only.
        /// </summary>
        private Color _backColor;
        /// <summary>
        /// While true, Enter writes only in Immediate mode; otherwise the edit waits for the
        /// display.
        /// </summary>
        private bool _deferWrites = true;

        public BaseTextBox()
        {
            _state = new EditState(this);
        }

        public event DelegateOnChanged OnChanged
        {
            add { _state.OnChanged += value; }
            remove { _state.OnChanged -= value; }
        }

        public string VariableName { get; set; }

        public bool ShowToBeWrittenState { get; set; }

        /// <summary>The characters the user may type ("" = any).</summary>
        public string ValidCharacters { get; set; }

        public string ValidationVariableName { get; set; }

        public bool UseValidity { get; set; }

        public Color ReadOnlyBackColor { get; set; }

        public enumSDKLabelUsage LabelUsage { get; set; }

        public enumSDKAccessType AccessType { get; set; }

        public enumHandling Handling { get; set; }

        public enumWriteValueMode WriteValueMode { get; set; }

        public bool UseHandling { get; set; }

        public bool GetValue(ref object value)
        {
            value = Text;
            return true;
        }

        public bool SetValue(object value)
        {
            // Goes through Text, so a value set here is marked as an unsaved edit just like typed
            // text.
            Text = Convert.ToString(value);
            return true;
        }

        /// <summary>The text is acceptable when it holds only the valid characters.</summary>
        public bool ValidateVariable()
        {
            foreach (char c in Text)
            {
                // An empty ValidCharacters accepts any text; with "0123456789", the text "12a"
                // fails at 'a'. Text pasted or set in code is not filtered by OnKeyPress, so this
                // check before writing covers it.
                if (!string.IsNullOrEmpty(ValidCharacters) && ValidCharacters.IndexOf(c) < 0)
                {
                    return false;
                }
            }
            return true;
        }

        public bool DiscardUnsavedChanges()
        {
            return _state.Discard();
        }

        public bool WriteValue()
        {
            // An invalid text is not written and stays pending.
            return ValidateVariable() && _state.Write(this);
        }

        void IBoundControl.Bind(IXPComponentManager componentManager, IBaseVariableWriter writer)
        {
            _backColor = BackColor;
            BaseDisplayControl display = writer as BaseDisplayControl;
            // Writes are deferred unless the writer is a BaseDisplayControl whose DeferWrites is
            // false.
            _deferWrites = display == null || display.DeferWrites;
            _state.Bind(componentManager, writer, AccessType, VariableName, readOnly =>
            {
                ReadOnly = readOnly;
                // ReadOnlyBackColor replaces the stored color only while the variable is
                // read-only.
                BackColor = readOnly ? ReadOnlyBackColor : _backColor;
            });
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            _state.Edited();
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            // Control keys such as Backspace always pass; other characters outside ValidCharacters
            // are dropped.
            if (!char.IsControl(e.KeyChar) && !string.IsNullOrEmpty(ValidCharacters) && ValidCharacters.IndexOf(e.KeyChar) < 0)
            {
                e.Handled = true;
            }
            base.OnKeyPress(e);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            // With a display that defers writes and mode WriteWithOutput, Enter does nothing here
            // and the edit waits; in Immediate mode, or under a display that does not defer, Enter
            // writes at once.
            if (e.KeyCode == Keys.Enter && (!_deferWrites || WriteValueMode == enumWriteValueMode.Immediate))
            {
                WriteValue();
                e.Handled = true;
            }
            else if (e.KeyCode == Keys.Escape)
            {
                // Escape restores the last observed value, whatever the write mode.
                DiscardUnsavedChanges();
                e.Handled = true;
            }
            base.OnKeyDown(e);
        }
    }

    /// <summary>Chooses the value of its variable from a list; WriteValue writes the choice.</summary>
    public class BaseComboBox : ComboBox, IBoundControl, IBaseVariable
    {
        private readonly EditState _state;

        public BaseComboBox()
        {
            _state = new EditState(this);
        }

        public event DelegateOnChanged OnChanged
        {
            add { _state.OnChanged += value; }
            remove { _state.OnChanged -= value; }
        }

        public string VariableName { get; set; }

        public bool ShowToBeWrittenState { get; set; }

        public bool UseValidity { get; set; }

        /// <summary>Variable whose value lists the items ("" = the variable's own value only).</summary>
        public string ItemVariable { get; set; }

        public string Scope { get; set; }

        public enumSDKShowEnumItems ShowEnumItems { get; set; }

        public Color ReadOnlyBackColor { get; set; }

        public enumSDKLabelUsage LabelUsage { get; set; }

        public enumSDKAccessType AccessType { get; set; }

        public enumHandling Handling { get; set; }

        public enumWriteValueMode WriteValueMode { get; set; }

        public bool UseHandling { get; set; }

        public bool GetValue(ref object value)
        {
            value = Text;
            return true;
        }

        public bool SetValue(object value)
        {
            Text = Convert.ToString(value);
            return true;
        }

        public bool ValidateVariable()
        {
            // An empty choice is not valid.
            return Text.Length > 0;
        }

        public bool DiscardUnsavedChanges()
        {
            return _state.Discard();
        }

        public bool WriteValue()
        {
            return _state.Write(this);
        }

        void IBoundControl.Bind(IXPComponentManager componentManager, IBaseVariableWriter writer)
        {
            // A read-only variable disables the whole combo box instead of changing its color.
            _state.Bind(componentManager, writer, AccessType, VariableName, readOnly => Enabled = !readOnly);
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            _state.Edited();
        }

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            base.OnSelectedIndexChanged(e);
            // Selecting an item also changes the text; both notices end in the same
            // SetChanged(true), which reports only once.
            _state.Edited();
        }
    }
}
