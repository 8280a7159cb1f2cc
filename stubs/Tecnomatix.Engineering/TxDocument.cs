// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;
using System.Collections.Generic;

namespace Tecnomatix.Engineering
{
    /// <summary>The open study: its roots (resources, operations, programs, manufacturing features) and players.</summary>
    public class TxDocument
    {
        private TxPhysicalRoot m_physicalRoot = new TxPhysicalRoot();
        private TxOperationRoot m_operationRoot = new TxOperationRoot();
        private TxRoboticProgramRoot m_roboticProgramRoot = new TxRoboticProgramRoot();
        private TxMfgRoot m_mfgRoot = new TxMfgRoot();
        private readonly TxSimulationPlayer m_simulationPlayer = new TxSimulationPlayer();
        private readonly TxUndoManager m_undoManager = new TxUndoManager();
        private readonly TxStudy m_currentStudy = new TxStudy("Study");
        private string m_sFinalDestination = string.Empty;
        private ITxOperation m_currentOperation;
        private object m_platformGlobalServicesProvider;

        /// <summary>Fired before the study is closed.</summary>
        public event TxDocument_UnloadingEventHandler Unloading;

        public TxPhysicalRoot PhysicalRoot
        {
            get { return m_physicalRoot; }
        }

        public TxOperationRoot OperationRoot
        {
            get { return m_operationRoot; }
        }

        public TxRoboticProgramRoot RoboticProgramRoot
        {
            get { return m_roboticProgramRoot; }
        }

        public TxMfgRoot MfgRoot
        {
            get { return m_mfgRoot; }
        }

        /// <summary>The main folders of the object tree (held by the physical root), one per TxMainFolderType.</summary>
        public List<TxMainFolder> MainFolders
        {
            get
            {
                List<TxMainFolder> folders = new List<TxMainFolder>();
                foreach (ITxObject obj in m_physicalRoot.GetDirectDescendants(new TxTypeFilter(typeof(TxMainFolder))))
                {
                    folders.Add((TxMainFolder)obj);
                }
                return folders;
            }
        }

        public TxSimulationPlayer SimulationPlayer
        {
            get { return m_simulationPlayer; }
        }

        public TxUndoManager UndoManager
        {
            get { return m_undoManager; }
        }

        public TxStudy CurrentStudy
        {
            get { return m_currentStudy; }
        }

        /// <summary>The study's final destination in the database (empty when the study is not stored).</summary>
        public string FinalDestination
        {
            get { return m_sFinalDestination; }
            set { m_sFinalDestination = value ?? string.Empty; }
        }

        /// <summary>The operation set as current in the sequence editor.</summary>
        public ITxOperation CurrentOperation
        {
            get { return m_currentOperation; }
            set { m_currentOperation = value; }
        }

        /// <summary>The platform's (eMServer or Teamcenter) global services, null when disconnected.</summary>
        public object PlatformGlobalServicesProvider
        {
            get { return m_platformGlobalServicesProvider; }
            set { m_platformGlobalServicesProvider = value; }
        }

        /// <summary>Closes the study: the Unloading event fires first, then the document is left empty.</summary>
        public void Unload()
        {
            if (Unloading != null)
            {
                Unloading(this, new TxDocument_UnloadingEventArgs());
            }
            m_physicalRoot = new TxPhysicalRoot();
            m_operationRoot = new TxOperationRoot();
            m_roboticProgramRoot = new TxRoboticProgramRoot();
            m_mfgRoot = new TxMfgRoot();
            m_currentOperation = null;
        }
    }
}
