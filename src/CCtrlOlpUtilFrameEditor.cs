/*
 * Shows a transformation's translation and rotation in two three-value edit controls, converting
 * between the stored absolute location and coordinates relative to an optional reference frame.
 * Init stores the application, reference frame, dummy color and edit caption; call it before
 * anything that redisplays, because RedisplayDummyFrame reads m_app, which only Init sets.
 * UpdateUi pushes m_frameAbsLoc into the controls while a flag mutes their change events. User
 * edits flow back through OnCoordinatesChanged into UpdateFrameFromUi, which rebuilds
 * m_frameAbsLoc. Both directions move a dummy frame in the scene to the current location, and the
 * edit button opens a non-modal selector dialog whose callback replaces the location.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Tecnomatix.Engineering;
using Tecnomatix.Engineering.Ui;

namespace TxEuOlpUtil
{
	/// <summary>
	/// The control is used to display and edit a TxTransformation. 
	/// Instead of a local coordinate frame you may assign an absolute coordinate frame.
	/// </summary>
	public class CtrlOlpUtilFrameEditor : CCtrlOlpUtilControl
	{
        private const string C_STR_DUMMY_FRAME_NAME = "Dummy Frame";

        /// <summary>
        /// Set while UpdateUi writes into the edit controls, so their change events do not feed
        /// half-written values back through UpdateFrameFromUi.
        /// </summary>
        bool m_bFreezeValueChangedCallback = false;


        /// <summary>
        /// The edited location, kept in absolute coordinates; the controls show it relative to
        /// m_frReframe when that is set.
        /// </summary>
        Tecnomatix.Engineering.TxTransformation m_frameAbsLoc;
        /// <summary>
        /// Picks how UpdateUi and UpdateFrameFromUi read and write the three rotation values; any
        /// value their switches do not name falls through to RPY.
        /// </summary>
        EnumOlpUtilOrientationRepresentation m_eOrientationRepresentation = EnumOlpUtilOrientationRepresentation.RPY;
        EnumOlpUtilAngleUnit m_eRotationalUnit;
        /// <summary>
        /// Kept so that EditCallback can read the selection from the most recently opened dialog.
        /// </summary>
        CUiOlpUtilTxTransformationSelector m_editDlg;
        string m_editCaption;

        /// <summary>
        /// Scene frame marking the current location; RedisplayDummyFrame creates it on demand, and
        /// Reset and Dispose delete it.
        /// </summary>
        Tecnomatix.Engineering.TxFrame m_dummyShowFrame;
        /// <summary>
        /// When null, the frame keeps whatever color CreateDummyFrame gives it.
        /// </summary>
        Tecnomatix.Engineering.TxColor m_dummyShowFrameColor;

        protected System.Windows.Forms.Button m_btnEdit;
        protected System.Windows.Forms.Label m_lblZ;
        protected System.Windows.Forms.Label m_lblY;
        protected System.Windows.Forms.Label m_lblX;
        protected System.Windows.Forms.Label m_lblRZ;
        protected System.Windows.Forms.Label m_lblRY;
        protected System.Windows.Forms.Label m_lblRX;
        protected Tecnomatix.Engineering.Ui.Tx3DVectorCtrl m_ctrlRotation;
        protected Tecnomatix.Engineering.Ui.Tx3DVectorCtrl m_ctrlTranslation;
        private System.ComponentModel.Container components = null;
        protected COlpUtilRobotSetup m_app;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        /// <summary>
        /// Reference frame for the displayed coordinates; null means the controls show absolute
        /// values.
        /// </summary>
        protected TxFrame m_frReframe;

		/// <summary>
		/// Constructor
		/// </summary>
        public CtrlOlpUtilFrameEditor()
		{
			// This call is required by the control designer.
			InitializeComponent();
            // The transformation is created only at run time; in the designer m_frameAbsLoc stays
            // null.
            if (IsInDesignMode == false)
            {
                m_frameAbsLoc = new TxTransformation();
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Removes the scene frame together with the control, then refreshes so it
                // disappears from the view.
                if ((m_dummyShowFrame != null) && (m_dummyShowFrame.IsValid() == true))
                {
                    m_dummyShowFrame.Delete();
                    TxApplication.RefreshDisplay();
                }
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

		#region Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CtrlOlpUtilFrameEditor));
            this.m_btnEdit = new System.Windows.Forms.Button();
            this.m_lblRZ = new System.Windows.Forms.Label();
            this.m_lblRY = new System.Windows.Forms.Label();
            this.m_lblRX = new System.Windows.Forms.Label();
            this.m_lblZ = new System.Windows.Forms.Label();
            this.m_lblY = new System.Windows.Forms.Label();
            this.m_lblX = new System.Windows.Forms.Label();
            this.m_ctrlRotation = new Tecnomatix.Engineering.Ui.Tx3DVectorCtrl();
            this.m_ctrlTranslation = new Tecnomatix.Engineering.Ui.Tx3DVectorCtrl();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanel1.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_btnEdit
            // 
            this.m_btnEdit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.m_btnEdit.Image = ((System.Drawing.Image)(resources.GetObject("m_btnEdit.Image")));
            this.m_btnEdit.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.m_btnEdit.Location = new System.Drawing.Point(316, 35);
            this.m_btnEdit.Name = "m_btnEdit";
            this.m_btnEdit.Size = new System.Drawing.Size(23, 23);
            this.m_btnEdit.TabIndex = 34;
            this.m_btnEdit.Click += new System.EventHandler(this.m_btnEdit_Click);
            // 
            // m_lblRZ
            // 
            this.m_lblRZ.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_lblRZ.Location = new System.Drawing.Point(202, 0);
            this.m_lblRZ.Margin = new System.Windows.Forms.Padding(0);
            this.m_lblRZ.Name = "m_lblRZ";
            this.m_lblRZ.Size = new System.Drawing.Size(102, 16);
            this.m_lblRZ.TabIndex = 33;
            this.m_lblRZ.Text = "RZ";
            this.m_lblRZ.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // m_lblRY
            // 
            this.m_lblRY.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_lblRY.Location = new System.Drawing.Point(101, 0);
            this.m_lblRY.Margin = new System.Windows.Forms.Padding(0);
            this.m_lblRY.Name = "m_lblRY";
            this.m_lblRY.Size = new System.Drawing.Size(101, 16);
            this.m_lblRY.TabIndex = 35;
            this.m_lblRY.Text = "RY";
            this.m_lblRY.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // m_lblRX
            // 
            this.m_lblRX.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_lblRX.Location = new System.Drawing.Point(0, 0);
            this.m_lblRX.Margin = new System.Windows.Forms.Padding(0);
            this.m_lblRX.Name = "m_lblRX";
            this.m_lblRX.Size = new System.Drawing.Size(101, 16);
            this.m_lblRX.TabIndex = 36;
            this.m_lblRX.Text = "RX";
            this.m_lblRX.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // m_lblZ
            // 
            this.m_lblZ.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_lblZ.Location = new System.Drawing.Point(202, 0);
            this.m_lblZ.Margin = new System.Windows.Forms.Padding(0);
            this.m_lblZ.Name = "m_lblZ";
            this.m_lblZ.Size = new System.Drawing.Size(102, 19);
            this.m_lblZ.TabIndex = 30;
            this.m_lblZ.Text = "Z";
            this.m_lblZ.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            // 
            // m_lblY
            // 
            this.m_lblY.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_lblY.Location = new System.Drawing.Point(101, 0);
            this.m_lblY.Margin = new System.Windows.Forms.Padding(0);
            this.m_lblY.Name = "m_lblY";
            this.m_lblY.Size = new System.Drawing.Size(101, 19);
            this.m_lblY.TabIndex = 29;
            this.m_lblY.Text = "Y";
            this.m_lblY.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            // 
            // m_lblX
            // 
            this.m_lblX.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_lblX.Location = new System.Drawing.Point(0, 0);
            this.m_lblX.Margin = new System.Windows.Forms.Padding(0);
            this.m_lblX.Name = "m_lblX";
            this.m_lblX.Size = new System.Drawing.Size(101, 19);
            this.m_lblX.TabIndex = 28;
            this.m_lblX.Text = "X";
            this.m_lblX.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            // 
            // m_ctrlRotation
            // 
            this.m_ctrlRotation.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_ctrlRotation.ListenToPick = false;
            this.m_ctrlRotation.Location = new System.Drawing.Point(0, 64);
            this.m_ctrlRotation.LowerBound = -1000000;
            this.m_ctrlRotation.Name = "m_ctrlRotation";
            this.m_ctrlRotation.ReadOnly = false;
            this.m_ctrlRotation.Size = new System.Drawing.Size(304, 24);
            this.m_ctrlRotation.StepSize = 1;
            this.m_ctrlRotation.TabIndex = 27;
            this.m_ctrlRotation.UpperBound = 1000000;
            this.m_ctrlRotation.ValueType = Tecnomatix.Engineering.Ui.TxNumericEditValueType.NoLimit;
            this.m_ctrlRotation.X = 0;
            this.m_ctrlRotation.Y = 0;
            this.m_ctrlRotation.Z = 0;
            this.m_ctrlRotation.ValueXChanged += new System.EventHandler(this.OnCoordinatesChanged);
            this.m_ctrlRotation.ValueYChanged += new System.EventHandler(this.OnCoordinatesChanged);
            this.m_ctrlRotation.ValueZChanged += new System.EventHandler(this.OnCoordinatesChanged);
            // 
            // m_ctrlTranslation
            // 
            this.m_ctrlTranslation.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_ctrlTranslation.ListenToPick = false;
            this.m_ctrlTranslation.Location = new System.Drawing.Point(0, 19);
            this.m_ctrlTranslation.LowerBound = -1000000;
            this.m_ctrlTranslation.Name = "m_ctrlTranslation";
            this.m_ctrlTranslation.ReadOnly = false;
            this.m_ctrlTranslation.Size = new System.Drawing.Size(304, 32);
            this.m_ctrlTranslation.StepSize = 1;
            this.m_ctrlTranslation.TabIndex = 26;
            this.m_ctrlTranslation.UpperBound = 1000000;
            this.m_ctrlTranslation.ValueType = Tecnomatix.Engineering.Ui.TxNumericEditValueType.NoLimit;
            this.m_ctrlTranslation.X = 0;
            this.m_ctrlTranslation.Y = 0;
            this.m_ctrlTranslation.Z = 0;
            this.m_ctrlTranslation.ValueXChanged += new System.EventHandler(this.OnCoordinatesChanged);
            this.m_ctrlTranslation.ValueYChanged += new System.EventHandler(this.OnCoordinatesChanged);
            this.m_ctrlTranslation.ValueZChanged += new System.EventHandler(this.OnCoordinatesChanged);
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tableLayoutPanel1.ColumnCount = 3;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33334F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33334F));
            this.tableLayoutPanel1.Controls.Add(this.m_lblX, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.m_lblY, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.m_lblZ, 2, 0);
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, -3);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 1;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 18F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(304, 21);
            this.tableLayoutPanel1.TabIndex = 37;
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tableLayoutPanel2.ColumnCount = 3;
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33334F));
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33334F));
            this.tableLayoutPanel2.Controls.Add(this.m_lblRX, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.m_lblRY, 1, 0);
            this.tableLayoutPanel2.Controls.Add(this.m_lblRZ, 2, 0);
            this.tableLayoutPanel2.Location = new System.Drawing.Point(0, 42);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.RowCount = 1;
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 18F));
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel2.Size = new System.Drawing.Size(304, 21);
            this.tableLayoutPanel2.TabIndex = 38;
            // 
            // CtrlOlpUtilFrameEditor
            // 
            this.Controls.Add(this.tableLayoutPanel2);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Controls.Add(this.m_ctrlTranslation);
            this.Controls.Add(this.m_btnEdit);
            this.Controls.Add(this.m_ctrlRotation);
            this.Name = "CtrlOlpUtilFrameEditor";
            this.Size = new System.Drawing.Size(350, 88);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel2.ResumeLayout(false);
            this.ResumeLayout(false);

        }
		#endregion Designer generated code


        /// <summary>
        /// Get the currently selected data.
        /// </summary>
        public TxTransformation AbsoluteLocation
        {
            get
            {
                return m_frameAbsLoc;
            }
        }

        /// <summary>
        /// Specify the orientation representation to be used for rotation.
        /// </summary>
        public EnumOlpUtilOrientationRepresentation OrientationRepresentation
        {
            set
            {
                // Takes effect on the next UpdateUi or UpdateFrameFromUi; setting it does not
                // refresh the controls.
                m_eOrientationRepresentation = value;
            }
        }

        /// <summary>
        /// Specify the unit in which rotation are displayed and entered.
        /// </summary>
        public EnumOlpUtilAngleUnit RotationalUnit
        {
            set
            {
                m_eRotationalUnit = value;
            }
        }

        /// <summary>
        /// Reset the displayed data to default values (zero translation and rotation).
        /// </summary>
        internal void Reset()
        {
            // Identity relative to the reference frame: premultiplying by its absolute location
            // puts the frame on the reference frame, so the controls show all zeros.
            m_frameAbsLoc = new TxTransformation();
            if (m_frReframe != null)
            {
                m_frameAbsLoc = m_frReframe.AbsoluteLocation * m_frameAbsLoc;
            }
            if (m_dummyShowFrame != null)
            {
                // Deletion errors are ignored; the reference is cleared regardless, so the
                // UpdateUi call below creates a fresh dummy frame.
                try
                {
                    if (m_dummyShowFrame.IsValid() == true)
                    {
                        m_dummyShowFrame.Delete();
                    }
                }
                catch
                {
                }
                m_dummyShowFrame = null;
            }
            UpdateUi();
        }

        /// <summary>
        /// Display a frame. 
        /// The frame will be displayed from there on until a new frame is displayed or until the control is deleted.
        /// </summary>
        /// <param name="frameAbsLoc">the frame's absolute location</param>
        protected internal void DisplayFrame(TxTransformation frameAbsLoc)
        {
            // Stores the location as given, then refreshes the controls and the dummy frame from
            // it.
            m_frameAbsLoc = frameAbsLoc;
            UpdateUi();
        }

        /// <summary>
        /// Initialize the control.
        /// </summary>
        /// <param name="app">the robot application</param>
        /// <param name="frReframe">The reference frame in which coordinates of the frame are displayed, null for absolute coordinates</param>
        /// <param name="dummyFrameColor">a color of the temporarily created dummy frames, null for same as the robot</param>
        /// <param name="editCaption">the caption in the edit dialog, null for no edit dialog</param>
        internal void Init(COlpUtilRobotSetup app, Tecnomatix.Engineering.TxFrame frReframe, Tecnomatix.Engineering.TxColor dummyFrameColor, string editCaption)
        {
            m_app = app;
            m_dummyShowFrameColor = dummyFrameColor;
            m_editCaption = editCaption;
            m_frReframe = frReframe;
            m_ctrlRotation.Value = new TxVector();
            m_ctrlTranslation.Value = new TxVector();
            // The control starts disabled; enabling it is left to the caller.
            Enabled = false;       
        }

        private void UpdateUi()
        {
            // find the relative coordinates
            TxTransformation frameRelLoc;

            if (m_frReframe != null)
            {
                // Expresses the absolute location in the reference frame; UpdateFrameFromUi goes
                // back the other way by premultiplying with the reference frame's absolute
                // location.
                frameRelLoc = COlpUtilMath.GetRelativeTransformation(m_frReframe.AbsoluteLocation, m_frameAbsLoc);
            }
            else
            {
                frameRelLoc = m_frameAbsLoc;
            }

            // Mutes OnCoordinatesChanged until every translation and rotation value has been
            // written.
            m_bFreezeValueChangedCallback = true;

            // update translation
            m_ctrlTranslation.X = frameRelLoc.Translation.X;
            m_ctrlTranslation.Y = frameRelLoc.Translation.Y;
            m_ctrlTranslation.Z = frameRelLoc.Translation.Z;

            // update orientation
            double x, y, z;
            TxVector rotVec;
            switch (m_eOrientationRepresentation)
            {
                case EnumOlpUtilOrientationRepresentation.EULER_ZYZ:
                    x = frameRelLoc.RotationEulerZYZ.X;
                    y = frameRelLoc.RotationEulerZYZ.Y;
                    z = frameRelLoc.RotationEulerZYZ.Z;
                    break;
                case EnumOlpUtilOrientationRepresentation.CARDAN:
                    TxVector cardanTrans;
                    // Only the rotation part of the Cardan split is shown; the translation output
                    // is dropped because the translation controls already take it from the
                    // transformation.
                    COlpUtilMath.TransformationToCardan(frameRelLoc, out cardanTrans, out rotVec);
                    x = rotVec.X;
                    y = rotVec.Y;
                    z = rotVec.Z;
                    break;
                case EnumOlpUtilOrientationRepresentation.ROTATION_VECTOR:
                    double fAngleRad;
                    COlpUtilMath.GetRotationVectorFromTransformation(frameRelLoc, out rotVec, out fAngleRad);
                    // Scales the axis by the angle so that the vector's length is the angle, e.g.
                    // 90 degrees about Z shows as (0, 0, 1.5708) in radians.
                    rotVec *= fAngleRad;
                    x = rotVec.X;
                    y = rotVec.Y;
                    z = rotVec.Z;
                    break;
                default:
                    x = frameRelLoc.RotationRPY_XYZ.X;
                    y = frameRelLoc.RotationRPY_XYZ.Y;
                    z = frameRelLoc.RotationRPY_XYZ.Z;
                    break;
            }

            // Angles are computed in radians; any unit other than RADIAN is shown converted, e.g.
            // 1.5708 becomes 90.
            if (m_eRotationalUnit == EnumOlpUtilAngleUnit.RADIAN)
            {
                m_ctrlRotation.X = x;
                m_ctrlRotation.Y = y;
                m_ctrlRotation.Z = z;
            }
            else
            {
                m_ctrlRotation.X = COlpUtilMath.RadToDeg(x);
                m_ctrlRotation.Y = COlpUtilMath.RadToDeg(y);
                m_ctrlRotation.Z = COlpUtilMath.RadToDeg(z);
            }


            // re-display the dummy frame showing this frame
            RedisplayDummyFrame();

            // Cleared only after the dummy frame has moved, so change events raised during the
            // whole refresh are ignored.
            m_bFreezeValueChangedCallback = false;
        }

        /// <summary>
        /// Reads all six values, builds the relative transformation in the chosen representation,
        /// then converts it to absolute coordinates.
        /// </summary>
        internal void UpdateFrameFromUi()
        {
            TxVector trans = new TxVector(m_ctrlTranslation.X, m_ctrlTranslation.Y, m_ctrlTranslation.Z);

            TxVector angles = new TxVector(m_ctrlRotation.X, m_ctrlRotation.Y, m_ctrlRotation.Z);
            // Typed degrees are turned into radians first, e.g. 90 becomes 1.5708, because every
            // branch below expects radians.
            if (m_eRotationalUnit == EnumOlpUtilAngleUnit.DEGREE)
            {
                angles = COlpUtilMath.DegToRad(angles);
            }

            TxTransformation frameRelLoc;
            switch (m_eOrientationRepresentation)
            {
                case EnumOlpUtilOrientationRepresentation.EULER_ZYZ:
                    frameRelLoc = new TxTransformation(trans, new TxVector(angles.X, angles.Y, angles.Z),
                                                  TxTransformation.TxRotationType.EulerZYZ);
                    break;
                case EnumOlpUtilOrientationRepresentation.CARDAN:
                    frameRelLoc = COlpUtilMath.CardanToTransformation(trans, angles);
                    break;
                case EnumOlpUtilOrientationRepresentation.ROTATION_VECTOR:
                    // first find the rotation angle as the vector's length
                    double rotAngleRad = Math.Sqrt(TxVector.DotProduct(angles, angles));
                    // The vector's length is the angle and its direction the axis, e.g. (0, 0,
                    // 1.5708) gives an angle of 1.5708 about (0, 0, 1).
                    angles.Normalize();
                    frameRelLoc = COlpUtilMath.GetTransformationFromRotationVector(angles, rotAngleRad);
                    // Set afterwards because GetTransformationFromRotationVector takes only the
                    // axis and the angle.
                    frameRelLoc.Translation = trans;
                    break;
                default:
                    frameRelLoc = new TxTransformation(trans, new TxVector(angles.X, angles.Y, angles.Z),
                                                  TxTransformation.TxRotationType.RPY);
                    break;
            }

            // get absolute coordinates
            if (m_frReframe != null)
            {
                // Premultiplying by the reference frame's absolute location turns the relative
                // values into an absolute location.
                m_frameAbsLoc = m_frReframe.AbsoluteLocation * frameRelLoc;
            }
            else
            {
                m_frameAbsLoc = frameRelLoc;
            }

            // re-display the dummy frame showing this frame
            RedisplayDummyFrame();
        }

        private void RedisplayDummyFrame()
        {
            // Creates the frame on first use, or again once the earlier one is no longer valid,
            // and attaches it to the reference frame when there is one.
            if ((m_dummyShowFrame == null) || (m_dummyShowFrame.IsValid() == false))
            {
                m_dummyShowFrame = m_app.RobotSystem.Robot.CreateDummyFrame(null);
                if (m_dummyShowFrameColor != null)
                {
                    m_dummyShowFrame.Color = m_dummyShowFrameColor;
                }
                if (m_frReframe != null)
                {
                    m_dummyShowFrame.AttachTo(m_frReframe);
                }
            }
            // Positioned in absolute coordinates on every call, whether or not the frame was just
            // created.
            m_dummyShowFrame.AbsoluteLocation = m_frameAbsLoc;
            TxApplication.RefreshDisplay();
        }

        private void m_btnEdit_Click(object sender, System.EventArgs e)
        {
            // Each click opens a new non-modal dialog seeded with the current location;
            // EditCallback runs when the dialog reports a selection.
            m_editDlg = new CUiOlpUtilTxTransformationSelector(m_editCaption, m_frameAbsLoc, new OlpUtilVoidDelegate(EditCallback));
            m_editDlg.SemiModal = false;
            m_editDlg.Show(this);
        }

        private void EditCallback()
        {
            // Builds a new transformation from the dialog's selection before refreshing the
            // controls and the dummy frame.
            m_frameAbsLoc = new TxTransformation(m_editDlg.SelectedAbsoluteLocation);
            UpdateUi();
        }

        private void OnCoordinatesChanged(object sender, System.EventArgs e)
        {
            // Skips the edits that UpdateUi makes itself.
            if (m_bFreezeValueChangedCallback == true)
            {
                return;
            }
            UpdateFrameFromUi();
        }

        internal void SetRotationLabels(string sRX, string sRY, string sRZ)
        {
            // Only sRX is tested; a null hides the whole rotation row and moves the edit button up
            // 22 pixels, so every call with null moves it another 22.
            if (sRX == null)
            {
                m_lblRX.Hide();
                m_lblRY.Hide();
                m_lblRZ.Hide();
                m_ctrlRotation.Hide();
                m_btnEdit.Location = new System.Drawing.Point(m_btnEdit.Location.X, m_btnEdit.Location.Y - 22);
            }
            else
            {
                m_lblRX.Text = sRX;
                m_lblRY.Text = sRY;
                m_lblRZ.Text = sRZ;
            }
        }
    }
}
