/*
 * Provides a combo box that draws its own items, each optionally preceded by an icon from an
 * assigned image list, together with the item type that carries text, value and image index.
 * Setting OwnerDrawFixed in the constructor makes Windows Forms call OnDrawItem for each visible
 * entry. That method reads ImageIndex from each ListItem to pick the icon and shifts the text
 * right by the list's image width.
 */
#region Using

using System;
using System.Windows.Forms;
using System.Drawing;

#endregion

namespace GARDETOR.UI.Component
{
    #region ComboBox

    public class ComboBoxEx : ComboBox
    {
        #region Internal Memeber
        /// <summary>
        /// Optional. When it is null, the text offset used in OnDrawItem is zero because the image
        /// size falls back to Size.Empty.
        /// </summary>
        private System.Windows.Forms.ImageList imageList;

        #endregion

        #region External Member

        public System.Windows.Forms.ImageList ImageList
        {
            get
            {
                return this.imageList;
            }
            set
            {
                this.imageList = value;
            }
        }


        #endregion

        #region ClassFunction

        public ComboBoxEx()
        {
            // Without owner drawing, OnDrawItem is never raised, so the icons would not appear.
            this.DrawMode = DrawMode.OwnerDrawFixed;
        }


        #endregion

        #region ProcedureFunction

        protected override void OnDrawItem(DrawItemEventArgs ea)
        {
            ea.DrawBackground();
            ea.DrawFocusRectangle();

            ListItem item;
            // Text after an icon is indented by the image width. For example, a list of 16x16
            // images moves the text 16 pixels to the right.
            Size size = this.imageList != null ? this.imageList.ImageSize : Size.Empty;
            Rectangle rect = ea.Bounds;
            SolidBrush brush = new SolidBrush(ea.ForeColor);

            try
            {
                item = (ListItem)this.Items[ea.Index];
                // A value of -1 marks an item without an icon, which is the default set by the
                // shorter ListItem constructors.
                if (item.ImageIndex != -1)
                {
                    this.imageList.Draw(ea.Graphics, rect.Left, rect.Top, item.ImageIndex);
                    ea.Graphics.DrawString(item.Text, ea.Font, brush, rect.Left + size.Width, rect.Top);
                }
                else
                {
                    ea.Graphics.DrawString(item.Text, ea.Font, brush, rect.Left, rect.Top);
                }
            }
            catch
            {
                // Reached when the entry is not a ListItem, when an icon is requested but no image
                // list is set, or when the index is -1 (the edit portion with no selected item).
                // Items then fall back to ToString, and the -1 case draws the control's Text.
                if (ea.Index != -1)
                {
                    ea.Graphics.DrawString(this.Items[ea.Index].ToString(), ea.Font, brush, rect.Left, rect.Top);
                }
                else
                {
                    ea.Graphics.DrawString(this.Text, ea.Font, brush, rect.Left, rect.Top);
                }
            }
            finally
            {
                // The brush is created on every call, so it is released here whether drawing
                // succeeded or fell back.
                brush.Dispose();
            }

            base.OnDrawItem(ea);
        }

        #endregion

    }

    #endregion


    #region ComboxItem

    /// <summary>
    /// Entry type for ComboBoxEx. ToString returns Text, so the normal and fallback drawing paths
    /// show the same label.
    /// </summary>
    [Serializable()]
    public class ListItem
    {
        private string _text;
        private int _imageIndex;
        private string _value;

        public string Text
        {
            get { return _text; }
            set { _text = value; }
        }

        public int ImageIndex
        {
            get { return _imageIndex; }
            set { _imageIndex = value; }
        }

        public string Value
        {
            get { return _value; }
            set { _value = value; }
        }

        /// <summary>
        /// Empty text and value, and no image.
        /// </summary>
        public ListItem()
            : this("", "", -1)
        {
        }

        public ListItem(string text)
            : this(text, "", -1)
        {
        }

        public ListItem(string text, string value)
            : this(text, value, -1)
        {
        }

        public ListItem(string text, string value, int imageIndex)
        {
            this._text = text;
            this._value = value;
            this._imageIndex = imageIndex;
        }


        public override string ToString()
        {
            return _text;
        }

    }

    #endregion
}
