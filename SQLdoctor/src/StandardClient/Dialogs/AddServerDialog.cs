/*
 * Collects a SQL Server instance name, an authentication mode, workload flags and optional cloud
 * provider details, then builds a SqlConnectionInfo from them. When the form loads, a background
 * worker searches for local instances. While it runs, the server list shows placeholder entries;
 * the first opening after it finishes rebuilds the list from its results, and picking the browse
 * placeholder opens a separate browser dialog. The Add button validates the input, tests the
 * connection in a child dialog, and stores the WMI settings that test reports before closing with
 * OK. The advanced link edits the same two WMI fields through another dialog, and
 * GetConnectionInfo reads the controls and those fields at the moment it is called.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Security.Principal;
using Melretro.PrescriptiveAnalytics.PrescriptiveAnalyzer.Common.Helpers;
using Melretro.SQLdoctor.CommonGUI.Dialogs;
using Melretro.PrescriptiveAnalytics.PrescriptiveAnalyzer.Common.Configuration;
using Melretro.SQLdoctor.Common;

namespace Melretro.SQLdoctor.StandardClient.Dialogs
{
    /// <summary>
    /// Every form and control event reaches its handler here only through a subscription made in
    /// InitializeComponent, so renaming or removing a handler also means changing that wiring.
    /// </summary>
    public class AddServerDialog : Form
    {
        /// <summary>
        /// Placeholder list entries whose ToString supplies the shown text; they are removed
        /// whenever the list closes, so they never stay as the chosen server.
        /// </summary>
        private class BrowseForMore
        {
            public override string ToString() { return "<Browse for more...>"; }
        }
        /// <summary>
        /// Listed only while the search worker is busy; picking it just clears the selection when
        /// the list closes.
        /// </summary>
        private class LoadingLocalServers
        {
            public override string ToString() { return "<Loading local instances...>"; }
        }

        /// <summary>
        /// Instances found by the worker, or null before the search finishes or after it fails;
        /// Load starts a search only while this is null.
        /// </summary>
        List<string> _localServers;
        /// <summary>
        /// Set when a search completes and cleared by the next DropDown that rebuilds the list, so
        /// the rebuild happens once per finished search.
        /// </summary>
        bool _refreshServers;
        /// <summary>
        /// Remote WMI is on until the WMI options dialog or a connection test turns it off.
        /// </summary>
        private bool _useRemoteWmi = true;
        /// <summary>
        /// WMI settings from a connection test or the options dialog; null means none are chosen,
        /// and GetConnectionInfo then attaches none.
        /// </summary>
        private WmiConnectionInfo _wmiConnectionInfo;
        private BrowseForMore _browse = new BrowseForMore();
        private LoadingLocalServers _loadingLocal = new LoadingLocalServers();

        #region Windows Form Designer generated code
        private System.ComponentModel.IContainer components;

        private Melretro.SQLdoctor.CommonGUI.Controls.Panels.GradientPanelWithoutBorder panelHeader;
        private Melretro.SQLdoctor.CommonGUI.Controls.Panels.MultiGradientPanel multiGradientPanel1;
        private PictureBox pictureHeader;
        private Label lblSQLie;
        private Label label1;
        private Label lblEtched;
        private Button btnAdd;
        private Button btnCancel;
        private Label lblServerName;
        private Label lblAuthType;
        private ComboBox comboServerName;
        private ComboBox comboAuthentication;
        private Label lblUsername;
        private TextBox txtUsername;
        private TextBox txtPassword;
        private Label lblPassword;
        /// <summary>
        /// RunWorkerCompleted is raised on the thread that called RunWorkerAsync, which is the UI
        /// thread here because Load starts it, so the completion handler may use controls.
        /// </summary>
        private System.ComponentModel.BackgroundWorker workerLoadServers;
        private CheckBox chk_Production;
        private CheckBox chk_OLTP;
        private CheckBox chk_Cloud;
        /// <summary>
        /// Both radio buttons are added straight to the form, so checking one unchecks the other;
        /// they start disabled until the cloud box enables them.
        /// </summary>
        private RadioButton rb_AWS;
        private RadioButton rb_Azure;
        private LinkLabel lblAdvancedConnection;
        /// <summary>
        /// The key label and box, like the secret key pair, start hidden and are shown only while
        /// AWS is checked.
        /// </summary>
        private Label lblAccessKey;
        private TextBox txtAccessKey;
        private TextBox txtSecretKey;
        private Label lblSecretKey;

        /// <summary>
        /// These flags read the checkboxes directly, so they stay valid after the dialog closes,
        /// until it is disposed.
        /// </summary>
        public bool Production
        {
            get { return chk_Production.Checked; }
        }

        public bool OLTP
        {
            get { return chk_OLTP.Checked; }
        }

         /// <summary>
         /// Checking the box makes its handler select AWS, so a checked cloud box means AWS until
         /// Azure is picked.
         /// </summary>
         public bool Cloud
        {
            get { return chk_Cloud.Checked; }
        }

         /// <summary>
         /// Read by GetConnectionInfo and ValidateInput; turning the cloud box off also clears this
         /// through the box's handler.
         /// </summary>
         public bool Amazon
         {
             get { return rb_AWS.Checked; }
         }

         public bool Azure
         {
             get { return rb_Azure.Checked; }
         }

        #endregion

        #region Constructors and destructor
        /// <summary>
        /// Only builds the controls; the authentication default and the instance search wait for
        /// Load.
        /// </summary>
        public AddServerDialog()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The designer pattern releases components only on an explicit dispose, not when
            // called from a finalizer.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        /// <summary>
        /// Builds a new object on every call from the current controls and the two WMI fields, so a
        /// call before a connection test and one after it can carry different WMI settings.
        /// </summary>
        internal SqlConnectionInfo GetConnectionInfo()
        {
            SqlConnectionInfo connInfo;
            // An empty password gives a connection built from the server name alone. Validation
            // rejects an empty password under SQL Server authentication, so this only happens with
            // Windows authentication.
            if (!String.IsNullOrEmpty(txtPassword.Text))
            {
                // The server name is trimmed here, so spaces typed around it are not part of the
                // connection.
                connInfo = new SqlConnectionInfo(comboServerName.Text.Trim(), txtUsername.Text, txtPassword.Text);
            }
            else
            {
                connInfo = new SqlConnectionInfo(comboServerName.Text.Trim());
            }

            // Both cloud flags are reset first, so only the radio button that is checked now sets
            // one.
            connInfo.UseRemoteWmi = _useRemoteWmi;
            connInfo.IsAmazon = false;
            connInfo.IsAzure = false;

            if (Amazon)
            {
                // The keys are copied only for AWS; under Azure or without cloud they keep the
                // values the new object starts with.
                connInfo.AccessKey = txtAccessKey.Text;
                connInfo.SecretKey = txtSecretKey.Text;
                connInfo.IsAmazon = true;
            }

            if (Azure)
            {
                connInfo.IsAzure = true;
            }

            // WMI settings are attached only when remote WMI is on and settings have been chosen.
            if (connInfo.UseRemoteWmi && _wmiConnectionInfo != null)
            {
                connInfo.WmiConnectionInfo = _wmiConnectionInfo.Clone();
            }

            return connInfo;
        }

        /// <summary>
        /// An exception thrown by the search is caught by the worker and handed to
        /// RunWorkerCompleted as e.Error instead of reaching the UI thread.
        /// </summary>
        private void workerLoadServers_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            // Runs on a worker thread, so it must not touch any control.
            e.Result = new List<string>(SQLHelper.GetLocalServerInstances());
        }

        private void workerLoadServers_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            // The search can finish after the dialog has been closed, so no control may be touched
            // then.
            if (IsDisposed)
            {
                return;
            }

            // A failed search or a null result leaves the list without local instances; the
            // refresh in DropDown checks for that. Result rethrows a failed search's error.
            _localServers = e.Error == null ? e.Result as List<string> : null;
            // Set even after a failure, so the next opening still rebuilds the list, which removes
            // the loading placeholder and adds the browse entry back.
            _refreshServers = true;

            if (comboServerName.DroppedDown)
            {
                // Closing and reopening the open list raises DropDown again, so the newly loaded
                // instances replace the loading placeholder while the user is still looking at the
                // list.
                comboServerName.DroppedDown = false;
                comboServerName.DroppedDown = true;
            }
        }

        /// <summary>
        /// Runs once, when the form is first shown.
        /// </summary>
        private void AddServerDialog_Load(object sender, EventArgs e)
        {
            // DesignMode is true only while the form is hosted in the forms designer, where the
            // account lookup and the search are skipped.
            if (!this.DesignMode)
            {
                // Selecting the first item raises SelectedIndexChanged, which fills in the current
                // Windows account.
                comboAuthentication.SelectedIndex = 0;

                // Starts the local instance search only once; IsBusy is checked because
                // RunWorkerAsync throws while the worker is already running.
                if (_localServers == null && workerLoadServers != null && !workerLoadServers.IsBusy)
                {
                   
                    workerLoadServers.RunWorkerAsync();

                }
            }
         }

        private bool IsWindowsAuthentication()
        {
            // The text must match the first authentication item exactly, apart from case; renaming
            // that item changes which mode counts as Windows authentication.
            return 0 == string.Compare(comboAuthentication.Text, "Windows Authentication", true);
        }

        private void comboAuthentication_SelectedIndexChanged(object sender, EventArgs e)
        {
                // Under Windows authentication the fields are locked and show the current Windows
                // account. The password is cleared in both modes.
                txtPassword.Enabled = txtUsername.Enabled = !IsWindowsAuthentication();

                if (!txtUsername.Enabled)
                {
                    txtPassword.Text = string.Empty;
                    txtUsername.Text = WindowsIdentity.GetCurrent().Name;
                }
                else
                {
                    txtPassword.Text = string.Empty;
                    txtUsername.Text = string.Empty;
                }
        }

        /// <summary>
        /// Add is also the AcceptButton, so Enter runs this handler too. The form closes with OK
        /// only on the success path below; a failed validation or a cancelled test leaves it open.
        /// </summary>
        private void btnAdd_Click(object sender, EventArgs e)
        {
            if (!ValidateInput())
            {
                return;
            }

            using (TestConnectionDialog dlgTestConnection = new TestConnectionDialog())
            {
                // The test dialog receives a fresh connection object, and its ConnectionInfo is
                // read back after the test to pick up the WMI fields the test ended with.
                dlgTestConnection.ConnectionInfo = GetConnectionInfo();
                dlgTestConnection.CloudInstance = Cloud;
                dlgTestConnection.AWS = Amazon;
                dlgTestConnection.MicrosoftAzure = Azure;
                // The keys are passed even when AWS is off; they then hold whatever the hidden
                // boxes contain.
                dlgTestConnection.AccessKey = txtAccessKey.Text;
                dlgTestConnection.SecretKey = txtSecretKey.Text;

                // The dialog closes only after a successful test, and it keeps the WMI settings
                // the test ended with.
                if (DialogResult.OK == dlgTestConnection.ShowDialog(this))
                {
                    // A Linux server gets no WMI settings, and remote WMI is turned off for it.
                    if( ! dlgTestConnection.IsLinux )
                    {
                    _wmiConnectionInfo = dlgTestConnection.ConnectionInfo.WmiConnectionInfo;
                    _useRemoteWmi = dlgTestConnection.ConnectionInfo.UseRemoteWmi;

                    } else {
                        _wmiConnectionInfo = null;
                        _useRemoteWmi = false;
                    }

                    // OK is set before Close so that ShowDialog returns OK instead of Cancel.
                    DialogResult = DialogResult.OK;
                    Close();
                }
            }
        }

        /// <summary>
        /// Runs the checks in order and stops at the first failure, showing one message and moving
        /// focus to the field at fault for most checks. Passing can also change the cloud controls,
        /// as the non-cloud branch shows.
        /// </summary>
        private bool ValidateInput()
        {
            if (string.IsNullOrEmpty(comboServerName.Text))
            {
                ApplicationMessageBox.ShowError(this, "A server name must be entered.");
                comboServerName.Focus();
                return false;
            }

            // The duplicate check comes before the authentication checks, so a duplicate server is
            // reported first even when other fields are also missing.
            if (CommonSettings.Default.ServerExists(comboServerName.Text))
            {
                ApplicationMessageBox.ShowError(this, "The entered server has already been added.\n\nPlease enter a new server to add.");
                comboServerName.Focus();
                return false;
            }

            // Only SQL Server authentication needs both fields; under Windows authentication they
            // are disabled and the password has been cleared.
            if (!IsWindowsAuthentication())
            {
                if (string.IsNullOrEmpty(txtUsername.Text))
                {
                    ApplicationMessageBox.ShowError(this, "A user name must be entered when SQL Server Authentication is used.");
                    txtUsername.Focus();
                    return false;
                }

                if (string.IsNullOrEmpty(txtPassword.Text))
                {
                    ApplicationMessageBox.ShowError(this, "A password must be entered when SQL Server Authentication is used.");
                    txtPassword.Focus();
                    return false;
                }
            }

            // Example: with cloud on, Azure chosen and the name Server1, the Azure host check
            // fails and no key fields are asked for.
            if (Cloud)
            {
                if (Amazon)
                {
                    // The host test is a case-insensitive substring match on the name as entered.
                    if (!comboServerName.Text.ToLower().Contains("rds.amazonaws.com"))
                    {
                        ApplicationMessageBox.ShowError(this, "Please enter valid Amazon RDS SQL Server instance name.");
                        return false;
                    }
                    if (String.IsNullOrEmpty(txtAccessKey.Text))
                    {
                        ApplicationMessageBox.ShowError(this, "An Access Key must be entered in order to Analyze Amazon RDS SQL Server.");
                        txtAccessKey.Focus();
                        return false;
                    }
                    if (String.IsNullOrEmpty(txtSecretKey.Text))
                    {
                        ApplicationMessageBox.ShowError(this, "A Secret Key must be entered in order to Analyze Amazon RDS SQL Server.");
                        txtSecretKey.Focus();
                        return false;
                    }
                }

                // Azure needs only the host check; unlike AWS, it asks for no keys here.
                if (Azure)
                {
                    if (!comboServerName.Text.ToLower().Contains("database.windows.net"))
                    {
                        ApplicationMessageBox.ShowError(this, "Please enter valid Microsoft SQL Azure Server instance name.");
                        return false;
                    }
                }
            }
            else
            {
                //If Cloud instance is false and user has still entered valid server names
                //set cloud instance true and return
                if (comboServerName.Text.ToLower().Contains("rds.amazonaws.com"))
                {
                    // Setting the cloud box first lets its handler select AWS; checking Azure
                    // afterwards clears AWS, because both radio buttons share the form as their
                    // container.
                    chk_Cloud.Checked = true; rb_AWS.Checked = true; 
                }
                else if (comboServerName.Text.ToLower().Contains("database.windows.net"))
                {
                    // The same order as the AWS case: the cloud box handler first checks AWS, then
                    // checking Azure replaces it.
                    chk_Cloud.Checked = true; rb_Azure.Checked = true;
                }
                else
                {
                    chk_Cloud.Checked = false; rb_Azure.Checked = false; rb_AWS.Checked = false;
                }
            }
                return true;
        }

        private void comboServerName_SelectedValueChanged(object sender, EventArgs e)
        {
            // do nothing
        }

        /// <summary>
        /// Runs each time the list opens. The list is rebuilt at most once per finished search, and
        /// the placeholders are added again on every opening because DropDownClosed removes them.
        /// </summary>
        private void comboServerName_DropDown(object sender, EventArgs e)
        {
            // While the search runs, the loading entry goes above the browse entry, so either one
            // can be picked.
            if (workerLoadServers.IsBusy)
            {
                // Each placeholder is a single instance and is found by reference, so it is never
                // added twice.
                if (!comboServerName.Items.Contains(_loadingLocal))
                {
                    comboServerName.Items.Add(_loadingLocal);
                }

                if (!comboServerName.Items.Contains(_browse))
                {
                    comboServerName.Items.Add(_browse);
                }
            }
            else
            {
                if (_refreshServers)
                {
                    string prevText = string.Empty;
                    // Text the user typed without picking an entry is kept, and then the first
                    // instance is not auto-selected over it.
                    if (comboServerName.SelectedItem == null)
                    {
                        prevText = comboServerName.Text;
                    }

                    // Clearing also removes both placeholder entries, so the browse entry is added
                    // back below.
                    comboServerName.Items.Clear();

                    if (_localServers != null)
                    {
                        foreach (string s in _localServers)
                        {
                            comboServerName.Items.Add(s);
                        }
                    }

                    // Example: with two instances found and nothing typed, the list becomes those
                    // two instances plus the browse entry, and the first instance is selected.
                    if (string.IsNullOrEmpty(prevText) && comboServerName.Items.Count > 0)
                    {
                        comboServerName.SelectedIndex = 0;
                    }
                    // The list is rebuilt once after the search; later openings keep the entries
                    // browsed for and the one chosen.
                    _refreshServers = false;
                }

                if (!comboServerName.Items.Contains(_browse))
                {
                    comboServerName.Items.Add(_browse);
                }
            }
        }

        /// <summary>
        /// Placeholders exist only while the list is open; real entries, including ones added from
        /// the browser, stay in the list.
        /// </summary>
        private void comboServerName_DropDownClosed(object sender, EventArgs e)
        {
            // Capture the selection before the placeholders are removed, because removing the
            // selected item clears SelectedItem and the checks below would no longer see which
            // entry was picked.
            object item = comboServerName.SelectedItem;

            if (comboServerName.Items.Contains(_browse))
            {
                comboServerName.Items.Remove(_browse);
            }

            if (comboServerName.Items.Contains(_loadingLocal))
            {
                comboServerName.Items.Remove(_loadingLocal);
            }

            if (item is LoadingLocalServers)
            {
                // Picking the loading entry selects nothing; the user can open the list again once
                // the search has ended.
                comboServerName.SelectedItem = null;
            }
            else if (item is BrowseForMore)
            {
                comboServerName.SelectedItem = null;
                // The browser dialog opens modally only after the drop-down list has closed.
                using (SqlServerBrowserDialog dlgBrowse = new SqlServerBrowserDialog(true))
                {
                    if (DialogResult.OK == dlgBrowse.ShowDialog(this)
                        && !string.IsNullOrEmpty(dlgBrowse.SelectedInstance)
                        )
                    {
                        // An instance that is already listed is not added again, but the box text
                        // is still set to it.
                        if (!comboServerName.Items.Contains(dlgBrowse.SelectedInstance))
                        {
                            comboServerName.Items.Add(dlgBrowse.SelectedInstance);
                        }
                        comboServerName.Text = dlgBrowse.SelectedInstance;
                    }
                }
            }
        }

        private void chk_Production_CheckedChanged(object sender, EventArgs e)
        {
        }

        private void chk_OLTP_CheckedChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Turning cloud on always defaults to AWS and disables the advanced WMI settings. Turning
        /// it off clears both providers.
        /// </summary>
        private void chk_Cloud_CheckedChanged(object sender, EventArgs e)
        {
            if (chk_Cloud.Checked == true)
            {
                rb_AWS.Enabled = true;
                rb_Azure.Enabled = true;
                rb_AWS.Checked = true;
                lblAdvancedConnection.Enabled = false;
            }
            else
            {
                rb_AWS.Enabled = false;
                rb_Azure.Enabled = false;
                rb_AWS.Checked = false;
                rb_Azure.Checked = false;
                lblAdvancedConnection.Enabled = true;
            }

        }

        private void rb_Azure_CheckedChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// The key fields apply only to AWS. Choosing Azure clears AWS, which also raises this
        /// handler and hides them.
        /// </summary>
        private void rb_AWS_CheckedChanged(object sender, EventArgs e)
        {
            if (rb_AWS.Checked == true)
            {
                lblAccessKey.Visible = true;
                txtAccessKey.Visible = true;
                lblSecretKey.Visible = true;
                txtSecretKey.Visible = true;
            }
            else
            {
                lblAccessKey.Visible = false;
                txtAccessKey.Visible = false;
                lblSecretKey.Visible = false;
                txtSecretKey.Visible = false;
            }
        }

        /// <summary>
        /// F1 and the caption help button both open the same topic.
        /// </summary>
        private void AddServerDialog_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            ShowHelp();
        }

        private void AddServerDialog_HelpButtonClicked(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Cancelling stops the standard help cursor, so the help topic opens directly instead.
            e.Cancel = true;
            ShowHelp();
        }

        private void ShowHelp()
        {
            HelpTopics.ShowHelpTopic(HelpTopics.AddServer);
        }

        private void lblAdvancedConnection_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // The same validation, with its cloud side effects, runs before the WMI options open
            // on the current connection details.
            if (!ValidateInput())
            {
                return;
            }

            // The options dialog starts from a fresh connection object, so cancelling it leaves
            // both WMI fields unchanged.
            using (WmiOptionsDialog dlg = new WmiOptionsDialog(GetConnectionInfo()))
            {
                if (DialogResult.OK == dlg.ShowDialog(this))
                {
                    SqlConnectionInfo connInfo = dlg.GetConnectionInfo();

                    // A null result restores the defaults: remote WMI on and no custom WMI
                    // settings.
                    if (connInfo == null)
                    {
                        this._useRemoteWmi = true;
                        this._wmiConnectionInfo = null;
                    }
                    else
                    {
                        // These values stay until the next options change or a successful test
                        // overwrites them.
                        this._useRemoteWmi = connInfo.UseRemoteWmi;
                        this._wmiConnectionInfo = connInfo.WmiConnectionInfo;
                    }
                }
            }
        }

        #region Form Designer
        /// <summary>
        /// Creates every control, sets its layout and wires the event handlers. Layout is suspended
        /// while the controls are added and resumed at the end, so the form is laid out once.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblEtched = new Label();
            this.btnAdd = new Button();
            this.btnCancel = new Button();
            this.lblServerName = new Label();
            this.lblAuthType = new Label();
            this.comboServerName = new ComboBox();
            this.comboAuthentication = new ComboBox();
            this.lblUsername = new Label();
            this.txtUsername = new TextBox();
            this.txtPassword = new TextBox();
            this.lblPassword = new Label();
            this.workerLoadServers = new System.ComponentModel.BackgroundWorker();
            this.multiGradientPanel1 = new Melretro.SQLdoctor.CommonGUI.Controls.Panels.MultiGradientPanel();
            this.panelHeader = new Melretro.SQLdoctor.CommonGUI.Controls.Panels.GradientPanelWithoutBorder();
            this.label1 = new Label();
            this.lblSQLie = new Label();
            this.pictureHeader = new System.Windows.Forms.PictureBox();
            this.chk_Production = new System.Windows.Forms.CheckBox();
            this.chk_OLTP = new System.Windows.Forms.CheckBox();
            this.chk_Cloud = new System.Windows.Forms.CheckBox();
            this.rb_AWS = new System.Windows.Forms.RadioButton();
            this.rb_Azure = new System.Windows.Forms.RadioButton();
            this.lblAdvancedConnection = new System.Windows.Forms.LinkLabel();
            this.lblAccessKey = new System.Windows.Forms.Label();
            this.txtAccessKey = new System.Windows.Forms.TextBox();
            this.lblSecretKey = new System.Windows.Forms.Label();
            this.txtSecretKey = new System.Windows.Forms.TextBox();
            this.panelHeader.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureHeader)).BeginInit();
            this.SuspendLayout();
            // 
            // lblEtched
            // 
            this.lblEtched.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.lblEtched.BorderStyle = BorderStyle.Fixed3D;
            this.lblEtched.Location = new System.Drawing.Point(12, 360);
            this.lblEtched.Name = "lblEtched";
            this.lblEtched.Size = new System.Drawing.Size(419, 2);
            this.lblEtched.TabIndex = 2;
            // 
            // btnAdd
            // 
            this.btnAdd.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnAdd.Location = new System.Drawing.Point(275, 372);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(75, 23);
            this.btnAdd.TabIndex = 12;
            this.btnAdd.Text = "&Add";
            this.btnAdd.UseVisualStyleBackColor = true;
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(356, 372);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 13;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // lblServerName
            // 
            this.lblServerName.AutoSize = true;
            this.lblServerName.Location = new System.Drawing.Point(12, 76);
            this.lblServerName.Name = "lblServerName";
            this.lblServerName.Size = new System.Drawing.Size(70, 13);
            this.lblServerName.TabIndex = 5;
            this.lblServerName.Text = "Server name:";
            // 
            // lblAuthType
            // 
            this.lblAuthType.AutoSize = true;
            this.lblAuthType.Location = new System.Drawing.Point(12, 216);
            this.lblAuthType.Name = "label2";
            this.lblAuthType.Size = new System.Drawing.Size(78, 13);
            this.lblAuthType.TabIndex = 6;
            this.lblAuthType.Text = "Authentication:";
            // 
            // comboServerName
            // 
            this.comboServerName.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.comboServerName.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
            this.comboServerName.FormattingEnabled = true;
            this.comboServerName.Location = new System.Drawing.Point(118, 73);
            this.comboServerName.Name = "comboServerName";
            this.comboServerName.Size = new System.Drawing.Size(313, 21);
            this.comboServerName.TabIndex = 0;
            this.comboServerName.SelectedValueChanged += new System.EventHandler(this.comboServerName_SelectedValueChanged);
            this.comboServerName.DropDownClosed += new System.EventHandler(this.comboServerName_DropDownClosed);
            this.comboServerName.DropDown += new System.EventHandler(this.comboServerName_DropDown);
            // 
            // comboAuthentication
            // 
            this.comboAuthentication.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.comboAuthentication.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboAuthentication.FormattingEnabled = true;
            this.comboAuthentication.Items.AddRange(new object[] {
            "Windows Authentication",
            "SQL Server Authentication"});
            this.comboAuthentication.Location = new System.Drawing.Point(118, 214);
            this.comboAuthentication.Name = "comboAuthentication";
            this.comboAuthentication.Size = new System.Drawing.Size(313, 21);
            this.comboAuthentication.TabIndex = 6;
            this.comboAuthentication.SelectedIndexChanged += new System.EventHandler(this.comboAuthentication_SelectedIndexChanged);
            // 
            // lblUsername
            // 
            this.lblUsername.AutoSize = true;
            this.lblUsername.Location = new System.Drawing.Point(29, 240);
            this.lblUsername.Name = "lblUsername";
            this.lblUsername.Size = new System.Drawing.Size(61, 13);
            this.lblUsername.TabIndex = 9;
            this.lblUsername.Text = "User name:";
            // 
            // txtUsername
            // 
            this.txtUsername.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.txtUsername.Location = new System.Drawing.Point(154, 240);
            this.txtUsername.Name = "txtUsername";
            this.txtUsername.Size = new System.Drawing.Size(277, 20);
            this.txtUsername.TabIndex = 7;
            // 
            // txtPassword
            // 
            this.txtPassword.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.txtPassword.Location = new System.Drawing.Point(154, 265);
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.Size = new System.Drawing.Size(277, 20);
            this.txtPassword.TabIndex = 8;
            this.txtPassword.UseSystemPasswordChar = true;
            // 
            // lblPassword
            // 
            this.lblPassword.AutoSize = true;
            this.lblPassword.Location = new System.Drawing.Point(29, 265);
            this.lblPassword.Name = "lblPassword";
            this.lblPassword.Size = new System.Drawing.Size(56, 13);
            this.lblPassword.TabIndex = 12;
            this.lblPassword.Text = "Password:";
            // 
            // lblAccessKey
            // 
            this.lblAccessKey.AutoSize = true;
            this.lblAccessKey.Location = new System.Drawing.Point(29, 290);
            this.lblAccessKey.Name = "lblAccessKey";
            this.lblAccessKey.Size = new System.Drawing.Size(61, 13);
            this.lblAccessKey.TabIndex = 9;
            this.lblAccessKey.Text = "Access Key:";
            this.lblAccessKey.Visible = false;
            // 
            // txtAccessKey
            // 
            this.txtAccessKey.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.txtAccessKey.Location = new System.Drawing.Point(154, 290);
            this.txtAccessKey.Name = "txtAccessKey";
            this.txtAccessKey.Size = new System.Drawing.Size(277, 20);
            this.txtAccessKey.Visible = false;
            this.txtAccessKey.TabIndex = 9;
            // 
            // workerLoadServers
            // 
            this.workerLoadServers.DoWork += new System.ComponentModel.DoWorkEventHandler(this.workerLoadServers_DoWork);
            this.workerLoadServers.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.workerLoadServers_RunWorkerCompleted);
            //
            //  Secret Key Label
            //
            this.lblSecretKey.AutoSize = true;
            this.lblSecretKey.Location = new System.Drawing.Point(29, 315);
            this.lblSecretKey.Name = "lblSecretKey";
            this.lblSecretKey.Size = new System.Drawing.Size(61, 13);
            this.lblSecretKey.TabIndex = 9;
            this.lblSecretKey.Text = "Secret Key:";
            this.lblSecretKey.Visible = false;
            //
            // txtSecretKey
            //
            this.txtSecretKey.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.txtSecretKey.Location = new System.Drawing.Point(154, 315);
            this.txtSecretKey.Name = "txtSecretKey";
            this.txtSecretKey.Size = new System.Drawing.Size(277, 20);
            this.txtSecretKey.Visible = false;
            this.txtSecretKey.TabIndex = 10;
            this.txtSecretKey.UseSystemPasswordChar = true;
            // 
            // multiGradientPanel1
            // 
            this.multiGradientPanel1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.multiGradientPanel1.BackColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.multiGradientPanel1.GradientColors = new System.Drawing.Color[] {
        System.Drawing.Color.FromArgb(((int)(((byte)(221)))), ((int)(((byte)(226)))), ((int)(((byte)(236))))),
        System.Drawing.Color.FromArgb(((int)(((byte)(221)))), ((int)(((byte)(226)))), ((int)(((byte)(236))))),
        System.Drawing.Color.White};
            this.multiGradientPanel1.Location = new System.Drawing.Point(0, 59);
            this.multiGradientPanel1.Name = "multiGradientPanel1";
            this.multiGradientPanel1.Rotation = 0F;
            this.multiGradientPanel1.Size = new System.Drawing.Size(443, 3);
            this.multiGradientPanel1.TabIndex = 1;
            // 
            // panelHeader
            // 
            this.panelHeader.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.panelHeader.BackColor = System.Drawing.Color.White;
            this.panelHeader.Controls.Add(this.label1);
            this.panelHeader.Controls.Add(this.lblSQLie);
            this.panelHeader.Controls.Add(this.pictureHeader);
            this.panelHeader.GradientColor = System.Drawing.Color.White;
            this.panelHeader.Location = new System.Drawing.Point(0, 0);
            this.panelHeader.Name = "panelHeader";
            this.panelHeader.Rotation = 225F;
            this.panelHeader.Size = new System.Drawing.Size(443, 59);
            this.panelHeader.TabIndex = 0;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.Font = new System.Drawing.Font("Arial", 20.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(75)))), ((int)(((byte)(108)))), ((int)(((byte)(153)))));
            this.label1.Location = new System.Drawing.Point(60, 19);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(161, 32);
            this.label1.TabIndex = 3;
            this.label1.Text = "Add Server";
            // 
            // lblSQLie
            // 
            this.lblSQLie.AutoSize = true;
            this.lblSQLie.BackColor = System.Drawing.Color.Transparent;
            this.lblSQLie.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSQLie.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(75)))), ((int)(((byte)(108)))), ((int)(((byte)(153)))));
            this.lblSQLie.Location = new System.Drawing.Point(60, 5);
            this.lblSQLie.Name = "lblSQLie";
            this.lblSQLie.Size = new System.Drawing.Size(89, 14);
            this.lblSQLie.TabIndex = 2;
            this.lblSQLie.Text = "MELRETRO SQL Doctor";
            // 
            // pictureHeader
            // 
            this.pictureHeader.BackColor = System.Drawing.Color.Transparent;
            this.pictureHeader.Image = global::Melretro.SQLdoctor.StandardClient.Properties.Resources.server_add_48;
            this.pictureHeader.Location = new System.Drawing.Point(6, 5);
            this.pictureHeader.Name = "pictureHeader";
            this.pictureHeader.Size = new System.Drawing.Size(48, 48);
            this.pictureHeader.TabIndex = 0;
            this.pictureHeader.TabStop = false;
            // 
            // chk_Production
            // 
            this.chk_Production.AutoSize = true;
            this.chk_Production.Location = new System.Drawing.Point(118, 100);
            this.chk_Production.Name = "chkProduction";
            this.chk_Production.Size = new System.Drawing.Size(111, 17);
            this.chk_Production.TabIndex = 1;
            this.chk_Production.Text = "Production Server";
            this.chk_Production.UseVisualStyleBackColor = true;
            this.chk_Production.CheckedChanged += new System.EventHandler(this.chk_Production_CheckedChanged);
            // 
            // chk_OLTP
            // 
            this.chk_OLTP.AutoSize = true;
            this.chk_OLTP.Location = new System.Drawing.Point(118, 123);
            this.chk_OLTP.Name = "chkOLTP";
            this.chk_OLTP.Size = new System.Drawing.Size(207, 17);
            this.chk_OLTP.TabIndex = 2;
            this.chk_OLTP.Text = "Online Transaction Processing (OLTP)";
            this.chk_OLTP.UseVisualStyleBackColor = true;
            this.chk_OLTP.CheckedChanged += new System.EventHandler(this.chk_OLTP_CheckedChanged);
            // 
            // chk_Cloud
            // 
            this.chk_Cloud.AutoSize = true;
            this.chk_Cloud.Location = new System.Drawing.Point(118, 146);
            this.chk_Cloud.Name = "chkCloud";
            this.chk_Cloud.Size = new System.Drawing.Size(111, 17);
            this.chk_Cloud.TabIndex = 3;
            this.chk_Cloud.Text = "Cloud Instance";
            this.chk_Cloud.UseVisualStyleBackColor = true;
            this.chk_Cloud.CheckedChanged += new System.EventHandler(this.chk_Cloud_CheckedChanged);
            // 
            // rb_AWS
            // 
            this.rb_AWS.AutoSize = true;
            this.rb_AWS.Location = new System.Drawing.Point(132, 169);
            this.rb_AWS.Name = "rbAmazon";
            this.rb_AWS.Size = new System.Drawing.Size(111, 17);
            this.rb_AWS.TabIndex = 4;
            this.rb_AWS.Text = "Amazon RDS SQL Server";
            this.rb_AWS.UseVisualStyleBackColor = true;
            this.rb_AWS.Enabled = false;
            this.rb_AWS.Checked = false;
            this.rb_AWS.CheckedChanged += new System.EventHandler(this.rb_AWS_CheckedChanged);
            // 
            // rb_Azure
            // 
            this.rb_Azure.AutoSize = true;
            this.rb_Azure.Location = new System.Drawing.Point(132, 191);
            this.rb_Azure.Name = "rbAzure";
            this.rb_Azure.Size = new System.Drawing.Size(111, 17);
            this.rb_Azure.TabIndex = 5;
            this.rb_Azure.Text = "Microsoft Azure SQL Database";
            this.rb_Azure.Enabled = false;
            this.rb_Azure.Checked = false;
            this.rb_Azure.UseVisualStyleBackColor = true;
            this.rb_Azure.CheckedChanged += new System.EventHandler(this.rb_Azure_CheckedChanged);
            // 
            // lblAdvancedConnection
            // 
            this.lblAdvancedConnection.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.lblAdvancedConnection.AutoSize = true;
            this.lblAdvancedConnection.Location = new System.Drawing.Point(12, 377);
            this.lblAdvancedConnection.Name = "lblAdvancedConnection";
            this.lblAdvancedConnection.Size = new System.Drawing.Size(154, 13);
            this.lblAdvancedConnection.TabIndex = 11;
            this.lblAdvancedConnection.TabStop = true;
            this.lblAdvancedConnection.Text = "Advanced Connection Settings";
            this.lblAdvancedConnection.LinkClicked += new LinkLabelLinkClickedEventHandler(this.lblAdvancedConnection_LinkClicked);
            // 
            // AddServerDialog
            // 
            this.AcceptButton = this.btnAdd;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(443, 407);
            this.Controls.Add(this.lblAdvancedConnection);
            this.Controls.Add(this.chk_OLTP);
            this.Controls.Add(this.chk_Production);
            this.Controls.Add(this.chk_Cloud);
            this.Controls.Add(this.rb_AWS);
            this.Controls.Add(this.rb_Azure);
            this.Controls.Add(this.lblPassword);
            this.Controls.Add(this.txtPassword);
            this.Controls.Add(this.txtUsername);
            this.Controls.Add(this.lblUsername);
            this.Controls.Add(this.comboAuthentication);
            this.Controls.Add(this.comboServerName);
            this.Controls.Add(this.lblAuthType);
            this.Controls.Add(this.lblServerName);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnAdd);
            this.Controls.Add(this.lblEtched);
            this.Controls.Add(this.multiGradientPanel1);
            this.Controls.Add(this.panelHeader);
            this.Controls.Add(this.lblAccessKey);
            this.Controls.Add(this.lblSecretKey);
            this.Controls.Add(this.txtAccessKey);
            this.Controls.Add(this.txtSecretKey);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.HelpButton = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AddServerDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Add Server";
            this.Load += new System.EventHandler(this.AddServerDialog_Load);
            this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.AddServerDialog_HelpButtonClicked);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.AddServerDialog_HelpRequested);
            this.panelHeader.ResumeLayout(false);
            this.panelHeader.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureHeader)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
