/*
 * Finds and collects TreeView nodes by Text, and sets up owner drawing that keeps the selection
 * visible. The name searches share one depth-first routine that takes the first descendant of a
 * given node whose Text matches. The path lookup applies that routine repeatedly, searching each
 * name under the node the previous name found. Leaf collection and first-leaf lookup recurse
 * through Nodes the same way. SetTreeViewFocus switches the tree to owner-drawn text and attaches
 * the private draw handler.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace WelviVio.LIB
{
    public class TreeViewTools
    {
        /// <summary>
        /// 检索treeview中选中的节点
        /// </summary>
        /// <param name="tv">treeview</param>
        /// <param name="name">节点name数组</param>
        /// <returns>节点</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static TreeNode GetSelectedNode(TreeView tv, string[] name)
        {
            // For each root, name[0] is searched under it, name[1] under that result, and so on.
            // The first root where every name is found returns the last match. With {"A","B"},
            // this finds some "A" below a root, then some "B" below that "A". An empty array or no
            // full match returns null.
            TreeNode selectedNode = null;

            foreach (TreeNode tn in tv.Nodes)
            //遍历第一级节点
            {
                if (name.Count() > 0)
                {
                    TreeNode tnn = tn;
                    int x = 0;
                    for (; x < name.Count(); x++)
                    {
                        if (tnn != null)
                        {
                            // The node itself matches only when it is a leaf, so a root with
                            // children is never matched by name[0] directly; the match comes from
                            // its descendants.
                            selectedNode = GetSelectedNode(tnn, name[x]);
                            if (selectedNode == null)
                            {
                                break;
                            }
                            else
                            {
                                tnn = selectedNode;
                            }
                        }
                    }
                    // Stopping requires both that every name was tried and that the last search
                    // succeeded. Otherwise the next root is tried from scratch.
                    if(x==name.Count()&&selectedNode!=null)
                    {
                        break;
                    }
                }
            }

            return selectedNode;
        }

        /// <summary>
        /// 获取节点下面的所有末端子节点
        /// </summary>
        /// <param name="tn"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<TreeNode> GetAllChildNode(TreeNode tn)
        {
            // Returns leaves in depth-first order. A node without children returns itself, and
            // null returns an empty list.
            List<TreeNode> listNode = new List<TreeNode>();
            if (tn != null)
            {
                if (tn.Nodes == null || tn.Nodes.Count < 1)
                {
                    listNode.Add(tn);
                }
                else
                {
                    foreach (TreeNode item in tn.Nodes)
                    {
                        listNode.AddRange(GetAllChildNode(item));
                    }
                }
            }
            return listNode;
        }

        /// <summary>
        /// 检索treeview中指定节点下面的节点
        /// </summary>
        /// <param name="tn">节点</param>
        /// <param name="name">节点名</param>
        /// <returns>节点</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static TreeNode GetSelectedNode(TreeNode tn, string name)
        {
            TreeNode selectedNode = null;
            if (tn != null)
            {
                // The node itself counts only when it is a leaf. A branch with the same text is
                // searched below instead.
                if (tn.Text == name && tn.GetNodeCount(true) == 0)
                {
                    return tn;
                }
                // Children are checked in order. A child whose Text matches is taken at once, even
                // if it has children of its own; otherwise its subtree is searched before moving
                // to the next child.
                foreach (TreeNode tn1 in tn.Nodes)
                {
                    if (tn1.Text == name)
                    {
                        selectedNode = tn1;
                        break;
                    }
                    else
                    {
                        selectedNode = GetSelectedNode(tn1, name);
                        if (selectedNode != null)
                        {
                            break;
                        }
                    }
                }
            }

            return selectedNode;
        }

        /// <summary>
        /// 检索treeview中指定节点
        /// </summary>
        /// <param name="tv">treeview</param>
        /// <param name="name">节点name</param>
        /// <returns>节点</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static TreeNode GetSelectedNode(TreeView tv, string name)
        {
            TreeNode selectedNode = null;

            // Returns the first match across the roots in order, using the same search as the path
            // lookup.
            foreach (TreeNode tn in tv.Nodes)
            //遍历第一级节点
            {
                if (tn != null)
                {
                    selectedNode = GetSelectedNode(tn, name);
                    if (selectedNode != null)
                    {
                        break;
                    }
                }
            }

            return selectedNode;
        }



        /// <summary>
        /// 获取第一个子节点
        /// </summary>
        /// <param name="tn"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static TreeNode GetFirstNode(TreeNode tn)
        {
            TreeNode tnn = null;
            if (tn != null)
            {
                // Every non-null node yields a leaf, so the loop ends after the first child and
                // the result is the leftmost leaf. Null comes back only for a null tn.
                if (tn.Nodes == null || tn.Nodes.Count < 1)
                {
                    tnn = tn;
                }
                else
                {
                    foreach (var item in tn.Nodes)
                    {
                        tnn = GetFirstNode(item as TreeNode);
                        if (tnn != null)
                        {
                            break;
                        }
                    }
                }
            }

            return tnn;
        }

        /// <summary>
        /// 基础树生成
        /// </summary>
        /// <param name="nodeText"></param>
        /// <param name="nodeValue"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static TreeNode CreatTreeViewNode(string nodeText, string nodeValue)
        {
            // nodeValue is kept in Tag, so callers read it back by casting Tag to string.
            TreeNode tn = new TreeNode()
            {
                Text = nodeText,
                Tag = nodeValue
            };
            return tn;

        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void TreeView_DrawNode(object sender, DrawTreeNodeEventArgs e)
        {// 绘制所有节点默认的方式
            // Default drawing stays on for every node. Selected nodes also get a dark blue fill
            // and white text over their bounds.
            e.DrawDefault = true;
            if ((e.State & TreeNodeStates.Selected) != 0)
            {// 判断节点是否处于选中状态（获取焦点）
             //// 获取节点重叠区域
                e.Graphics.FillRectangle(Brushes.DarkBlue, e.Node.Bounds);
                // 获取节点使用的字体
                Font nodeFont = e.Node.NodeFont;
                // A node without its own font uses the tree's font, so the sender must be the
                // TreeView for this cast to work.
                if (nodeFont == null) nodeFont = ((TreeView)sender).Font;
                //  绘制节点文本
                e.Graphics.DrawString(e.Node.Text, nodeFont, Brushes.White,Rectangle.Inflate(e.Bounds, 2, 0));
            }
            else
            {// 对未被选中的节点进行绘制
                e.DrawDefault = true;
            }
            // 处理焦点状态
            if ((e.State & TreeNodeStates.Focused) != 0)
            {//获取焦点状态
                using (Pen focusPen = new Pen(Color.Black))
                {
                    focusPen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
                    Rectangle focusBounds = e.Node.Bounds;
                    // Shrinking by one pixel keeps the dotted rectangle's right and bottom edges
                    // inside the node bounds.
                    focusBounds.Size = new Size(focusBounds.Width - 1, focusBounds.Height - 1);
                    e.Graphics.DrawRectangle(focusPen, focusBounds);
                }
            }
        }

        /// <summary>
        /// 解决treeView在失去焦点的状态下还有选中项的显示
        /// </summary>
        /// <param name="tv"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SetTreeViewFocus(TreeView tv)
        {
            // HideSelection false keeps the selected node highlighted after the tree loses focus.
            tv.HideSelection = false;
            tv.DrawMode = TreeViewDrawMode.OwnerDrawText;
            // Each call adds another subscription, so calling this twice on one tree runs the
            // handler twice per node.
            tv.DrawNode += TreeView_DrawNode;
        }
    }
}
