/*
 * A progress window for one instance's analysis, filled by an AnalysisStateList with a Cancel
 * button at the bottom. The caller calls UpdateState repeatedly; each call fetches the instance's
 * current stages from AnalysisEngineManager and passes them to the list.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Melretro.PrescriptiveAnalytics.PrescriptiveAnalyzer.Common.State;
using Melretro.SQLdoctor.StandardClient.Controls;
using Melretro.SQLdoctor.StandardClient.Managers;

namespace Melretro.SQLdoctor.StandardClient.Dialogs
{
    /// <summary>
    /// The progress of a running analysis: a row for each stage (AnalysisStateList), and Cancel.
    /// </summary>
    public class AnalysisProgressDialog : Form
    {
        private readonly AnalysisStateList _states = new AnalysisStateList { Dock = DockStyle.Fill };
        private readonly string _instance;

        public AnalysisProgressDialog(string instance)
        {
            _instance = instance;
            Text = "Analyzing " + instance;
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;
            MinimizeBox = MaximizeBox = false;
            ClientSize = new Size(460, 320);
            var cancel = new Button { Text = "Cancel", Dock = DockStyle.Bottom };
            // The button disables itself on the first click, so StopAnalysis is requested only
            // once.
            cancel.Click += (s, e) => { cancel.Enabled = false; AnalysisEngineManager.StopAnalysis(_instance); };
            Controls.Add(_states);
            Controls.Add(cancel);
        }

        /// <summary>Shows the stages as the engine reports them.</summary>
        internal void UpdateState()
        {
            AnalysisStateInfoCollection states = AnalysisEngineManager.GetAnalysisState(_instance);
            // A null state leaves the rows as they are.
            if (states != null)
                _states.UpdateState(states);
        }
    }
}
