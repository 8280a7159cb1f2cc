/*
 * A grid-based picker that gathers location operations into a COlpUtilLocationList (m_locList)
 * kept alongside the grid's own object list. Picking an operation in the grid expands it, through
 * nested ordered collections, into its location operations, which AddLocations then appends to
 * both lists while skipping repeats. Deleting rows in the grid removes the matching entry from
 * m_locList, so grid rows and list entries have to stay index-aligned.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Tecnomatix.Engineering;
using Tecnomatix.Engineering.Ui;

namespace TxEuOlpUtil.Ui.Controls
{
    public partial class CCtrlOlpUtilLocationListSelector : UserControl
    {
        private COlpUtilApplicationLayer m_app;

        /// <summary>
        /// C'tor
        /// </summary>
        /// <param name="app">current application interface</param>
        public CCtrlOlpUtilLocationListSelector(COlpUtilApplicationLayer app)
        {
            InitializeComponent();
            m_app = app;
            // Start with an empty list; AddLocations branches on whether it is still empty.
            m_locList = new COlpUtilLocationList(m_app);
            InitLocationsList();
        } // c'tor

        protected override void Dispose(bool disposing)
        {
            // The grid is emptied and released before the base disposal runs.
            m_grid.LoseFocus();
            m_grid.Objects.Clear();
            m_grid = null;

            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Methods

        /// <summary>
        /// Only the Picked and RowDeleted grid events are wired, and those two handlers keep
        /// m_locList in step with the grid.
        /// </summary>
        private void InitializeComponent()
        {
            m_grid = new Tecnomatix.Engineering.Ui.TxObjGridCtrl();
            this.SuspendLayout();
            // 
            // m_grid
            // 
            m_grid.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) 
                        | AnchorStyles.Left) 
                        | AnchorStyles.Right)));
            m_grid.BorderStyle = BorderStyle.FixedSingle;
            m_grid.ChangeGeneralSelection = false;
            m_grid.EnableMultipleSelection = true;
            m_grid.EnableRecurringObjects = false;
            m_grid.ListenToPick = false;
            m_grid.Location = new Point(0, 0);
            m_grid.Name = "m_grid";
            m_grid.PickLevel = Tecnomatix.Engineering.Ui.TxPickLevel.TxPickObject;
            m_grid.Size = new Size(230, 190);
            m_grid.TabIndex = 3;
            m_grid.ValidatorType = Tecnomatix.Engineering.Ui.TxValidatorType.TxLocationOperation;
            m_grid.Picked += new Tecnomatix.Engineering.Ui.TxObjGridCtrl_PickedEventHandler(LocationsListPicked);
            m_grid.RowDeleted += new Tecnomatix.Engineering.Ui.TxObjGridCtrl_RowDeletedEventHandler(OnRowDeleted);
            // 
            // CCtrlOlpUtilLocationListSelector
            // 
            this.Controls.Add(m_grid);
            this.Name = "CCtrlOlpUtilLocationListSelector";
            this.Size = new Size(235, 195);
            this.ResumeLayout(false);

        } //Initialize Compenents

        /// <summary>
        /// Walks the children depth-first and keeps their order, adding each location operation
        /// only once. For example, children [L1, sub{L2, L1}, L3] give [L1, L2, L3]. A
        /// non-collection location operation gives a one-item list, and anything else gives an
        /// empty list.
        /// </summary>
        private TxObjectList GetLocationsFromOperation(ITxOperation op)
        {
            TxObjectList res = new TxObjectList();
            ITxOrderedObjectCollection opCol = op as ITxOrderedObjectCollection;
            if (opCol != null) // is an operation=opCol
            {
                int count = opCol.Count;
                for (int opIndex = 0; opIndex < count; opIndex++)
                {
                    // Try parse to location operation
                    ITxLocationOperation locationOp = opCol.GetChildAt(opIndex) as ITxLocationOperation;
                    if (locationOp != null)
                    {
                        if (!res.Contains(locationOp))
                        {
                            res.Add(locationOp);
                        }
                    }
                    else
                    {
                        // Not a location op, try parse
                        ITxOrderedObjectCollection moreOpCol = opCol.GetChildAt(opIndex) as ITxOrderedObjectCollection;

                        // Child collections are searched recursively, and their results are merged
                        // in without repeats.
                        if (moreOpCol != null) //recursive
                        {
                            TxObjectList objList = GetLocationsFromOperation(moreOpCol as ITxOperation);

                            // add all items in the list if not exist
                            foreach (ITxObject item in objList)
                            {
                                if (!res.Contains(item))
                                {
                                    res.Add(item);
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                // not an operation - might be a location op
                ITxLocationOperation locationOp = op as ITxLocationOperation;
                if ((locationOp != null) && !res.Contains(locationOp))
                {
                    res.Add(locationOp);
                }
            }

            return res;

        }  // GetLocationsFromOperation

        /// <summary>
        /// A picked operation is replaced by the location operations under it, so the grid never
        /// holds the container itself.
        /// </summary>
        private void LocationsListPicked(object sender, Tecnomatix.Engineering.Ui.TxObjGridCtrl_PickedEventArgs args)
        {
            // Picked an operation
            ITxOperation op = args.Obj as ITxOperation;
            if (op != null)
            {
                // List of locations
                COlpUtilLocationList locations = new COlpUtilLocationList(
                    GetLocationsFromOperation(op), m_app);
                                    
                AddLocations(locations);
            }
            
        }

        private void OnRowDeleted(object sender, Tecnomatix.Engineering.Ui.TxObjGridCtrl_RowDeletedEventArgs args)
        {
            // A negative row index stands for all rows removed, so the list is rebuilt from
            // whatever objects the grid still holds.
            if (args.Row < 0) // all rows deleted
            {
                m_locList = new COlpUtilLocationList(m_grid.Objects, m_app);
            }
            else
            { 
                // This relies on grid row i and m_locList entry i being the same location.
                m_locList.RemoveAt(args.Row);
            }
        }

        #endregion

        #region public methods and properties

        [Description("Gets the number of the objects in the list")]
        public int Count
        {
            get
            {
                // Reads the grid's row count, not the size of m_locList.
                return m_grid.Count;
            }
        }

        [Description("Gets location list")]
        public COlpUtilLocationList Locations
        {
            get { return m_locList; }
        }

        private COlpUtilLocationList m_locList;
        [Description("Gets list of selectied locations in the control")]
        private COlpUtilLocationList SelectedLocations
        {
            get 
            {
                // For each selected grid object, every m_locList entry whose TxObject equals it is
                // collected, in selection order.
                TxObjectList lstSelectedLocationObjects = m_grid.SelectedObjects;
                COlpUtilLocationList lstSelectedLocations = new COlpUtilLocationList(m_app);
                for (int i = 0; i < lstSelectedLocationObjects.Count; i++)
                {
                    ITxObject selectedObj = lstSelectedLocationObjects[i];
                    for (int j = 0; j < m_locList.Count; j++ )
                    {
                        if (selectedObj.Equals(m_locList[j].TxObject))
                        {
                            lstSelectedLocations.Add(m_locList[j], false);
                        }
                    }
                }
                return lstSelectedLocations;
            }
        }

        /// <summary>
        /// Appends locations
        /// </summary>
        /// <param name="locationsList"></param>
        public void AddLocations(COlpUtilLocationList locationsList)
        {
            TxObjectList objectList = new TxObjectList();
            // On the first fill, repeats are dropped by comparing TxObject, and the whole grid
            // list is assigned at once.
            if (m_locList.Count == 0)
            {
                foreach (COlpUtilLocation loc in locationsList)
                {
                    if (!objectList.Contains(loc.TxObject))
                    {
                        objectList.Add(loc.TxObject);
                        m_locList.Add(loc, false);
                    }
                }

                m_grid.Objects = objectList;
            }
            else
            {
                // Later calls append one row per location that m_locList does not already contain,
                // which keeps the row and list indices aligned.
                foreach (COlpUtilLocation loc in locationsList)
            {
                if (!m_locList.Contains(loc))
                {
                    m_locList.Add(loc, false);                // adds to m_locList but doesnt verify that it does'nt exist there - thats why there is the above if
                    m_grid.AppendObject(loc.TxObject);        // the adding is also defined following deleting (OnRowDeleted method)
                }
            }

            }

        }

        #endregion


       

    }
}
