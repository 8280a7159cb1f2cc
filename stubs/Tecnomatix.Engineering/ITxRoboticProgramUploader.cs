// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;
using System.Collections.Generic;
using Tecnomatix.Engineering.Olp;

namespace Tecnomatix.Engineering
{
    /// <summary>
    /// A controller's program uploader: reads the program files of a robot (or the programs of its virtual robot
    /// controller) into operations, locations and OLP commands of the study.
    /// </summary>
    public interface ITxRoboticProgramUploader
    {
        bool Init(ITxRobot robot);

        string FilesFilter { get; }

        string InitialDirectory { get; }

        bool CheckSelectedUploadFolder(string selectedFile);

        bool Upload(string file, ITxOperationCreation scope);

        List<ITxObject> UploadFromVrc(List<ITxVRCProgramOrProcedure> progs);

        bool UploadCustomizedOlpCommand(ITxOperation op, TxOlpUploadCustomizedOlpCommandData commandData, TxOlpUploadCustomizedDataDef[] allDataDef, ref string sErrorMsg);

        bool UploadCustomizedMotionCommand(ITxOperation op, TxOlpUploadCustomizedMotionCommandData commandData, TxOlpUploadCustomizedDataDef[] allDataDef, ref string sErrorMsg);
    }
}
