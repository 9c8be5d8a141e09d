/*
 * Shows chart indicators as a two-level tree, with root indicators and their child indicators, and
 * converts the tree to and from a semicolon-separated string of indicator tags. Each node's Tag
 * holds an indicator's UniqueId string, and members load that string into a fresh IndicatorInfo
 * whenever they need its Id, ParentId or HeaderId. Initialize must run first: it creates the
 * IndicatorEx helper, which the members use for descriptions, parent lookups and translation, and
 * it wires the drag and mouse-up handlers. lastnode_ is shared state; Add and the
 * SelectedIndicator getter set it, and the setter and Remove act on it.
 */
namespace GARDETOR.UI.Component
{
  using System;
  using System.Windows.Forms;

  using GARDETOR.Proxy.Metabase;
  using GARDETOR.Model.Financial;
  using GARDETOR.Data.Financial;
  using GARDETOR.Systems;

  public class IndicatorTreeView : TreeView
  {
    private PluginManager pmanager_;
    private IndicatorEx indicatorEx_;

    /// <summary>
    /// Root node picked up by ItemDrag and held until the next MouseUp; null while no reorder is
    /// pending.
    /// </summary>
    private TreeNode sourceNode;
    private TreeNode lastnode_;

    private void InitializeComponent()
    {
      this.SuspendLayout();
      this.AllowDrop = true;
      this.Indent = 15;
      this.ItemHeight = 15;
      this.ShowRootLines = false;
      this.ResumeLayout(false);
    }

    /// <summary>
    /// Calling this twice attaches both handlers twice, so each drag or mouse-up event would be
    /// handled twice.
    /// </summary>
    public void Initialize(PluginManager pmanager)
    {
      this.pmanager_ = pmanager;
      this.indicatorEx_ = new IndicatorEx(pmanager);
      this.ItemDrag += new ItemDragEventHandler(treeView_ItemDrag);
      this.MouseUp += new MouseEventHandler(treeView_MouseUp);
    }

    public void Clear()
    {
      if (this.Nodes.Count > 0)
      {
        this.Nodes.Clear();
      }
    }

    /// <summary>
    /// Only root nodes can be dragged. The HSplit cursor marks a reorder as pending, and MouseUp
    /// checks it together with sourceNode. Dragging a child clears sourceNode and shows a notice
    /// instead.
    /// </summary>
    private void treeView_ItemDrag(object sender, ItemDragEventArgs e)
    {
      this.sourceNode = (TreeNode)e.Item;
      if (this.sourceNode.Parent == null)
      {
        this.Cursor = Cursors.HSplit;
        return;
      }
      this.sourceNode = null;
      this.verbose_("Reposition of child item is not allowed.");
    }

    private void treeView_MouseUp(object sender, MouseEventArgs e)
    {
      try
      {
        if (this.Cursor == Cursors.HSplit && this.sourceNode != null)
        {
          // A drop that lands on no node does nothing, but the finally block still cancels the
          // pending reorder.
          TreeNode targetNode = this.GetNodeAt(e.X, e.Y);
          if (targetNode != null)
          {
            // Dropping on a child counts as dropping on its root, so reordering only happens among
            // roots.
            while (targetNode.Parent != null)
            {
              targetNode = targetNode.Parent;
            }
            // The moved root is rebuilt as a new node with the same text and tag, and only its
            // direct children are copied.
            TreeNode parentnode = new TreeNode(this.sourceNode.Text);
            parentnode.Tag = this.sourceNode.Tag;
            foreach (TreeNode node in this.sourceNode.Nodes)
            {
              TreeNode child = new TreeNode(node.Text);
              child.Tag = node.Tag;
              parentnode.Nodes.Add(child);
            }
            // Moving up inserts before the target and moving down inserts after it; the old node
            // is removed only afterwards. With roots A, B, C, dropping C on A inserts at 0, giving
            // C, A, B, C, and removing the old C leaves C, A, B. Dropping A on C inserts at 3,
            // leaving B, C, A.
            if (this.sourceNode.Index > targetNode.Index)
            {
              this.Nodes.Insert(targetNode.Index, parentnode);
            }
            else
            {
              this.Nodes.Insert(targetNode.Index + 1, parentnode);
            }
            this.sourceNode.Remove();
            this.Invalidate();
          }
        }
      }
      finally
      {
        // Runs even if the move throws, so the cursor and the pending source are always reset.
        this.Cursor = Cursors.Default;
        this.sourceNode = null;
      }
    }

    /// <summary>
    /// Reports whether an indicator with the same Id already sits at a root or directly under one.
    /// Frequency overlays are never reported as found, so several can be added. Roots whose Tag is
    /// null are skipped together with their children.
    /// </summary>
    private bool isfound_(IndicatorInfo source)
    {
      bool found = false;

      IndicatorInfo target;
      if (source.OverlayType == OverlayType.Frequency)
      {
        return false;
      }
      foreach (TreeNode item in this.Nodes)
      {
        target = new IndicatorInfo();
        if (item.Tag != null)
        {
          target.UniqueId = item.Tag.ToString();
          if(target.Id == source.Id)
          {
            found = true;
            break;
          }
          if(found)
          {
            break;
          }
          foreach (TreeNode child in item.Nodes)
          {
            if (child.Tag != null)
            {
              target.UniqueId = child.Tag.ToString();
              if (target.Id == source.Id)
              {
                found = true;
                break;
              }
            }
          }
          if(found)
          {
            break;
          }
        }
      }
      return found;
    }
    /// <summary>
    /// Returns false and changes nothing for a duplicate. A child goes under the existing root
    /// whose Id equals its ParentId, and only roots are searched. If no such root exists, the
    /// parent is fetched through IndicatorEx.Get and added as a new root holding the child.
    /// lastnode_ then points at the new node, so a following SelectedIndicator set edits it.
    /// </summary>
    public bool Add(IndicatorInfo indicator)
    {
      bool found = this.isfound_(indicator);
      if (found)
      {
        return false;
      }

      TreeNode newnode = new TreeNode(this.indicatorEx_.ToDescription(indicator));
      newnode.Tag = indicator.UniqueId;
      if (indicator.ParentId > -1)
      {
        bool find = false;
        IndicatorInfo indicatorinfo_;
        foreach (TreeNode item in this.Nodes)
        {
          if (item.Tag != null)
          {
            indicatorinfo_ = new IndicatorInfo();
            indicatorinfo_.UniqueId = item.Tag.ToString();
            if (indicatorinfo_.Id == indicator.ParentId)
            {
              item.Nodes.Add(newnode);
              find = true;
              break;
            }
          }
        }
        if (!find)
        {
          IndicatorInfo info = this.indicatorEx_.Get(indicator.ParentId);
          TreeNode parentnode = new TreeNode(this.indicatorEx_.ToDescription(info));
          parentnode.Tag = info.UniqueId;
          parentnode.Nodes.Add(newnode);
          this.Nodes.Add(parentnode);
        }
      }
      else
      {
        this.Nodes.Add(newnode);
      }
      this.lastnode_ = newnode;
      return true;
    }
    /// <summary>
    /// The getter also records the selected node in lastnode_, or null when nothing with a tag is
    /// selected, and then returns an empty IndicatorInfo. The setter rewrites lastnode_'s text and
    /// tag only when the new value has the same HeaderId as the node's current indicator;
    /// otherwise, or with no recorded node, it does nothing.
    /// </summary>
    public IndicatorInfo SelectedIndicator
    {
      get
      {
        this.lastnode_ = null;
        TreeNode node = this.SelectedNode;
        IndicatorInfo info = new IndicatorInfo();
        if (node == null || node.Tag == null)
        {
          return info;
        }
        this.lastnode_ = node;
        info.UniqueId = node.Tag.ToString();
        return info;
      }
      set
      {
       if(this.lastnode_ != null)
       {
         if(this.lastnode_.Tag== null)
         {
           return;
         }
         IndicatorInfo info = new IndicatorInfo();
         info.UniqueId = this.lastnode_.Tag.ToString();
         if(info.HeaderId == value.HeaderId)
         {
           this.lastnode_.Text = indicatorEx_.ToDescription(value);
           this.lastnode_.Tag = value.UniqueId;
         }
       }
      }
    }
    /// <summary>
    /// Acts on lastnode_, not on the current selection, so it targets whatever the last Add or
    /// SelectedIndicator get recorded. After confirmation, lastnode_ moves to whatever node is
    /// selected then.
    /// </summary>
    public void Remove()
    {
      if (this.lastnode_ == null || this.lastnode_.Tag == null)
      {
        this.verbose_("Please select an indicator to remove.");
        return;
      }
      bool childrenFound = this.lastnode_.Nodes.Count > 0;
      IndicatorInfo info = new IndicatorInfo();
      info.UniqueId = this.lastnode_.Tag.ToString();

      string prompt = StringEx.Add(new string[] { "Delete selected indicator: ", this.indicatorEx_.ToDescription(info), childrenFound ? " and child item(s) ?" : " ?" });
      if (MessageBox.Show(prompt, LocalConfig.ProductName, MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
      {
        this.Nodes.Remove(this.lastnode_);
        this.lastnode_ = this.SelectedNode;
      }
    }
    /// <summary>
    /// The getter lists each tagged root followed by its tagged children, joined by semicolons: a
    /// root a with child b and a root c give a;b;c. A root without a tag drops its children from
    /// the string too.
    /// </summary>
    public string IndicatorString
    {
      get
      {
        string indicators = string.Empty;
        foreach (TreeNode item in this.Nodes)
        {
          if (item.Tag != null)
          {
            indicators = string.IsNullOrEmpty(indicators) ? item.Tag.ToString() : StringEx.Add(new string[] { indicators, ";", item.Tag.ToString() });
            foreach (TreeNode child in item.Nodes)
            {
              if (child.Tag != null)
              {
                indicators = string.IsNullOrEmpty(indicators) ? child.Tag.ToString() : StringEx.Add(new string[] { indicators, ";", child.Tag.ToString() });
              }
            }
          }
        }
        return indicators;
      }
      set
      {
        // A null or empty value leaves the current tree in place instead of clearing it.
        if (string.IsNullOrEmpty(value))
        {
          return;
        }
        this.Clear();
        string[] sections = value.Split(';');
        IndicatorInfo indicator;
        foreach (string str in sections)
        {
          if (!string.IsNullOrEmpty(str))
          {
            indicator = new IndicatorInfo();
            indicator.UniqueId = str;
            if (indicator.Type != IndicatorType.itUndefined)
            {
              // MABand and PctBand frequency overlays with no parent are attached to the price
              // indicator. Those on price with ChildId 0 get ChildId 4.
              if (indicator.isOverlay && indicator.OverlayType == OverlayType.Frequency)
              {
                if (indicator.Type == IndicatorType.MABand || indicator.Type == IndicatorType.PctBand)
                {
                  if (indicator.ParentId == -1)
                  {
                    indicator.ParentId = (int)IndicatorType.itPrice;
                  }
                  if (indicator.ChildId == 0 && indicator.ParentId == (int)IndicatorType.itPrice)
                  {
                    indicator.ChildId = 4;
                  }
                }
              }
              indicator = this.indicatorEx_.Translate(indicator);
              if (indicator.Type != IndicatorType.itUndefined)
              {
                // Parent ids above 256 are kept only when IndicatorEx.isValidPlugin accepts them.
                if (indicator.ParentId <= 256 || this.indicatorEx_.isValidPlugin(indicator.ParentId))
                {
                  // Add skips duplicates. When a child comes before its parent in the string, Add
                  // creates the parent from IndicatorEx.Get, and the parent's own section is then
                  // skipped as a duplicate.
                  this.Add(indicator);
                }
              }
            }
          }
        }
      }
    }
    public string[] Indicators
    {
      get
      {
        // An empty tree yields a one-element array holding an empty string.
        return this.IndicatorString.Split(';');
      }
      set
      {
        string indstr = string.Empty;
        // Each non-empty entry gets a leading semicolon and empty entries add nothing. For a,
        // empty, b: the result is ;a;b, and the IndicatorString setter ignores the empty first
        // section.
        foreach (string str in value)
        {
          if (!string.IsNullOrEmpty(str))
          {
            indstr = StringEx.Add(new string[] { indstr, ";" });
          }
          indstr = StringEx.Add(new string[] { indstr, str });
        }
        this.IndicatorString = indstr;
      }
    }

    private void verbose_(string message)
    {
      MessageBox.Show(message, LocalConfig.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
    }
  }
}
