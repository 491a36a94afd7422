namespace Melretro.SQLdoctor.StandardClient.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "14.0.0.0")]
    internal sealed class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0, 0")]
        public global::System.Drawing.Point MainFormLocation {
            get {
                return ((global::System.Drawing.Point)(this["MainFormLocation"]));
            }
            set {
                this["MainFormLocation"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("810, 630")]
        public global::System.Drawing.Size MainFormSize {
            get {
                return ((global::System.Drawing.Size)(this["MainFormSize"]));
            }
            set {
                this["MainFormSize"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("99")]
        public int MainFormState {
            get {
                return ((int)(this["MainFormState"]));
            }
            set {
                this["MainFormState"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("5")]
        public int DefaultWorkloadCollectorRuntimeMinutes {
            get {
                return ((int)(this["DefaultWorkloadCollectorRuntimeMinutes"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("5")]
        public int DefaultSqlCollectorRuntimeMinutes {
            get {
                return ((int)(this["DefaultSqlCollectorRuntimeMinutes"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool ShowRankingValues {
            get {
                return ((bool)(this["ShowRankingValues"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("315")]
        public int DeadlockViewSplitterDistance {
            get {
                return ((int)(this["DeadlockViewSplitterDistance"]));
            }
            set {
                this["DeadlockViewSplitterDistance"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool DeadlockViewDetailsPanelExpanded {
            get {
                return ((bool)(this["DeadlockViewDetailsPanelExpanded"]));
            }
            set {
                this["DeadlockViewDetailsPanelExpanded"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1.0.0.0")]
        public string ProductInstallNagVersion {
            get {
                return ((string)(this["ProductInstallNagVersion"]));
            }
            set {
                this["ProductInstallNagVersion"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1.0.0.0")]
        public string ProductDonwloadNagVersion {
            get {
                return ((string)(this["ProductDonwloadNagVersion"]));
            }
            set {
                this["ProductDonwloadNagVersion"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1.0.0.0")]
        public string ProductInstallReadyVersion {
            get {
                return ((string)(this["ProductInstallReadyVersion"]));
            }
            set {
                this["ProductInstallReadyVersion"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("http://downloads.vendor.example/sqltoolbox/productmetadata.xml")]
        public string ProductUpdateMetadataLocation {
            get {
                return ((string)(this["ProductUpdateMetadataLocation"]));
            }
            set {
                this["ProductUpdateMetadataLocation"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("SQL Doctor")]
        public string ProductUpdateProductName {
            get {
                return ((string)(this["ProductUpdateProductName"]));
            }
            set {
                this["ProductUpdateProductName"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool AllowGenerationOfTestRecommendations {
            get {
                return ((bool)(this["AllowGenerationOfTestRecommendations"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool MonitorDisplaySettings {
            get {
                return ((bool)(this["MonitorDisplaySettings"]));
            }
            set {
                this["MonitorDisplaySettings"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool AllowSwapBatchEditInGUI {
            get {
                return ((bool)(this["AllowSwapBatchEditInGUI"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string ApplicationVersion {
            get {
                return ((string)(this["ApplicationVersion"]));
            }
            set {
                this["ApplicationVersion"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("45")]
        public string CPU_HighAvgLoadPercentage {
            get {
                return ((string)(this["CPU_HighAvgLoadPercentage"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1.5")]
        public string CPU_HighAvgQueueLength {
            get {
                return ((string)(this["CPU_HighAvgQueueLength"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("2")]
        public string CPU_MaxCPUWhenMaxDopZero {
            get {
                return ((string)(this["CPU_MaxCPUWhenMaxDopZero"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0.5")]
        public string CPU_MaxDopPerCPU {
            get {
                return ((string)(this["CPU_MaxDopPerCPU"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("20")]
        public string CPU_MaxEncryptedIOPercent {
            get {
                return ((string)(this["CPU_MaxEncryptedIOPercent"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("25000")]
        public string CPU_ContextSwitchesPerSecond {
            get {
                return ((string)(this["CPU_ContextSwitchesPerSecond"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("5")]
        public string OLEContext {
            get {
                return ((string)(this["OLEContext"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("10")]
        public string IO_HighPagesPerSecond {
            get {
                return ((string)(this["IO_HighPagesPerSecond"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0.3")]
        public string IO_HighPercentDiskTime {
            get {
                return ((string)(this["IO_HighPercentDiskTime"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0.05")]
        public string IO_HighSplitIOToDiskTransfersPercentage {
            get {
                return ((string)(this["IO_HighSplitIOToDiskTransfersPercentage"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0.3")]
        public string IO_HighIOWaitsPercentOfTotal {
            get {
                return ((string)(this["IO_HighIOWaitsPercentOfTotal"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("65536")]
        public string IO_MinVolumeBlockSize {
            get {
                return ((string)(this["IO_MinVolumeBlockSize"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0.0035")]
        public string IO_DiskSecPerTransTimesPctDiskTime {
            get {
                return ((string)(this["IO_DiskSecPerTransTimesPctDiskTime"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("8")]
        public string CPU_AvgPrivilegedTimePercent {
            get {
                return ((string)(this["CPU_AvgPrivilegedTimePercent"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("400")]
        public string CPU_MaxSqlThreadCount {
            get {
                return ((string)(this["CPU_MaxSqlThreadCount"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("2")]
        public string IO_HighDiskQueueLength {
            get {
                return ((string)(this["IO_HighDiskQueueLength"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("3.5")]
        public string CPU_ActivityPerSecDenominator {
            get {
                return ((string)(this["CPU_ActivityPerSecDenominator"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("2500")]
        public string CPU_ActivityPerSecAdjustment {
            get {
                return ((string)(this["CPU_ActivityPerSecAdjustment"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1.5")]
        public string CPU_HighPercentInterruptTime {
            get {
                return ((string)(this["CPU_HighPercentInterruptTime"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0.75")]
        public string Net_HighStatementsWithNoCountPercent {
            get {
                return ((string)(this["Net_HighStatementsWithNoCountPercent"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("30")]
        public string Net_MinUptimeInMinutesForNetworkUtilization {
            get {
                return ((string)(this["Net_MinUptimeInMinutesForNetworkUtilization"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0.7")]
        public string Net_MinSqlServerNetworkUtilizationPercent {
            get {
                return ((string)(this["Net_MinSqlServerNetworkUtilizationPercent"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0.5")]
        public string Net_MaxAvgQueueLength {
            get {
                return ((string)(this["Net_MaxAvgQueueLength"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0.03")]
        public string Net_HighRetranSegmentsPercent {
            get {
                return ((string)(this["Net_HighRetranSegmentsPercent"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public string IO_HighTempDbMetadataWaits {
            get {
                return ((string)(this["IO_HighTempDbMetadataWaits"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("74")]
        public string CPU_LightweightPoolingMinProcessorTimePercent {
            get {
                return ((string)(this["CPU_LightweightPoolingMinProcessorTimePercent"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("4")]
        public string CPU_LightweightPoolingMinProcessorCount {
            get {
                return ((string)(this["CPU_LightweightPoolingMinProcessorCount"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1.5")]
        public string IO_HighProcessorQueueLengthPerProcessor {
            get {
                return ((string)(this["IO_HighProcessorQueueLengthPerProcessor"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("45")]
        public string IO_HighSqlServerCPU {
            get {
                return ((string)(this["IO_HighSqlServerCPU"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("80")]
        public string IO_IOFillFactorThresholdMedium {
            get {
                return ((string)(this["IO_IOFillFactorThresholdMedium"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("65")]
        public string IO_IOFillFactorThresholdHigh {
            get {
                return ((string)(this["IO_IOFillFactorThresholdHigh"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("95")]
        public string Mem_Pressure_BufferCacheHitRatio {
            get {
                return ((string)(this["Mem_Pressure_BufferCacheHitRatio"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("300")]
        public string Mem_Pressure_PageLife {
            get {
                return ((string)(this["Mem_Pressure_PageLife"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("10")]
        public string Mem_Pressure_MemoryGrantsPending {
            get {
                return ((string)(this["Mem_Pressure_MemoryGrantsPending"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("20")]
        public string Mem_MinMemory_PagesPerSec {
            get {
                return ((string)(this["Mem_MinMemory_PagesPerSec"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public string Mem_DefaultFillFactorEqual {
            get {
                return ((string)(this["Mem_DefaultFillFactorEqual"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("95")]
        public string Mem_DefaultFillFactorOver {
            get {
                return ((string)(this["Mem_DefaultFillFactorOver"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("20")]
        public string Mem_PageSplitsLow {
            get {
                return ((string)(this["Mem_PageSplitsLow"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("75")]
        public string Mem_DefaultFillFactorLow {
            get {
                return ((string)(this["Mem_DefaultFillFactorLow"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0.05")]
        public string Mem_HighPageSplitsToAllocationRatio {
            get {
                return ((string)(this["Mem_HighPageSplitsToAllocationRatio"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("150")]
        public string Mem_MaxUserConnections {
            get {
                return ((string)(this["Mem_MaxUserConnections"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("20")]
        public string Mem_HighAdhocCacheSizeMB {
            get {
                return ((string)(this["Mem_HighAdhocCacheSizeMB"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("10")]
        public string Mem_HighPageFaultsPerSec {
            get {
                return ((string)(this["Mem_HighPageFaultsPerSec"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("80")]
        public string Mem_CPUForPageCompression {
            get {
                return ((string)(this["Mem_CPUForPageCompression"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public string BP_SelectStarAbuseIncludeTempTables {
            get {
                return ((string)(this["BP_SelectStarAbuseIncludeTempTables"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public string Trace1_Continuous {
            get {
                return ((string)(this["Trace1_Continuous"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("10")]
        public string Trace1_MinQueryTime {
            get {
                return ((string)(this["Trace1_MinQueryTime"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public string Trace1_MaxQueryTime {
            get {
                return ((string)(this["Trace1_MaxQueryTime"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        public string Trace1_SampleInterval {
            get {
                return ((string)(this["Trace1_SampleInterval"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public string Trace2_Enabled {
            get {
                return ((string)(this["Trace2_Enabled"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public string Trace2_Continuous {
            get {
                return ((string)(this["Trace2_Continuous"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("500")]
        public string Trace2_MinQueryTime {
            get {
                return ((string)(this["Trace2_MinQueryTime"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public string Trace2_MaxQueryTime {
            get {
                return ((string)(this["Trace2_MaxQueryTime"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        public string Trace2_SampleInterval {
            get {
                return ((string)(this["Trace2_SampleInterval"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("5000")]
        public string Max_RankedRecommendations {
            get {
                return ((string)(this["Max_RankedRecommendations"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public string Max_RecommendationsPerAnalyzer {
            get {
                return ((string)(this["Max_RecommendationsPerAnalyzer"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("5")]
        public string DefaultSqlCommandTimeoutInMinutes {
            get {
                return ((string)(this["DefaultSqlCommandTimeoutInMinutes"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("10")]
        public string EnumWMICommandTimeoutInMinutes {
            get {
                return ((string)(this["EnumWMICommandTimeoutInMinutes"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("4.5")]
        public string Max_TableUpdatesPerSecForMissingIndexRecommendation {
            get {
                return ((string)(this["Max_TableUpdatesPerSecForMissingIndexRecommendation"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("30000")]
        public string Min_DMVMissingIndexImpact {
            get {
                return ((string)(this["Min_DMVMissingIndexImpact"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("400")]
        public string Max_RecommendationsPerType {
            get {
                return ((string)(this["Max_RecommendationsPerType"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("40000")]
        public string Max_UniqueTraceBuckets {
            get {
                return ((string)(this["Max_UniqueTraceBuckets"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("25")]
        public string Cache_TSQL_MinSizeInMB {
            get {
                return ((string)(this["Cache_TSQL_MinSizeInMB"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("2048")]
        public string Cache_TSQL_MaxSizeInMB {
            get {
                return ((string)(this["Cache_TSQL_MaxSizeInMB"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("25")]
        public string Cache_TSQL_GrowSizeInMB {
            get {
                return ((string)(this["Cache_TSQL_GrowSizeInMB"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("25")]
        public string Cache_Plan_MinSizeInMB {
            get {
                return ((string)(this["Cache_Plan_MinSizeInMB"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("2048")]
        public string Cache_Plan_MaxSizeInMB {
            get {
                return ((string)(this["Cache_Plan_MaxSizeInMB"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("25")]
        public string Cache_Plan_GrowSizeInMB {
            get {
                return ((string)(this["Cache_Plan_GrowSizeInMB"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public string UseTSQLHashing {
            get {
                return ((string)(this["UseTSQLHashing"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public string DumpDataBuckets {
            get {
                return ((string)(this["DumpDataBuckets"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("14")]
        public string DaysSinceLastCheckDB {
            get {
                return ((string)(this["DaysSinceLastCheckDB"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        public string DaysSinceLastBackup {
            get {
                return ((string)(this["DaysSinceLastBackup"]));
            }
        }
    }
}
