// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;
using System.Collections.Generic;

namespace Tecnomatix.Engineering.Olp.CustomizedTemplate
{
    /// <summary>
    /// The XML download templates of a robot controller (robot templates, operation templates, their file types) and
    /// the keywords last used with them per object. The host reads them from the controller's configuration; the
    /// stand-in has none, so no keywords are kept either.
    /// </summary>
    public class TxOlpDownloadTemplateServices
    {
        private readonly ITxRobotController m_controller;
        private readonly Dictionary<string, List<string>> m_robotTemplates = new Dictionary<string, List<string>>();
        private readonly Dictionary<string, List<string>> m_operationTemplates = new Dictionary<string, List<string>>();

        public TxOlpDownloadTemplateServices(ITxRobotController controller)
        {
            if (controller == null)
            {
                throw new ArgumentNullException("controller");
            }
            m_controller = controller;
        }

        public List<string> GetAvailableRobotTemplates()
        {
            return new List<string>(m_robotTemplates.Keys);
        }

        public List<string> GetAvailableOperationTemplates()
        {
            return new List<string>(m_operationTemplates.Keys);
        }

        /// <summary>The file types (extensions) the template writes; null for an unknown template.</summary>
        public List<string> GetAvailableFileTypes(string templateName)
        {
            List<string> types;
            if (templateName != null && (m_robotTemplates.TryGetValue(templateName, out types) || m_operationTemplates.TryGetValue(templateName, out types)))
            {
                return new List<string>(types);
            }
            return null;
        }

        /// <summary>The downloaded lines of the robot for the file type; null when no robot template writes it.</summary>
        public List<string> GetDownloadContent(TxRobot robot, string fileType)
        {
            return null;
        }

        /// <summary>The downloaded lines of the operation for the file type; null when no operation template writes it.</summary>
        public List<string> GetDownloadContent(ITxRoboticOperation operation, string fileType)
        {
            return null;
        }

        /// <summary>Forgets the keywords the object last used with the template (none are kept without templates).</summary>
        public void ClearTemplateKeywords(string templateName, ITxObject obj)
        {
        }
    }
}
