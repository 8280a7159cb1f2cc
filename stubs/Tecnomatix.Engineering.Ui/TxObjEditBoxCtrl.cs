// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;
using System.Windows.Forms;

namespace Tecnomatix.Engineering.Ui
{
    /// <summary>
    /// An edit box holding one study object, shown by name. Typed text is checked against the object's
    /// name (TypeValid / TypeInvalid); an object picked in the host arrives through Pick (Picked).
    /// </summary>
    public class TxObjEditBoxCtrl : TextBox
    {
        private readonly ErrorProvider m_errorProvider = new ErrorProvider();
        private ITxObject m_object;
        private ITxObject m_knownObject;
        private bool m_bListenToPick;
        private bool m_bListenToPathEditorPick;
        private bool m_bPickFocusLost;
        private bool m_bPickAndClear;
        private bool m_bPickOnly;
        private bool m_bInternalChange;
        private TxPickLevel m_pickLevel = TxPickLevel.Normal;
        private TxValidatorType m_validatorType = TxValidatorType.All;

        public event EventHandler TypeValid;

        public event EventHandler TypeInvalid;

        public event TxObjEditBoxCtrl_PickedEventHandler Picked;

        /// <summary>The object held (null: none); setting it shows its name.</summary>
        public ITxObject Object
        {
            get { return m_object; }
            set
            {
                m_bInternalChange = true;
                try
                {
                    m_object = value;
                    m_knownObject = value;
                    Text = value != null ? value.Name : "";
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

        /// <summary>After a pick the box is emptied again.</summary>
        public bool PickAndClear
        {
            get { return m_bPickAndClear; }
            set { m_bPickAndClear = value; }
        }

        /// <summary>The object can only be picked, not typed.</summary>
        public bool PickOnly
        {
            get { return m_bPickOnly; }
            set { m_bPickOnly = value; }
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

        /// <summary>The box also takes the objects picked in the path editor.</summary>
        public void ListenToPathEditorPick()
        {
            m_bListenToPathEditorPick = true;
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
        /// What the host delivers when the user picks an object (in the viewer, or in the path editor
        /// when the box listens to it) while the control listens to picks: the object is held and
        /// Picked is raised.
        /// </summary>
        public void Pick(ITxObject obj, bool fromPathEditor = false)
        {
            if (!m_bListenToPick || m_bPickFocusLost || (fromPathEditor && !m_bListenToPathEditorPick))
            {
                return;
            }
            Object = obj;
            HideErrorWindow();
            if (Picked != null)
            {
                Picked(this, new TxObjEditBoxCtrl_PickedEventArgs(obj));
            }
            if (m_bPickAndClear)
            {
                Object = null;
            }
        }

        protected override void OnEnter(EventArgs e)
        {
            m_bPickFocusLost = false;
            base.OnEnter(e);
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            if (m_bPickOnly)
            {
                e.Handled = true;
            }
            base.OnKeyPress(e);
        }

        /// <summary>Typed text naming the object last set or picked is valid; anything else leaves no object.</summary>
        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            if (m_bInternalChange)
            {
                return;
            }
            if (m_knownObject != null && m_knownObject.Name == Text)
            {
                m_object = m_knownObject;
                HideErrorWindow();
                if (TypeValid != null)
                {
                    TypeValid(this, EventArgs.Empty);
                }
            }
            else
            {
                m_object = null;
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
    }
}
