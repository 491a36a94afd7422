/*
 * Shows a three-row checklist for one instance's most recent analysis: how old it is, how many
 * recommendations it produced, and whether any reached the priority threshold. Each row is marked
 * Unknown, Warning or Check. Setting Instance loads the newest results file into
 * CurrentAnalysisResultsHeader; the time and count setters then redraw their rows, and the
 * priority row is redrawn directly. Thresholds come from the server's CheckListThreshold and fall
 * back to the group defaults where the server holds -1 or an empty priority, and every threshold
 * change is written back into that server object. Each row update recounts warnings for the
 * header, and a failed load replaces the header with a red error line whose click shows the
 * exception.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using Melretro.SQLdoctor.Common.Configuration;
using Melretro.SQLdoctor.Common.Recommendations;
using Melretro.SQLdoctor.StandardClient.Dialogs;
using Melretro.SQLdoctor.CommonGUI.Dialogs;

namespace Melretro.SQLdoctor.StandardClient.Controls.ServerView
{
    public class SQLdoctorAnalysisChecklist : UserControl
    {
        /// <summary>
        /// Sentinel meaning no threshold is set. The numeric threshold getters return it while
        /// their backing field is null, and both numeric rows show Unknown while their threshold
        /// equals it.
        /// </summary>
        private const int InvalidThreshold = -1;
        /// <summary>
        /// The {0} slot starts at character 27, right after "Last analysis performed on ".
        /// UpdateMostRecentAnalysisPanel uses that fixed offset for the data link, so changing the
        /// leading words means changing the offset too.
        /// </summary>
        private const string MostRecentAnalysisText = "Last analysis performed on {0}.  Current Threshold: {1}";
        /// <summary>
        /// Date text shown in the row; the setter turns null or empty input into "n/a".
        /// </summary>
        private string _mostRecentAnalysisTime = "n/a";
        private const string MostRecentAnalysisTimeDefault = "n/a";
        /// <summary>
        /// Null until a threshold is first assigned; it is read through
        /// MostRecentAnalysisThreshold, which maps null to -1.
        /// </summary>
        private int? _mostRecentAnalysisThreshold;
        private const string MostRecentAnalysisThresholdDefaultStr = "n/a";

        /// <summary>
        /// The {0} slot starts at character 23, after "Last analysis produced ", which matches the
        /// data link offset in UpdateRecommendationPanel.
        /// </summary>
        private const string RecommendationText = "Last analysis produced {0} recommendations.  Current Threshold: {1}";
        private const int RecommendationCountDefault = 0;
        private int? _recommendationThreshold;
        private const string RecommendationThresholdDefaultStr = "n/a";

        /// <summary>
        /// Exactly 25 characters follow {1} (" priority recommendations"); UpdatePriorityPanel
        /// subtracts them to place the threshold link on {1}. The {0} slot takes "did" or "did
        /// not".
        /// </summary>
        private const string PriorityText = "Last Analysis {0} produce {1} priority recommendations";
        private const string PriorityCountPositive = "did";
        private const string PriorityCountNegative = "did not";
        private const string PriorityCountDefault = "did not";
        /// <summary>
        /// Holds the selected priority name; null or empty means no priority threshold, which keeps
        /// the priority row Unknown.
        /// </summary>
        private string _priorityThreshold;
        private const string PriorityThresholdDefaultStr = "n/a";

        /// <summary>
        /// Summary of the latest loaded results. It is null before the first refresh, with no
        /// instance, or when LoadFile returned null, and every row status is Unknown while it is
        /// null.
        /// </summary>
        private AnalysisResultsHeader CurrentAnalysisResultsHeader;
        /// <summary>
        /// Path found by the last refresh; the data links hand it, together with the header, to
        /// MainForm.ShowAnalysisResult.
        /// </summary>
        private string AnalysisFile;
        private string instance;
        private ServerConfiguration _server;
        private CheckListThresholds _defaultThresholds;
        private int _recommendationCount;
        /// <summary>
        /// Exception from the last refresh, or null if it succeeded. While it is set, the warning
        /// count stays blank and a header click shows the error instead of toggling the rows.
        /// </summary>
        private Exception DataException;
        /// <summary>
        /// Get/set the instance name that the details are for.
        /// </summary>
        public string Instance
        {
            get { return instance; }
            set
            {
                instance = value;
                // Every assignment reloads the results, even when the name is unchanged.
                RefreshAnalysisResults();
            }
        }

        /// <summary>
        /// The server this object is displaying details about
        /// </summary>
        public ServerConfiguration server
        {
            get { return _server; }
            set
            {
                // Null is ignored, so a server that has been set can't be cleared through this
                // property.
                if (value == null)
                    return;
                _server = value;

                // Without a CheckListThreshold, the current thresholds are left as they are.
                if (_server.CheckListThreshold != null)
                {
                    if (defaultThresholds != null)
                    {
                        // A per-server -1 falls back to the group default: server 3 with default 7
                        // gives 3, and server -1 with default 7 gives 7. Each assignment also
                        // writes the resolved value back into the server's CheckListThreshold, so
                        // a fallback replaces -1 there.
                        MostRecentAnalysisThreshold = _server.CheckListThreshold.MostRecentAnalysisThreshold == InvalidThreshold
                                                          ? defaultThresholds.MostRecentAnalysisThreshold
                                                          : _server.CheckListThreshold.MostRecentAnalysisThreshold;

                        RecommendationThreshold = _server.CheckListThreshold.RecommendationThreshold == InvalidThreshold
                                                      ? defaultThresholds.RecommendationThreshold
                                                      : _server.CheckListThreshold.RecommendationThreshold;

                        PriorityThreshold = string.IsNullOrEmpty(_server.CheckListThreshold.PriorityThreshold)
                                                ? defaultThresholds.PriorityThreshold
                                                : _server.CheckListThreshold.PriorityThreshold;
                    }
                    else
                    {
                        // With no defaults yet, the server values are taken as they are, so -1 or
                        // an empty priority leaves that row Unknown. Setting defaultThresholds
                        // later resolves them again.
                        MostRecentAnalysisThreshold = _server.CheckListThreshold.MostRecentAnalysisThreshold;
                        RecommendationThreshold = _server.CheckListThreshold.RecommendationThreshold;
                        PriorityThreshold = _server.CheckListThreshold.PriorityThreshold;
                    }
                }
            }
        }

        /// <summary>
        /// The default thresholds (from the server group).  If the server doesn't have specific values this will be used.
        /// </summary>
        public CheckListThresholds defaultThresholds
        {
            get { return _defaultThresholds; }
            set
            {
                // Null is ignored and the previous defaults are kept.
                if (value == null)
                    return;
                _defaultThresholds = value;
                // Mirrors the fallback in the server setter, so the resolved thresholds are the
                // same whichever of the two properties is assigned last.
                if (server != null && server.CheckListThreshold != null)
                {
                    MostRecentAnalysisThreshold = _server.CheckListThreshold.MostRecentAnalysisThreshold == InvalidThreshold
                                                      ? defaultThresholds.MostRecentAnalysisThreshold
                                                      : _server.CheckListThreshold.MostRecentAnalysisThreshold;

                    RecommendationThreshold = _server.CheckListThreshold.RecommendationThreshold == InvalidThreshold
                                                  ? defaultThresholds.RecommendationThreshold
                                                  : _server.CheckListThreshold.RecommendationThreshold;

                    PriorityThreshold = string.IsNullOrEmpty(_server.CheckListThreshold.PriorityThreshold)
                                            ? defaultThresholds.PriorityThreshold
                                            : _server.CheckListThreshold.PriorityThreshold;
                }
                else
                {
                    // Without a server, the group defaults are used directly, and the setters skip
                    // the write-back.
                    MostRecentAnalysisThreshold = _defaultThresholds.MostRecentAnalysisThreshold;
                    RecommendationThreshold = _defaultThresholds.RecommendationThreshold;
                    PriorityThreshold = _defaultThresholds.PriorityThreshold;
                }
            }
        }

        private string MostRecentAnalysisTime
        {
            get { return _mostRecentAnalysisTime; }
            set 
            {
                // Empty input shows "n/a" instead of a blank date.
                if (string.IsNullOrEmpty(value))
                {
                    _mostRecentAnalysisTime = MostRecentAnalysisTimeDefault;
                }
                else
                {
                    _mostRecentAnalysisTime = value;
                }
                // Redraws the row on every assignment, which is how a refresh re-evaluates the age
                // check.
                UpdateMostRecentAnalysisPanel();
            }
        }

        private int MostRecentAnalysisThreshold
        {
            get
            {
                if (_mostRecentAnalysisThreshold.HasValue)
                    return _mostRecentAnalysisThreshold.Value;
                return InvalidThreshold;
            }
            set
            {
                _mostRecentAnalysisThreshold = value;
                // Stores the value on the server's own threshold object, so an edit made in the
                // dialog is kept on the ServerConfiguration.
                if (server != null && server.CheckListThreshold != null)
                {
                    server.CheckListThreshold.MostRecentAnalysisThreshold = value;
                }
                UpdateMostRecentAnalysisPanel();
            }
        }
        private string MostRecentAnalysisThresholdStr
        {
            get
            {
                // Both 0 and -1 display as "n/a"; any other value shows as, for example, "7 days".
                // A stored 0 still drives the status check, where any analysis dated before today
                // warns.
                if (MostRecentAnalysisThreshold == 0)
                    return MostRecentAnalysisThresholdDefaultStr;
                else
                    return MostRecentAnalysisThreshold == InvalidThreshold ? MostRecentAnalysisThresholdDefaultStr : string.Format("{0} days", MostRecentAnalysisThreshold);
            }
        }

        /// <summary>
        /// Rebuilds the description, adds the date link at offset 27 and the threshold link at the
        /// end of the text, then sets the status and recounts warnings.
        /// </summary>
        private void UpdateMostRecentAnalysisPanel()
        {
            _panelMostRecentAnalysis.Description = string.Format(MostRecentAnalysisText, MostRecentAnalysisTime, MostRecentAnalysisThresholdStr);
            _panelMostRecentAnalysis.AddLink(27, MostRecentAnalysisTime.Length, LinkType.Data);
            // The threshold text closes the format string, so the link starts at the description
            // length minus its own length; a 60-character description ending in "7 days" puts the
            // link at 54.
            _panelMostRecentAnalysis.AddLink(_panelMostRecentAnalysis.Description.Length - MostRecentAnalysisThresholdStr.Length, MostRecentAnalysisThresholdStr.Length, LinkType.Threshold);

            // With no results or no threshold, the age can't be judged. Otherwise whole days from
            // the analysis date to today are compared with the threshold using strictly greater:
            // with 7 days, an analysis 8 days old warns and one 7 days old passes.
            if(CurrentAnalysisResultsHeader == null || MostRecentAnalysisThreshold == InvalidThreshold)
            {
                _panelMostRecentAnalysis.UpdateItemStatus(CheckListItemStatus.Unknown);
            }
            else if ((System.DateTime.Today - CurrentAnalysisResultsHeader.AnalysisStartTime.Date) > new TimeSpan(MostRecentAnalysisThreshold, 0, 0, 0))
            {
                _panelMostRecentAnalysis.UpdateItemStatus(CheckListItemStatus.Warning);
            }
            else
            {
                _panelMostRecentAnalysis.UpdateItemStatus(CheckListItemStatus.Check);
            }

            UpdateWarningCount();
        }

        /// <summary>
        /// Opens the full results for the analysis this row describes.
        /// </summary>
        private void _panelMostRecentAnalysis_DataLinkClicked()
        {
            MainForm.ShowAnalysisResult(instance, AnalysisFile, CurrentAnalysisResultsHeader);
        }

        private void _panelMostRecentAnalysis_ThresholdLinkClicked()
        {
            using (var dlg = new EditChecklistThresholdDialog())
            {
                // The dialog opens at the current value. Only OK applies the result, which the
                // setter saves on the server before redrawing the row.
                dlg.SetData(Properties.Resources.MostRecentAnalysisThresholdText, MostRecentAnalysisThreshold, 1, "days");
                if (dlg.ShowDialog(this) == DialogResult.OK)
                {
                    MostRecentAnalysisThreshold = dlg.Threshold;
                }
            }
        }

        /// <summary>
        /// Set by each refresh. The row text uses this value, while the status compares the
        /// header's own count, which a refresh sets to the same number.
        /// </summary>
        public int RecommendationCount
        {
            get { return _recommendationCount; }
            set
            {
                _recommendationCount = value;
                UpdateRecommendationPanel();
            }
        }

        private int RecommendationThreshold
        {
            get
            {
                if (_recommendationThreshold.HasValue)
                    return _recommendationThreshold.Value;
                return InvalidThreshold;
            }
            set
            {
                _recommendationThreshold = value;
                if (server != null && server.CheckListThreshold != null)
                {
                    server.CheckListThreshold.RecommendationThreshold = value;
                }
                UpdateRecommendationPanel();
            }
        }
        public string RecommendationThresholdStr
        {
            get
            {
                // -1 shows "n/a"; any other value, 0 included, shows as, for example, "5 recs".
                if (RecommendationThreshold == InvalidThreshold)
                    return RecommendationThresholdDefaultStr;
                else
                    return RecommendationThreshold == InvalidThreshold ? RecommendationThresholdDefaultStr : string.Format("{0} recs", RecommendationThreshold);
            }
        }

        private void UpdateRecommendationPanel()
        {
            _panelRecommendations.Description = string.Format(RecommendationText, RecommendationCount, RecommendationThresholdStr);
            // The count link starts at 23, where {0} sits, and spans the digits, so 12
            // recommendations gives a length of 2.
            _panelRecommendations.AddLink(23, RecommendationCount.ToString().Length, LinkType.Data);
            _panelRecommendations.AddLink(_panelRecommendations.Description.Length - RecommendationThresholdStr.Length,
                RecommendationThresholdStr.Length, LinkType.Threshold);

            // Warns only when the count exceeds the threshold: with a threshold of 5, 6 warns and
            // 5 passes, and a threshold of 0 warns on any recommendation.
            if(CurrentAnalysisResultsHeader == null || RecommendationThreshold == InvalidThreshold)
            {
                _panelRecommendations.UpdateItemStatus(CheckListItemStatus.Unknown);
            }
            else if (CurrentAnalysisResultsHeader.RecommendationCount > RecommendationThreshold)
            {
                _panelRecommendations.UpdateItemStatus(CheckListItemStatus.Warning);
            }
            else
            {
                _panelRecommendations.UpdateItemStatus(CheckListItemStatus.Check);
            }

            UpdateWarningCount();
        }

        private void _panelRecommendations_DataLinkClicked()
        {
            MainForm.ShowAnalysisResult(instance, AnalysisFile, CurrentAnalysisResultsHeader);
        }

        private void _panelRecommendations_ThresholdLinkClicked()
        {
            using (var dlg = new EditChecklistThresholdDialog())
            {
                // Opens the number dialog at the current threshold; OK saves the new value to the
                // server and redraws the row.
                dlg.SetData(Properties.Resources.RecommendationCountThresholdText, RecommendationThreshold, "recommendations");
                if (dlg.ShowDialog(this) == DialogResult.OK)
                {
                    RecommendationThreshold = dlg.Threshold;
                }
            }
        }

        public string PriorityCount
        {
            get
            {
                // Returns "did" only when the highest priority in the results is above the number
                // from PriorityThresholdF, and "did not" when no results are loaded.
                if (CurrentAnalysisResultsHeader == null)
                    return PriorityCountDefault;
                else
                    return CurrentAnalysisResultsHeader.HighestPriority > PriorityThresholdF ? PriorityCountPositive : PriorityCountDefault;
            }
        }
        private string PriorityThreshold
        {
            get
            {
                return _priorityThreshold;
            }
            set
            {
                // Redraws only the priority row; the name is also stored on the server's threshold
                // object.
                _priorityThreshold = value;
                if (server != null && server.CheckListThreshold != null)
                {
                    server.CheckListThreshold.PriorityThreshold = value;
                }
                UpdatePriorityPanel();
            }
        }
        public string PriorityThresholdStr
        {
            get
            {
                // Null or empty displays "n/a", which PriorityThresholdF then maps to 0.
                return String.IsNullOrEmpty(_priorityThreshold)
                           ? PriorityThresholdDefaultStr
                           : PriorityThreshold;
            }
        }
        private float PriorityThresholdF
        {
            get
            {
                // Matching ignores case: medium gives 13, high gives 27, and anything else,
                // including low and "n/a", gives 0. A highest priority of 20 therefore exceeds 13
                // under Medium but not 27 under High.
                if(String.Compare(PriorityThresholdStr, "medium", true) == 0)
                    return 13f;
                if (String.Compare(PriorityThresholdStr, "high", true) == 0)
                    return 27f;
                return 0;
            }
        }
        private void UpdatePriorityPanel()
        {
            _panelPriority.Description = string.Format(PriorityText, PriorityCount, PriorityThresholdStr);
            // The link start backs off the 25 characters after {1}. With "did" and "High" the text
            // is 55 characters, so the link starts at 55 - 4 - 25 = 26.
            _panelPriority.AddLink(_panelPriority.Description.Length - PriorityThresholdStr.Length - 25, PriorityThresholdStr.Length, LinkType.Threshold);

            // The row is Unknown without results or without a chosen priority, even if
            // PriorityCount says "did" against the 0 fallback.
            if (CurrentAnalysisResultsHeader == null || string.IsNullOrEmpty(PriorityThreshold))
            {
                _panelPriority.UpdateItemStatus(CheckListItemStatus.Unknown);
            }
            else if(String.Compare(PriorityCount, PriorityCountPositive) == 0)
            {
                _panelPriority.UpdateItemStatus(CheckListItemStatus.Warning);
            }
            else
            {
                _panelPriority.UpdateItemStatus(CheckListItemStatus.Check);
            }

            UpdateWarningCount();
        }

        private void _panelPriority_ThresholdLinkClicked()
        {
            // Index into the High/Medium/Low list; High (0) stays preselected for an empty or
            // unrecognised threshold.
            int currentIndex = 0;
            if (!string.IsNullOrEmpty(PriorityThreshold))
            {
                if (string.Compare(PriorityThreshold, "Medium", true) == 0)
                    currentIndex = 1;
                if (string.Compare(PriorityThreshold, "Low", true) == 0)
                    currentIndex = 2;
            }

            using (var dlg = new EditChecklistThresholdListDialog())
            {
                dlg.SetData(Properties.Resources.PriorityThresholdText, new[] {"High", "Medium", "Low"}, currentIndex);
                if (dlg.ShowDialog(this) == DialogResult.OK)
                {
                    // Stores the chosen list text unchanged, for example "Medium", which
                    // PriorityThresholdF matches without regard to case.
                    PriorityThreshold = dlg.Threshold;
                }
            }
        }

        public SQLdoctorAnalysisChecklist()
        {
            // The panels exist only after InitializeComponent, so the initial redraw must come
            // after it.
            InitializeComponent();
            InitializeComponent2();
        }
        private void InitializeComponent2()
        {
            // Draws all three rows before any results are loaded, so each starts Unknown with
            // "n/a" thresholds.
            UpdateMostRecentAnalysisPanel();
            UpdateRecommendationPanel();
            UpdatePriorityPanel();
        }

        private void RefreshAnalysisResults()
        {
            // Cleared first so that the warning count computed during the row updates is shown
            // rather than blanked.
            DataException = null;
            try
            {
                GetLatestAnalysisResultsHeader();
                if (CurrentAnalysisResultsHeader == null)
                {
                    // Setting the time and the count redraws those two rows; the priority row has
                    // no such setter, hence the explicit call below.
                    MostRecentAnalysisTime = MostRecentAnalysisTimeDefault;
                    RecommendationCount = RecommendationCountDefault;
                }
                else
                {
                    MostRecentAnalysisTime = CurrentAnalysisResultsHeader.AnalysisStartTime.ToShortDateString();
                    RecommendationCount = CurrentAnalysisResultsHeader.RecommendationCount;
                }
                UpdatePriorityPanel();
            }
            catch(Exception exc)
            {
                // Any failure, in loading or in redrawing, is kept for the header; rows that were
                // already redrawn keep their new state.
                DataException = exc;
            }

            if(DataException == null)
            {
                // On success the header is reset and expanded, which re-expands it even if the
                // user had collapsed it.
                ClearChecklistException();
            }
            else
            {
                SetChecklistException(DataException);
            }
        }

        public void RefreshData()
        {
            RefreshAnalysisResults();
        }

        private void GetLatestAnalysisResultsHeader()
        {
            // With no instance, nothing is loaded and both the path and the header are cleared.
            if (String.IsNullOrEmpty(instance))
            {
                AnalysisFile = null;
                CurrentAnalysisResultsHeader = null;
                return;
            }

            // Exceptions from finding or loading the file propagate to RefreshAnalysisResults,
            // which catches them.
            AnalysisFile = AnalysisResults.GetMostRecentResultsPath(Instance);

            AnalysisResults results = AnalysisResults.LoadFile(AnalysisFile);
            // A null load leaves no header, which every row treats as no analysis.
            CurrentAnalysisResultsHeader = results == null ? null : new AnalysisResultsHeader(results);
        }

        private void UpdateWarningCount()
        {
            // Counts rows in Warning status: an old analysis plus too many recommendations gives
            // "2 warnings", and none still shows "0 warnings". After an error the description is
            // left blank.
            if (DataException == null)
            {
                int warningCount = 0;
                if (_panelMostRecentAnalysis.CurrentStatus == CheckListItemStatus.Warning)
                    warningCount++;
                if (_panelRecommendations.CurrentStatus == CheckListItemStatus.Warning)
                    warningCount++;
                if (_panelPriority.CurrentStatus == CheckListItemStatus.Warning)
                    warningCount++;

                serverViewHeader1.HeaderDescriptionText = string.Format("{0} warnings", warningCount);
            }
            else
            {
                serverViewHeader1.HeaderDescriptionText = "";
            }
        }

        private void serverViewHeader1_HeaderClicked(object sender, EventArgs e)
        {
            // Without an error, the rows follow the header's Expanded state; with one, the click
            // shows the stored exception instead.
            if(DataException == null)
            {
                _panelMostRecentAnalysis.Visible = serverViewHeader1.Expanded;
                _panelRecommendations.Visible = serverViewHeader1.Expanded;
                _panelPriority.Visible = serverViewHeader1.Expanded;
            }
            else
            {
                Melretro.SQLdoctor.CommonGUI.Dialogs.ApplicationMessageBox.ShowError(this, "The following error occurred while collecting data.", DataException, false);
            }
        }

        private void SetChecklistException(Exception ex)
        {
            // Switches to the error look, then collapses the header and hides the rows, so only
            // the red line with a blank warning count shows.
            serverViewHeader1.HeaderImage = Melretro.SQLdoctor.StandardClient.Properties.Resources.warning_32;
            serverViewHeader1.HeaderText = "Exception collecting data (click for details)";
            serverViewHeader1.ForeColor = Color.Red;
            serverViewHeader1.HeaderDescriptionText = "";
            serverViewHeader1.Expanded = false;
            
            _panelMostRecentAnalysis.Visible = serverViewHeader1.Expanded;
            _panelRecommendations.Visible = serverViewHeader1.Expanded;
            _panelPriority.Visible = serverViewHeader1.Expanded;
        }
        private void ClearChecklistException()
        {
            // Restores the normal title, colour and expanded rows, then fills in the warning
            // count.
            serverViewHeader1.HeaderImage = Melretro.SQLdoctor.StandardClient.Properties.Resources.SQLdoctorStandard_32;
            serverViewHeader1.HeaderText = "SQL Doctor Analysis";
            serverViewHeader1.ForeColor = Color.FromArgb(111, 125, 149);
            serverViewHeader1.Expanded = true;

            _panelMostRecentAnalysis.Visible = serverViewHeader1.Expanded;
            _panelRecommendations.Visible = serverViewHeader1.Expanded;
            _panelPriority.Visible = serverViewHeader1.Expanded;

            UpdateWarningCount();
        }

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Releases the designer-created components before the base class cleanup.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.multiGradientPanel1 = new Melretro.SQLdoctor.CommonGUI.Controls.Panels.MultiGradientPanel();
            this._panelPriority = new CheckListItemPanel();
            this._panelRecommendations = new CheckListItemPanel();
            this._panelMostRecentAnalysis = new CheckListItemPanel();
            this.serverViewHeader1 = new Melretro.SQLdoctor.StandardClient.Controls.ServerExplorer.ServerViewHeader();
            this.SuspendLayout();
            // 
            // multiGradientPanel1
            // 
            this.multiGradientPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.multiGradientPanel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.multiGradientPanel1.GradientColors = new System.Drawing.Color[] {
        System.Drawing.Color.FromArgb(((int)(((byte)(221)))), ((int)(((byte)(226)))), ((int)(((byte)(236))))),
        System.Drawing.Color.FromArgb(((int)(((byte)(221)))), ((int)(((byte)(226)))), ((int)(((byte)(236))))),
        System.Drawing.Color.White};
            this.multiGradientPanel1.Location = new System.Drawing.Point(0, 239);
            this.multiGradientPanel1.Margin = new System.Windows.Forms.Padding(3, 6, 3, 3);
            this.multiGradientPanel1.Name = "multiGradientPanel1";
            this.multiGradientPanel1.Rotation = 0F;
            this.multiGradientPanel1.Size = new System.Drawing.Size(700, 1);
            this.multiGradientPanel1.TabIndex = 26;
            // 
            // _panelPriority
            // 
            this._panelPriority.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._panelPriority.Description = "Last Analysis {0} produce high priority recommendations";
            this._panelPriority.Dock = System.Windows.Forms.DockStyle.Top;
            this._panelPriority.ItemName = "Priority";
            this._panelPriority.Location = new System.Drawing.Point(0, 76);
            this._panelPriority.Name = "_panelPriority";
            this._panelPriority.Size = new System.Drawing.Size(700, 22);
            this._panelPriority.TabIndex = 6;
            this._panelPriority.ThresholdLinkClicked += new CheckListItemPanel.LinkClickedHandler(this._panelPriority_ThresholdLinkClicked);
            // 
            // _panelRecommendations
            // 
            this._panelRecommendations.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._panelRecommendations.Description = RecommendationText;
            this._panelRecommendations.Dock = System.Windows.Forms.DockStyle.Top;
            this._panelRecommendations.ItemName = "Recommendations";
            this._panelRecommendations.Location = new System.Drawing.Point(0, 54);
            this._panelRecommendations.Name = "_panelRecommendations";
            this._panelRecommendations.Size = new System.Drawing.Size(700, 22);
            this._panelRecommendations.TabIndex = 5;
            this._panelRecommendations.DataLinkClicked += new CheckListItemPanel.LinkClickedHandler(this._panelRecommendations_DataLinkClicked);
            this._panelRecommendations.ThresholdLinkClicked += new CheckListItemPanel.LinkClickedHandler(this._panelRecommendations_ThresholdLinkClicked);
            // 
            // _panelMostRecentAnalysis
            // 
            this._panelMostRecentAnalysis.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._panelMostRecentAnalysis.Description = MostRecentAnalysisText;
            this._panelMostRecentAnalysis.Dock = System.Windows.Forms.DockStyle.Top;
            this._panelMostRecentAnalysis.ItemName = "Most Recent Analysis";
            this._panelMostRecentAnalysis.Location = new System.Drawing.Point(0, 32);
            this._panelMostRecentAnalysis.Name = "_panelMostRecentAnalysis";
            this._panelMostRecentAnalysis.Size = new System.Drawing.Size(700, 22);
            this._panelMostRecentAnalysis.TabIndex = 4;
            this._panelMostRecentAnalysis.DataLinkClicked += new CheckListItemPanel.LinkClickedHandler(this._panelMostRecentAnalysis_DataLinkClicked);
            this._panelMostRecentAnalysis.ThresholdLinkClicked += new CheckListItemPanel.LinkClickedHandler(this._panelMostRecentAnalysis_ThresholdLinkClicked);
            // 
            // serverViewHeader1
            // 
            this.serverViewHeader1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.serverViewHeader1.Dock = System.Windows.Forms.DockStyle.Top;
            this.serverViewHeader1.Expandable = true;
            this.serverViewHeader1.Expanded = true;
            this.serverViewHeader1.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
            this.serverViewHeader1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(111)))), ((int)(((byte)(125)))), ((int)(((byte)(149))))); 
            this.serverViewHeader1.HeaderDescriptionText = "";
            this.serverViewHeader1.HeaderImage = Melretro.SQLdoctor.StandardClient.Properties.Resources.SQLdoctorStandard_32;
            this.serverViewHeader1.HeaderImageScaleSize = new System.Drawing.Size(24, 24);
            this.serverViewHeader1.HeaderPadding = new System.Windows.Forms.Padding(2);
            this.serverViewHeader1.HeaderText = "SQL Doctor Analysis";
            this.serverViewHeader1.Loading = false;
            this.serverViewHeader1.Location = new System.Drawing.Point(0, 0);
            this.serverViewHeader1.Margin = new System.Windows.Forms.Padding(0);
            this.serverViewHeader1.MinimumSize = new System.Drawing.Size(48, 0);
            this.serverViewHeader1.Name = "serverViewHeader1";
            this.serverViewHeader1.ShowBorder = false;
            this.serverViewHeader1.Size = new System.Drawing.Size(700, 32);
            this.serverViewHeader1.TabIndex = 7;
            this.serverViewHeader1.HeaderClicked += new System.EventHandler(this.serverViewHeader1_HeaderClicked);
            // 
            // SQLdoctorAnalysisChecklist
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.multiGradientPanel1);
            this.Controls.Add(this._panelPriority);
            this.Controls.Add(this._panelRecommendations);
            this.Controls.Add(this._panelMostRecentAnalysis);
            this.Controls.Add(this.serverViewHeader1);
            this.Name = "SQLdoctorAnalysisChecklist";
            this.Size = new System.Drawing.Size(700, 240);
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// The three checklist rows. Each is rewritten by its own Update...Panel method, and their
        /// CurrentStatus values feed UpdateWarningCount.
        /// </summary>
        private CheckListItemPanel _panelMostRecentAnalysis;
        private CheckListItemPanel _panelRecommendations;
        private CheckListItemPanel _panelPriority;
        private SQLdoctor.CommonGUI.Controls.Panels.MultiGradientPanel multiGradientPanel1;
        /// <summary>
        /// Shows the title and the warning count, or the error line after a failed refresh; its
        /// click handler toggles the rows.
        /// </summary>
        private Melretro.SQLdoctor.StandardClient.Controls.ServerExplorer.ServerViewHeader serverViewHeader1;
    }
}
