/*
 * Holds the shared state for list views built on a GlacialListEx control: the user, an online
 * flag, a cache and local settings, plus a list of column property descriptors. Derived views fill
 * qprops and then set ViewIndex with column names to decide which properties show and in what
 * order. CurrentView reads the control's columns back as a UserGridColumnList.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Windows.Forms;
using GlacialComponents.Controls;
using GARDETOR.Systems;
using GARDETOR.Data.Financial;
using GARDETOR.Data.Metabase;

using GARDETOR.Proxy.Metabase;
using GARDETOR.Proxy.Financial;

namespace GARDETOR.UI.Financial
{
	public class GlacialBaseViewEx 
    {
        protected GlacialListEx glacialList = new GlacialListEx();
        /// <summary>
        /// Each descriptor's Index is its display position, or -1 when hidden, as assigned by
        /// ViewIndex.
        /// </summary>
        protected List<GlacialViewExProp> qprops = new List<GlacialViewExProp>();
        private LocalConfig	config_ = new LocalConfig();

        public GlacialBaseViewEx() {}

        public GlacialBaseViewEx(int UserId, bool isOnline, ICache Cache)
        {
            this.userid_ = UserId;
            this.isonline_ = isOnline;
            this.cache_ = Cache;
        }

        public GlacialBaseViewEx(int UserId, bool isOnline, ICache Cache, GlacialListEx glist)
        {
            this.userid_ = UserId;
            this.isonline_ = isOnline;
            this.cache_ = Cache;
            // Lets several views share one list control instead of the one created by the field
            // initializer.
            this.glacialList = glist;
        }

        protected int DataLength = 0;

        /// <summary>
        /// Only drops the reference; the cache itself is not disposed here, so its creator keeps
        /// ownership.
        /// </summary>
        public void Dispose() { if (this.cache_ != null) { this.cache_ = null; } }
        
       
        private int userid_ = 0;
        protected int UserId { get { return this.userid_; } }
        private bool isonline_ = false;
        protected bool isOnline { get { return this.isonline_; } }

        private ICache cache_ = null;
        public ICache Cache { get { return this.cache_; } set { this.cache_ = value; } }
        public LocalConfig Config { get { return this.config_; } }

        protected int countercol_ = 0;
        public int CounterCol { get { return this.countercol_; } }
        /// <summary>
        /// The current column views
        /// </summary>
        public UserGridColumnList CurrentView
        {
            get
            {
                UserGridColumnList list = new UserGridColumnList(string.Empty);
                // For each position the inner loop finds the column whose index equals it, so
                // names come out in column order.
                for (int col = 0; col < this.glacialList.Columns.Count; col++)
                {
                    foreach (GLColumn column in this.glacialList.Columns)
                    {
                        int i = this.glacialList.Columns.IndexOf(column);
                        if (i == col)
                        {
                            list.Add(new UserGridColumn(column.Name));
                            break;
                        }
                    }
                }
                return list;
            }
        }

        protected string[] ViewIndex
        {
            set
            {
                int j;
                for (j = 0; j < this.qprops.Count; j++)
                {
                    // Clears every position first, so properties not named in the new value end up
                    // hidden.
                    this.qprops[j].Index = -1;
                }
                int counter = 0;
                bool isfound = false;
                foreach (string n in value)
                {
                    if (!string.IsNullOrEmpty(n))
                    {
                        for (int i = 0; i < this.qprops.Count; i++)
                        {
                            // Names match regardless of case; empty or null entries are skipped
                            // and do not use up a position.
                            if (this.qprops[i].Name.ToLower() == n.ToLower())
                            {
                                if (!isfound) { isfound = true; }
                                // Positions rise in the order the names appear: with qprops A, B,
                                // C and value "c", "", "a", C gets 0, A gets 1 and B stays -1. A
                                // name given twice ends with the later position.
                                this.qprops[i].Index = counter++; break;
                            }
                        }
                    }
                }
                // When no name matched, every property is shown in list order, so the property at
                // position p gets index p.
                if (!isfound)
                {
                    for (int p = 0; p < this.qprops.Count; p++)
                    {
                        this.qprops[p].Index = p;
                    }
                }
            }
        }
	} // end class
}
