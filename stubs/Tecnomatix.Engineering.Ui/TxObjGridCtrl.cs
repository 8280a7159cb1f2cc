// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Tecnomatix.Engineering.Ui
{
    /// <summary>
    /// A list of study objects shown one per row by name. The user deletes selected rows with the Delete
    /// key (RowDeleted); an object picked in the host arrives through Pick (Picked).
    /// </summary>
    public class TxObjGridCtrl : DataGridView
    {
        private readonly TxObjectList m_objects = new TxObjectList();
        private bool m_bChangeGeneralSelection;
        private bool m_bEnableRecurringObjects = true;
        private bool m_bListenToPick;
        private bool m_bPickFocusLost;
        private TxPickLevel m_pickLevel = TxPickLevel.Normal;
        private TxValidatorType m_validatorType = TxValidatorType.All;

        public event TxObjGridCtrl_PickedEventHandler Picked;

        public event TxObjGridCtrl_RowDeletedEventHandler RowDeleted;

        public TxObjGridCtrl()
        {
            AllowUserToAddRows = false;
            AllowUserToDeleteRows = false;
            AllowUserToResizeRows = false;
            RowHeadersVisible = false;
            ReadOnly = true;
            SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            ColumnCount = 1;
            Columns[0].HeaderText = "Name";
            Columns[0].SortMode = DataGridViewColumnSortMode.NotSortable;
        }

        /// <summary>A copy of the objects listed; setting it replaces them.</summary>
        public TxObjectList Objects
        {
            get { return new TxObjectList(m_objects); }
            set
            {
                m_objects.Clear();
                base.Rows.Clear();
                if (value != null)
                {
                    foreach (ITxObject obj in value)
                    {
                        AppendObject(obj);
                    }
                }
            }
        }

        public int Count
        {
            get { return m_objects.Count; }
        }

        /// <summary>The objects of the selected rows, in row order.</summary>
        public TxObjectList SelectedObjects
        {
            get
            {
                TxObjectList selected = new TxObjectList();
                for (int i = 0; i < base.Rows.Count; i++)
                {
                    if (base.Rows[i].Selected)
                    {
                        selected.Add(m_objects[i]);
                    }
                }
                return selected;
            }
        }

        public bool ChangeGeneralSelection
        {
            get { return m_bChangeGeneralSelection; }
            set { m_bChangeGeneralSelection = value; }
        }

        public bool EnableMultipleSelection
        {
            get { return MultiSelect; }
            set { MultiSelect = value; }
        }

        /// <summary>False: an object already listed is not listed again.</summary>
        public bool EnableRecurringObjects
        {
            get { return m_bEnableRecurringObjects; }
            set { m_bEnableRecurringObjects = value; }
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

        /// <summary>Lists the object in a new last row.</summary>
        public void AppendObject(ITxObject obj)
        {
            if (obj == null || (!m_bEnableRecurringObjects && m_objects.Contains(obj)))
            {
                return;
            }
            m_objects.Add(obj);
            base.Rows.Add(obj.Name);
        }

        /// <summary>The control no longer takes picks, until it gets the focus again.</summary>
        public void LoseFocus()
        {
            m_bPickFocusLost = true;
        }

        /// <summary>
        /// What the host delivers when the user picks an object while the grid listens to picks:
        /// Picked is raised with it.
        /// </summary>
        public void Pick(ITxObject obj)
        {
            if (!m_bListenToPick || m_bPickFocusLost)
            {
                return;
            }
            if (Picked != null)
            {
                Picked(this, new TxObjGridCtrl_PickedEventArgs(obj));
            }
        }

        protected override void OnEnter(EventArgs e)
        {
            m_bPickFocusLost = false;
            base.OnEnter(e);
        }

        /// <summary>Delete removes the selected rows: RowDeleted names each one (-1 when all went).</summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete && m_objects.Count > 0)
            {
                List<int> rows = new List<int>();
                for (int i = 0; i < base.Rows.Count; i++)
                {
                    if (base.Rows[i].Selected)
                    {
                        rows.Add(i);
                    }
                }
                bool bAll = rows.Count == m_objects.Count;
                for (int k = rows.Count - 1; k >= 0; k--)
                {
                    m_objects.RemoveAt(rows[k]);
                    base.Rows.RemoveAt(rows[k]);
                    if (!bAll && RowDeleted != null)
                    {
                        RowDeleted(this, new TxObjGridCtrl_RowDeletedEventArgs(rows[k]));
                    }
                }
                if (bAll && RowDeleted != null)
                {
                    RowDeleted(this, new TxObjGridCtrl_RowDeletedEventArgs(-1));
                }
                e.Handled = true;
            }
            base.OnKeyDown(e);
        }
    }
}
