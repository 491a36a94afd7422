/*
 * Opens help for the client in one of two ways: ShowHelpTopic(string) builds a web page address
 * from a fixed base, a subfolder and a topic code, and hands it to the shell. ShowHelpTopicChm
 * opens a compiled help file stored beside the executable and shows a named page in it.
 * ShowHelpTopic(Control) searches a control tree for the first control that can show its own help.
 * The string constants are the topic codes and page names that callers pass in, and no state is
 * kept between calls.
 */
using System.Globalization;
using System.Windows.Forms;
using BBS.TracerX;
using System.Diagnostics;
using System.IO;

namespace Melretro.SQLdoctor.StandardClient
{
    internal static class HelpTopics
    {
        private static readonly Logger Log = Logger.GetLogger( "HelpTopics" );

        /// <summary>
        /// ShowHelpTopic(string) joins this base with one of the two subfolders below and then the
        /// topic. It uses the help-and-more subfolder when the topic equals HelpAndMore, ignoring
        /// case, and the other subfolder for every other topic.
        /// </summary>
        public const string MelretroWikiBaseURL = @"http://wiki.vendor.example";
        public const string MelretroWikiSubfolder = @"x";
        public const string MelretroWikiSubfolderForHelpAndMore = @"display";

        // SQLdoctor Wiki help codes.
        // To get these, click on help and then view the wiki page that opens in a browser. Select the part of the URL
        // address that looks like a random 6 character string.
        public const string EnterpriseHealth				= "x4DWAg";
		public const string SeeServerAnalyses				= "xIDWAg";     
		public const string ServerHealth					= "yIDWAg";     
		public const string RecommendationsList				= "xYDWAg";     
		public const string Sessions						= "zIDWAg";     
		public const string Waits							= "zYDWAg";     
		public const string QueryPlanStats					= "yoDWAg";     
		public const string ResolvePerformanceIssues		= "woDWAg";     
		public const string SelectAnalysisCategories		= "v4DWAg";     
		public const string SelectAnalysisDBApp				= "wIDWAg";     
		public const string ScheduleAnalysis				= "vIDWAg";     
		public const string BlockObjects					= "5YD-Ag";     
		public const string AnalysisStatus					= "wYDWAg";     
		public const string AddServer						= "t4DWAg";     
		public const string RemoveServer					= "u4DWAg";     
		public const string AnalysisHistory					= "w4DWAg";     
		public const string RecommendationDetails			= "0YDWAg";     
		public const string GeneralSettings					= "uIDWAg";     
		public const string BlockDatabases					= "uoDWAg";     
		public const string BlockRecommendations			= "uYDWAg";
		public const string WelcomePage						= "i4DWAg";
		public const string ConfigureSettingsPage			= "hYDWAg";
		/// <summary>
		/// This has the same code as AnalysisStatus, so both names open one page; HistoryPage below
		/// likewise repeats the code of AnalysisHistory.
		/// </summary>
		public const string AnalysisStatusPage				= "wYDWAg";
		public const string OLEAutomation					= "tIDWAg";
		public const string HistoryPage						= "w4DWAg";
		public const string ReleaseNotes					= "l4DWAg";
		public const string ShowMeTheProblem				= "zoDWAg";
		public const string OptimizeNow						= "z4DWAg";
		public const string DiagnoseQueries					= "xoDWAg";
		public const string UndoOptimizeNow					= "0IDWAg";
        public const string ManageLicense                   = "rYDWAg";
        public const string AnalysisWizardSelectCategories  = "v4DWAg";
        public const string AnalysisWizardFilters           = "wIDWAg";
        public const string QueryDetails                    = "y4DWAg";
        public const string ServerOverviewDefaults          = "vYDWAg";
		public const string AnalyzeServer				    = "voDWAg";
        /// <summary>
        /// These page names reuse the codes of AddServer, SelectAnalysisCategories,
        /// EnterpriseHealth and BlockObjects, and License repeats ManageLicense, so each pair opens
        /// the same page.
        /// </summary>
        public const string ConfigureConnectionPage         = @"t4DWAg";
        public const string UserInterviewPage               = @"v4DWAg";
        public const string AnalysisSummaryPage             = @"x4DWAg";
        public const string BlockObjectsDialog              = @"5YD-Ag";
        public const string License                         = "rYDWAg";
        

        /// <summary>
        /// In lowercase this equals the value ShowHelpTopic(string) checks for, so passing it
        /// selects the help-and-more subfolder.
        /// </summary>
        public const string HelpAndMore = @"SQLDoctor";
        /// <summary>
        /// The path is relative to the directory of the running executable; ShowHelpTopicChm
        /// combines the two.
        /// </summary>
        public const string HelpFileName = @"Documentation\SQLdoctor Help.chm";
        public const string HelpSubFolder = @"SQLdoctor/";

        /// <summary>
        /// These are page names inside the compiled help file for ShowHelpTopicChm, which places
        /// each one under HelpSubFolder.
        /// </summary>
        public const string DatabasesonServer = "Databases on Server.htm";
        public const string DatabaseRecommendations = "Database Recommendations.htm";
        public const string TablesonDatabase = "Tables on Database.htm";
        public const string TableRecommendations = "Table Recommendations.htm";
        public const string StoredProcRecommendations = "Stored Proc Recommendations.htm";
        public const string ActiveServerConnection = "Active Server Connection.htm";
        public const string FilterRecommendations = "Filter Recommendations.htm";
        public const string PerformanceBenchmark = "Performance Benchmark.htm";
        public const string ShowMeHowToFixThis = "Show me how to fix this.htm";
        public const string OptimizeStatus = "Optimize status.htm";


        /// <summary>
        /// Returns true when some control in the tree under c, including c itself, showed a topic,
        /// and false when none did or c is null.
        /// </summary>
        public static bool ShowHelpTopic(Control c)
        {
            return ShowHelpTopic(c, 0);
        }

        /// <summary>
        /// The search is depth-first: c is tried before its children, and children are tried in
        /// Controls order, so the first viewer whose ShowHelpTopic returns true wins. The depth
        /// check comes after c's own test, so controls down to six levels below the root are asked,
        /// but none deeper. A viewer that returns false does not stop the search of its children.
        /// </summary>
        private static bool ShowHelpTopic(Control c, int depth)
        {
            if (c == null) return false;
            IHelpTopicViewer ihtv = c as IHelpTopicViewer;
            if (ihtv != null && ihtv.ShowHelpTopic()) return true;
            if (depth > 5) return false;	//we shouldn't need to go deeper than this
            foreach (Control cx in c.Controls)
                if (ShowHelpTopic(cx, depth + 1))
                    return true;

            return false;
        }
 
        public static void ShowHelpTopic(string topic)
        {
            // A null or empty topic is logged but not rejected; it becomes empty. Path.Combine
            // with an empty second part returns the first, so the address ends at the subfolder.
            if( string.IsNullOrEmpty( topic ) )
            {
                Log.Error( "ShowHelpTopic was passed a null or empty string." );
                topic = string.Empty;
            }

            string url = "";

            // The comparison uses a fixed culture, so its result does not depend on the user's
            // locale.
            if( topic.ToLower( new CultureInfo( "en-US" ) ) == "sqldoctor" )
            {
                url = Path.Combine( MelretroWikiBaseURL, MelretroWikiSubfolderForHelpAndMore );
            }
            else
            {
                url = Path.Combine( MelretroWikiBaseURL, MelretroWikiSubfolder );
            }

            url = Path.Combine( url, topic );
            
            Log.Info( "Help Topic: ", url );
            // Process.Start opens the address with whatever the shell associates with it; failures
            // there are not caught in this method.
            Process.Start( url );
        }//ShowHelpTopic()

        public static void ShowHelpTopicChm(string topic)
        {
            // Unlike ShowHelpTopic(string), an empty topic ends this call without opening
            // anything.
            if( string.IsNullOrEmpty( topic ) )
            {
                Log.Error( "ShowHelpTopic was passed a null or empty string." );
                return;
            }//if
            
            Log.Info( "Showing help topic ", topic );
            // A new form that is never shown serves as the parent for both ShowHelp calls.
            Form helpForm = new Form();
            string chmFilePath = Path.Combine( Path.GetDirectoryName( Application.ExecutablePath ), HelpFileName );
            // The file first opens at its table of contents, then the second call moves to the
            // topic. For OptimizeStatus the page path is HelpSubFolder directly followed by
            // "Optimize status.htm", because Path.Combine adds no separator after a trailing
            // slash.
            System.Windows.Forms.Help.ShowHelp( helpForm, chmFilePath, HelpNavigator.TableOfContents );
            System.Windows.Forms.Help.ShowHelp( helpForm, chmFilePath, Path.Combine( HelpSubFolder, topic ) );
        }//ShowHelpTopicChm
    }
}
