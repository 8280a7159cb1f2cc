using System;
using System.Collections.Generic;
using Tecnomatix.Engineering;
using Tecnomatix.Engineering.Olp;

namespace TxEuOlpUtil
{
    //-------------------------------------------------------------------

    /// \if EnglishDoc
    /// \brief The host-facing upload of a controller package: Process Simulate calls it to read program files
    /// (or the programs of the virtual robot controller) into the study. The package's concrete class sets
    /// m_app to its COlpUtilUpload, which does the work.
    /// \endif
    public abstract class CCoOlpUtilUpload : ITxRoboticProgramUploader
    {
        protected COlpUtilUpload m_app;

        /// \if EnglishDoc
        /// \brief Prepares the upload for the robot (checks the controller licence); false if it cannot upload.
        /// \endif
        public bool Init(ITxRobot robot)
        {
            return m_app.Init(robot);
        }

        /// \if EnglishDoc
        /// \brief The filter of the program files shown in the open file dialog.
        /// \endif
        public string FilesFilter
        {
            get { return m_app.FilesFilter; }
        }

        /// \if EnglishDoc
        /// \brief The folder the open file dialog starts in.
        /// \endif
        public string InitialDirectory
        {
            get { return m_app.InitialDirectory; }
        }

        /// \if EnglishDoc
        /// \brief False (with a message) if the selected file is outside the robot's forced download folder.
        /// \endif
        public bool CheckSelectedUploadFolder(string selectedFile)
        {
            return m_app.CheckSelectedUploadFolder(selectedFile);
        }

        /// \if EnglishDoc
        /// \brief Uploads the program file into a new compound operation in scope (the operation root if null).
        /// \endif
        public bool Upload(string file, ITxOperationCreation scope)
        {
            return m_app.Upload(file, scope);
        }

        /// \if EnglishDoc
        /// \brief Uploads programs and procedures of the virtual robot controller; one created object (or null) each.
        /// \endif
        public List<ITxObject> UploadFromVrc(List<ITxVRCProgramOrProcedure> progs)
        {
            return m_app.UploadFromVrc(progs);
        }

        public bool UploadCustomizedOlpCommand(ITxOperation op, TxOlpUploadCustomizedOlpCommandData commandData, TxOlpUploadCustomizedDataDef[] allDataDef, ref string sErrorMsg)
        {
            return m_app.UploadCustomizedOlpCommand(op, commandData, allDataDef, ref sErrorMsg);
        }

        public bool UploadCustomizedMotionCommand(ITxOperation op, TxOlpUploadCustomizedMotionCommandData commandData, TxOlpUploadCustomizedDataDef[] allDataDef, ref string sErrorMsg)
        {
            return m_app.UploadCustomizedMotionCommand(op, commandData, allDataDef, ref sErrorMsg);
        }
    }
}
