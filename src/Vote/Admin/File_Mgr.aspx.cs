/*
 * Admin file browser for the web application's folder tree. A TreeView starts with one on-demand
 * root node ("~/"), whose children BindTree fills when the node is expanded. BindGv lists the
 * chosen folder's files and subfolders in gvFolderItems. The current virtual path lives in
 * ViewState (CurrentNodeValuePath) and is mirrored in lbl_currentpath; picking a tree node sets
 * both, and opening a folder from the grid appends to both. Row commands open folders, open files
 * in a new window, or delete files and folders recursively.
 */
using System;
using System.IO;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Linq;

namespace Vote.Admin
{
    public class File_Mgr : AdmBase
    {
        protected TreeView tvFolders;
        protected Label lbl_currentpath;
        protected Label lb_root;
        protected GridView gvFolderItems;

        // The root directory: ~/
        private string rootDirectory = HttpContext.Current.Server.MapPath("~/");
        private static readonly char[] _slashArray = new Char[1] { '/' };

        /// <summary>
        /// Kept in ViewState so the folder opened from the grid survives postbacks; it is null
        /// until the first row command or tree selection.
        /// </summary>
        private string CurrentNodeValuePath
        {
            get
            {
                return (this.ViewState["CurrentNodeValuePath"] as string);
            }
            set
            {
                this.ViewState["CurrentNodeValuePath"] = value;
            }
        }

        protected void Page_Load(object sender, EventArgs args)
        {
            if (!UserHelper.IsInRole("administrators"))
            {

                Response.Redirect("../deny.aspx");
            }
            if (!VoteHelper.EnableWebMgrFile())
            {
                Helper.Result(this, "系统管理员禁用了文件在线管理，要启用，请将app_data/too.xml里的enableWebMgrFile设置为1");
                return;
            }
            if (!Page.IsPostBack)
            {
                lb_root.Text = rootDirectory;
                //Add the root element
                TreeNode tn = new TreeNode();
                tn.Text = "服务器文档"; tn.Value = "~/";
                // PopulateOnDemand makes the TreeView raise TreeNodePopulate on first expand, so
                // child nodes are not needed yet.
                tn.PopulateOnDemand = true;
                tvFolders.Nodes.Add(tn);

                BindGv("~/");
                lbl_currentpath.Text = "~/";
            }
        }

        /// <summary>
        /// Marks each data row as a folder or a file. Folders get the OpenFolder command, a folder
        /// icon, a hidden edit button and hf_isfolder "1". Files get OpenFile, an icon looked up by
        /// FileIcon from the lower-case extension, and a size. The delete command later reads
        /// hf_isfolder.
        /// </summary>
        protected void GvFolderItems_RowDataBound(object sender, GridViewRowEventArgs args)
        {
            string ext = "";
            if (args.Row.RowType == DataControlRowType.DataRow)
            {
                ImageButton imgItemIcon = (ImageButton)args.Row.FindControl("btnItemIcon");

                LinkButton lbtnItemName = (LinkButton)args.Row.FindControl("btnItemName");
                ImageButton btn_del = (ImageButton)args.Row.FindControl("ib_del");
                ImageButton btn_edit = (ImageButton)args.Row.FindControl("ib_edit");
                HiddenField hf_folder = (HiddenField)args.Row.FindControl("hf_isfolder");
                if (args.Row.DataItem is DirectoryInfo)
                {

                    imgItemIcon.ImageUrl = "~/admin/icon/folder.gif";
                    imgItemIcon.CommandName = "OpenFolder";
                    lbtnItemName.CommandName = "OpenFolder";
                    btn_edit.Visible = false;
                    hf_folder.Value = "1";

                }
                else
                {
                    hf_folder.Value = "0";
                    imgItemIcon.CommandName = "OpenFile";
                    lbtnItemName.CommandName = "OpenFile";
                    FileInfo fileInfo = (FileInfo)(args.Row.DataItem);
                    ext = fileInfo.Extension.ToLower();
                    imgItemIcon.ImageUrl = "~/admin" + FileIcon.GetIcon(ext);

                    Label lblSize = (Label)args.Row.FindControl("lblSize");
                    // Divides by 1000 with integer division before formatting, so 2,500 bytes
                    // shows "2 KB" and any file under 1,000 bytes shows "0 KB".
                    lblSize.Text = String.Format("{0:N0} KB", fileInfo.Length / 1000); ;
                }
            }
        }
        protected void GvFolderItems_RowCommand(object sender, GridViewCommandEventArgs args)
        {
            string commandName = args.CommandName.ToString();
            string argument = (string)args.CommandArgument;
            if (String.IsNullOrEmpty(this.CurrentNodeValuePath))
            {
                // With no stored path, the grid is treated as the root "~", so opening the images
                // folder gives "~/images".
                this.CurrentNodeValuePath = "~";
            }
            string path = "";
            switch (commandName)
            {
                case "OpenFolder":
                    path = CurrentNodeValuePath + "/" + argument;
                    CurrentNodeValuePath = path;

                    lbl_currentpath.Text = path;
                    BindGv(path);
                    break;
                case "OpenFile":
                    // Builds the file URL from lbl_currentpath, not CurrentNodeValuePath, and
                    // opens it in a new window through a script block.
                    Page.RegisterClientScriptBlock("file", "<script>window.open('" + Page.ResolveUrl(lbl_currentpath.Text + "/" + argument) + "');</script>");
                    break;
                case "DeleteFolder":
                    // The command source's parent's parent is taken as the GridViewRow. That row's
                    // hf_isfolder then chooses between a recursive folder delete and a file
                    // delete; a failure only shows an alert.
                    GridViewRow gvrow = (GridViewRow)((ImageButton)args.CommandSource).Parent.Parent;
                    HiddenField hf_folder = (HiddenField)gvrow.FindControl("hf_isfolder");
                    string iPath = Request.MapPath(CurrentNodeValuePath + "/" + argument);
                    try
                    {
                        if (hf_folder.Value == "1")
                        {
                            System.IO.Directory.Delete(iPath, true);
                        }
                        else
                        {
                            System.IO.File.Delete(iPath);
                        }

                    }
                    catch
                    {
                        Page.RegisterClientScriptBlock("file", "<script>alert('删除失败，可能文件夹正在使用');</script>");
                    }
                    BindGv(lbl_currentpath.Text);
                    break;
            }
        }
        protected void TvFolders_SelectedNodeChanged(object sender, EventArgs args)
        {
            try
            {
                // Selecting a tree node resets both the stored path and the label to the node's
                // value, such as "~/images"; any failure redirects to /accessdeny.aspx.
                CurrentNodeValuePath = lbl_currentpath.Text = tvFolders.SelectedNode.Value;
                BindGv(tvFolders.SelectedNode.Value);
            }
            catch
            {
                Response.Redirect("/accessdeny.aspx");
            }
        }

        #region Methods

        public void PopulateNode(Object source, TreeNodeEventArgs e)
        {
            BindTree(e.Node);
        }

        /// <summary>
        /// Maps the node's virtual value to a physical folder and adds one child per subfolder.
        /// Every child value starts with "~": "~/" plus images gives "~/images", and "/a" plus
        /// images gives "~/a/images". Only children that have subfolders of their own are marked
        /// for on-demand loading, and errors for one folder or the whole node are ignored.
        /// </summary>
        public void BindTree(TreeNode tn)
        {
            string path = "";
            string[] dirs;
            TreeNode newNode;
            string newValue = "";
            string dirName = "";
            try
            {
                newNode = tn;
                path = Request.MapPath(newNode.Value, Request.ApplicationPath, false);
                dirs = Directory.GetDirectories(path);

                foreach (string dir in dirs)
                {
                    dirName = Path.GetFileName(dir);

                    try
                    {
                        if (newNode.Value.StartsWith("~"))
                        {
                            newValue = newNode.Value.TrimEnd(_slashArray) + "/" + dirName;
                        }
                        else
                        {
                            newValue = "~" + newNode.Value.TrimEnd(_slashArray) + "/" + dirName;
                        }
                        TreeNode node = new TreeNode(dirName, newValue);
                        if (Directory.GetDirectories(dir).Length > 0)
                        {
                            node.PopulateOnDemand = true;
                        }
                        newNode.ChildNodes.Add(node);
                    }
                    catch { } //Likely insufficient security privileges for the method
                }
            }
            catch { }
        }

        /// <summary>
        /// Lists a virtual folder's entries and binds them ordered by the numeric FileAttributes
        /// value. Directory is 16 and Archive is 32, so ordinary folders come before ordinary
        /// files, while a file with only ReadOnly (1) or Hidden (2) set sorts ahead of the folders.
        /// </summary>
        public void BindGv(string path)
        {
            //Read the contents of the folder
            FileSystemInfo[] infos = new DirectoryInfo(Server.MapPath(path)).GetFileSystemInfos();
            //Order by attributes, so the folders come first
            var sortedInfos = from f in infos
                              orderby f.Attributes
                              select f;

            gvFolderItems.DataSource = sortedInfos;
            gvFolderItems.DataBind();

        }
        #endregion

    }
}
