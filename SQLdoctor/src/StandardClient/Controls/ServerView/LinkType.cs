/*
 * Declares a public two-value enumeration with members Data and Threshold.
 */
using System.Drawing.Design;
using System.Windows.Forms;

using Infragistics.Win.UltraWinGrid;

using Melretro.SQLdoctor.Common;

namespace Melretro.SQLdoctor.StandardClient.Controls.ServerView
{
    public enum LinkType
    { 
        /// <summary>
        /// Numbered zero, so this is the default value.
        /// </summary>
        Data,

        Threshold
    }
}
