using System;

using System.Collections.Generic;

using System.ComponentModel;

using System.Drawing;

using System.Data;


using System.Windows.Forms;

using System.Runtime.CompilerServices;

using GARDETOR.Controls;
using System.Drawing.Design;


namespace GARDETOR.UI.Component.CustomEx
{
    [ToolboxBitmap(typeof(TabControlDrag))]
    public class TabControlDrag : System.Windows.Forms.TabControl
    {
        private System.ComponentModel.Container components = null;
        /// <summary>
        /// Holds the page being dragged, as last recorded by OnDragOver, for OnDragDrop to
        /// reinsert.
        /// </summary>
        private TabPage dragPage_ = null;
        private bool isdragtab_ = false;
        /// <summary>
        /// Both indices stay -1 outside a drag; OnDragDrop resets them in its finally block.
        /// </summary>
        private int item_drag_index = -1;
        private int drop_location_index = -1;

        public TabControlDrag()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
        }

        protected override void OnDragOver(System.Windows.Forms.DragEventArgs e)
        {
            base.OnDragOver(e);
            //Get current point
            Point pt = new Point(e.X ,e.Y);
            // Drag event coordinates are in screen space, but GetTabRect works in client space, so
            // the point has to be converted first.
            pt = this.PointToClient(pt);
            //Find the tab page under the cursor point (pt)
            TabPage dragPage = GetTabPageByTab(pt);
            // The effect is set to None only when the cursor is off every tab. Over a tab, it
            // changes only when the data is a TabPage.
            if( dragPage != null )
            {
                if(e.Data.GetDataPresent(typeof(TabPage)))
                {
                    //set Drag-Drop effect
                    e.Effect = DragDropEffects.Move;
                    //Keep the dragged page
                    dragPage_ = (TabPage)e.Data.GetData(typeof(TabPage));
                    //find the dragged item tab page index
                    item_drag_index = FindIndex(dragPage_);
                    //Find current Item in Tab Page Collection to replace the dragged tab page
                    drop_location_index = FindIndex(dragPage);
                }
            }
            else
                e.Effect = DragDropEffects.None;
    }

        protected override void OnMouseDown(System.Windows.Forms.MouseEventArgs e)
        {
            base.OnMouseDown(e);
            Point pt = new Point(e.X, e.Y);

            // Mouse coordinates are already client-relative here, so no conversion is needed.
            TabPage tpdrag = GetTabPageByTab(pt);
            if (tpdrag != null)
            {
                isdragtab_ = true;
                // Every press on a tab starts a drag. DoDragDrop blocks until the drop or cancel
                // finishes.
                DoDragDrop(tpdrag, DragDropEffects.All);

            }
        }
        protected override void OnDragDrop(System.Windows.Forms.DragEventArgs drgevent)
        {
            base.OnDragDrop(drgevent);
            try
            {
                //Check if The Item is actually the move and the Insert locations are different
                if (isdragtab_ && item_drag_index != drop_location_index)
                {
                    //Remove the item and reinsert It in different position
                    this.TabPages.RemoveAt(item_drag_index);
                    this.TabPages.Insert(drop_location_index, dragPage_);
                    //Mark tab as selected
                    this.SelectedTab = dragPage_;
                }

            }
            catch (Exception)
            {
            }
            //Use finally block to set default property values
            finally
            {
                // Reset whether or not the move succeeded, so a later drop cannot reuse stale
                // indices or a stale page.
                isdragtab_ = false;
                item_drag_index = -1;
                drop_location_index = -1;
            }
        }

        TabPage GetTabPageByTab(Point pt)
        {
            //Set ret value as null
            TabPage RetValue = null;
            //Find TabPage in TabPages collection calling GetTabRect method of TabControl class
            for (int I = 0; I < this.TabPages.Count; I++)
            {
                if (GetTabRect(I).Contains(pt))
                {
                    //Assign the item if tab rect contains the cursor location
                    RetValue = this.TabPages[I];
                    //break loop
                    break;
                }
            }
            // return ret value to the calling method
            return RetValue;
        }

        int FindIndex(TabPage page)
        {
            //find current tab old Index using cycle through all tab pages
            for (int I = 0; I < this.TabPages.Count; I++)
            {
                if (this.TabPages[I] == page)
                {
                    //return current Index If tab page is Found
                    return I;
                }
            }
            //if tab page not found return -1
            return -1;
        }

        /// <summary>
        /// Comma-separated list of trimmed, lower-cased tab Names, in display order. For pages
        /// named "Quotes" and " News", the getter returns "quotes,news".
        /// </summary>
        [Category("Custom"), Description("Allow internal Get/Set of tab pages sequence")]
        public string TabSequence
        {
                get
                {
                    string name = string.Empty;
                    foreach(TabPage tabpage in this.TabPages)
                    {
                        if(!string.IsNullOrEmpty(name))
                        {
                            name+= ",";
                        }
                        name+= tabpage.Name.Trim().ToLower();
                    }
                    return name;
                }
                set
                {
                    // Null or empty leaves the order unchanged. Entries that match no page are
                    // skipped.
                    if(string.IsNullOrEmpty(value))
                        return;
                    string[] tab_sequence = value.Split(',');
                    this.SuspendLayout();
                    try
                    {
                        // Works from the first entry to the last, moving each named page to the
                        // next free front position. Listed pages end up in list order at the front, ahead of
                        // unlisted ones. Matching ignores case and surrounding spaces.
                        int next_index = 0;
                        for (int i = 0; i < tab_sequence.Length; i++)
                        {
                            if (!string.IsNullOrEmpty(tab_sequence[i].Trim ()))
                            {
                                foreach(TabPage tabpage in this.TabPages)
                                {
                                    if(tabpage.Name.Trim().ToLower() == tab_sequence[i].Trim().ToLower())
                                    {
                                        // The foreach breaks right after changing the collection,
                                        // so enumeration does not continue over a modified
                                        // collection.
                                        this.TabPages.Remove(tabpage);
                                        this.TabPages.Insert(next_index++,tabpage);
                                        break;
                                    }
                                }
                                
                            }
                        }
                    }
                    finally
                    {
                        this.ResumeLayout();
                        // After reordering, the first tab is selected even if another tab was
                        // selected before. Deselecting first shows the page again on Mono, which
                        // leaves a re-inserted selected page hidden.
                        this.SelectedIndex = -1;
                        this.SelectedIndex = 0;
                    }
                }
             }        
    }
}
