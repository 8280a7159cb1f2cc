/*
 * Shows a modal dialog that pairs named blocks (cases) found in a template's text with the robotic
 * operations of the program being downloaded, then writes a merged copy of the template to a
 * temporary file. The constructor stores the block regexes and file extensions and calls Init,
 * which opens the dialog. Load takes the template path from the subclass, lists the operation
 * names, reads the template, and scans it for cases. Matching names are then linked automatically.
 * The user can add or remove links by hand. OK passes each link to the subclass hooks, writes the
 * result, and records the file and the linked operations in SubstitutionInfo, which
 * DeleteTemporaryFiles later uses to remove the files.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Collections.Specialized;
using System.Xml.Xsl;
using System.Xml.Schema;
using System.IO;
using System.Text.RegularExpressions;
using TxEuOlpUtil;

namespace TxEuOlpUtil.Download
{
  public abstract class UiOlpUtilProgramTemplateMerger : CUiOlpUtilTxForm
  {
    /// <summary>
    /// Each link is stored as a single list string, "case  &lt;==&gt;  path", for example "WELD_A
    /// &lt;==&gt;  Path1". FillComboCases, unlinking and OK all split it again at the first
    /// occurrence of this separator.
    /// </summary>
    private const string C_STR_LINK_SEPARATOR = "  <==>  ";
    private const string C_STR_TMP_FILE_PREFIX = "Tun";

    protected COlpUtilDownload m_app;
    private string m_sSelectedFileName;
    private string m_sCurrentPath;
    /// <summary>
    /// Case chosen for the next link. It is set by list selection, double-click and
    /// CreateAutomaticLinks, and read by GetCaseNameWithoutTags and OnBtnLinkClickCb.
    /// </summary>
    protected string m_sCurrentCase;
    /// <summary>
    /// Link chosen in the links list. OnUnlinkClickCb does nothing while this is null.
    /// </summary>
    private string m_sCurrentLink;
    /// <summary>
    /// Group 1 of a start match must capture the case name, and group 0 is the whole start marker.
    /// The first end match after that marker closes the case body.
    /// </summary>
    protected Regex m_regxStartBloc;
    protected Regex m_regxEndBloc;
    protected string m_sMainTemplateFileExtension;
    protected string m_sMainFileExtension;
    /// <summary>
    /// The number of auxiliary template extensions sets the length of SubstitutionInfo's auxiliary
    /// file array in Init.
    /// </summary>
    protected string[] m_sAuxiliaryTemplateFileExtension;
    protected string[] m_sAuxiliaryFileExtension;

    protected System.Windows.Forms.ComboBox m_cbxTemplateFiles;
    private System.Windows.Forms.Label m_lblTemplate;
    private System.Windows.Forms.Button m_btnCancel;
    private System.Windows.Forms.ListBox m_lbxCases;
    private System.Windows.Forms.ListBox m_lbxPaths;
    private System.Windows.Forms.ListBox m_lbxLinks;
    private System.Windows.Forms.Button m_btnLoad;
    private System.Windows.Forms.Button m_btnLink;
    private System.Windows.Forms.Button m_btnOK;
    private System.Windows.Forms.Button m_btnUnlink;
    protected System.Windows.Forms.TextBox m_tbxContents;
    protected System.Windows.Forms.TextBox m_tbxTemplateFile;
    private System.ComponentModel.Container components = null;

    /// <summary>
    /// Full path of the main template. When it is null or empty, Load only clears the links.
    /// </summary>
    protected abstract string TemplatePath
    {
      get;
    }

    /// <summary>
    /// Called first in Load, before TemplatePath is read.
    /// </summary>
    protected abstract void SetSelectedFileName();

    protected abstract Regex BodyRegex
    {
      get;
    }

    /// <summary>
    /// Called once per link in OnOKClickCb, in link-list order, with the whole template text passed
    /// by reference so each call sees the edits of the previous ones.
    /// </summary>
    protected abstract void AddBodyReplacementTags(string sCase, string sPath, ref string sContents);

    protected COlpUtilSubstitutionInfo m_oSubstitutionInfo = new COlpUtilSubstitutionInfo();

    public UiOlpUtilProgramTemplateMerger(COlpUtilDownload app, Regex regxStartBloc, Regex regxEndBloc,
                                       string sMainTemplateFileExtension, string sMainFileExtension,
                                       string[] sAuxiliaryTemplateFileExtension, string[] sAuxiliaryFileExtension) : base()
    {
      InitializeComponent();
      m_app = app;
      m_regxStartBloc = regxStartBloc;
      m_regxEndBloc   = regxEndBloc;
      m_sMainTemplateFileExtension        = sMainTemplateFileExtension;
      m_sMainFileExtension                = sMainFileExtension;
      m_sAuxiliaryTemplateFileExtension   = sAuxiliaryTemplateFileExtension;
      m_sAuxiliaryFileExtension           = sAuxiliaryFileExtension;

      // Null extension arrays are replaced by empty ones, so Init's Length and the foreach in
      // DoAuxiliaryTemplatesExist still work.
      if (m_sAuxiliaryTemplateFileExtension == null)
      {
        m_sAuxiliaryTemplateFileExtension = new string[0];
      }
      if (sAuxiliaryFileExtension == null)
      {
        m_sAuxiliaryFileExtension = new string[0];
      }

      // Init shows the dialog modally, so this constructor returns only after the form closes.
      // Derived constructor bodies run after that.
      Init();
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (components != null)
        {
          components.Dispose();
        }
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent() {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UiOlpUtilProgramTemplateMerger));
      this.m_cbxTemplateFiles = new System.Windows.Forms.ComboBox();
      this.m_lblTemplate = new System.Windows.Forms.Label();
      this.m_btnOK = new System.Windows.Forms.Button();
      this.m_btnCancel = new System.Windows.Forms.Button();
      this.m_lbxCases = new System.Windows.Forms.ListBox();
      this.m_lbxPaths = new System.Windows.Forms.ListBox();
      this.m_lbxLinks = new System.Windows.Forms.ListBox();
      this.m_btnLoad = new System.Windows.Forms.Button();
      this.m_btnLink = new System.Windows.Forms.Button();
      this.m_btnUnlink = new System.Windows.Forms.Button();
      this.m_tbxContents = new System.Windows.Forms.TextBox();
      this.m_tbxTemplateFile = new System.Windows.Forms.TextBox();
      this.SuspendLayout();
      // 
      // m_cbxTemplateFiles
      // 
      resources.ApplyResources(this.m_cbxTemplateFiles, "m_cbxTemplateFiles");
      this.m_cbxTemplateFiles.Name = "m_cbxTemplateFiles";
      this.m_cbxTemplateFiles.SelectedValueChanged += new System.EventHandler(this.OnSelectedValueChangedCb);
      // 
      // m_lblTemplate
      // 
      resources.ApplyResources(this.m_lblTemplate, "m_lblTemplate");
      this.m_lblTemplate.Name = "m_lblTemplate";
      // 
      // m_btnOK
      // 
      resources.ApplyResources(this.m_btnOK, "m_btnOK");
      this.m_btnOK.Name = "m_btnOK";
      this.m_btnOK.Click += new System.EventHandler(this.OnOKClickCb);
      // 
      // m_btnCancel
      // 
      resources.ApplyResources(this.m_btnCancel, "m_btnCancel");
      this.m_btnCancel.Name = "m_btnCancel";
      this.m_btnCancel.Click += new System.EventHandler(this.OnCancelClickCb);
      // 
      // m_lbxCases
      // 
      resources.ApplyResources(this.m_lbxCases, "m_lbxCases");
      this.m_lbxCases.Name = "m_lbxCases";
      this.m_lbxCases.SelectedIndexChanged += new System.EventHandler(this.OnCasesSelectedIndexChangedCb);
      this.m_lbxCases.DoubleClick += new System.EventHandler(this.OnCasesDblClickCb);
      // 
      // m_lbxPaths
      // 
      resources.ApplyResources(this.m_lbxPaths, "m_lbxPaths");
      this.m_lbxPaths.Name = "m_lbxPaths";
      this.m_lbxPaths.Sorted = true;
      this.m_lbxPaths.SelectedIndexChanged += new System.EventHandler(this.OnPathsSelectedIndexChangedCb);
      this.m_lbxPaths.DoubleClick += new System.EventHandler(this.OnPathsDblClickCb);
      // 
      // m_lbxLinks
      // 
      resources.ApplyResources(this.m_lbxLinks, "m_lbxLinks");
      this.m_lbxLinks.BackColor = System.Drawing.Color.LightGray;
      this.m_lbxLinks.Name = "m_lbxLinks";
      this.m_lbxLinks.SelectedIndexChanged += new System.EventHandler(this.OnLinksSelectedIndexChangedCb);
      this.m_lbxLinks.KeyUp += new System.Windows.Forms.KeyEventHandler(this.OnLinksKeyUpCb);
      // 
      // m_btnLoad
      // 
      resources.ApplyResources(this.m_btnLoad, "m_btnLoad");
      this.m_btnLoad.Name = "m_btnLoad";
      this.m_btnLoad.Click += new System.EventHandler(this.OnLoadClickCb);
      // 
      // m_btnLink
      // 
      resources.ApplyResources(this.m_btnLink, "m_btnLink");
      this.m_btnLink.Name = "m_btnLink";
      this.m_btnLink.Click += new System.EventHandler(this.OnBtnLinkClickCb);
      // 
      // m_btnUnlink
      // 
      resources.ApplyResources(this.m_btnUnlink, "m_btnUnlink");
      this.m_btnUnlink.Name = "m_btnUnlink";
      this.m_btnUnlink.Click += new System.EventHandler(this.OnUnlinkClickCb);
      // 
      // m_tbxContents
      // 
      resources.ApplyResources(this.m_tbxContents, "m_tbxContents");
      this.m_tbxContents.HideSelection = false;
      this.m_tbxContents.Name = "m_tbxContents";
      this.m_tbxContents.TextChanged += new System.EventHandler(this.m_tbxContents_TextChanged);
      // 
      // m_tbxTemplateFile
      // 
      resources.ApplyResources(this.m_tbxTemplateFile, "m_tbxTemplateFile");
      this.m_tbxTemplateFile.Name = "m_tbxTemplateFile";
      // 
      // UiOlpUtilProgramTemplateMerger
      // 
      resources.ApplyResources(this, "$this");
      this.Controls.Add(this.m_tbxTemplateFile);
      this.Controls.Add(this.m_tbxContents);
      this.Controls.Add(this.m_btnUnlink);
      this.Controls.Add(this.m_btnLink);
      this.Controls.Add(this.m_btnLoad);
      this.Controls.Add(this.m_lbxLinks);
      this.Controls.Add(this.m_lbxPaths);
      this.Controls.Add(this.m_lbxCases);
      this.Controls.Add(this.m_btnCancel);
      this.Controls.Add(this.m_btnOK);
      this.Controls.Add(this.m_lblTemplate);
      this.Controls.Add(this.m_cbxTemplateFiles);
      this.Name = "UiOlpUtilProgramTemplateMerger";
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    public COlpUtilSubstitutionInfo SubstitutionInfo
    {
      get { return m_oSubstitutionInfo; }
    }

    
    /// <summary>
    /// Reads the whole file. If it has no carriage return, every LF becomes CRLF so the multiline
    /// TextBox shows separate lines; for example "a\nb" becomes "a\r\nb". ReadOnly is lifted
    /// briefly to set Text and then restored. Setting Text raises TextChanged, which rescans cases
    /// and relinks.
    /// </summary>
    private void ReadTemplateFile(string sFileName)
    {
      string sContents = null;

      COlpUtilFileReader fileReader = new COlpUtilFileReader(m_app);
      if (fileReader == null)
      {
        return;
      }
      fileReader.OpenFile(sFileName);
      sContents = fileReader.FullContents;
      fileReader.Close();

      if (sContents.IndexOf("\r") < 0)
      {
        sContents = sContents.Replace("\n", "\r\n");
      }

      bool isReadOnly = m_tbxContents.ReadOnly;
      m_tbxContents.ReadOnly = false;
      m_tbxContents.Text = sContents;
      m_tbxContents.ReadOnly = isReadOnly;
    }

    /// <summary>
    /// Rebuilds the cases list from the current text. A start match is listed only if no existing
    /// link begins with its name plus the separator, an end match follows it, and IsCaseSyntaxValid
    /// accepts the body. A start marker with no later end marker is dropped. The same name found
    /// twice is listed twice.
    /// </summary>
    private void FillComboCases()
    {
      m_lbxCases.Items.Clear();
      string sContents = m_tbxContents.Text;
      if (sContents == null)
      {
        return;
      }

      string sCaseStratBloc;
      string sCaseContents = null;

      Match oMatchStartBloc = m_regxStartBloc.Match(sContents);
      if (oMatchStartBloc == null)
      {
        return;
      }

      while (oMatchStartBloc.Success)
      {
        // Case Name already found ?
        bool bCaseAlreadyFound = false;
        foreach (string sFoundCase in m_lbxLinks.Items)
        {
          if (sFoundCase.StartsWith(oMatchStartBloc.Groups[1].Value + C_STR_LINK_SEPARATOR))
          {
            bCaseAlreadyFound = true;
            break;
          }
        }

        if (!bCaseAlreadyFound)
        {
          sCaseStratBloc = oMatchStartBloc.Groups[0].ToString();
          // The end search begins right after the start marker, so the marker's own text can never
          // be taken as the end.
          sCaseContents = sContents.Substring((oMatchStartBloc.Index + sCaseStratBloc.Length));

          Match oMatchEndBloc = m_regxEndBloc.Match(sCaseContents);
          if (oMatchEndBloc != null && oMatchEndBloc.Success)
          {
            sCaseContents = sCaseContents.Substring(0, oMatchEndBloc.Index);
            if (IsCaseSyntaxValid(sCaseContents))
            {
              m_lbxCases.Items.Add(oMatchStartBloc.Groups[1].Value);
            }
          }
        }

        oMatchStartBloc = oMatchStartBloc.NextMatch();
      }
    }


    private void FillComboPaths()
    {
      m_lbxPaths.Items.Clear();
      // Only objects that are robotic operations with a non-null name are listed. The list box is
      // Sorted, so names appear alphabetically, not in program order.
      foreach (COlpUtilTxObject oRobotObj in m_app.RoboticOperationsInCurrentDownloadedProgram)
      {
        COlpUtilRoboticOperation oRoboticOp = oRobotObj as COlpUtilRoboticOperation;
        if (oRoboticOp != null && oRoboticOp.Name != null)
        {
          m_lbxPaths.Items.Add(oRoboticOp.Name);
        }
      }
    }


    /// <summary>
    /// Scrolls the contents box to a case and selects its name. It finds the first occurrence of
    /// the text and scrolls to three newlines past it, so some of the case body shows below the
    /// name. Example: name at 120 with newlines at 130, 150 and 170 scrolls to 170, then selects
    /// from 120 for the length of the name. With null, it just returns to the top.
    /// </summary>
    private void SetContentsLine(string sCase)
    {
      // Reset selection
      if (sCase == null)
      {
        m_tbxContents.Select(0, 1);
        m_tbxContents.ScrollToCaret();
        return;
      }

      // Search Case in the contents
      int iCaseBeginPosition = m_tbxContents.Text.IndexOf(sCase);
      if (iCaseBeginPosition < 0)
      {
        return;
      }

      // Move 3 lines after the case line
      int iEOLPosition = iCaseBeginPosition;
      int iEndPosition = iCaseBeginPosition;

      // Stops early when fewer than three newlines follow. In that case the scroll target stays at
      // the name itself.
      for (int i=0; i<3 && iEOLPosition>=0; i++)
      {
        iEOLPosition = m_tbxContents.Text.IndexOf("\n", iEOLPosition+1);
      }

      if (iEOLPosition >= 0)
      {
        iCaseBeginPosition = iEOLPosition;
      }

      // Select the case line
      m_tbxContents.Select(0, 1);
      m_tbxContents.ScrollToCaret();

      m_tbxContents.Select(iCaseBeginPosition, 1);
      m_tbxContents.ScrollToCaret();

      m_tbxContents.Select(iEndPosition, sCase.Length);
    }



    /// <summary>
    /// Works on copies of both lists because each successful link removes items from the list
    /// boxes. For each case, the first remaining path whose name contains the case name, ignoring
    /// letter case, is linked. For example, case "Weld1" matches path "weld1_main". That path is
    /// then removed from the copy, so each path is linked at most once.
    /// </summary>
    protected virtual void CreateAutomaticLinks()
    {
      StringCollection aCases = new StringCollection();
      StringCollection aPaths = new StringCollection();
      int i;
      int iNumItem;

      foreach (string sItem in m_lbxCases.Items)
      {
        aCases.Add(sItem);
      }
      foreach (string sItem in m_lbxPaths.Items)
      {
        aPaths.Add(sItem);
      }

      foreach (string sCase in aCases)
      {
        m_sCurrentCase = sCase;
        iNumItem = aPaths.Count;

        for (i=0; i<iNumItem; i++)
        {
          if (aPaths[i] == null)
          {
            return;
          }
          m_sCurrentPath = aPaths[i];
          string sCaseWithoutTags = GetCaseNameWithoutTags();
          if (m_sCurrentPath.ToLower().IndexOf(sCaseWithoutTags.ToLower()) >= 0)
          {
              // Reuses the link handler, which reads m_sCurrentCase and m_sCurrentPath and clears
              // both on success.
              OnBtnLinkClickCb(null, null);
              aPaths.RemoveAt(i);
              break;
          }
        }
      }
    }

    // Initialization
    // ==============
    protected virtual void Init()
    {
      // One slot per auxiliary template extension. The slots start as null and
      // DeleteTemporaryFiles skips null entries.
      m_oSubstitutionInfo.m_sAuxiliaryFiles = new string[m_sAuxiliaryTemplateFileExtension.Length];
      m_oSubstitutionInfo.m_aRoboticOpLinked = null;
      // Blocks until the form closes. By then OK or Cancel has filled or cleared SubstitutionInfo.
      this.ShowDialog();
    }

    protected virtual string GetCaseNameWithoutTags()
    {
      // By default the case name is matched against paths exactly as found. An override can return
      // a shorter form for CreateAutomaticLinks.
      return m_sCurrentCase;
    }

    protected virtual bool IsCaseSyntaxValid(string sCaseContents)
    {
      // By default every block with a start and an end marker is accepted as a case.
      return true;
    }


    public void DeleteTemporaryFiles()
    {
      // After Cancel, or if OK never ran, the template file is null and nothing is deleted.
      if (m_oSubstitutionInfo.m_sTemplateFile != null)
      {
        m_app.RobotSystem.DeleteFile(m_oSubstitutionInfo.m_sTemplateFile);
      
        foreach (string sFile in m_oSubstitutionInfo.m_sAuxiliaryFiles)
        {
          if (sFile != null)
          {
            m_app.RobotSystem.DeleteFile(sFile);
          }
        }
      }
    }


    // Callback on button
    // ==================

    private void OnCancelClickCb(object sender, EventArgs e)
    {
      // A null template file tells callers and DeleteTemporaryFiles that no merged file was
      // written.
      m_oSubstitutionInfo.m_sTemplateFile = null;
      Close();
    }

    protected void OnSelectedValueChangedCb(object sender, EventArgs e)
    {
      if (m_cbxTemplateFiles.Items.Count > 0)
      {
        // Save the selected value
        m_sSelectedFileName = m_cbxTemplateFiles.SelectedItem.ToString();
      }
      else
      {
        // With no template files, the dialog is left with every action disabled.
        m_sSelectedFileName = "";
        m_cbxTemplateFiles.Text = "No file";
        m_btnOK.Enabled = false;
        m_btnLink.Enabled = false;
        m_btnUnlink.Enabled = false;
        m_btnLoad.Enabled = false;
        m_cbxTemplateFiles.Enabled = false;
      }
    }


    protected void OnLoadClickCb(object sender, EventArgs e)
    {
      // Set the Selected File Name
      SetSelectedFileName();

      // Clear Links
      m_lbxLinks.Items.Clear();

      // Read the main template
      if ((TemplatePath != null) && (TemplatePath != String.Empty))
      {
        // Paths must be filled before ReadTemplateFile because setting the text triggers automatic
        // linking against them. The repeated FillComboCases and CreateAutomaticLinks calls then
        // skip cases that are already linked.
        FillComboPaths();
        ReadTemplateFile(TemplatePath);
        FillComboCases();
        CreateAutomaticLinks();
      }

      m_sCurrentPath = null;
      m_sCurrentCase = null;
      m_sCurrentLink = null;
    }

    private void OnPathsDblClickCb(object sender, EventArgs e)
    {
      if (m_lbxPaths.SelectedItem == null)
      {
        return;
      }
      m_sCurrentPath = m_lbxPaths.SelectedItem.ToString();
      OnBtnLinkClickCb(sender, e);
    }

    private void OnCasesDblClickCb(object sender, EventArgs e)
    {
      if (m_lbxCases.SelectedItem == null)
      {
        return;
      }
      m_sCurrentCase = m_lbxCases.SelectedItem.ToString();
      OnBtnLinkClickCb(sender, e);
    }


    /// <summary>
    /// Needs both a current case and a current path. A new link moves both names out of their lists
    /// and clears the selection. If the same link already exists, nothing changes.
    /// </summary>
    private void OnBtnLinkClickCb(object sender, EventArgs e)
    {
      if ((m_sCurrentPath == null) || (m_sCurrentCase == null))
      {
        return;
      }

      if ((m_lbxCases.Items.Count == 0) || (m_lbxPaths.Items.Count == 0))
      {
        return;
      }

      string sLink = m_sCurrentCase + C_STR_LINK_SEPARATOR + m_sCurrentPath;

      if (! m_lbxLinks.Items.Contains(sLink))
      {
        m_lbxLinks.Items.Add(sLink);
        m_lbxCases.Items.Remove(m_sCurrentCase);
        m_lbxPaths.Items.Remove(m_sCurrentPath);
        m_sCurrentCase = null;
        m_sCurrentPath = null;
      }
      EnableDisableOkButton();
    }

    private void OnCasesSelectedIndexChangedCb(object sender, EventArgs e)
    {
      if (m_lbxCases.SelectedIndex < 0)
      {
        return;
      }
      m_sCurrentCase = m_lbxCases.SelectedItem.ToString();
      SetContentsLine(m_sCurrentCase);
    }

    private void OnPathsSelectedIndexChangedCb(object sender, System.EventArgs e)
    {
      if (m_lbxPaths.SelectedIndex < 0)
      {
        return;
      }
      m_sCurrentPath= m_lbxPaths.SelectedItem.ToString();
    }

    private void OnLinksSelectedIndexChangedCb(object sender, System.EventArgs e)
    {
      if (m_lbxLinks.SelectedIndex < 0)
      {
        return;
      }
      m_sCurrentLink = m_lbxLinks.SelectedItem.ToString();

      // Select Contents
      int iSeparator = m_sCurrentLink.IndexOf(C_STR_LINK_SEPARATOR);
      if (iSeparator < 0)
      {
        return;
      }
      SetContentsLine(m_sCurrentLink.Substring(0, iSeparator));
    }

    private void OnLinksKeyUpCb(object sender, System.Windows.Forms.KeyEventArgs e)
    {
      if (e.KeyCode == Keys.Delete)
      {
        OnUnlinkClickCb(sender, null);
      }
    }

    /// <summary>
    /// Puts the link's path back in the paths list. The case reappears because FillComboCases
    /// rescans the text and keeps every name that is no longer linked.
    /// </summary>
    private void OnUnlinkClickCb(object sender, System.EventArgs e)
    {
      if ((m_sCurrentLink == null) || (m_lbxLinks.Items.Count == 0))
      {
        return;
      }

      int iCurrentLinkIndex = m_lbxLinks.SelectedIndex;

      if (iCurrentLinkIndex >= 0)
      {
        // Split the link
        string sLink      = m_lbxLinks.Items[iCurrentLinkIndex].ToString();
        int    iSeparator = sLink.IndexOf(C_STR_LINK_SEPARATOR);
        if (iSeparator < 0)
        {
          return;
        }
        string sPath      = sLink.Substring( iSeparator + C_STR_LINK_SEPARATOR.Length );

        // Remove items in combos
        m_lbxCases.SelectedIndex = -1;
        m_sCurrentCase           = null;

        m_lbxPaths.Items.Add(sPath);
        m_lbxPaths.SelectedIndex = -1;
        m_sCurrentPath = null;

        // The next link is selected if there is one, otherwise the previous one. For example,
        // removing index 2 of three links selects index 1, and removing the only link selects -1.
        // Selection happens before RemoveAt, so the indexes refer to the list before removal.
        if (m_lbxLinks.Items.Count > (iCurrentLinkIndex+1))
        {
          m_lbxLinks.SelectedIndex = iCurrentLinkIndex + 1;
          m_sCurrentLink = m_lbxLinks.Items[(iCurrentLinkIndex + 1)].ToString();
        }
        else
        {
          m_lbxLinks.SelectedIndex = iCurrentLinkIndex-1;
          if (iCurrentLinkIndex > 0)
          {
            m_sCurrentLink = m_lbxLinks.Items[(iCurrentLinkIndex - 1)].ToString();                
          }
          else
          {
            m_sCurrentLink = null;
          }
        }

        m_lbxLinks.Items.RemoveAt(iCurrentLinkIndex);

        // Refill combos
        FillComboCases();
      }
      else
      {
        m_sCurrentLink = null;
      }
      EnableDisableOkButton();
    }

    private void EnableDisableOkButton()
    {
      if (m_lbxLinks.Items.Count == 0)
      {
        m_btnOK.Enabled = false;
      }
      else
      {
        m_btnOK.Enabled = true;
      }
    }

    private void OnOKClickCb(object sender, EventArgs e)
    {
      string sContents   = m_tbxContents.Text;
      string sCase;
      string sPath;
      int    iSeparator;
      int    iNumRoboticOp = 0;
      // The number of operations bounds the number of links, because every listed path came from
      // one operation and each path can be linked only once.
      COlpUtilRoboticOperation[] aRoboticOp = new COlpUtilRoboticOperation[m_app.RoboticOperationsInCurrentDownloadedProgram.Count] ;
      foreach (string sLink in m_lbxLinks.Items)
      {
        iSeparator = sLink.IndexOf(C_STR_LINK_SEPARATOR);
        sCase      = sLink.Substring(0, iSeparator);
        sPath      = sLink.Substring(iSeparator + C_STR_LINK_SEPARATOR.Length);
        foreach (COlpUtilTxObject oRobotObj in m_app.RoboticOperationsInCurrentDownloadedProgram)
        {
          COlpUtilRoboticOperation oRoboticOp = oRobotObj as COlpUtilRoboticOperation;
          // The first operation whose name equals the link's path is kept. Linked operations are
          // stored in link-list order.
          if ((oRoboticOp != null) && (oRoboticOp.Name == sPath))
          {
            aRoboticOp[iNumRoboticOp] = oRoboticOp;
            iNumRoboticOp++;
            break;
          }
        }
        AddBodyReplacementTags(sCase, sPath, ref sContents);
      }
      
      AddDataReplacementTags(ref sContents);

      m_oSubstitutionInfo.m_aRoboticOpLinked = new COlpUtilRoboticOperation[iNumRoboticOp];
      for (int i=0; i<iNumRoboticOp; i++)
      {
          m_oSubstitutionInfo.m_aRoboticOpLinked[i] = aRoboticOp[i];
      }
      // Hooks run in this order: body tags per link, data tags, RegExprRemove. Only after that is
      // the temporary location chosen and the file written.
      sContents = RegExprRemove(sContents);
      SetTemporaryTemplateFilesLocation();
      m_app.RobotSystem.WriteFullFile(m_oSubstitutionInfo.m_sTemplateFile, sContents);
      Close();
    }

    protected virtual void AddDataReplacementTags(ref string sContents)
    {
    }

    /// <summary>
    /// Builds a name prefix from the temp directory, "Tun", a random number from 0 to 99999 padded
    /// to at least four digits, and "_". Example: 42 with template "prog.mod" and main extension
    /// "src" gives "&lt;temp&gt;Tun0042_prog.src". The prefix is also stored as
    /// TemporaryIdentificator.
    /// </summary>
    protected virtual void SetTemporaryTemplateFilesLocation()
    {
      Random rand = new Random();
      string sUniqueString = System.IO.Path.GetTempPath() + string.Format("{0}{1:0000}_", C_STR_TMP_FILE_PREFIX, rand.Next(100000));
      string sMainFileName = System.IO.Path.GetFileNameWithoutExtension(TemplatePath);
      m_oSubstitutionInfo.m_sTemplateFile = sUniqueString + sMainFileName + "." + m_sMainFileExtension;
      m_oSubstitutionInfo.TemporaryIdentificator = sUniqueString;
    }

    protected virtual string RegExprRemove(string sContents)
    {
      return  sContents;
    }

    /// <summary>
    /// Returns true only if a file exists next to the main template for every auxiliary extension.
    /// With no auxiliary extensions, it returns true.
    /// </summary>
    protected bool DoAuxiliaryTemplatesExist(string sMainTemplateFilename)
    {
      foreach (string sAuxiliaryExtension in m_sAuxiliaryTemplateFileExtension)
      {
        if (!System.IO.File.Exists(System.IO.Path.ChangeExtension(sMainTemplateFilename, sAuxiliaryExtension)))
        {
          return false;
        }
      }
      return true;
    }

    /// <summary>
    /// Runs on every edit of the contents and on every load. Cases are rescanned, automatic linking
    /// runs again, and the current selections are cleared, while links already made are kept.
    /// </summary>
    private void m_tbxContents_TextChanged(object sender, EventArgs e)
    {
      FillComboCases();
      CreateAutomaticLinks();
      m_sCurrentPath = null;
      m_sCurrentCase = null;
      m_sCurrentLink = null;
    }

    /// <summary>
    /// Result of the dialog. The dialog fills the fields directly, and outside code reads them
    /// through read-only properties, except TemporaryIdentificator.
    /// </summary>
    public class COlpUtilSubstitutionInfo
    {
      protected internal string m_sTemplateFile;
      protected internal string[] m_sAuxiliaryFiles;
      protected internal COlpUtilRoboticOperation[] m_aRoboticOpLinked;
      private string m_sTemporaryIdentificator;

      public string TemporaryIdentificator
      {
        get { return m_sTemporaryIdentificator; }
        set { m_sTemporaryIdentificator = value; }
      }

      public string TemplateFile
      {
        get { return m_sTemplateFile; }
      }

      public string[] AuxiliaryFiles
      {
        get { return m_sAuxiliaryFiles; }
      }

      public COlpUtilRoboticOperation[] RoboticOpLinked
      {
        get { return m_aRoboticOpLinked; }
      }

      public COlpUtilSubstitutionInfo()
      {
      }
    }

  }
}
