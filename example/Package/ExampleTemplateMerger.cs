using System.IO;
using System.Text.RegularExpressions;
using TxEuOlpUtil;
using TxEuOlpUtil.Download;

namespace OlpUtilExample
{
    /// <summary>
    /// The package's template merger: a case of a template runs from "CASE name" to "ENDCASE"; linking a path to a
    /// case names the path in the case's body tag. It shows itself as it is created, listing the robot's templates.
    /// </summary>
    public class ExampleTemplateMerger : UiOlpUtilProgramTemplateMerger
    {
        public ExampleTemplateMerger(COlpUtilDownload app)
            : base(app, new Regex(@"CASE (\w+)"), new Regex("ENDCASE"), "tolp", "prg", null, null)
        {
        }

        /// <summary>The template box lists the templates of the robot's program templates folder before it shows.</summary>
        protected override void Init()
        {
            foreach (string sFile in Directory.GetFiles(m_app.RobotSystem.ProgramTemplatesPrivateFolder, "*.tolp"))
                m_cbxTemplateFiles.Items.Add(Path.GetFileName(sFile));
            base.Init();
        }

        /// <summary>The template file loaded.</summary>
        protected override string TemplatePath
        {
            get { return m_tbxTemplateFile.Text; }
        }

        /// <summary>Takes the template named in the combo box from the robot's program templates folder.</summary>
        protected override void SetSelectedFileName()
        {
            m_tbxTemplateFile.Text = Path.Combine(m_app.RobotSystem.ProgramTemplatesPrivateFolder, m_cbxTemplateFiles.Text);
        }

        /// <summary>The body tag of a case.</summary>
        protected override Regex BodyRegex
        {
            get { return new Regex("<MainBody>"); }
        }

        /// <summary>Names the path linked to the case in the case's body tag.</summary>
        protected override void AddBodyReplacementTags(string sCase, string sPath, ref string sContents)
        {
            Match caseMatch = Regex.Match(sContents, "CASE " + Regex.Escape(sCase) + @"\b");
            sContents = BodyRegex.Replace(sContents, "<MainBody path=\"" + sPath + "\">", 1, caseMatch.Success ? caseMatch.Index : -1);
        }
    }
}
