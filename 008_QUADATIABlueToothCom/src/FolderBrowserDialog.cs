/*
 * Lets the user pick a file or folder in a small modal form. ShowFolder fills the list with ".."
 * and then the subfolders (each with a trailing separator) and files of one folder, and remembers
 * that folder in m_strFolder. A single click puts the entry's full path into the path box, and a
 * double click either changes folder or ends the dialog. fullPath reads back whatever the box
 * holds at that moment, whether it was typed or chosen.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace QUADATIA.BlueToothCom
{
    /// <summary>
    /// 文件浏览对话框：选择一个文件或文件夹，OK后fullPath是它的全路径。
    /// A click on an entry chooses it, a double click opens a folder (".." goes up) or takes a
    /// file; the path box can also be typed into.
    /// </summary>
    public class FolderBrowserDialog : Form
    {
        private TextBox txbPath;
        private ListBox lstItems;
        private Button btnOK;
        private Button btnCancel;
        /// <summary>
        /// The folder now listed. List entries are names relative to it, so both click handlers
        /// rebuild full paths from it.
        /// </summary>
        private string m_strFolder;

        public FolderBrowserDialog()
        {
            txbPath = new TextBox();
            txbPath.Location = new System.Drawing.Point(3, 3);
            txbPath.Size = new System.Drawing.Size(234, 23);
            lstItems = new ListBox();
            lstItems.Location = new System.Drawing.Point(3, 29);
            lstItems.Size = new System.Drawing.Size(234, 254);
            lstItems.SelectedIndexChanged += new EventHandler(lstItems_SelectedIndexChanged);
            lstItems.DoubleClick += new EventHandler(lstItems_DoubleClick);
            btnOK = new Button();
            btnOK.Location = new System.Drawing.Point(3, 289);
            btnOK.Size = new System.Drawing.Size(114, 26);
            btnOK.Text = "OK";
            btnOK.DialogResult = DialogResult.OK;
            btnCancel = new Button();
            btnCancel.Location = new System.Drawing.Point(123, 289);
            btnCancel.Size = new System.Drawing.Size(114, 26);
            btnCancel.Text = "Cancel";
            btnCancel.DialogResult = DialogResult.Cancel;

            this.ClientSize = new System.Drawing.Size(240, 320);
            this.Controls.Add(txbPath);
            this.Controls.Add(lstItems);
            this.Controls.Add(btnOK);
            this.Controls.Add(btnCancel);
            this.AcceptButton = btnOK;
            this.CancelButton = btnCancel;
            // The first listing is the process's current directory.
            ShowFolder(Directory.GetCurrentDirectory());
        }

        /// <summary>
        /// 选中的文件或文件夹的全路径
        /// </summary>
        public string fullPath
        {
            get
            {
                return txbPath.Text;
            }
        }

        private void ShowFolder(string strFolder)
        {
            m_strFolder = strFolder;
            txbPath.Text = strFolder;
            // ".." always sits at index 0, and both click handlers rely on that position.
            lstItems.Items.Clear();
            lstItems.Items.Add("..");
            foreach (string strDir in Directory.GetDirectories(strFolder))
            {
                lstItems.Items.Add(Path.GetFileName(strDir) + Path.DirectorySeparatorChar);
            }
            foreach (string strFile in Directory.GetFiles(strFolder))
            {
                lstItems.Items.Add(Path.GetFileName(strFile));
            }
        }

        private void lstItems_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (lstItems.SelectedIndex > 0)
            {
                // Index 0 is "..", so clicking it leaves the box alone. The separator that
                // ShowFolder added to folder names is trimmed off, so "Data\" in folder "C:\Work"
                // gives "C:\Work\Data".
                txbPath.Text = Path.Combine(m_strFolder, lstItems.SelectedItem.ToString().TrimEnd(Path.DirectorySeparatorChar));
            }
        }

        private void lstItems_DoubleClick(object sender, EventArgs e)
        {
            if (lstItems.SelectedIndex == 0)
            {
                // At a root, GetDirectoryName returns null, so the listing stays on the same
                // folder.
                ShowFolder(Path.GetDirectoryName(m_strFolder) ?? m_strFolder);
            }
            else if (Directory.Exists(txbPath.Text))
            {
                // The single click has already written the entry's path into the box, so a
                // double-clicked folder opens here. A folder path typed into the box opens the
                // same way.
                ShowFolder(txbPath.Text);
            }
            else if (lstItems.SelectedIndex > 0)
            {
                // Any other chosen entry is a file. Setting DialogResult on a modal form closes it
                // with OK.
                DialogResult = DialogResult.OK;
            }
        }
    }
}
