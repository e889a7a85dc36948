/*
 * Shows the client's subscribed symbols in a grid and keeps it current from client callbacks. On
 * load the form styles the grid, copies a snapshot of subscriptions into its own row list, binds
 * the grid to it, then registers the trade-quote and subscription-changed handlers. Both handlers
 * marshal onto the UI thread with BeginInvoke, so the row list is only touched on that thread. On
 * closing the handlers are unregistered before the grid is unbound and the list is emptied.
 */
using MarketDataService.Models;
using System;
using System.Linq;
using System.Windows.Forms;

namespace MarketDataService
{
    public partial class frmGUI : Form
    {
        /// <summary>
        /// Bound to the grid as its data source; the handlers look rows up in it by symbol, so it
        /// must be filled before they are registered.
        /// </summary>
        private SymbolsSubscriptions _symbolsSubscriptions;

        public frmGUI()
        {
            InitializeComponent();
        }

        private void frmGUI_Load(object sender, EventArgs e)
        {
            try
            {
                // Only the designer's columns appear, matched to row properties through their
                // DataPropertyName; automatic generation would add a column for every public
                // property.
                dgvMarketData.AutoGenerateColumns = false;
                dgvMarketData.GridColor = System.Drawing.Color.FromArgb(55, 55, 55);
                // Replaces the designer's 25: one line of the grid font plus 20 pixels, so if "X"
                // measures 15 pixels the header is 35 high.
                dgvMarketData.ColumnHeadersHeight = TextRenderer.MeasureText("X", dgvMarketData.Font).Height + 20;
                dgvMarketData.RowTemplate.DefaultCellStyle.Padding = new Padding(0);
                dgvMarketData.DefaultCellStyle.BackColor = System.Drawing.Color.Black;
                dgvMarketData.DefaultCellStyle.ForeColor = System.Drawing.Color.White;
                dgvMarketData.DefaultCellStyle.SelectionBackColor = System.Drawing.Color.FromArgb(79, 79, 79);
                dgvMarketData.BackgroundColor = System.Drawing.Color.FromArgb(1, 53, 79);
                dgvMarketData.EnableHeadersVisualStyles = false;
                foreach (DataGridViewColumn cl in dgvMarketData.Columns)
                {
                    cl.HeaderCell.Style.WrapMode = DataGridViewTriState.True;
                    cl.HeaderCell.Style.BackColor = System.Drawing.Color.FromArgb(70, 88, 75);
                    cl.HeaderCell.Style.ForeColor = System.Drawing.Color.FromArgb(255, 255, 206);
                }

                // Each row is a new SymbolSubscription built from the snapshot's symbol, sources,
                // message count and first-created time.
                var symbolsSubscriptions = MarketDataClient.Instance.GetSymbolsSubscriptions();

                _symbolsSubscriptions = new SymbolsSubscriptions();
                foreach (var subscription in symbolsSubscriptions)
                {
                    _symbolsSubscriptions.Add(new SymbolSubscription(subscription.Symbol, subscription.Sources(), subscription.MessageCount, subscription.FirstCreatedWhen));
                }

                dgvMarketData.DataSource = _symbolsSubscriptions;

                // Registered only after the list is filled and bound, so the first callback can
                // find its row.
                MarketDataClient.Instance.OnTradeQuoteAdd(OnTradeQuote);

                MarketDataClient.Instance.OnSubscriptionsChangedAdd(OnSubscriptionsChanged);

                tslConnectionMade.Text = string.Format("{0:G}", MarketDataClient.Instance.ConnectionMadeWhen);

                // With 2 reconnects the value reads "(2) - " plus the last reconnection time in
                // general date format; with none, label and caption stay hidden.
                if (MarketDataClient.Instance.Reconnects > 0)
                {
                    this.tslvReconnection.Text = string.Format("({0}) - {1:G}", MarketDataClient.Instance.Reconnects, MarketDataClient.Instance.LastReconnectionMadeWhen);

                    this.tslReconnection.Visible = true;

                }
                else
                {
                    this.tslvReconnection.Text = string.Empty;

                    this.tslReconnection.Visible = false;

                }

                this.tslSubscriptions.Text = string.Format("{0:N0}", MarketDataClient.Instance.SubscriptionCount);
            }
            catch (Exception ex)
            {
                MarketDataClient.Instance.LogUserException(ex);
            }

        }

        private void OnTradeQuote(TradeQuote tradeQuote)
        {
            // BeginInvoke queues the work on the UI thread without making the calling thread wait.
            this.BeginInvoke(new Action(() =>
            {
                try
                {
                    var symbol = _symbolsSubscriptions.FirstOrDefault(s => s.Symbol == tradeQuote.Symbol);
                    // A quote for a symbol that has no row is dropped; the list is searched
                    // linearly for each quote.
                    symbol?.Update(tradeQuote);

                    this.tslMessageCount.Text = string.Format("{0:N0}", MarketDataClient.Instance.MessageCount);
                }
                catch (Exception)
                {

                }
            }));

        }

        /// <summary>
        /// Removes the row of every symbol named in the change, then walks a fresh snapshot:
        /// missing symbols get a new row and the rest only get their sources updated. Because named
        /// symbols were removed first, one that is still subscribed comes back as a new row with
        /// its count and time taken from the snapshot.
        /// </summary>
        private void OnSubscriptionsChanged(System.Collections.Generic.List<string> symbols)
        {
            this.BeginInvoke(new Action(() =>
            {
                try
                {
                    var subscriptions = MarketDataClient.Instance.GetSymbolsSubscriptions();

                    foreach (var symbol in symbols)
                    {
                        var existingSubscription = _symbolsSubscriptions.FirstOrDefault(s => s.Symbol == symbol);
                        if (existingSubscription != null)
                        {
                            _symbolsSubscriptions.Remove(existingSubscription);
                        }
                    }

                    foreach (var symbolSubscription in subscriptions)
                    {
                        var existingSubscription = _symbolsSubscriptions.FirstOrDefault(s => s.Symbol == symbolSubscription.Symbol);
                        if (existingSubscription == null)
                        {
                            _symbolsSubscriptions.Add(new SymbolSubscription(symbolSubscription.Symbol, symbolSubscription.Sources(), symbolSubscription.MessageCount, symbolSubscription.FirstCreatedWhen));
                        }
                        else
                        {
                            existingSubscription.UpdateSubscription(symbolSubscription.Sources());
                        }
                    }

                    this.tslSubscriptions.Text = string.Format("{0:N0}", MarketDataClient.Instance.SubscriptionCount);
                }
                catch (Exception)
                {

                }
            }));

        }

        private void frmGUI_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                // Unregistering first stops further callbacks from being queued against this form.
                MarketDataClient.Instance.OnTradeQuoteRemove(OnTradeQuote);

                MarketDataClient.Instance.OnSubscriptionsChangedRemove(OnSubscriptionsChanged);

                // Unbinding before Clear keeps the grid from reacting to the emptied list.
                this.dgvMarketData.DataSource = null;
                _symbolsSubscriptions.Clear();
                _symbolsSubscriptions = null;
            }
            catch (Exception)
            {

            }
        }

        private void frmGUI_Deactivate(object sender, EventArgs e)
        {

        }
    }
}
