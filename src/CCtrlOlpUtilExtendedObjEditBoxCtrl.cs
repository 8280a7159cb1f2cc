/*
 * Swaps a part or part appearance entered in this edit box for the simulation part or appearance
 * that the bound operation computes, and shows a warning bar that names both objects. The
 * constructor hooks the Picked, TypeValid and TypeInvalid events, and each of them first hides any
 * visible bar. Picked and TypeValid then run OnObjectChanged, which asks TxOperationEx for the
 * computed object and writes it back into Object when it differs. No swap can happen until
 * SetSimulationPartContext has stored an operation. Until then the box behaves like its base edit
 * box.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using Tecnomatix.Engineering;
using Tecnomatix.Engineering.Ui;
using Tecnomatix.Planning;

using EngineeringInternalExtension;

namespace TxEuOlpUtil
{
    public partial class CCtrlOlpUtilExtendedObjEditBoxCtrl : TxObjEditBoxCtrl
    {
        /// <summary>
        /// Pairs the edit box with one operation. The private parameterless constructor means an
        /// instance can only be built around an operation.
        /// </summary>
        private class COlpUtilSimulationPartContext
        {
            private ITxOperation m_operation;

            public COlpUtilSimulationPartContext(ITxOperation operation)
            {
                m_operation = operation;
            }

            private COlpUtilSimulationPartContext()
            {
                // deny default ctor
            }

            public ITxOperation Operation
            {
                get { return m_operation; }
            }
        }

        /// <summary>
        /// Shared by ShowNotification and HideNotification, so the bar shown for one swap is the
        /// one hidden by the next pick or typed entry.
        /// </summary>
        TxNotificationBarUtility m_notificationUtility = new TxNotificationBarUtility();
        /// <summary>
        /// Stays null until SetSimulationPartContext succeeds. While it is null, both
        /// ShouldCheckForComputedSimulationPartOrAppearance and
        /// GetComputedSimulationPartOrAppearance refuse to compute anything.
        /// </summary>
        private COlpUtilSimulationPartContext m_context;
        /// <summary>
        /// Set while OnObjectChanged runs. Assigning Object from code can raise Picked or TypeValid
        /// again, and those nested calls then do nothing instead of recursing.
        /// </summary>
        private bool m_objectChangeExecuting;
        private IContainer components;

        public CCtrlOlpUtilExtendedObjEditBoxCtrl()
        {
            InitializeComponent();

            // The event hookup runs only after InitializeComponent, so the handlers are attached
            // to a fully built control.
            ListenToPathEditorPick();
            RegisterToObjectChangedEvents();
        }

        /// <summary>
        /// A null argument or a null TxOperation returns early without clearing m_context. Any
        /// context stored by an earlier call therefore stays in force.
        /// </summary>
        internal void SetSimulationPartContext(IOlpUtilMotionParametrizableObjectWithCommands parentOp)
        {
            if (parentOp == null)
            {
                return;
            }

            // A location list is reduced to its element at index 0. The context operation is taken
            // from that first location.
            if (parentOp is COlpUtilLocationList)
            {
                parentOp = (parentOp as COlpUtilLocationList)[0];
            }

            ITxOperation operation = parentOp.TxOperation;

            if (operation == null)
            {
                return;
            }

            COlpUtilSimulationPartContext context = new COlpUtilSimulationPartContext(operation);

            SimulationPartContext = context;
        }

        private COlpUtilSimulationPartContext SimulationPartContext
        {
            get { return m_context; }
            set { m_context = value; }
        }

        private void RegisterToObjectChangedEvents()
        {
            this.Picked += new TxObjEditBoxCtrl_PickedEventHandler(CCtrlOlpUtilExtendedObjEditBoxCtrl_Picked);
            this.TypeValid += new EventHandler(CCtrlOlpUtilExtendedObjEditBoxCtrl_TypeValid);
            this.TypeInvalid += new EventHandler(CCtrlOlpUtilExtendedObjEditBoxCtrl_TypeInvalid);
        }

        private void OnObjectChanged()
        {
            // A call that arrives while a swap is already being written back is skipped entirely.
            if (!m_objectChangeExecuting)
            {
                // this is to handle a scenario during which the value of the Object property is set in code
                // which can trigger the Picked or TypeValid events again under certain conditions
                m_objectChangeExecuting = true;

                ITxObject obj = this.Object;
                if (obj != null)
                {
                    if (ShouldCheckForComputedSimulationPartOrAppearance(obj))
                    {
                        ITxObject computedObject = GetComputedSimulationPartOrAppearance(obj);

                        // Example: the user picks a part and the operation's computed object is
                        // its primary appearance. Object becomes that appearance and the bar
                        // reports the swap. If the operation returns the same object, nothing
                        // changes and no bar appears.
                        if (computedObject != obj)
                        {
                            this.Object = computedObject;
                            ShowNotification(obj, computedObject);
                        }
                    }
                }

                m_objectChangeExecuting = false;
            }
        }

        private bool ShouldCheckForComputedSimulationPartOrAppearance(ITxObject obj)
        {
            if (m_context != null && (IsPartOrAppearance(obj)))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns null when there is no context or obj is neither a part nor a part appearance.
        /// Otherwise it wraps the context operation in TxOperationEx and returns whatever that call
        /// computes.
        /// </summary>
        internal ITxObject GetComputedSimulationPartOrAppearance(ITxObject obj)
        {
            ITxObject computedObject = null;

            if (m_context != null && (IsPartOrAppearance(obj)))
            {
                TxOperationEx opEx = new TxOperationEx(m_context.Operation);
                computedObject = opEx.GetComputedSimulationPartOrAppearance(obj);
            }

            return computedObject;
        }

        private bool IsPartOrAppearance(ITxObject obj)
        {
            return IsPart(obj) || IsPartAppearance(obj);
        }

        /// <summary>
        /// A part is recognised through its planning representation, so both planning objects and
        /// process-model objects whose representation is a TxPlanningPart count.
        /// </summary>
        private bool IsPart(ITxObject obj)
        {
            ITxPlanningObject planningObject = this.GetPlanningRepresentation(obj);
            if (planningObject != null && planningObject is TxPlanningPart)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// The type test already returns false for null, so a null obj is never an appearance.
        /// </summary>
        private bool IsPartAppearance(ITxObject obj)
        {
            return obj != null && obj is TxPartAppearance;
        }

        /// <summary>
        /// Returns obj itself when it is a planning object. Otherwise it returns the
        /// PlanningRepresentation of a process-model object, or null when obj is neither.
        /// </summary>
        private ITxPlanningObject GetPlanningRepresentation(ITxObject obj)
        {
            ITxPlanningObject planningObject = obj as ITxPlanningObject;

            if (planningObject == null)
            {
                ITxProcessModelObject processModelObject = obj as ITxProcessModelObject;

                if (processModelObject != null)
                {
                    planningObject = processModelObject.PlanningRepresentation;
                }
            }

            return planningObject;
        }

        private void CCtrlOlpUtilExtendedObjEditBoxCtrl_Picked(object sender, TxObjEditBoxCtrl_PickedEventArgs args)
        {
            // Hiding first clears a bar left over from an earlier swap before the new value is
            // checked.
            HideNotification();
            OnObjectChanged();
        }

        private void CCtrlOlpUtilExtendedObjEditBoxCtrl_TypeValid(object sender, EventArgs e)
        {
            HideNotification();
            OnObjectChanged();
        }

        private void CCtrlOlpUtilExtendedObjEditBoxCtrl_TypeInvalid(object sender, EventArgs e)
        {
            // An invalid typed entry only hides the bar; no swap is attempted.
            HideNotification();
        }

        public void HideNotification()
        {
            if (m_notificationUtility.NotificationVisible)
            {
                m_notificationUtility.HideNotification();
            }
        }

        private void ShowNotification(ITxObject previousObject, ITxObject updatedObject)
        {
            m_notificationUtility.ShowNotification(this, CreateNotificationParams(previousObject, updatedObject));
        }

        /// <summary>
        /// The image is always a warning and the caption is always the same resource. Only the text
        /// depends on the two objects.
        /// </summary>
        private TxNotificationBarParams CreateNotificationParams(ITxObject previousObject, ITxObject updatedObject)
        {
            TxNotificationBarImageType imageType = TxNotificationBarImageType.Warning;
            String caption = LoadNotificationCaption(previousObject, updatedObject);
            String text = LoadNotificationText(previousObject, updatedObject);
            
            return new TxNotificationBarParams(caption, text, imageType);
        }

        private String LoadNotificationCaption(ITxObject previousObject, ITxObject updatedObject)
        {
            return Properties.Resources.SELECTED_PART_IS_REPLACED;
        }

        /// <summary>
        /// Example: appearance to appearance gives the primary-appearance template, appearance to
        /// part gives the appearance-replaced-with-part template, and any other case gives the
        /// part-replaced-with-primary-appearance template. Each template is filled with the
        /// previous name first and the updated name second.
        /// </summary>
        private String LoadNotificationText(ITxObject previousObject, ITxObject updatedObject)
        {
            String textFmt = String.Empty;
            bool isPreviousPartAppearance = IsPartAppearance(previousObject);
            bool isUpdatedPartAppearance = IsPartAppearance(updatedObject);

            if (isPreviousPartAppearance && isUpdatedPartAppearance)
            {
                textFmt = Properties.Resources.SELECTED_APPEARANCE_WAS_REPLACED_WITH_PRIMARY_APPEARANCE_FMT;
            }
            else if (isPreviousPartAppearance)
            {
                textFmt = Properties.Resources.SELECTED_APPEARANCE_WAS_REPLACED_WITH_PART_FMT;
            }
            else
            {
                textFmt = Properties.Resources.SELECTED_PART_WAS_REPLACED_WITH_PRIMARY_APPEARANCE_FMT;
            }

            return String.Format(textFmt, previousObject.Name, updatedObject.Name);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // CCtrlOlpUtilExtendedObjEditBoxCtrl
            // 
            this.Name = "CCtrlOlpUtilExtendedObjEditBoxCtrl";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
