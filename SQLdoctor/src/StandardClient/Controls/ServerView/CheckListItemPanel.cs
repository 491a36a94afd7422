/*
 * A fixed-height row for one checklist item, made of a bold status label, a bold name label and a
 * link label for the description. Links added to the description carry a LinkType, and a single
 * click handler routes each click to DataLinkClicked or ThresholdLinkClicked according to that
 * type. Setting Description drops all links, so AddLink calls must come after it. UpdateItemStatus
 * sets the status text and colour and records CurrentStatus.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Melretro.SQLdoctor.StandardClient.Controls.ServerView
{
    /// <summary>
    /// One item of a checklist: its status, its name, and its description, in which the count links to the data
    /// (DataLinkClicked) and the threshold to its editor (ThresholdLinkClicked).
    /// </summary>
    public class CheckListItemPanel : UserControl
    {
        public delegate void LinkClickedHandler();

        public event LinkClickedHandler DataLinkClicked;
        public event LinkClickedHandler ThresholdLinkClicked;

        private readonly Label _status = new Label { Width = 70, Dock = DockStyle.Left, TextAlign = ContentAlignment.MiddleLeft, Font = new Font("Arial", 9F, FontStyle.Bold) };
        private readonly Label _name = new Label { Width = 150, Dock = DockStyle.Left, TextAlign = ContentAlignment.MiddleLeft, Font = new Font("Arial", 9F, FontStyle.Bold) };
        private readonly LinkLabel _description = new LinkLabel { Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleLeft, Font = new Font("Arial", 9F) };

        public CheckListItemPanel()
        {
            Height = 26;
            // Docked controls are laid out in reverse order of adding, so the status label, added
            // last, takes the left edge, the name sits next to it, and the description fills the
            // rest.
            Controls.Add(_description);
            Controls.Add(_name);
            Controls.Add(_status);
            _description.LinkClicked += (s, e) =>
            {
                // Any link whose data is not LinkType.Data goes to ThresholdLinkClicked; the
                // handler is copied to a local before the null check, and a click with no
                // subscriber does nothing.
                LinkClickedHandler handler = (LinkType)e.Link.LinkData == LinkType.Data ? DataLinkClicked : ThresholdLinkClicked;
                if (handler != null)
                    handler();
            };
            // Every new panel starts as Unknown, shown in grey.
            UpdateItemStatus(CheckListItemStatus.Unknown);
        }

        public CheckListItemStatus CurrentStatus { get; private set; }

        public string ItemName
        {
            get { return _name.Text; }
            set { _name.Text = value; }
        }

        /// <summary>Setting the text clears its links.</summary>
        public string Description
        {
            get { return _description.Text; }
            set
            {
                _description.Text = value;
                _description.Links.Clear();
            }
        }

        /// <summary>Makes part of the description a link to the data or to the threshold.</summary>
        public void AddLink(int start, int length, LinkType type)
        {
            // Ranges outside the current text are ignored rather than added; for example, with a
            // 20-character description, start 15 and length 6 give 21 > 20, so no link is added.
            if (start < 0 || length <= 0 || start + length > _description.Text.Length)
                return;
            _description.Links.Add(start, length, type);
        }

        public void UpdateItemStatus(CheckListItemStatus status)
        {
            CurrentStatus = status;
            // Any status other than Check or Warning shows as Unknown in grey.
            _status.Text = status == CheckListItemStatus.Check ? "OK" : status == CheckListItemStatus.Warning ? "Warning" : "Unknown";
            _status.ForeColor = status == CheckListItemStatus.Check ? Color.ForestGreen : status == CheckListItemStatus.Warning ? Color.DarkOrange : Color.Gray;
        }
    }
}
