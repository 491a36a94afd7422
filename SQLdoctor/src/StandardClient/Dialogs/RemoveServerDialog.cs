/*
 * Lets the user tick server nodes of the tree and removes each ticked one both from the tree and
 * from CommonSettings.Default. The constructor lists every node that ServerNodes finds and ticks
 * the one matching the given instance. Remove_Click walks the same nodes again and matches them by
 * name against the ticked entries, so the list and the tree are linked only through instance
 * names.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Melretro.SQLdoctor.Common;
using Melretro.SQLdoctor.StandardClient.Controls.ServerTreeNodes;

namespace Melretro.SQLdoctor.StandardClient.Dialogs
{
    /// <summary>
    /// Removes the checked servers from the tree and from the saved settings; the given server is checked at first.
    /// </summary>
    public class RemoveServerDialog : Form
    {
        private readonly TreeView _tree;
        private readonly CheckedListBox _servers = new CheckedListBox { Dock = DockStyle.Fill, CheckOnClick = true, IntegralHeight = false };

        public RemoveServerDialog(TreeView tree, string instance)
        {
            _tree = tree;
            Text = "Remove Servers";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(320, 280);

            foreach (ServerNode node in ServerNodes())
                _servers.Items.Add(node.GetInstanceName(), string.Equals(node.GetInstanceName(), instance, StringComparison.OrdinalIgnoreCase));

            var prompt = new Label { Text = "Select the servers to remove:", Dock = DockStyle.Top, Height = 24, TextAlign = ContentAlignment.MiddleLeft };
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 36 };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            var remove = new Button { Text = "Remove" };
            remove.Click += Remove_Click;
            buttons.Controls.Add(cancel);
            buttons.Controls.Add(remove);
            Controls.Add(_servers);
            Controls.Add(prompt);
            Controls.Add(buttons);
            AcceptButton = remove;
            CancelButton = cancel;
        }

        private IEnumerable<ServerNode> ServerNodes()
        {
            // Only the second level is searched: server nodes are looked for among the children of
            // the top-level nodes, and nodes at any other depth are skipped.
            foreach (TreeNode root in _tree.Nodes)
                foreach (TreeNode node in root.Nodes)
                    if (node is ServerNode)
                        yield return (ServerNode)node;
        }

        private void Remove_Click(object sender, EventArgs e)
        {
            // This ignores case, like the ticking in the constructor; with nothing ticked the set
            // is empty and the dialog still closes with OK.
            var remove = new HashSet<string>(_servers.CheckedItems.Cast<string>(), StringComparer.OrdinalIgnoreCase);
            // ToList takes a snapshot first, because node.Remove() changes the Nodes collections
            // that ServerNodes is iterating.
            foreach (ServerNode node in ServerNodes().Where(n => remove.Contains(n.GetInstanceName())).ToList())
            {
                node.Remove();
                CommonSettings.Default.RemoveServer(node.GetInstanceName());
            }
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
