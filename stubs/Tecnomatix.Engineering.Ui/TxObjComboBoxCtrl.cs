// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Tecnomatix.Engineering.Ui
{
    /// <summary>
    /// A combo box of study objects: its items are the objects themselves (shown by name), Object is the
    /// chosen one. Typed text is checked against the item names (TypeValid / TypeInvalid), an object
    /// picked in the host arrives through Pick (Picked).
    /// </summary>
    public class TxObjComboBoxCtrl : ComboBox
    {
        private readonly Dictionary<object, string> m_itemNames = new Dictionary<object, string>();
        private readonly ErrorProvider m_errorProvider = new ErrorProvider();
        private ITxObject m_object;
        private ITxObject m_knownObject;
        private bool m_bListenToPick;
        private bool m_bPickFocusLost;
        private bool m_bInternalChange;
        private TxPickLevel m_pickLevel = TxPickLevel.Normal;
        private TxValidatorType m_validatorType = TxValidatorType.All;

        public event EventHandler SelectionChanged;

        public event EventHandler TypeValid;

        public event EventHandler TypeInvalid;

        public event TxObjComboBoxCtrl_PickedEventHandler Picked;

        public TxObjComboBoxCtrl()
        {
            FormattingEnabled = true;
            Format += new ListControlConvertEventHandler(OnFormatItem);
        }

        /// <summary>The chosen object (null: none); setting it selects its item or shows its name.</summary>
        public ITxObject Object
        {
            get { return m_object; }
            set
            {
                m_bInternalChange = true;
                try
                {
                    m_object = value;
                    if (value != null && Items.Contains(value))
                    {
                        SelectedItem = value;
                    }
                    else
                    {
                        SelectedIndex = -1;
                        Text = value != null ? GetObjectName(value) : "";
                    }
                    m_object = value;
                    m_knownObject = value;
                }
                finally
                {
                    m_bInternalChange = false;
                }
            }
        }

        public bool ListenToPick
        {
            get { return m_bListenToPick; }
            set { m_bListenToPick = value; }
        }

        public TxPickLevel PickLevel
        {
            get { return m_pickLevel; }
            set { m_pickLevel = value; }
        }

        public TxValidatorType ValidatorType
        {
            get { return m_validatorType; }
            set { m_validatorType = value; }
        }

        /// <summary>Adds an object as an item shown under the name.</summary>
        public int AddItem(string name, object obj)
        {
            m_itemNames[obj] = name;
            return Items.Add(obj);
        }

        /// <summary>Chooses the object (its item when it is one).</summary>
        public void SelectObject(ITxObject obj)
        {
            Object = obj;
        }

        /// <summary>Removes every item and the chosen object.</summary>
        public void Clear()
        {
            m_bInternalChange = true;
            try
            {
                Items.Clear();
                m_itemNames.Clear();
                m_object = null;
                m_knownObject = null;
                Text = "";
            }
            finally
            {
                m_bInternalChange = false;
            }
            HideErrorWindow();
        }

        /// <summary>Hides the mark shown for typed text that names no object.</summary>
        public void HideErrorWindow()
        {
            m_errorProvider.SetError(this, "");
        }

        /// <summary>The control no longer takes picks, until it gets the focus again.</summary>
        public void LoseFocus()
        {
            m_bPickFocusLost = true;
            HideErrorWindow();
        }

        /// <summary>
        /// What the host delivers when the user picks an object while the control listens to picks:
        /// the object becomes the chosen one and Picked is raised.
        /// </summary>
        public void Pick(ITxObject obj)
        {
            if (!m_bListenToPick || m_bPickFocusLost)
            {
                return;
            }
            Object = obj;
            HideErrorWindow();
            if (Picked != null)
            {
                Picked(this, new TxObjComboBoxCtrl_PickedEventArgs(obj));
            }
        }

        protected override void OnEnter(EventArgs e)
        {
            m_bPickFocusLost = false;
            base.OnEnter(e);
        }

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            base.OnSelectedIndexChanged(e);
            if (SelectedIndex >= 0)
            {
                m_object = SelectedItem as ITxObject;
                HideErrorWindow();
                if (SelectionChanged != null)
                {
                    SelectionChanged(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>Typed text names an item (or the object last set or picked): valid; anything else: invalid.</summary>
        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            if (m_bInternalChange)
            {
                return;
            }
            if (SelectedIndex >= 0 && GetItemText(SelectedItem) == Text)
            {
                m_object = SelectedItem as ITxObject;
                return;
            }
            ITxObject found = null;
            foreach (object item in Items)
            {
                if (GetItemText(item) == Text)
                {
                    found = item as ITxObject;
                    break;
                }
            }
            if (found == null && m_knownObject != null && GetObjectName(m_knownObject) == Text)
            {
                found = m_knownObject;
            }
            m_object = found;
            if (found != null)
            {
                HideErrorWindow();
                if (TypeValid != null)
                {
                    TypeValid(this, EventArgs.Empty);
                }
            }
            else
            {
                m_errorProvider.SetError(this, Text.Length > 0 ? "No object of this name" : "");
                if (TypeInvalid != null)
                {
                    TypeInvalid(this, EventArgs.Empty);
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                m_errorProvider.Dispose();
            }
            base.Dispose(disposing);
        }

        private void OnFormatItem(object sender, ListControlConvertEventArgs e)
        {
            string name;
            if (e.ListItem != null && m_itemNames.TryGetValue(e.ListItem, out name))
            {
                e.Value = name;
            }
            else if (e.ListItem is ITxObject)
            {
                e.Value = ((ITxObject)e.ListItem).Name;
            }
        }

        private string GetObjectName(ITxObject obj)
        {
            string name;
            return m_itemNames.TryGetValue(obj, out name) ? name : obj.Name;
        }
    }
}
