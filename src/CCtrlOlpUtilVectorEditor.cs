/*
 * Edits a 3D point whose authoritative state is an absolute transformation, m_frameAbsLoc, while
 * the numeric boxes show its translation relative to an optional reference frame, scaled into the
 * chosen distance unit. UpdateUi pushes the stored location into the boxes, and UpdateFrameFromUi
 * pulls box values back into it. Both end by moving a feedback frame in the scene. Values arrive
 * from code (DisplayRelativeVector, DisplayVector, Reset), from typing in the boxes, or from the
 * selector opened by the Edit button; the last two report the new absolute translation to the
 * registered callback. Init must run before anything that refreshes the UI, because the feedback
 * frame is created through the application layer it stores.
 */
using Tecnomatix.Engineering;
using Tecnomatix.Engineering.Ui;

namespace TxEuOlpUtil
{
    /// <summary>
    /// Control for vector interactive editing. 1) User can specify the coordinates of the vector, 2) user can pick or capture the coordinates.
    /// </summary>
    public class CCtrlOlpUtilVectorEditor : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Receives the absolute translation of the edited location, not the coordinates shown in
        /// the boxes.
        /// </summary>
        public delegate void OlpUtilVectorEditorValueChangedDelegate(TxVector newValue);

        private System.Windows.Forms.Label m_lblX;

        private System.Windows.Forms.Label m_lblY;

        private System.Windows.Forms.Label m_lblZ;

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;

        private System.Windows.Forms.Button m_btnEdit;

        /// <summary>
        /// Shown in place of m_lblX whenever XVisible hides it; the Y and Z pairs work the same
        /// way.
        /// </summary>
        private System.Windows.Forms.Label m_lblHideX;

        private System.Windows.Forms.Label m_lblHideY;

        private System.Windows.Forms.Label m_lblHideZ;

        private COlpUtilApplicationLayer m_app;

        private OlpUtilVectorEditorValueChangedDelegate m_valueChangedCallback;

        /// <summary>
        /// True while ReframeLocationChanged is attached to m_reframe's AbsoluteLocationChanged
        /// event; SetReframe and Dispose check it so the handler is detached from the current frame
        /// before any new attach.
        /// </summary>
        private bool m_bReframeAbsLocChangedSubscribed;

        /// <summary>
        /// Set by UpdateUi while it writes X, Y and Z, so OnCoordinatesChanged ignores those
        /// programmatic writes instead of recomputing the location and raising the callback once
        /// per box.
        /// </summary>
        private bool m_bFreezeValueChangedCallback;

        private Tx3DVectorCtrl m_ctrl3DVector;

        /// <summary>
        /// Source of truth for the edited value; the public getters read only its translation.
        /// </summary>
        private TxTransformation m_frameAbsLoc = new TxTransformation();

        private TxFrame m_reframe;

        private EnumOlpUtilDistanceUnit m_distanceUnit;

        private bool m_bIgnoreUnitsOption;

        private CUiOlpUtilTxTransformationSelector m_editDlg;

        private string m_editCaption;

        private TxFrame m_dummyShowFrame;

        private TxColor m_dummyShowFrameColor;

        private System.ComponentModel.Container components;

        public CCtrlOlpUtilVectorEditor()
        {
            this.InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Deleting the feedback frame keeps it from staying in the scene after the control
                // is gone.
                if (this.m_dummyShowFrame != null && this.m_dummyShowFrame.IsValid())
                {
                    this.m_dummyShowFrame.Delete();
                    TxApplication.RefreshDisplay();
                }
                if (this.m_bReframeAbsLocChangedSubscribed && this.m_reframe != null)
                {
                    this.m_reframe.AbsoluteLocationChanged -= new TxLocatableObject_AbsoluteLocationChangedEventHandler(this.ReframeLocationChanged);
                    this.m_bReframeAbsLocChangedSubscribed = false;
                }
                if (this.components != null)
                {
                    this.components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        public EnumOlpUtilDistanceUnit DistanceUnit
        {
            get
            {
                return this.m_distanceUnit;
            }
            set
            {
                this.m_distanceUnit = value;
            }
        }

        /// <summary>
        /// When true, box values are also multiplied by the application's linear unit multiplier on
        /// display and divided by it when read back.
        /// </summary>
        public bool IgnoreUnitsOption
        {
            set
            {
                this.m_bIgnoreUnitsOption = value;
            }
        }

        public TxVector AbsoluteVector
        {
            get
            {
                return this.m_frameAbsLoc.Translation;
            }
        }

        public TxVector RelativeVector
        {
            get
            {
                // Needs a non-null Reframe. Only the stored translation is used, with an identity
                // rotation, so the result is the point expressed in the reframe's coordinates, in
                // base units.
                TxTransformation taskLocation = new TxTransformation(this.m_frameAbsLoc.Translation, new TxVector(), TxTransformation.TxRotationType.Vector);
                TxTransformation relativeTransformation = COlpUtilMath.GetRelativeTransformation(this.m_reframe.AbsoluteLocation, taskLocation);
                return relativeTransformation.Translation;
            }
        }

        public TxVector UiVector
        {
            get
            {
                return new TxVector(this.m_ctrl3DVector.X, this.m_ctrl3DVector.Y, this.m_ctrl3DVector.Z);
            }
        }

        public TxFrame Reframe
        {
            get
            {
                return this.m_reframe;
            }
            set
            {
                this.SetReframe(value);
                if (this.m_reframe != null)
                {
                    // The numbers currently in the boxes are reinterpreted as coordinates in the
                    // new frame, so the absolute location follows the frame; with a null frame the
                    // location is left unchanged. Neither the boxes nor the feedback frame are
                    // refreshed here.
                    TxTransformation vectorLocation = new TxTransformation(this.m_ctrl3DVector.Value, new TxVector(), TxTransformation.TxRotationType.Vector);
                    this.m_frameAbsLoc = this.m_reframe.AbsoluteLocation * vectorLocation;
                }
            }
        }

        /// <summary>
        /// Show or hide Edit button.
        /// </summary>
        public bool EditVisible
        {
            set
            {
                this.m_btnEdit.Visible = value;
            }
        }

        /// <summary>
        /// Show or hide X coordinate edit box.
        /// </summary>
        public bool XVisible
        {
            set
            {
                this.m_lblX.Visible = value;
                this.m_lblHideX.Visible = !value;
            }
        }

        /// <summary>
        /// Show or hide Y coordinate edit box.
        /// </summary>
        public bool YVisible
        {
            set
            {
                this.m_lblY.Visible = value;
                this.m_lblHideY.Visible = !value;
            }
        }

        /// <summary>
        /// Show or hide Z coordinate edit box.
        /// </summary>
        public bool ZVisible
        {
            set
            {
                this.m_lblZ.Visible = value;
                this.m_lblHideZ.Visible = !value;
            }
        }

        /// <summary>
        /// Private properties.
        /// </summary>
        private double DistanceFactor
        {
            // Base length units per displayed unit, with MM as 1: with CM, a relative translation
            // of (250, 0, -30) shows as (25, 0, -3). Unrecognized units fall back to 1.
            get
            {
                switch (this.m_distanceUnit)
                {
                    case EnumOlpUtilDistanceUnit.MM:
                        return 1.0;
                    case EnumOlpUtilDistanceUnit.CM:
                        return 10.0;
                    case EnumOlpUtilDistanceUnit.M:
                        return 1000.0;
                    default:
                        return 1.0;
                }
            }
        }

        /// <summary>
        /// Initializes the control.
        /// </summary>
        /// <param name="app">Application layer object.</param>
        /// <param name="dummyFrameColor">Color for feedback frame.</param>
        /// <param name="editCaption">Window name for edit dialog.</param>
        /// <param name="reframe">Reframe.</param>
        /// <param name="callback">Callback to invoke in case user changes value.</param>
        public void Init(COlpUtilApplicationLayer app, TxColor dummyFrameColor, string editCaption, TxFrame reframe, OlpUtilVectorEditorValueChangedDelegate callback)
        {
            this.m_app = app;
            this.m_dummyShowFrameColor = dummyFrameColor;
            this.m_editCaption = editCaption;
            this.SetReframe(reframe);
            this.m_valueChangedCallback = callback;
            // SetReframe runs first, so a first Init subscribes to the new frame. Later frame
            // changes through SetReframe carry an existing subscription across.
            if (!this.m_bReframeAbsLocChangedSubscribed && this.m_reframe != null)
            {
                this.m_reframe.AbsoluteLocationChanged += new TxLocatableObject_AbsoluteLocationChangedEventHandler(this.ReframeLocationChanged);
                this.m_bReframeAbsLocChangedSubscribed = true;
            }
        }

        /// <summary>
        /// Displays specified vector that is relative to specified reframe.
        /// </summary>
        /// <param name="vectorAbsLoc">Vector coordinates.</param>
        /// <param name="reframe">Reframe.</param>
        [System.Obsolete("DisplayVector method is deprecated. Use DisplayRelativeVector method instead.")]
        public void DisplayVector(TxVector vectorAbsLoc, TxFrame reframe)
        {
            // Unlike DisplayRelativeVector, this takes an absolute translation, replaces the
            // reframe at the same time, and resets rotation to identity.
            this.m_frameAbsLoc = new TxTransformation();
            this.m_frameAbsLoc.Translation = vectorAbsLoc;
            this.SetReframe(reframe);
            this.UpdateUi();
        }

        private void SetReframe(TxFrame reframe)
        {
            // Moves the subscription from the old frame to the new one only when one was active,
            // so a control that never ran Init stays unsubscribed. With a null frame the flag is
            // left false.
            bool resubscribe = this.m_bReframeAbsLocChangedSubscribed;
            if (resubscribe)
            {
                if (this.m_reframe != null)
                {
                    this.m_reframe.AbsoluteLocationChanged -= new TxLocatableObject_AbsoluteLocationChangedEventHandler(this.ReframeLocationChanged);
                }
                this.m_bReframeAbsLocChangedSubscribed = false;
            }
            this.m_reframe = reframe;
            if (resubscribe && this.m_reframe != null)
            {
                this.m_reframe.AbsoluteLocationChanged += new TxLocatableObject_AbsoluteLocationChangedEventHandler(this.ReframeLocationChanged);
                this.m_bReframeAbsLocChangedSubscribed = true;
            }
        }

        /// <summary>
        /// Displays the vector.
        /// </summary>
        /// <param name="vectorRelLoc">Vector with the coordinates within the current Reframe.</param>
        public void DisplayRelativeVector(TxVector vectorRelLoc)
        {
            TxTransformation relLoc = new TxTransformation(vectorRelLoc, new TxVector(), TxTransformation.TxRotationType.Vector);
            // Needs a non-null Reframe; the vector is in the reframe's coordinates and in base
            // units, not in the display unit.
            this.m_frameAbsLoc = this.m_reframe.AbsoluteLocation * relLoc;
            this.UpdateUi();
        }

        /// <summary>
        /// Resets frame location to (0, 0, 0).
        /// </summary>
        public void Reset()
        {
            // Zero relative coordinates: the reframe's own origin, or the world origin when there
            // is no reframe.
            this.m_frameAbsLoc = new TxTransformation();
            if (this.m_reframe != null)
            {
                this.m_frameAbsLoc = this.m_reframe.AbsoluteLocation;
            }
            if (this.m_dummyShowFrame != null)
            {
                // Errors while deleting are swallowed and the reference is dropped either way;
                // UpdateUi below then creates a fresh feedback frame.
                try
                {
                    if (this.m_dummyShowFrame.IsValid())
                    {
                        this.m_dummyShowFrame.Delete();
                    }
                }
                catch
                {
                }
                this.m_dummyShowFrame = null;
            }
            this.UpdateUi();
        }

        /// <summary>
        /// Called after new location is picked to update UI.
        /// </summary>
        private void UpdateUi()
        {
            TxTransformation unitsRelLoc = this.m_frameAbsLoc;
            if (this.m_reframe != null)
            {
                unitsRelLoc = COlpUtilMath.GetRelativeTransformation(this.m_reframe.AbsoluteLocation, this.m_frameAbsLoc);
            }
            // Divides by DistanceFactor, then applies the multiplier only when IgnoreUnitsOption
            // is set.
            TxVector userUnitsVector = new TxVector(unitsRelLoc.Translation / this.DistanceFactor);
            if (this.m_bIgnoreUnitsOption)
            {
                userUnitsVector *= TxApplication.Options.Units.LinearMultiplier;
            }
            this.m_bFreezeValueChangedCallback = true;
            this.m_ctrl3DVector.X = userUnitsVector.X;
            this.m_ctrl3DVector.Y = userUnitsVector.Y;
            this.m_ctrl3DVector.Z = userUnitsVector.Z;
            // UpdateFrameFromUi runs inside the frozen section, so the round trip back to
            // m_frameAbsLoc and the feedback frame happens once, after all three boxes are set.
            this.UpdateFrameFromUi();
            this.m_bFreezeValueChangedCallback = false;
        }

        /// <summary>
        /// Updates frame with the values currently in the UI.
        /// </summary>
        private void UpdateFrameFromUi()
        {
            TxVector userUnitsVector = new TxVector(this.m_ctrl3DVector.X, this.m_ctrl3DVector.Y, this.m_ctrl3DVector.Z);
            if (this.m_bIgnoreUnitsOption)
            {
                userUnitsVector /= TxApplication.Options.Units.LinearMultiplier;
            }
            TxTransformation relLoc = new TxTransformation();
            // Inverse of UpdateUi: with CM and boxes (25, 0, -3), relLoc.Translation becomes (250,
            // 0, -30) before being composed with the reframe. relLoc has identity rotation, so any
            // rotation in m_frameAbsLoc is replaced here.
            relLoc.Translation = userUnitsVector * this.DistanceFactor;
            if (this.m_reframe != null)
            {
                this.m_frameAbsLoc = this.m_reframe.AbsoluteLocation * relLoc;
            }
            else
            {
                this.m_frameAbsLoc = relLoc;
            }
            this.RedisplayDummyFrame();
        }

        /// <summary>
        /// Updates the dummy frame with the coordinates displayed in the Ui.
        /// </summary>
        private void RedisplayDummyFrame()
        {
            // Recreated whenever it is missing or no longer valid in the scene, for example after
            // Reset deleted it. Color and reframe attachment are applied only at creation.
            if (this.m_dummyShowFrame == null || !this.m_dummyShowFrame.IsValid())
            {
                this.m_dummyShowFrame = this.m_app.RobotSystem.Robot.CreateDummyFrame(null);
                if (this.m_dummyShowFrameColor != null)
                {
                    this.m_dummyShowFrame.Color = this.m_dummyShowFrameColor;
                }
                if (this.m_reframe != null)
                {
                    this.m_dummyShowFrame.AttachTo(this.m_reframe);
                }
            }
            this.m_dummyShowFrame.AbsoluteLocation = this.m_frameAbsLoc;
            TxApplication.RefreshDisplay();
        }

        private void m_btnEdit_Click(object sender, System.EventArgs e)
        {
            // Only one selector is open at a time, so a click while it is open does nothing. It is
            // shown modeless, with this control as owner.
            if (this.m_editDlg == null || this.m_editDlg.IsDisposed)
            {
                this.m_editDlg = new CUiOlpUtilTxTransformationSelector(this.m_editCaption, this.m_frameAbsLoc, new OlpUtilVoidDelegate(this.EditCallback));
                this.m_editDlg.SemiModal = false;
                this.m_editDlg.Show(this);
            }
        }

        private void EditCallback()
        {
            // The callback is raised explicitly because UpdateUi suppresses OnCoordinatesChanged,
            // which would otherwise raise it.
            this.m_frameAbsLoc = this.m_editDlg.SelectedAbsoluteLocation;
            this.UpdateUi();
            if (this.m_valueChangedCallback != null)
            {
                this.m_valueChangedCallback(this.m_frameAbsLoc.Translation);
            }
        }

        private void OnCoordinatesChanged(object sender, System.EventArgs e)
        {
            // Returns during UpdateUi, which is already synchronizing the location itself.
            if (this.m_bFreezeValueChangedCallback)
            {
                return;
            }
            this.UpdateFrameFromUi();
            if (this.m_valueChangedCallback != null)
            {
                this.m_valueChangedCallback(this.m_frameAbsLoc.Translation);
            }
        }

        private void ReframeLocationChanged(object sender, TxLocatableObject_AbsoluteLocationChangedEventArgs args)
        {
            // The stored absolute location is kept and the boxes are recomputed against the
            // frame's new position, so the shown coordinates change while the point stays in
            // place.
            this.UpdateUi();
        }

        #region Windows Form Designer Generated Code

        /// <summary>
        /// The numeric control accepts -1,000,000 to 1,000,000 in steps of 1 and does not listen to
        /// picking. All three coordinate change events go to OnCoordinatesChanged. The X, Y and Z
        /// captions sit in table columns 0, 1 and 2.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources;
            resources = new System.ComponentModel.ComponentResourceManager(typeof(CCtrlOlpUtilVectorEditor));
            this.m_ctrl3DVector = new Tx3DVectorCtrl();
            this.m_lblX = new System.Windows.Forms.Label();
            this.m_lblY = new System.Windows.Forms.Label();
            this.m_lblZ = new System.Windows.Forms.Label();
            this.m_btnEdit = new System.Windows.Forms.Button();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.m_lblHideX = new System.Windows.Forms.Label();
            this.m_lblHideY = new System.Windows.Forms.Label();
            this.m_lblHideZ = new System.Windows.Forms.Label();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_ctrl3DVector
            // 
            resources.ApplyResources(this.m_ctrl3DVector, "m_ctrl3DVector");
            this.m_ctrl3DVector.ListenToPick = false;
            this.m_ctrl3DVector.LowerBound = -1000000.0;
            this.m_ctrl3DVector.Name = "m_ctrl3DVector";
            this.m_ctrl3DVector.ReadOnly = false;
            this.m_ctrl3DVector.StepSize = 1.0;
            this.m_ctrl3DVector.UpperBound = 1000000.0;
            this.m_ctrl3DVector.ValueType = Tecnomatix.Engineering.Ui.TxNumericEditValueType.Double;
            this.m_ctrl3DVector.X = 0.0;
            this.m_ctrl3DVector.Y = 0.0;
            this.m_ctrl3DVector.Z = 0.0;
            this.m_ctrl3DVector.ValueXChanged += new System.EventHandler(this.OnCoordinatesChanged);
            this.m_ctrl3DVector.ValueYChanged += new System.EventHandler(this.OnCoordinatesChanged);
            this.m_ctrl3DVector.ValueZChanged += new System.EventHandler(this.OnCoordinatesChanged);
            // 
            // m_lblX
            // 
            resources.ApplyResources(this.m_lblX, "m_lblX");
            this.m_lblX.Name = "m_lblX";
            // 
            // m_lblY
            // 
            resources.ApplyResources(this.m_lblY, "m_lblY");
            this.m_lblY.Name = "m_lblY";
            // 
            // m_lblZ
            // 
            resources.ApplyResources(this.m_lblZ, "m_lblZ");
            this.m_lblZ.Name = "m_lblZ";
            // 
            // m_btnEdit
            // 
            resources.ApplyResources(this.m_btnEdit, "m_btnEdit");
            this.m_btnEdit.Name = "m_btnEdit";
            this.m_btnEdit.Click += new System.EventHandler(this.m_btnEdit_Click);
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.m_lblY, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.m_lblX, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.m_lblZ, 2, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // m_lblHideX
            // 
            resources.ApplyResources(this.m_lblHideX, "m_lblHideX");
            this.m_lblHideX.Name = "m_lblHideX";
            // 
            // m_lblHideY
            // 
            resources.ApplyResources(this.m_lblHideY, "m_lblHideY");
            this.m_lblHideY.Name = "m_lblHideY";
            // 
            // m_lblHideZ
            // 
            resources.ApplyResources(this.m_lblHideZ, "m_lblHideZ");
            this.m_lblHideZ.Name = "m_lblHideZ";
            // 
            // CCtrlOlpUtilVectorEditor
            // 
            this.Controls.Add(this.m_lblHideZ);
            this.Controls.Add(this.m_lblHideY);
            this.Controls.Add(this.m_lblHideX);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Controls.Add(this.m_btnEdit);
            this.Controls.Add(this.m_ctrl3DVector);
            this.Name = "CCtrlOlpUtilVectorEditor";
            resources.ApplyResources(this, "$this");
            this.tableLayoutPanel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
