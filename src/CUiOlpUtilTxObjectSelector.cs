using Tecnomatix.Engineering;
using Tecnomatix.Engineering.Ui;
using System;
using System.Windows.Forms;


namespace TxEuOlpUtil
{
    /// <summary>
    /// Provides a UI element that lets the user to select a TxObject. The selected 
    /// object can be a support or a human, resource, device, taool or product.
    /// 
    /// @see CUiOlpUtilTxForm 
    /// </summary>
	public class CUiOlpUtilTxObjectSelector : CUiOlpUtilTxForm
	{
		// -------------------------------------------------------------
		// member variables
		// -------------------------------------------------------------
		private OlpUtilVoidDelegate m_okCallback  = null;
        /// <summary>
        /// Null until the constructor is given an object or OK is clicked.
        /// </summary>
        private ITxObject m_selectedObject        = null;

        // Names of app settings properties
        internal const string C_APP_SETTINGS_PICK_LEVEL = "PickLevel";


        // -------------------------------------------------------------
        // Public
        // -------------------------------------------------------------
		private System.Windows.Forms.Button m_btnCancel;
        protected System.Windows.Forms.Button m_btnOk;
        internal System.Windows.Forms.Label m_lblObj;
        internal CCtrlOlpUtilExtendedObjEditBoxCtrl m_cbxObj;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		
        /// <summary>
        /// Private constructor that only create the UI element objects.
        /// </summary>
		private CUiOlpUtilTxObjectSelector()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

        /// <summary>
        /// Constructor of the form. 
        /// </summary>
        /// <param name="caption"> Caption (title) of the form.</param>
        /// <param name="okCallback">Pointer to a callback function that is invoked when the OK button is clicked.</param>
		public CUiOlpUtilTxObjectSelector( string caption, OlpUtilVoidDelegate okCallback  ): this(caption, null, okCallback)
        {
         }

        /// <summary>
        /// Constructor of the form. 
        /// </summary>
        /// <param name="caption"> Caption (title) of the form.</param>
        /// <param name="oriObject"> The ITxObject loade in the selector.</param>
        /// <param name="okCallback">Pointer to a callback function that is invoked when the OK button is clicked.</param>
        public CUiOlpUtilTxObjectSelector(string caption, ITxObject oriObject, OlpUtilVoidDelegate okCallback): this()
        {
            // Must be set before InitUi, which reads it to preload the edit box.
            m_selectedObject = oriObject;
            m_okCallback     = okCallback;
            InitUi(caption);
        }

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if ( components != null )
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
        // -------------------------------------------------------------
        // Public methods and properties
        // -------------------------------------------------------------

        /// <summary>
        /// Property that retrieves the object selected by the user.
        /// 
        /// @property ITxObject SelectedObject
        /// </summary>
        public ITxObject SelectedObject
        {
            get{ return m_selectedObject;}
        }

        // -------------------------------------------------------------
        // Private methods
        // -------------------------------------------------------------
		private void InitUi(string caption)
		{
            this.Text = caption;
            
            if (m_selectedObject != null)
            {
                // If the edit box rejects the original object, the error is ignored: the box stays
                // empty and OK stays disabled, but m_selectedObject still holds the original.
                try
                {
                    m_cbxObj.Object = m_selectedObject;
                }
                catch
                { 
                }
            }

			m_cbxObj.Focus();
			// Runs after preloading, so an original object accepted by the box starts with OK
			// enabled.
			EnableDisableOkButton();
		}

        /// <summary>
        /// Enables or disables the OK button.
        /// </summary>
        protected virtual void EnableDisableOkButton()
        {
            bool ok = false;
            
            if (m_cbxObj.Object != null)
                ok = true;

            m_btnOk.Enabled = ok;
        }

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CUiOlpUtilTxObjectSelector));
            this.m_btnCancel = new System.Windows.Forms.Button();
            this.m_btnOk = new System.Windows.Forms.Button();
            this.m_lblObj = new System.Windows.Forms.Label();
            this.m_cbxObj = new TxEuOlpUtil.CCtrlOlpUtilExtendedObjEditBoxCtrl();
            this.SuspendLayout();
            // 
            // m_btnCancel
            // 
            resources.ApplyResources(this.m_btnCancel, "m_btnCancel");
            this.m_btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_btnCancel.Name = "m_btnCancel";
            this.m_btnCancel.Click += new System.EventHandler(this.m_btnCancelClickCb);
            // 
            // m_btnOk
            // 
            resources.ApplyResources(this.m_btnOk, "m_btnOk");
            this.m_btnOk.Name = "m_btnOk";
            this.m_btnOk.Click += new System.EventHandler(this.m_btnOkClickCb);
            // 
            // m_lblObj
            // 
            resources.ApplyResources(this.m_lblObj, "m_lblObj");
            this.m_lblObj.Name = "m_lblObj";
            // 
            // m_cbxObj
            // 
            resources.ApplyResources(this.m_cbxObj, "m_cbxObj");
            this.m_cbxObj.ListenToPick = true;
            this.m_cbxObj.Name = "m_cbxObj";
            this.m_cbxObj.Object = null;
            this.m_cbxObj.PickAndClear = false;
            this.m_cbxObj.PickLevel = Tecnomatix.Engineering.Ui.TxPickLevel.TxPickLevelResource;
            this.m_cbxObj.PickOnly = false;
            this.m_cbxObj.ReadOnly = false;
            this.m_cbxObj.ValidatorType = Tecnomatix.Engineering.Ui.TxValidatorType.TxValidatorResources;
            this.m_cbxObj.TypeInvalid += new System.EventHandler(this.m_cbxObjControlTypeInvalid);
            this.m_cbxObj.TypeValid += new System.EventHandler(this.m_cbxObjControlTypeValid);
            this.m_cbxObj.Picked += new Tecnomatix.Engineering.Ui.TxObjEditBoxCtrl_PickedEventHandler(this.m_cbxObjControlPickedCb);
            // 
            // CUiOlpUtilTxObjectSelector
            // 
            this.AcceptButton = this.m_btnOk;
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.m_btnCancel;
            this.Controls.Add(this.m_lblObj);
            this.Controls.Add(this.m_cbxObj);
            this.Controls.Add(this.m_btnCancel);
            this.Controls.Add(this.m_btnOk);
            this.Name = "CUiOlpUtilTxObjectSelector";
            this.Closed += new System.EventHandler(this.FormClosedCb);
            this.ResumeLayout(false);

		}
		#endregion

            #region Callbacks
        // -------------------------------------------------------------
        // Callbacks
        // -------------------------------------------------------------
        /// <summary>
        /// Callback - triggered when the user selects an object in the tree presented by the 
        /// CCtrlOlpUtilExtendedObjEditBoxCtrl type control.
        /// </summary>
        private void m_cbxObjControlPickedCb( System.Object sender, Tecnomatix.Engineering.Ui.TxObjEditBoxCtrl_PickedEventArgs args)
		{   
			// After each pick the pick level is reset: resource level when the picked object is an
			// ITxComponent, product level otherwise, including when nothing is picked.
			if (m_cbxObj.Object is ITxComponent)
			{
				m_cbxObj.PickLevel = TxPickLevel.TxPickLevelResource;
			}
			else
			{
				m_cbxObj.PickLevel = TxPickLevel.TxPickLevelProduct;
			}
			
			// Persisted as an int under the "PickLevel" key in this form's settings.
			TxFormSettings.StoreFormValue(this, C_APP_SETTINGS_PICK_LEVEL, (int)m_cbxObj.PickLevel);
			EnableDisableOkButton();
		}

        /// <summary>
        /// Callback - triggered when the selected object has an invalid type.
        /// </summary>
        private void m_cbxObjControlTypeInvalid( object sender, System.EventArgs e)
		{
			EnableDisableOkButton();
		}

        /// <summary>
        /// Callback - triggered when the selected object has a valid type.
        /// </summary>
        private void m_cbxObjControlTypeValid( object sender, System.EventArgs e)
		{
			EnableDisableOkButton();
		}

        /// <summary>
        /// Callback - triggered when the OK button is clicked.
        /// </summary>
		private void m_btnOkClickCb( object sender, System.EventArgs e)
		{
            // Copied from the edit box only here, so after Cancel or closing the window
            // SelectedObject still returns the object given to the constructor, or null.
            m_selectedObject = m_cbxObj.Object;
            // Runs before Close and after m_selectedObject is updated, so the callback can read
            // SelectedObject while the form is still open.
            m_okCallback.Invoke();
            Close();
		}

        /// <summary>
        /// Callback - triggered when the Cancel button is clicked.
        /// </summary>
		private void m_btnCancelClickCb( object sender, System.EventArgs e)
		{
			Close();
		}

        /// <summary>
        /// Callback - triggered when the form is closed.
        /// </summary>
        private void FormClosedCb( System.Object sender, System.EventArgs e)
		{
			// Closed fires on every close path: OK, Cancel and the window's close box.
			m_cbxObj.LoseFocus();
		}
		#endregion

    }
}
