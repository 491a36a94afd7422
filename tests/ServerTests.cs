/*
 * Exercises the main window's startup and the add and remove server flows, using the Gui helper to
 * find controls, read private fields by name and answer dialogs as they open. OpenMainForm is the
 * shared entry point: it shows the form and polls until the server tree has finished loading.
 * FillAddServer returns a handler that Gui.Run applies when an AddServerDialog appears. Settings
 * are checked both in CommonSettings.Default and by loading the saved settings file. A test that
 * adds localhost removes it in finally, since another test expects no servers to be configured.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Melretro.SQLdoctor.Common;
using Melretro.SQLdoctor.Common.License;
using Melretro.SQLdoctor.Common.Persistence;
using Melretro.SQLdoctor.StandardClient;
using Melretro.SQLdoctor.StandardClient.Controls;
using Melretro.SQLdoctor.StandardClient.Controls.Content;
using Melretro.SQLdoctor.StandardClient.Controls.ServerTreeNodes;
using Melretro.SQLdoctor.StandardClient.Dialogs;
using Xunit;

namespace Melretro.SQLdoctor.Tests
{
    /// <summary>
    /// The start, and adding and removing servers, through MainForm and its server tree, against the SQL Server
    /// stand-in.
    /// </summary>
    public class ServerTests
    {
        /// <summary>
        /// Password for the local sa login, shared with the other test classes.
        /// </summary>
        public const string Password = "Doctor#2026";

        /// <summary>Opens the main window, and waits for its tree to load the configured servers.</summary>
        internal static MainForm OpenMainForm(out ServerTree tree)
        {
            var form = new MainForm(LicenseManager.GetLicenseInfo(false));
            form.Show();
            ServerTree found = tree = Gui.Find<ServerTree>(form);
            // Waits until the tree's worker is idle and either the add-server banner or the tree
            // view is shown; found is a separate copy because a lambda cannot capture an out
            // parameter.
            Assert.True(Gui.WaitFor(() => !Gui.Field<System.ComponentModel.BackgroundWorker>(found, "worker").IsBusy
                                          && (Gui.Find<AddServerBanner>(found).Visible || Gui.Find<TreeView>(found).Visible)));
            return form;
        }

        internal static IEnumerable<string> TreeServers(ServerTree tree)
        {
            // Takes the ServerNode children of each top-level node, so servers are found one level
            // below the roots, and only the first TreeView in the tree is searched.
            return Gui.All(tree).OfType<TreeView>().First().Nodes.Cast<TreeNode>()
                      .SelectMany(r => r.Nodes.OfType<ServerNode>()).Select(n => n.GetInstanceName());
        }

        /// <summary>Fills the Add Server dialog and presses Add.</summary>
        internal static Gui.Handler FillAddServer(string server, string user, string password)
        {
            return Gui.On<AddServerDialog>(d =>
            {
                // Controls are reached through their private field names, so renaming a designer
                // field breaks these tests.
                Gui.Field<ComboBox>(d, "comboServerName").Text = server;
                Gui.Field<CheckBox>(d, "chk_Production").Checked = true;
                // Authentication choice at index 1 is the one used together with the user name and
                // password set below.
                Gui.Field<ComboBox>(d, "comboAuthentication").SelectedIndex = 1;
                Gui.Field<TextBox>(d, "txtUsername").Text = user;
                Gui.Field<TextBox>(d, "txtPassword").Text = password;
                Gui.Field<Button>(d, "btnAdd").PerformClick();
            });
        }

        [Fact]
        public void StartsWithTheAddServerBannerAndTheWelcomeView()
        {
            Gui.Run(() =>
            {
                ServerTree tree;
                using (MainForm form = OpenMainForm(out tree))
                {
                    Assert.True(Gui.Find<AddServerBanner>(tree).Visible);
                    Assert.True(Gui.Find<WelcomeView>(form).Visible);
                    // The window title must begin with the application's product name.
                    Assert.StartsWith(Application.ProductName, form.Text);
                }
            });
        }

        [Fact]
        public void AddedServerIsSavedAndThereAfterARestart()
        {
            // Collects the text of each analysis prompt that Gui.Press answered with No.
            var question = new List<string>();
            try
            {
                Gui.Run(() =>
                {
                    ServerTree tree;
                    using (OpenMainForm(out tree))
                        tree.AddServer();
                }, FillAddServer("localhost", "sa", Password), Gui.Press("No", "Would you like to perform an analysis of localhost?", question));

                // Exactly one analysis prompt must have appeared for the new server.
                Assert.Single(question);
                // Loading the settings file, not only the in-memory default, shows the server was
                // saved with the production flag set in the dialog.
                var saved = PersistenceManager.Load<CommonSettings>(CommonSettings.FileName).Servers.Single(s => s.InstanceName == "localhost");
                Assert.True(saved.IsProductionServer);
                Assert.False(saved.IsLinux);
                // A second, fresh MainForm has to load localhost from the saved settings into its
                // tree.
                Gui.Run(() =>
                {
                    ServerTree tree;
                    using (OpenMainForm(out tree))
                        Assert.Contains("localhost", TreeServers(tree));
                });
            }
            finally
            {
                // Runs even when an assertion fails, so localhost does not remain in the settings
                // used by later tests.
                CommonSettings.Default.RemoveServer("localhost");
            }
        }

        [Fact]
        public void RemoveServerDialogRemovesTheChosenServerFromTreeAndSettings()
        {
            CommonSettings.Default.AddServer(new Common.Configuration.ServerConfiguration(
                new PrescriptiveAnalytics.PrescriptiveAnalyzer.Common.Configuration.SqlConnectionInfo("127.0.0.1", "sa", Password)));
            bool told = false;
            Gui.Run(() =>
            {
                ServerTree tree;
                using (OpenMainForm(out tree))
                {
                    // told is only checked after Gui.Run returns, so the RemovedServers event has
                    // to fire during RemoveServer.
                    tree.RemovedServers += (s, e) => told = true;
                    // Opens RemoveServerDialog, which the handler passed to Gui.Run confirms by
                    // clicking its Remove button.
                    tree.RemoveServer("127.0.0.1");
                    Assert.DoesNotContain("127.0.0.1", TreeServers(tree));
                }
            }, Gui.On<RemoveServerDialog>(d => Gui.All(d).OfType<Button>().First(b => b.Text == "Remove").PerformClick()));

            Assert.True(told);
            // Removal must reach both the live settings and the saved file.
            Assert.False(CommonSettings.Default.ServerExists("127.0.0.1"));
            Assert.DoesNotContain(PersistenceManager.Load<CommonSettings>(CommonSettings.FileName).Servers, s => s.InstanceName == "127.0.0.1");
        }

        [Theory]
        [InlineData("", "sa", Password, "A server name must be entered.")]
        [InlineData("localhost", "sa", "wrong", "Login failed for user 'sa'.")]
        [InlineData("localhost", "reader", "Reader#2026", "you must connect as a member of the sysadmin role")]
        public void MistakesGetTheirMessageAndAddNothing(string server, string user, string password, string message)
        {
            // Collects each message box text that Gui.Press answered with OK.
            var seen = new List<string>();
            Gui.Run(() =>
            {
                ServerTree tree;
                using (OpenMainForm(out tree))
                    tree.AddServer();
            }, FillAddServer(server, user, password), Gui.Press("OK", message, seen),
               Gui.On<AddServerDialog>(d => d.Close()));

            // Exactly one error message with the expected text must appear; the last handler
            // closes the dialog that stays open after it, and no server may be saved.
            Assert.Single(seen);
            Assert.Empty(CommonSettings.Default.Servers);
        }
    }
}
