/*
 * Keeps a most-recent-first history of items in a ListViewEx, capped at a set size, with no two
 * items sharing the same Tag text. ViewToString turns the history into a ";"-separated string of
 * those tags.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace GARDETOR.UI.Component
{
    public sealed class HistoryView
    {
        private ListViewEx control_;
        /// <summary>
        /// Upper bound on the item count, replaced by the constructor argument.
        /// </summary>
        private int viewsize_ = 15;

        public HistoryView(ListViewEx control, int ViewSize)
        {
            control_ = control;
            viewsize_ = ViewSize;
        }

        public void Insert(string Egalmeza, ListViewItem newitem)
        {
            int count = control_.Items.Count;
            // When the list is full, the oldest entry (the last item) is dropped before the new
            // one goes in.
            if (count >= viewsize_)
                control_.Items.RemoveAt(count - 1 );

            // An existing item with the same tag is removed, so re-inserting a ticker moves it to
            // the top.
            foreach (ListViewItem item in control_.Items)
            {
                if (item.Tag != null && item.Tag.ToString() == newitem.Tag.ToString())
                {
                    control_.Items.Remove(item);
                    break;
                }
            }
            // The shown text gains the lower-cased egalmeza as a suffix, e.g. "ABC" on "NYSE"
            // becomes "ABC.nyse".
            newitem.Text = string.Format("{0}.{1}", newitem.Text, Egalmeza.ToLower());
            control_.Items.Insert(0, newitem);
        }

        /// <summary>
        /// Joins the tags from top to bottom, skipping items without one; an empty view gives an
        /// empty string.
        /// </summary>
        public string ViewToString()
        {
            string tickers = string.Empty;
            foreach (ListViewItem item in control_.Items)
            {
                if (item.Tag != null)
                {
                    if (!string.IsNullOrEmpty(tickers)) tickers += ";";
                    tickers += item.Tag.ToString();
                }
            }

            return tickers;
        }

        public void Clear()
        {
            control_.Items.Clear();
        }
    }
}
