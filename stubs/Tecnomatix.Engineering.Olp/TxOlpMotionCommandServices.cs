// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Tecnomatix.Engineering.Olp
{
    /// <summary>
    /// The customized motions (process types) of a robot's controller. The host reads them from the controller's OLP
    /// configuration; the stand-in has none, so no location is of a customized process type.
    /// </summary>
    public class TxOlpMotionCommandServices
    {
        private readonly TxRobot m_robot;
        private readonly Hashtable m_processTypesMap = new Hashtable();

        public TxOlpMotionCommandServices(TxRobot robot)
        {
            if (robot == null)
            {
                throw new ArgumentNullException("robot");
            }
            m_robot = robot;
        }

        public TxRobot Robot
        {
            get { return m_robot; }
        }

        /// <summary>The customized process types by location kind (each an ArrayList of names).</summary>
        public Hashtable GetProcessTypesMap()
        {
            return (Hashtable)m_processTypesMap.Clone();
        }

        public string[] GetAllProcessTypes(ITxObject location)
        {
            List<string> all = new List<string>();
            foreach (ArrayList types in m_processTypesMap.Values)
            {
                foreach (string type in types)
                {
                    if (!all.Contains(type))
                    {
                        all.Add(type);
                    }
                }
            }
            return all.ToArray();
        }

        public bool IsProcessTypeCustomized(ITxObject locationOrOperation)
        {
            return false;
        }

        public ArrayList GetCustomizedMotionRoboticParameters(ITxObject location)
        {
            return new ArrayList();
        }

        public List<Tuple<string, string>> GetSplineMotionTypeFilters(ITxObject location, string processType)
        {
            return new List<Tuple<string, string>>();
        }

        public List<TxRRSMotionType> GetMotionTypes(ITxObject location, string processType)
        {
            return new List<TxRRSMotionType>();
        }

        public List<string> GetConnectedDataTypes(ITxObject location)
        {
            return new List<string>();
        }

        public string GetDataName(string dataType, ITxObject location)
        {
            return null;
        }

        public List<string> GetDataDownloadRepresentation(string dataType, ITxObject location)
        {
            return null;
        }

        /// <summary>The lines of the location's customized motion in a layer; null when its process type is unknown.</summary>
        public string[] GetCommandRepresentation(TxOlpCommandLayerRepresentation representation, ITxObject location)
        {
            return null;
        }

        /// <summary>Sets the default values of the customized parameters of the location's process type (none here).</summary>
        public void ForceRoboticParamValues(ITxObject location)
        {
        }

        /// <summary>Removes the parameters of a process type from the location.</summary>
        public void ClearProcessTypeParameters(ITxObject location, string processType)
        {
        }

        public void OpenMotionDialog(ITxObject location)
        {
        }

        public void OpenMotionDialog(List<ITxRoboticOperation> locations)
        {
        }

        /// <summary>Reads a customized motion from the lines; no definition matches in the stand-in.</summary>
        public TxUploadResult Upload(string[] lines, out TxOlpUploadCustomizedMotionCommandData commandData)
        {
            commandData = null;
            return TxUploadResult.TryNextLine;
        }
    }
}
