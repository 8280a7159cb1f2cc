/*
 * A checkbox tree that is built from separator-delimited path strings and records which leaf paths
 * the user has ticked. Build splits each path and reuses or creates one node per segment. A mouse
 * click then pushes the node's check state down to all its descendants, recording or dropping each
 * leaf's rebuilt full path in UserSelectedFiles, and carries the state up through its ancestors.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Drawing;
using System.Windows.Forms;

namespace TxEuOlpUtil.Ui.Controls
{
    public partial class CCtrlOlpUtilPathTreeView : TreeView
    {
        #region Public Properties
        public CCtrlOlpUtilPathTreeView()
        {
            InitializeComponent();
        }

        StringCollection m_scUserSelectedFiles = new StringCollection();
        public StringCollection UserSelectedFiles
        {
            get
            {
                return m_scUserSelectedFiles;
            }
        }

        /// <summary>
        /// Build splits on the first character only, so this must be non-empty.
        /// </summary>
        string m_sPathSep = "/";
        public string PathSep
        {
            get
            {
                return m_sPathSep;
            }
            set
            {
                m_sPathSep = value;
            }
        }
        #endregion

        #region Override Methods

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region TreeView Events

        /// <summary>
        /// Descendants and the recorded leaf paths are updated first, then the ancestors' check
        /// marks.
        /// </summary>
        private void OnNodeMouseClickCb(object sender, TreeNodeMouseClickEventArgs e)
        {
            // if has children than its Group node
            ParseDownNode(e.Node, e.Node.Checked);

            ParseUpNode(e.Node, e.Node.Checked);
        }

        private void ParseDownNode(TreeNode tnNode, bool bChecked)
        {
            // A leaf rebuilds its path from the root by joining the ancestors' texts with PathSep,
            // for example a → b → c gives "a/b/c". It is added at most once when checked and
            // removed when unchecked.
            if (tnNode.Nodes == null || tnNode.Nodes.Count == 0)
            {
                string sPath = tnNode.Text;

                for (TreeNode tmpNode = tnNode.Parent; tmpNode != null; tmpNode = tmpNode.Parent)
                {
                    sPath = tmpNode.Text + m_sPathSep + sPath;
                }

                if (bChecked)
                {
                    if (!m_scUserSelectedFiles.Contains(sPath))
                    {
                        m_scUserSelectedFiles.Add(sPath);
                    }
                }
                else
                {
                    m_scUserSelectedFiles.Remove(sPath);
                }

                return;
            }

            // Group nodes take the new state on every child and recurse, so a whole subtree is
            // recorded or cleared at once.
            foreach (TreeNode tnChild in tnNode.Nodes)
            {
                tnChild.Checked = bChecked;
                ParseDownNode(tnChild, bChecked);
            }
        }

        /// <summary>
        /// Uncheck/Check the parent if all the siblings are unchecked/checked
        /// </summary>
        /// <param name="tnNode"></param>
        /// <param name="bChecked"></param>
        private void ParseUpNode(TreeNode tnNode, bool bChecked)
        {
            // Stop condition
            if (tnNode.Parent == null)
            {
                return;
            }
            if (tnNode.Parent.Checked != bChecked)
            {
                bool bCapabilities = true;
                // Checking always checks the parent. Unchecking leaves the parent checked if any
                // sibling is still checked, for example when x is unchecked but y is still ticked.
                if (bChecked == false)
                {
                    bCapabilities = false;

                    foreach (TreeNode tnChild in tnNode.Parent.Nodes)
                    {
                        if (tnChild.Checked == true)
                        {
                            bCapabilities = true;
                            break;
                        }
                    }
                }
                tnNode.Parent.Checked = bCapabilities;
            }

            // The recursion continues to the root even when this parent did not change.
            ParseUpNode(tnNode.Parent, bChecked);
        }

        #endregion

        public bool Build(StringCollection scPathNames)
        {
            // CheckFilesValidity

            if (scPathNames == null || scPathNames.Count <= 0)
            {
                return false;
            }

            // The recorded selections are cleared, but the existing nodes are kept, so paths from
            // earlier calls are merged with the new ones.
            m_scUserSelectedFiles.Clear();

            foreach (string sPathName in scPathNames)
            {
                TreeNodeCollection nodes = Nodes;

                string[] parts = sPathName.Split(new char[] { m_sPathSep[0] });

                for (int i = 0; i < parts.Length; i++)
                {
                    string sPart = parts[i];

                    bool bFound = false;
                    foreach (TreeNode tnChild in nodes)
                    {
                        if (tnChild.Text == sPart)
                        {
                            nodes = tnChild.Nodes;
                            bFound = true;
                            break;
                        }
                    }

                    if (bFound == false)
                    {
                        TreeNode tnChild = new TreeNode();
                        tnChild.Text = sPart;
                        // Intermediate segments are green and the final segment is black; "a/b/c"
                        // yields green a, green b and black c.
                        tnChild.ForeColor = (i < (parts.Length - 1)) ? Color.Green : Color.Black;
                        nodes.Add(tnChild);
                        nodes = tnChild.Nodes;
                    }
                }

                // Children of the node reached by the last segment are turned black.
                foreach (TreeNode tnChild in nodes)
                {
                    tnChild.ForeColor = Color.Black;
                }
            }

            // It returns false only for a null or empty input, in which case nothing changes.
            return true;
        }
    }
}
