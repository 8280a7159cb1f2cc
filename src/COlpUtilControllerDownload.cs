using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using Tecnomatix.Engineering;

namespace TxEuOlpUtil
{
    //-------------------------------------------------------------------

    public class TxRoboticProgramDownloaderAttribute : Attribute
    {
        string m_controllerName;

        public TxRoboticProgramDownloaderAttribute (string str)
        {
            this.m_controllerName = str;
        }

        public string ControllerName
        {
            get
			{
				return this.m_controllerName;
            }
        }
    }

    //-------------------------------------------------------------------

    public abstract class CCoOlpUtilDownload : ITxRoboticMultipleProgramDownloader
    {
        protected COlpUtilDownload m_app;

        public void Init(TxRoboticProgram program)
        {
            m_app.Init(program);
        }

        public virtual Form OpenForm()
        {
            return m_app.OpenForm();
        }

        public void CloseForm()
        {
            m_app.CloseForm();
        }

        public void Init(TxObjectList roboticPrograms)
        {
            m_app.Init(roboticPrograms);
        }

        public void Download(TxObjectList roboticPaths)
        {
            this.Init(roboticPaths);
            OpenForm();
        }

        //---------------------------------------------------------------------

        public void Download(ITxObject programOrOperation, string fullPathFileName, bool bDisplayGeneratedFiles)
        {
            m_app.Download(programOrOperation, fullPathFileName, bDisplayGeneratedFiles);
        }

        public bool Download(ITxObject programOrOperation, string fullPathFileName, bool bDisplayGeneratedFiles, out List<string> lgeneratedFiles)
        {
            return m_app.Download(programOrOperation, fullPathFileName, bDisplayGeneratedFiles, out lgeneratedFiles);
        }

        public Encoding ProgramFileEncoding
        {
            get 
            {
                if (m_app.RobotSystem != null)
                {
                    return m_app.RobotSystem.ProgramFilesEncoding;
                }
                else
                {
                    return null;
                }
            }
        }

        public bool InsertSimulationMarkups
        {
            get { return m_app.InsertSimulationMarkups; }
            set { m_app.InsertSimulationMarkups = value; }
        }

        public string LanguageXmlPath
        {
            get { return m_app.LanguageXmlPath; }
        }                

    }

    //------------------------------------------------------------------------------

    public abstract class CCoOlpUtilVrcDownload : CCoOlpUtilDownload, ITxVRCDownloader
    {
        public bool CanDownloadToVrc(ITxObject obj)
        {
            m_app.Init(obj);
            return m_app.CanDownloadToVrc(obj);
        }

        public bool DownloadToVrc(TxObjectList roboticPaths)
        {
            this.m_app.m_bIsVrcDownload = true;
            this.Init(roboticPaths);
            return m_app.DownloadToVrc(roboticPaths);
        }
    }
}
