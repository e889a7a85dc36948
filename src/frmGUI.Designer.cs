namespace MarketDataService
{
    partial class frmGUI
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle7 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle8 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle9 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle10 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle11 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmGUI));
            this.dgvMarketData = new System.Windows.Forms.DataGridView();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.tslConnectionMade = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusLabel5 = new System.Windows.Forms.ToolStripStatusLabel();
            this.tslSubscriptions = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusLabel2 = new System.Windows.Forms.ToolStripStatusLabel();
            this.tslMessageCount = new System.Windows.Forms.ToolStripStatusLabel();
            this.tslReconnection = new System.Windows.Forms.ToolStripStatusLabel();
            this.tslvReconnection = new System.Windows.Forms.ToolStripStatusLabel();
            this.Symbol = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.TradeSize = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Last = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Bid = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Ask = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.LastTradeTime = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Messages = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Subscribed = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Sources = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.dgvMarketData)).BeginInit();
            this.statusStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // dgvMarketData
            // 
            this.dgvMarketData.AllowUserToAddRows = false;
            this.dgvMarketData.AllowUserToDeleteRows = false;
            this.dgvMarketData.AllowUserToOrderColumns = true;
            this.dgvMarketData.AllowUserToResizeRows = false;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.FromArgb(18, 18, 18);
            this.dgvMarketData.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            this.dgvMarketData.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dgvMarketData.BackgroundColor = System.Drawing.SystemColors.Window;
            this.dgvMarketData.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dgvMarketData.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.Color.FromArgb(224, 224, 224);
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvMarketData.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle2;
            this.dgvMarketData.ColumnHeadersHeight = 25;
            this.dgvMarketData.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Symbol,
            this.TradeSize,
            this.Last,
            this.Bid,
            this.Ask,
            this.LastTradeTime,
            this.Messages,
            this.Subscribed,
            this.Sources});
            this.dgvMarketData.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvMarketData.EnableHeadersVisualStyles = false;
            this.dgvMarketData.Location = new System.Drawing.Point(0, 0);
            this.dgvMarketData.Name = "dgvMarketData";
            this.dgvMarketData.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvMarketData.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            this.dgvMarketData.RowHeadersVisible = false;
            this.dgvMarketData.RowTemplate.Height = 30;
            this.dgvMarketData.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.dgvMarketData.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvMarketData.Size = new System.Drawing.Size(1049, 373);
            this.dgvMarketData.TabIndex = 1;
            // 
            // statusStrip1
            // 
            this.statusStrip1.BackColor = System.Drawing.Color.Transparent;
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabel1,
            this.tslConnectionMade,
            this.toolStripStatusLabel5,
            this.tslSubscriptions,
            this.toolStripStatusLabel2,
            this.tslMessageCount,
            this.tslReconnection,
            this.tslvReconnection});
            this.statusStrip1.Location = new System.Drawing.Point(0, 373);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(1049, 24);
            this.statusStrip1.TabIndex = 4;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // toolStripStatusLabel1
            // 
            this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            this.toolStripStatusLabel1.Size = new System.Drawing.Size(105, 19);
            this.toolStripStatusLabel1.Text = "Connection Made:";
            // 
            // tslConnectionMade
            // 
            this.tslConnectionMade.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.Right;
            this.tslConnectionMade.Margin = new System.Windows.Forms.Padding(0, 3, 10, 2);
            this.tslConnectionMade.Name = "tslConnectionMade";
            this.tslConnectionMade.Padding = new System.Windows.Forms.Padding(0, 0, 10, 0);
            this.tslConnectionMade.Size = new System.Drawing.Size(79, 19);
            this.tslConnectionMade.Text = "2021-01-01";
            // 
            // toolStripStatusLabel5
            // 
            this.toolStripStatusLabel5.Name = "toolStripStatusLabel5";
            this.toolStripStatusLabel5.Size = new System.Drawing.Size(81, 19);
            this.toolStripStatusLabel5.Text = "Subscriptions:";
            // 
            // tslSubscriptions
            // 
            this.tslSubscriptions.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.Right;
            this.tslSubscriptions.Margin = new System.Windows.Forms.Padding(0, 3, 10, 2);
            this.tslSubscriptions.Name = "tslSubscriptions";
            this.tslSubscriptions.Padding = new System.Windows.Forms.Padding(0, 0, 10, 0);
            this.tslSubscriptions.Size = new System.Drawing.Size(27, 19);
            this.tslSubscriptions.Text = "0";
            // 
            // toolStripStatusLabel2
            // 
            this.toolStripStatusLabel2.Name = "toolStripStatusLabel2";
            this.toolStripStatusLabel2.Size = new System.Drawing.Size(61, 19);
            this.toolStripStatusLabel2.Text = "Messages:";
            // 
            // tslMessageCount
            // 
            this.tslMessageCount.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.Right;
            this.tslMessageCount.Margin = new System.Windows.Forms.Padding(0, 3, 10, 2);
            this.tslMessageCount.Name = "tslMessageCount";
            this.tslMessageCount.Padding = new System.Windows.Forms.Padding(0, 0, 10, 0);
            this.tslMessageCount.Size = new System.Drawing.Size(27, 19);
            this.tslMessageCount.Text = "0";
            // 
            // tslReconnection
            // 
            this.tslReconnection.Name = "tslReconnection";
            this.tslReconnection.Size = new System.Drawing.Size(83, 19);
            this.tslReconnection.Text = "Reconnection:";
            // 
            // tslvReconnection
            // 
            this.tslvReconnection.Margin = new System.Windows.Forms.Padding(0, 3, 10, 2);
            this.tslvReconnection.Name = "tslvReconnection";
            this.tslvReconnection.Padding = new System.Windows.Forms.Padding(0, 0, 10, 0);
            this.tslvReconnection.Size = new System.Drawing.Size(23, 19);
            this.tslvReconnection.Text = "0";
            // 
            // Symbol
            // 
            this.Symbol.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.Symbol.DataPropertyName = "Symbol";
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            this.Symbol.DefaultCellStyle = dataGridViewCellStyle4;
            this.Symbol.FillWeight = 55.39339F;
            this.Symbol.Frozen = true;
            this.Symbol.HeaderText = "Symbol";
            this.Symbol.MinimumWidth = 100;
            this.Symbol.Name = "Symbol";
            this.Symbol.ReadOnly = true;
            // 
            // TradeSize
            // 
            this.TradeSize.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.TradeSize.DataPropertyName = "LastTradeSize";
            dataGridViewCellStyle5.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle5.Format = "N0";
            this.TradeSize.DefaultCellStyle = dataGridViewCellStyle5;
            this.TradeSize.FillWeight = 55.39339F;
            this.TradeSize.HeaderText = "Size";
            this.TradeSize.MinimumWidth = 80;
            this.TradeSize.Name = "TradeSize";
            this.TradeSize.ReadOnly = true;
            // 
            // Last
            // 
            this.Last.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.Last.DataPropertyName = "LastTradePrice";
            dataGridViewCellStyle6.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle6.Format = "N4";
            this.Last.DefaultCellStyle = dataGridViewCellStyle6;
            this.Last.FillWeight = 55.39339F;
            this.Last.HeaderText = "Last";
            this.Last.MinimumWidth = 80;
            this.Last.Name = "Last";
            this.Last.ReadOnly = true;
            // 
            // Bid
            // 
            this.Bid.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.Bid.DataPropertyName = "Bid";
            dataGridViewCellStyle7.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle7.Format = "N4";
            this.Bid.DefaultCellStyle = dataGridViewCellStyle7;
            this.Bid.FillWeight = 55.39339F;
            this.Bid.HeaderText = "Bid";
            this.Bid.MinimumWidth = 80;
            this.Bid.Name = "Bid";
            this.Bid.ReadOnly = true;
            // 
            // Ask
            // 
            this.Ask.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.Ask.DataPropertyName = "Ask";
            dataGridViewCellStyle8.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle8.Format = "N4";
            this.Ask.DefaultCellStyle = dataGridViewCellStyle8;
            this.Ask.FillWeight = 55.39339F;
            this.Ask.HeaderText = "Ask";
            this.Ask.MinimumWidth = 80;
            this.Ask.Name = "Ask";
            this.Ask.ReadOnly = true;
            // 
            // LastTradeTime
            // 
            this.LastTradeTime.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.LastTradeTime.DataPropertyName = "LastTradeTime";
            dataGridViewCellStyle9.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle9.Format = "HH:mm:ss";
            this.LastTradeTime.DefaultCellStyle = dataGridViewCellStyle9;
            this.LastTradeTime.FillWeight = 55.39339F;
            this.LastTradeTime.HeaderText = "Time";
            this.LastTradeTime.MinimumWidth = 100;
            this.LastTradeTime.Name = "LastTradeTime";
            this.LastTradeTime.ReadOnly = true;
            // 
            // Messages
            // 
            this.Messages.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.Messages.DataPropertyName = "MessageCount";
            dataGridViewCellStyle10.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            dataGridViewCellStyle10.Format = "N0";
            this.Messages.DefaultCellStyle = dataGridViewCellStyle10;
            this.Messages.FillWeight = 55.39339F;
            this.Messages.HeaderText = "Messages";
            this.Messages.MinimumWidth = 80;
            this.Messages.Name = "Messages";
            this.Messages.ReadOnly = true;
            // 
            // Subscribed
            // 
            this.Subscribed.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.Subscribed.DataPropertyName = "SubscribedWhen";
            dataGridViewCellStyle11.Format = "yyyy-MM-dd HH:mm:ss";
            this.Subscribed.DefaultCellStyle = dataGridViewCellStyle11;
            this.Subscribed.FillWeight = 55.39339F;
            this.Subscribed.HeaderText = "Subscribed";
            this.Subscribed.MinimumWidth = 125;
            this.Subscribed.Name = "Subscribed";
            this.Subscribed.ReadOnly = true;
            // 
            // Sources
            // 
            this.Sources.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.Sources.DataPropertyName = "Sources";
            this.Sources.FillWeight = 456.8529F;
            this.Sources.HeaderText = "Source(s)";
            this.Sources.MinimumWidth = 300;
            this.Sources.Name = "Sources";
            this.Sources.ReadOnly = true;
            // 
            // frmGUI
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(1049, 397);
            this.Controls.Add(this.dgvMarketData);
            this.Controls.Add(this.statusStrip1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmGUI";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Market Data Client";
            this.Deactivate += new System.EventHandler(this.frmGUI_Deactivate);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmGUI_FormClosing);
            this.Load += new System.EventHandler(this.frmGUI_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dgvMarketData)).EndInit();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.DataGridView dgvMarketData;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel1;
        private System.Windows.Forms.ToolStripStatusLabel tslConnectionMade;
        private System.Windows.Forms.ToolStripStatusLabel tslReconnection;
        private System.Windows.Forms.ToolStripStatusLabel tslvReconnection;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel5;
        private System.Windows.Forms.ToolStripStatusLabel tslSubscriptions;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel2;
        private System.Windows.Forms.ToolStripStatusLabel tslMessageCount;
        private System.Windows.Forms.DataGridViewTextBoxColumn Symbol;
        private System.Windows.Forms.DataGridViewTextBoxColumn TradeSize;
        private System.Windows.Forms.DataGridViewTextBoxColumn Last;
        private System.Windows.Forms.DataGridViewTextBoxColumn Bid;
        private System.Windows.Forms.DataGridViewTextBoxColumn Ask;
        private System.Windows.Forms.DataGridViewTextBoxColumn LastTradeTime;
        private System.Windows.Forms.DataGridViewTextBoxColumn Messages;
        private System.Windows.Forms.DataGridViewTextBoxColumn Subscribed;
        private System.Windows.Forms.DataGridViewTextBoxColumn Sources;
    }
}
