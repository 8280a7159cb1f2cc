using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Resources;

namespace TxEuOlpUtil
{
    /// \if EnglishDoc
    /// \brief Translates the message codes of the applications (e.g. "ERROR_TITLE", "NO_ROBOT_FOUND")
    /// into their texts. The texts are looked up in the resources added to the handler, the last added first,
    /// and at last in the library's own messages (resource TxEuOlpUtil.COlpUtilMessageHandler).
    /// A robot-specific package may thus add its own messages and replace the library's ones.
    /// A code found in no resource is returned as it is, so that a plain text may be reported too.
    /// \endif
    public class COlpUtilMessageHandler
    {
        private List<ResourceManager> m_resourceManagers = new List<ResourceManager>();

        /// \if EnglishDoc
        /// \brief Creates a handler with the library's own messages only.
        /// \endif
        public COlpUtilMessageHandler()
        {
            m_resourceManagers.Add(new ResourceManager(typeof(COlpUtilMessageHandler)));
        }

        /// \if EnglishDoc
        /// \brief Creates a handler with the given messages above the library's own messages.
        /// \param sResource base name of the resource holding the messages (e.g. "MyRobotOlp.Messages")
        /// \param assembly assembly in which the resource is embedded
        /// \endif
        public COlpUtilMessageHandler(string sResource, Assembly assembly) : this()
        {
            AddResourceManager(sResource, assembly);
        }

        /// \if EnglishDoc
        /// \brief Adds a resource of messages. Its messages are looked up before the ones of the resources added earlier.
        /// \param sResource base name of the resource holding the messages
        /// \param assembly assembly in which the resource is embedded
        /// \return true if the resource was found in the assembly and added, false otherwise
        /// \endif
        public bool AddResourceManager(string sResource, Assembly assembly)
        {
            if (string.IsNullOrEmpty(sResource) || assembly == null)
            {
                return false;
            }

            ResourceManager resourceManager = new ResourceManager(sResource, assembly);
            try
            {
                if (resourceManager.GetResourceSet(CultureInfo.InvariantCulture, true, true) == null)
                {
                    return false;
                }
            }
            catch (MissingManifestResourceException)
            {
                return false;
            }

            m_resourceManagers.Insert(0, resourceManager);
            return true;
        }

        /// \if EnglishDoc
        /// \brief Returns the text of a message code.
        /// \param sCode the message code
        /// \return the text of the code in the current UI culture, or the code itself when no resource holds it
        /// \endif
        public string String(string sCode)
        {
            if (sCode == null)
            {
                return string.Empty;
            }

            foreach (ResourceManager resourceManager in m_resourceManagers)
            {
                try
                {
                    string sText = resourceManager.GetString(sCode);
                    if (sText != null)
                    {
                        return sText;
                    }
                }
                catch (MissingManifestResourceException)
                {
                    // this resource is not embedded: look in the next one
                }
            }

            return sCode;
        }
    }
}
