/*
 * A Windows Forms control that stacks eleven collapsible ServerExplorerTab panels, each bound to
 * one RealTimeServerData kind and docked to the top. InitializeComponent gives every tab the same
 * header styling and starts it collapsed at 40 pixels tall. The tabs are added in reverse of their
 * on-screen order, so the first one added (System Information) sits lowest, at Y 400. Setting
 * EngineProvider stores the provider and pushes it to every tab, so all tabs share one provider.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Melretro.PrescriptiveAnalytics.PrescriptiveAnalyzer.Common.Services;

namespace Melretro.SQLdoctor.StandardClient.Controls.ServerExplorer
{
    /// <summary>
    /// Provides a collapsible tab for each of the real-time server data types.
    /// </summary>
    public class ServerExplorerControl : UserControl
    {
        #region Constructors

        /// <summary>
        /// Initializes a new <see cref="ServerExplorerControl"/>.
        /// </summary>
        public ServerExplorerControl()
        {
            InitializeComponent();
        }
        #endregion


        #region Methods
        /// <summary>
        /// Changes the engine of each of the tabs when the engine is changed.
        /// </summary>
        private void EngineChanged()
        {
            ServerExplorerTab tab = null;

            // Only direct children are visited, and the as-cast skips any child that is not a
            // ServerExplorerTab.
            foreach (Control tabControl in Controls)
            {
                tab = tabControl as ServerExplorerTab;

                if (tab != null)
                {
                    // A null provider is passed on too, which clears every tab's provider.
                    tab.EngineProvider = _engineProvider;
                }
            }
        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets this ServerExplorerControl's <see cref="IProvideRealTimeEngine"/> .
        /// </summary>
        public IProvideRealTimeEngine EngineProvider
        {
            get
            {
                return _engineProvider;
            }
            set
            {
                _engineProvider = value;
                // The field must be assigned first because EngineChanged reads it rather than the
                // incoming value.
                EngineChanged();
            }
        }
        /// <summary>
        /// Stays null until the property is set; the designer also starts each tab with a null
        /// provider.
        /// </summary>
        private IProvideRealTimeEngine _engineProvider = null;
        #endregion

        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Each tab gets its data kind, header text and expanded height in InitializeComponent.
        /// </summary>
        private ServerExplorerTab processesTab;
        private ServerExplorerTab tabNetworkCards;
        private ServerExplorerTab tabProcessors;
        private ServerExplorerTab tabPerfOSProcessors;
        private ServerExplorerTab tabPhysicalDiskPerformance;
        private ServerExplorerTab tabLogicalDiskPerformance;
        private ServerExplorerTab tabComputerSystem;
        private ServerExplorerTab tabDiskPartitions;
        private ServerExplorerTab tabMemoryPerformance;
        private ServerExplorerTab tabMemoryInformation;
        private ServerExplorerTab tabCPUCache;
        
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // Runs whether or not disposing is true, so the base control still releases its own
            // resources.
            base.Dispose(disposing);
        }

        /// <summary>
        /// Initializes the component.
        /// </summary>
        private void InitializeComponent()
        {
            this.tabComputerSystem = new Melretro.SQLdoctor.StandardClient.Controls.ServerExplorer.ServerExplorerTab();
            this.tabLogicalDiskPerformance = new Melretro.SQLdoctor.StandardClient.Controls.ServerExplorer.ServerExplorerTab();
            this.tabPhysicalDiskPerformance = new Melretro.SQLdoctor.StandardClient.Controls.ServerExplorer.ServerExplorerTab();
            this.tabProcessors = new Melretro.SQLdoctor.StandardClient.Controls.ServerExplorer.ServerExplorerTab();
            this.tabPerfOSProcessors = new Melretro.SQLdoctor.StandardClient.Controls.ServerExplorer.ServerExplorerTab();
            this.tabNetworkCards = new Melretro.SQLdoctor.StandardClient.Controls.ServerExplorer.ServerExplorerTab();
            this.processesTab = new Melretro.SQLdoctor.StandardClient.Controls.ServerExplorer.ServerExplorerTab();
            this.tabDiskPartitions = new Melretro.SQLdoctor.StandardClient.Controls.ServerExplorer.ServerExplorerTab();
            this.tabMemoryPerformance = new Melretro.SQLdoctor.StandardClient.Controls.ServerExplorer.ServerExplorerTab();
            this.tabMemoryInformation = new Melretro.SQLdoctor.StandardClient.Controls.ServerExplorer.ServerExplorerTab();
            this.tabCPUCache = new Melretro.SQLdoctor.StandardClient.Controls.ServerExplorer.ServerExplorerTab();
            this.SuspendLayout();
            // 
            // tabComputerSystem
            // 
            this.tabComputerSystem.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tabComputerSystem.Dock = System.Windows.Forms.DockStyle.Top;
            this.tabComputerSystem.EngineProvider = null;
            this.tabComputerSystem.Expandable = true;
            this.tabComputerSystem.Expanded = false;
            this.tabComputerSystem.ExpandedHeight = 320;
            this.tabComputerSystem.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tabComputerSystem.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(111)))), ((int)(((byte)(125)))), ((int)(((byte)(149)))));
            this.tabComputerSystem.HeaderHeight = 40;
            this.tabComputerSystem.HeaderImage = global::Melretro.SQLdoctor.StandardClient.Properties.Resources.server_32;
            this.tabComputerSystem.HeaderImageScaleSize = new System.Drawing.Size(28, 28);
            this.tabComputerSystem.HeaderPadding = new System.Windows.Forms.Padding(2);
            this.tabComputerSystem.HeaderText = "System Information";
            this.tabComputerSystem.Location = new System.Drawing.Point(0, 400);
            this.tabComputerSystem.Margin = new System.Windows.Forms.Padding(0);
            this.tabComputerSystem.MinimumSize = new System.Drawing.Size(48, 0);
            this.tabComputerSystem.Name = "tabComputerSystem";
            this.tabComputerSystem.RealTimeServerData = Melretro.PrescriptiveAnalytics.PrescriptiveAnalyzer.Common.Services.RealTimeServerData.ComputerSystem;
            this.tabComputerSystem.ShowBorder = true;
            this.tabComputerSystem.Size = new System.Drawing.Size(500, 40);
            this.tabComputerSystem.TabIndex = 6;
            // 
            // tabLogicalDiskPerformance
            // 
            this.tabLogicalDiskPerformance.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tabLogicalDiskPerformance.Dock = System.Windows.Forms.DockStyle.Top;
            this.tabLogicalDiskPerformance.EngineProvider = null;
            this.tabLogicalDiskPerformance.Expandable = true;
            this.tabLogicalDiskPerformance.Expanded = false;
            this.tabLogicalDiskPerformance.ExpandedHeight = 280;
            this.tabLogicalDiskPerformance.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tabLogicalDiskPerformance.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(111)))), ((int)(((byte)(125)))), ((int)(((byte)(149)))));
            this.tabLogicalDiskPerformance.HeaderHeight = 40;
            this.tabLogicalDiskPerformance.HeaderImage = global::Melretro.SQLdoctor.StandardClient.Properties.Resources.HardDrivePerformance_32;
            this.tabLogicalDiskPerformance.HeaderImageScaleSize = new System.Drawing.Size(28, 28);
            this.tabLogicalDiskPerformance.HeaderPadding = new System.Windows.Forms.Padding(2);
            this.tabLogicalDiskPerformance.HeaderText = "Logical Disk Performance";
            this.tabLogicalDiskPerformance.Location = new System.Drawing.Point(0, 320);
            this.tabLogicalDiskPerformance.Margin = new System.Windows.Forms.Padding(0);
            this.tabLogicalDiskPerformance.MinimumSize = new System.Drawing.Size(48, 0);
            this.tabLogicalDiskPerformance.Name = "tabLogicalDiskPerformance";
            this.tabLogicalDiskPerformance.RealTimeServerData = Melretro.PrescriptiveAnalytics.PrescriptiveAnalyzer.Common.Services.RealTimeServerData.LogicalDisk;
            this.tabLogicalDiskPerformance.ShowBorder = true;
            this.tabLogicalDiskPerformance.Size = new System.Drawing.Size(500, 40);
            this.tabLogicalDiskPerformance.TabIndex = 5;
            // 
            // tabPhysicalDiskPerformance
            // 
            this.tabPhysicalDiskPerformance.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tabPhysicalDiskPerformance.Dock = System.Windows.Forms.DockStyle.Top;
            this.tabPhysicalDiskPerformance.EngineProvider = null;
            this.tabPhysicalDiskPerformance.Expandable = true;
            this.tabPhysicalDiskPerformance.Expanded = false;
            this.tabPhysicalDiskPerformance.ExpandedHeight = 280;
            this.tabPhysicalDiskPerformance.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tabPhysicalDiskPerformance.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(111)))), ((int)(((byte)(125)))), ((int)(((byte)(149)))));
            this.tabPhysicalDiskPerformance.HeaderHeight = 40;
            this.tabPhysicalDiskPerformance.HeaderImage = global::Melretro.SQLdoctor.StandardClient.Properties.Resources.HardDrivePerformance_32;
            this.tabPhysicalDiskPerformance.HeaderImageScaleSize = new System.Drawing.Size(28, 28);
            this.tabPhysicalDiskPerformance.HeaderPadding = new System.Windows.Forms.Padding(2);
            this.tabPhysicalDiskPerformance.HeaderText = "Physical Disk Performance";
            this.tabPhysicalDiskPerformance.Location = new System.Drawing.Point(0, 280);
            this.tabPhysicalDiskPerformance.Margin = new System.Windows.Forms.Padding(0);
            this.tabPhysicalDiskPerformance.MinimumSize = new System.Drawing.Size(48, 0);
            this.tabPhysicalDiskPerformance.Name = "tabPhysicalDiskPerformance";
            this.tabPhysicalDiskPerformance.RealTimeServerData = Melretro.PrescriptiveAnalytics.PrescriptiveAnalyzer.Common.Services.RealTimeServerData.DiskDrive;
            this.tabPhysicalDiskPerformance.ShowBorder = true;
            this.tabPhysicalDiskPerformance.Size = new System.Drawing.Size(500, 40);
            this.tabPhysicalDiskPerformance.TabIndex = 4;
            // 
            // tabProcessors
            // 
            this.tabProcessors.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tabProcessors.Dock = System.Windows.Forms.DockStyle.Top;
            this.tabProcessors.EngineProvider = null;
            this.tabProcessors.Expandable = true;
            this.tabProcessors.Expanded = false;
            this.tabProcessors.ExpandedHeight = 280;
            this.tabProcessors.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tabProcessors.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(111)))), ((int)(((byte)(125)))), ((int)(((byte)(149)))));
            this.tabProcessors.HeaderHeight = 40;
            this.tabProcessors.HeaderImage = global::Melretro.SQLdoctor.StandardClient.Properties.Resources.ProcessorInformation_32;
            this.tabProcessors.HeaderImageScaleSize = new System.Drawing.Size(28, 28);
            this.tabProcessors.HeaderPadding = new System.Windows.Forms.Padding(2);
            this.tabProcessors.HeaderText = "Processor Information";
            this.tabProcessors.Location = new System.Drawing.Point(0, 120);
            this.tabProcessors.Margin = new System.Windows.Forms.Padding(0);
            this.tabProcessors.MinimumSize = new System.Drawing.Size(48, 0);
            this.tabProcessors.Name = "tabProcessors";
            this.tabProcessors.RealTimeServerData = Melretro.PrescriptiveAnalytics.PrescriptiveAnalyzer.Common.Services.RealTimeServerData.Processor;
            this.tabProcessors.ShowBorder = true;
            this.tabProcessors.Size = new System.Drawing.Size(500, 40);
            this.tabProcessors.TabIndex = 2;
            // 
            // tabPerfOSProcessors
            // 
            this.tabPerfOSProcessors.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tabPerfOSProcessors.Dock = System.Windows.Forms.DockStyle.Top;
            this.tabPerfOSProcessors.EngineProvider = null;
            this.tabPerfOSProcessors.Expandable = true;
            this.tabPerfOSProcessors.Expanded = false;
            this.tabPerfOSProcessors.ExpandedHeight = 280;
            this.tabPerfOSProcessors.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tabPerfOSProcessors.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(111)))), ((int)(((byte)(125)))), ((int)(((byte)(149)))));
            this.tabPerfOSProcessors.HeaderHeight = 40;
            this.tabPerfOSProcessors.HeaderImage = global::Melretro.SQLdoctor.StandardClient.Properties.Resources.ProcessorPerformance_32;
            this.tabPerfOSProcessors.HeaderImageScaleSize = new System.Drawing.Size(28, 28);
            this.tabPerfOSProcessors.HeaderPadding = new System.Windows.Forms.Padding(2);
            this.tabPerfOSProcessors.HeaderText = "Processor Performance";
            this.tabPerfOSProcessors.Location = new System.Drawing.Point(0, 80);
            this.tabPerfOSProcessors.Margin = new System.Windows.Forms.Padding(0);
            this.tabPerfOSProcessors.MinimumSize = new System.Drawing.Size(48, 0);
            this.tabPerfOSProcessors.Name = "tabPerfOSProcessors";
            this.tabPerfOSProcessors.RealTimeServerData = Melretro.PrescriptiveAnalytics.PrescriptiveAnalyzer.Common.Services.RealTimeServerData.PerfRawDataPerfOSProcessor;
            this.tabPerfOSProcessors.ShowBorder = true;
            this.tabPerfOSProcessors.Size = new System.Drawing.Size(500, 40);
            this.tabPerfOSProcessors.TabIndex = 3;
            // 
            // tabNetworkCards
            // 
            this.tabNetworkCards.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tabNetworkCards.Dock = System.Windows.Forms.DockStyle.Top;
            this.tabNetworkCards.EngineProvider = null;
            this.tabNetworkCards.Expandable = true;
            this.tabNetworkCards.Expanded = false;
            this.tabNetworkCards.ExpandedHeight = 280;
            this.tabNetworkCards.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tabNetworkCards.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(111)))), ((int)(((byte)(125)))), ((int)(((byte)(149)))));
            this.tabNetworkCards.HeaderHeight = 40;
            this.tabNetworkCards.HeaderImage = global::Melretro.SQLdoctor.StandardClient.Properties.Resources.NetworkPerformance_32;
            this.tabNetworkCards.HeaderImageScaleSize = new System.Drawing.Size(28, 28);
            this.tabNetworkCards.HeaderPadding = new System.Windows.Forms.Padding(4, 4, 2, 0);
            this.tabNetworkCards.HeaderText = "Network Interface Cards";
            this.tabNetworkCards.Location = new System.Drawing.Point(0, 40);
            this.tabNetworkCards.Margin = new System.Windows.Forms.Padding(0);
            this.tabNetworkCards.MinimumSize = new System.Drawing.Size(48, 0);
            this.tabNetworkCards.Name = "tabNetworkCards";
            this.tabNetworkCards.RealTimeServerData = Melretro.PrescriptiveAnalytics.PrescriptiveAnalyzer.Common.Services.RealTimeServerData.NetworkAdapter;
            this.tabNetworkCards.ShowBorder = true;
            this.tabNetworkCards.Size = new System.Drawing.Size(500, 40);
            this.tabNetworkCards.TabIndex = 1;
            // 
            // processesTab
            // 
            this.processesTab.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.processesTab.Dock = System.Windows.Forms.DockStyle.Top;
            this.processesTab.EngineProvider = null;
            this.processesTab.Expandable = true;
            this.processesTab.Expanded = false;
            this.processesTab.ExpandedHeight = 360;
            this.processesTab.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.processesTab.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(111)))), ((int)(((byte)(125)))), ((int)(((byte)(149)))));
            this.processesTab.HeaderHeight = 40;
            this.processesTab.HeaderImage = global::Melretro.SQLdoctor.StandardClient.Properties.Resources.processes_32;
            this.processesTab.HeaderImageScaleSize = new System.Drawing.Size(28, 28);
            this.processesTab.HeaderPadding = new System.Windows.Forms.Padding(4, 4, 2, 0);
            this.processesTab.HeaderText = "Processes";
            this.processesTab.Location = new System.Drawing.Point(0, 0);
            this.processesTab.Margin = new System.Windows.Forms.Padding(0);
            this.processesTab.MinimumSize = new System.Drawing.Size(48, 0);
            this.processesTab.Name = "processesTab";
            this.processesTab.RealTimeServerData = Melretro.PrescriptiveAnalytics.PrescriptiveAnalyzer.Common.Services.RealTimeServerData.WindowsProcess;
            this.processesTab.ShowBorder = true;
            this.processesTab.Size = new System.Drawing.Size(500, 40);
            this.processesTab.TabIndex = 0;
            // 
            // tabDiskPartitions
            // 
            this.tabDiskPartitions.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tabDiskPartitions.Dock = System.Windows.Forms.DockStyle.Top;
            this.tabDiskPartitions.EngineProvider = null;
            this.tabDiskPartitions.Expandable = true;
            this.tabDiskPartitions.Expanded = false;
            this.tabDiskPartitions.ExpandedHeight = 280;
            this.tabDiskPartitions.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tabDiskPartitions.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(111)))), ((int)(((byte)(125)))), ((int)(((byte)(149)))));
            this.tabDiskPartitions.HeaderHeight = 40;
            this.tabDiskPartitions.HeaderImage = global::Melretro.SQLdoctor.StandardClient.Properties.Resources.HardDiskDrivePartitions_32;
            this.tabDiskPartitions.HeaderImageScaleSize = new System.Drawing.Size(28, 28);
            this.tabDiskPartitions.HeaderPadding = new System.Windows.Forms.Padding(2);
            this.tabDiskPartitions.HeaderText = "Disk Partitions";
            this.tabDiskPartitions.Location = new System.Drawing.Point(0, 360);
            this.tabDiskPartitions.Margin = new System.Windows.Forms.Padding(0);
            this.tabDiskPartitions.MinimumSize = new System.Drawing.Size(48, 0);
            this.tabDiskPartitions.Name = "tabDiskPartitions";
            this.tabDiskPartitions.RealTimeServerData = Melretro.PrescriptiveAnalytics.PrescriptiveAnalyzer.Common.Services.RealTimeServerData.DiskPartitionInformation;
            this.tabDiskPartitions.ShowBorder = true;
            this.tabDiskPartitions.Size = new System.Drawing.Size(500, 40);
            this.tabDiskPartitions.TabIndex = 7;
            // 
            // tabMemoryPerformance
            // 
            this.tabMemoryPerformance.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tabMemoryPerformance.Dock = System.Windows.Forms.DockStyle.Top;
            this.tabMemoryPerformance.EngineProvider = null;
            this.tabMemoryPerformance.Expandable = true;
            this.tabMemoryPerformance.Expanded = false;
            this.tabMemoryPerformance.ExpandedHeight = 280;
            this.tabMemoryPerformance.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tabMemoryPerformance.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(111)))), ((int)(((byte)(125)))), ((int)(((byte)(149)))));
            this.tabMemoryPerformance.HeaderHeight = 40;
            this.tabMemoryPerformance.HeaderImage = global::Melretro.SQLdoctor.StandardClient.Properties.Resources.MemoryPerformance_32;
            this.tabMemoryPerformance.HeaderImageScaleSize = new System.Drawing.Size(28, 28);
            this.tabMemoryPerformance.HeaderPadding = new System.Windows.Forms.Padding(2);
            this.tabMemoryPerformance.HeaderText = "Memory Performance";
            this.tabMemoryPerformance.Location = new System.Drawing.Point(0, 200);
            this.tabMemoryPerformance.Margin = new System.Windows.Forms.Padding(0);
            this.tabMemoryPerformance.MinimumSize = new System.Drawing.Size(48, 0);
            this.tabMemoryPerformance.Name = "tabMemoryPerformance";
            this.tabMemoryPerformance.RealTimeServerData = Melretro.PrescriptiveAnalytics.PrescriptiveAnalyzer.Common.Services.RealTimeServerData.PerfRawDataPerfOSMemory;
            this.tabMemoryPerformance.ShowBorder = true;
            this.tabMemoryPerformance.Size = new System.Drawing.Size(500, 40);
            this.tabMemoryPerformance.TabIndex = 8;
            // 
            // tabMemoryInformation
            // 
            this.tabMemoryInformation.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tabMemoryInformation.Dock = System.Windows.Forms.DockStyle.Top;
            this.tabMemoryInformation.EngineProvider = null;
            this.tabMemoryInformation.Expandable = true;
            this.tabMemoryInformation.Expanded = false;
            this.tabMemoryInformation.ExpandedHeight = 280;
            this.tabMemoryInformation.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tabMemoryInformation.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(111)))), ((int)(((byte)(125)))), ((int)(((byte)(149)))));
            this.tabMemoryInformation.HeaderHeight = 40;
            this.tabMemoryInformation.HeaderImage = global::Melretro.SQLdoctor.StandardClient.Properties.Resources.MemoryInformation_32;
            this.tabMemoryInformation.HeaderImageScaleSize = new System.Drawing.Size(28, 28);
            this.tabMemoryInformation.HeaderPadding = new System.Windows.Forms.Padding(2);
            this.tabMemoryInformation.HeaderText = "Physical Memory Information";
            this.tabMemoryInformation.Location = new System.Drawing.Point(0, 240);
            this.tabMemoryInformation.Margin = new System.Windows.Forms.Padding(0);
            this.tabMemoryInformation.MinimumSize = new System.Drawing.Size(48, 0);
            this.tabMemoryInformation.Name = "tabMemoryInformation";
            this.tabMemoryInformation.RealTimeServerData = Melretro.PrescriptiveAnalytics.PrescriptiveAnalyzer.Common.Services.RealTimeServerData.PhysicalMemory;
            this.tabMemoryInformation.ShowBorder = true;
            this.tabMemoryInformation.Size = new System.Drawing.Size(500, 40);
            this.tabMemoryInformation.TabIndex = 9;
            // 
            // tabCPUCache
            // 
            this.tabCPUCache.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tabCPUCache.Dock = System.Windows.Forms.DockStyle.Top;
            this.tabCPUCache.EngineProvider = null;
            this.tabCPUCache.Expandable = true;
            this.tabCPUCache.Expanded = false;
            this.tabCPUCache.ExpandedHeight = 280;
            this.tabCPUCache.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tabCPUCache.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(111)))), ((int)(((byte)(125)))), ((int)(((byte)(149)))));
            this.tabCPUCache.HeaderHeight = 40;
            this.tabCPUCache.HeaderImage = global::Melretro.SQLdoctor.StandardClient.Properties.Resources.MemoryCache_32;
            this.tabCPUCache.HeaderImageScaleSize = new System.Drawing.Size(28, 28);
            this.tabCPUCache.HeaderPadding = new System.Windows.Forms.Padding(2);
            this.tabCPUCache.HeaderText = "Processor Cache Information";
            this.tabCPUCache.Location = new System.Drawing.Point(0, 160);
            this.tabCPUCache.Margin = new System.Windows.Forms.Padding(0);
            this.tabCPUCache.MinimumSize = new System.Drawing.Size(48, 0);
            this.tabCPUCache.Name = "tabCPUCache";
            this.tabCPUCache.RealTimeServerData = Melretro.PrescriptiveAnalytics.PrescriptiveAnalyzer.Common.Services.RealTimeServerData.CPUCache;
            this.tabCPUCache.ShowBorder = true;
            this.tabCPUCache.Size = new System.Drawing.Size(500, 40);
            this.tabCPUCache.TabIndex = 10;
            // 
            // ServerExplorerControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.tabComputerSystem);
            this.Controls.Add(this.tabDiskPartitions);
            this.Controls.Add(this.tabLogicalDiskPerformance);
            this.Controls.Add(this.tabPhysicalDiskPerformance);
            this.Controls.Add(this.tabMemoryInformation);
            this.Controls.Add(this.tabMemoryPerformance);
            this.Controls.Add(this.tabCPUCache);
            this.Controls.Add(this.tabProcessors);
            this.Controls.Add(this.tabPerfOSProcessors);
            this.Controls.Add(this.tabNetworkCards);
            this.Controls.Add(this.processesTab);
            this.Name = "ServerExplorerControl";
            this.Size = new System.Drawing.Size(500, 466);
            this.ResumeLayout(false);

        }
    }
}
