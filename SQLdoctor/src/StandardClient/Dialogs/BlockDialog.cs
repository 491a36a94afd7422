/*
 * Lets the user add recommendation IDs and database names to a server's block lists. The
 * constructor fills two checked lists from the given recommendations. The first holds every
 * distinct ID, checked by default and shown with its description. The second holds every distinct
 * non-empty database of the recommendations that provide one, unchecked. Block, run by the Block
 * button before the dialog closes with OK, looks up the server's configuration, appends checked
 * keys that are not already listed (ignoring case) and saves the settings; Cancel closes with no
 * change.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Melretro.PrescriptiveAnalytics.PrescriptiveAnalyzer.Common.Recommendations;
using Melretro.PrescriptiveAnalytics.PrescriptiveAnalyzer.Common.Resources;
using Melretro.SQLdoctor.Common;
using Melretro.SQLdoctor.Common.Configuration;

namespace Melretro.SQLdoctor.StandardClient.Dialogs
{
    /// <summary>
    /// Blocks, for the server, the checked recommendation types or databases of the selected recommendations, so
    /// that later analyses leave them out.
    /// </summary>
    public class BlockDialog : Form
    {
        private readonly string _instance;
        private readonly CheckedListBox _types = new CheckedListBox { Dock = DockStyle.Fill, CheckOnClick = true, IntegralHeight = false };
        private readonly CheckedListBox _databases = new CheckedListBox { Dock = DockStyle.Fill, CheckOnClick = true, IntegralHeight = false };

        public BlockDialog(string instance, List<IRecommendation> recommendations)
        {
            _instance = instance;
            Text = "Block - " + instance;
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;
            MinimizeBox = MaximizeBox = false;
            ClientSize = new Size(420, 320);
            // Distinct compares exactly, while Block ignores case, so two IDs that differ only in
            // case both appear here, but only the first one checked is stored.
            foreach (string id in recommendations.Select(r => r.ID).Distinct())
                _types.Items.Add(new Item(id, id + " - " + SQLdoctorResources.GetDescription(id)), true);
            // Only recommendations implementing IProvideDatabase contribute, and null or empty
            // database names are skipped.
            foreach (string db in recommendations.OfType<IProvideDatabase>().Select(r => r.Database).Where(d => !string.IsNullOrEmpty(d)).Distinct())
                _databases.Items.Add(new Item(db, db), false);

            // The labels size to their text, and the two lists split the remaining height evenly.
            var layout = new TableLayoutPanel { Dock = DockStyle.Fill, RowCount = 4, ColumnCount = 1 };
            layout.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            layout.RowStyles.Add(new RowStyle(SizeType.Percent, 50));
            layout.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            layout.RowStyles.Add(new RowStyle(SizeType.Percent, 50));
            layout.Controls.Add(new Label { Text = "Block these recommendations:", AutoSize = true }, 0, 0);
            layout.Controls.Add(_types, 0, 1);
            layout.Controls.Add(new Label { Text = "Block all recommendations for these databases:", AutoSize = true }, 0, 2);
            layout.Controls.Add(_databases, 0, 3);
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 36 };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            var ok = new Button { Text = "Block" };
            // Block writes the settings first; setting DialogResult to OK then closes a dialog
            // that was shown modally.
            ok.Click += (s, e) => { Block(); DialogResult = DialogResult.OK; };
            buttons.Controls.Add(cancel);
            buttons.Controls.Add(ok);
            Controls.Add(layout);
            Controls.Add(buttons);
            AcceptButton = ok;
            CancelButton = cancel;
        }

        /// <summary>
        /// A list entry that keeps the key to store apart from the text shown, since CheckedListBox
        /// displays ToString.
        /// </summary>
        private class Item
        {
            public readonly string Key;
            private readonly string _text;

            public Item(string key, string text)
            {
                Key = key;
                _text = text;
            }

            public override string ToString()
            {
                return _text;
            }
        }

        private void Block()
        {
            ServerConfiguration server = CommonSettings.Default.FindServer(_instance);
            // If the instance is no longer configured, nothing is blocked and nothing is saved.
            if (server == null)
                return;
            foreach (Item item in _types.CheckedItems)
                if (!server.BlockedRecommendations.Contains(item.Key, StringComparer.OrdinalIgnoreCase))
                    server.BlockedRecommendations.Add(item.Key);
            foreach (Item item in _databases.CheckedItems)
                if (!server.BlockedDatabases.Contains(item.Key, StringComparer.OrdinalIgnoreCase))
                    server.BlockedDatabases.Add(item.Key);
            // Saves even when every checked key was already listed.
            CommonSettings.Default.Save();
        }
    }
}
