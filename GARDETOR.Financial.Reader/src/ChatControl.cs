using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

using GARDETOR.Data.Financial;
using GARDETOR.Proxy.Financial;
using GARDETOR.Proxy.Metabase;

namespace GARDETOR.Financial.Reader
{
    /// <summary>
    /// A chat board page: lists the latest board messages from the server. The main window
    /// calls RefreshControl when its tabs are laid out again.
    /// </summary>
    public sealed class ChatControl : UserControl
    {
        private const int ChatBoardSize = 50;

        private ListView MessageListView;

        public ChatControl()
        {
            this.MessageListView = new ListView();
            this.MessageListView.View = View.Details;
            this.MessageListView.FullRowSelect = true;
            this.MessageListView.Dock = DockStyle.Fill;
            this.MessageListView.Columns.Add("Time", 110);
            this.MessageListView.Columns.Add("From", 100);
            this.MessageListView.Columns.Add("Message", 400);
            this.Controls.Add(this.MessageListView);
            this.Dock = DockStyle.Fill;
        }

        /// <summary>
        /// Reloads the board; a server that cannot be reached leaves the list empty with its
        /// reason.
        /// </summary>
        public void RefreshControl()
        {
            MessageListView.BeginUpdate();
            try
            {
                MessageListView.Items.Clear();
                using (ChatBoardPxy pxy = new ChatBoardPxy(new LocalConfig().general.ServerUrl))
                {
                    ArrayList list = pxy.Get(ChatBoardSize);
                    if (list != null)
                        foreach (ChatBoardInfo info in list)
                            MessageListView.Items.Add(new ListViewItem(new string[] {
                                info.Chatstamp.ToString("dd/MM HH:mm"), info.Nickname, info.Message }));
                }
            }
            catch (Exception ex)
            {
                MessageListView.Items.Add(new ListViewItem(new string[] { DateTime.Now.ToString("dd/MM HH:mm"), string.Empty, ex.Message }));
            }
            finally
            {
                MessageListView.EndUpdate();
            }
        }
    }
}
