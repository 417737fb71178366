/*
 * Returns a JSON tree of a SharePoint list's folders. ProcessRequest looks up the list whose title
 * is given in the ListName query string and creates a root node. BuildNode then walks the folder
 * hierarchy recursively, adding one node per subfolder. The finished root object is serialized
 * with JavaScriptSerializer and written as the response body.
 */
using System.Web;
using System.Web.SessionState;
using Microsoft.SharePoint;
using System.Web.Script.Serialization;
using System.Collections.Generic;

namespace alveZa.Layouts
{
    public class GetLibraryTree : IHttpHandler
    {


        public bool IsReusable
        {
            get
            {
                return true;
            }
        }

        public void ProcessRequest(HttpContext context)
        {
            string ListName = context.Request.QueryString["ListName"]; // 列表名称
            SPContext current = SPContext.Current;

            context.Response.ContentType = "application/json";

            // 声明JSON序列化对象
            JavaScriptSerializer jsonSerializer = new JavaScriptSerializer();

            SPList Lib = current.Web.Lists[ListName];
            SPFolder rootFolder = Lib.RootFolder;
            LibraryTreeNode root = new LibraryTreeNode();
            root.title = "文档";
            root.key = "root";
            root.expand = true;
            // BuildNode adds to parentNode.children without creating it, so the root's list must
            // exist before the first call.
            root.children = new List<LibraryTreeNode>();

            // 构建root文件夹子树
            BuildNode(rootFolder, root, Lib);
            // 序列化对象
            string stringData = jsonSerializer.Serialize(root);   

            context.Response.Write(stringData);
        }

        /// <summary>
        /// 构建指定目录下的树状结构
        /// </summary>
        /// <param name="parentFolder">父文件夹</param>
        /// <param name="lib">SharePoint文档库对象</param>
        private void BuildNode(SPFolder parentFolder, LibraryTreeNode parentNode, SPList lib)
        {
            if (parentFolder.SubFolders.Count != 0)
            {
                foreach (SPFolder subFolder in parentFolder.SubFolders)
                {
                    // Skips only the Forms folder directly under the library root; deeper folders
                    // named Forms still appear in the tree.
                    if (parentFolder == lib.RootFolder && subFolder.Name=="Forms")
                    {
                        continue;
                    }
                    LibraryTreeNode node = new LibraryTreeNode();
                    // The server-relative URL is used as the key because it differs for every
                    // folder, while names can repeat in different branches.
                    node.key = subFolder.ServerRelativeUrl;
                    node.title = subFolder.Name;
                    
                    parentNode.children.Add(node);
                    // 递归构建子文件夹结构树
                    if (subFolder.SubFolders.Count != 0)
                    {
                        // children is created only for folders that have subfolders, so leaf nodes
                        // serialize children as null. Recursing into a folder depends on this list
                        // already existing.
                        node.children = new List<LibraryTreeNode>();
                        BuildNode(subFolder, node, lib);                       
                    }
                }
            }         
        }      
    }
}

namespace alveZa
{
    /// <summary>
    /// 构建的树状json结构
    /// </summary>
    internal class LibraryTreeNode
    {
        public string title;
        public string key;
        public List<LibraryTreeNode> children;
        /// <summary>
        /// Of these defaults, only the root overrides expand to true, and every node is marked as a
        /// folder.
        /// </summary>
        public bool expand = false;
        public bool isFolder = true;
    }
}
