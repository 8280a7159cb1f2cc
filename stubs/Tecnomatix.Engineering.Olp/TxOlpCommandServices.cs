// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;

namespace Tecnomatix.Engineering.Olp
{
    /// <summary>
    /// The customized OLP commands of a robot's controller (dialogs, their commands and the text layers of each command).
    /// The host reads them from the controller's OLP configuration; the stand-in has no configuration, so no dialog or
    /// customized command is defined: representations are not found (null), uploads try the next line.
    /// </summary>
    public class TxOlpCommandServices
    {
        private readonly TxRobot m_robot;
        private readonly Dictionary<string, string[]> m_dialogCommands = new Dictionary<string, string[]>();
        private string m_sOpenDialog;

        public TxOlpCommandServices(TxRobot robot)
        {
            if (robot == null)
            {
                throw new ArgumentNullException("robot");
            }
            m_robot = robot;
        }

        /// <summary>Fired when the user confirms a customized command dialog.</summary>
        public event TxOlpCommandServices_CompositeCommandChangedEventHandler compositeCommandChanged;

        public TxRobot Robot
        {
            get { return m_robot; }
        }

        public string[] GetAllOlpDialogNames()
        {
            return new List<string>(m_dialogCommands.Keys).ToArray();
        }

        public string[] GetOlpCommandNamesFromDialog(string dialogName)
        {
            string[] names;
            return dialogName != null && m_dialogCommands.TryGetValue(dialogName, out names) ? (string[])names.Clone() : null;
        }

        /// <summary>The dialogs that hold the command at the index; false when none.</summary>
        public bool GetDialogsByOlpNameAndIndex(string commandName, int commandIndex, out List<string> dialogs)
        {
            dialogs = new List<string>();
            foreach (KeyValuePair<string, string[]> entry in m_dialogCommands)
            {
                if (commandIndex >= 0 && commandIndex < entry.Value.Length && entry.Value[commandIndex] == commandName)
                {
                    dialogs.Add(entry.Key);
                }
            }
            return dialogs.Count > 0;
        }

        public string GetDialogTitle(string dialogName)
        {
            return dialogName;
        }

        public Icon GetDialogIcon(string dialogName)
        {
            return null;
        }

        /// <summary>
        /// Shows the dialog of a customized command for new commands on the operation; confirmed as it is, it hands back
        /// one command named after the dialog.
        /// </summary>
        public void ShowDialog(string dialogName, ITxOperation operation)
        {
            TxRoboticCompositeCommandCreationData data = new TxRoboticCompositeCommandCreationData();
            data.Name = dialogName ?? string.Empty;
            Confirm(dialogName, new TxRoboticCompositeCommandCreationData[] { data });
        }

        /// <summary>Shows the dialog on existing commands; confirmed as it is, it hands back their data unchanged.</summary>
        public void ShowDialog(string dialogName, TxRoboticCompositeCommand[] commands, ITxOperation operation)
        {
            List<TxRoboticCompositeCommandCreationData> data = new List<TxRoboticCompositeCommandCreationData>();
            if (commands != null)
            {
                foreach (TxRoboticCompositeCommand command in commands)
                {
                    TxRoboticCompositeCommandCreationData commandData = new TxRoboticCompositeCommandCreationData(command.Elements);
                    commandData.Name = command.GetCustomizedXmlReference();
                    data.Add(commandData);
                }
            }
            Confirm(dialogName, data.ToArray());
        }

        public void CloseCurrentlyOpenDialog()
        {
            m_sOpenDialog = null;
        }

        private void Confirm(string dialogName, TxRoboticCompositeCommandCreationData[] data)
        {
            m_sOpenDialog = dialogName;
            if (compositeCommandChanged != null)
            {
                compositeCommandChanged(this, new TxOlpCommandServices_CompositeCommandChangedEventArgs(data));
            }
            m_sOpenDialog = null;
        }

        /// <summary>The lines of a customized command in a layer; null when its definition (or the layer) is unknown.</summary>
        public string[] GetCommandRepresentation(TxOlpCommandLayerRepresentation representation, TxRoboticCompositeCommand command, ITxOperation operation)
        {
            return null;
        }

        public List<string> GetConnectedDataTypes(string commandName)
        {
            return new List<string>();
        }

        public string GetDataName(string dataType, ITxOperation operation, TxRoboticCompositeCommand command)
        {
            return null;
        }

        public List<string> GetDataDownloadRepresentation(string dataType, TxRoboticCompositeCommand command, ITxOperation operation)
        {
            return null;
        }

        /// <summary>Reads a customized command from the lines; no definition matches in the stand-in.</summary>
        public TxUploadResult Upload(string[] lines, out TxOlpUploadCustomizedOlpCommandData commandData)
        {
            commandData = null;
            return TxUploadResult.TryNextLine;
        }
    }
}
