/*
 * Describes one grid column: its name, header label, value type, width, alignment, format and
 * flags. GlacialListEx.AddColumn and GlacialListUIEx.AddColumn turn it into a column by passing
 * Length as the width. The PriceE constructors take the name from the enum member's text. The
 * six-argument constructor makes a column that is not read-only. Every constructor sets isVisible
 * to true and Index to -1.
 */
using System;

namespace GARDETOR.UI.Financial
{
    [Serializable]
    public sealed class GlacialViewExProp
    {
        public string Name;
        public string Label;
        public Type Type;
        /// <summary>
        /// Passed as the column width in pixels when the column is created.
        /// </summary>
        public int Length;
        public System.Drawing.ContentAlignment Alignment;
        /// <summary>
        /// No constructor sets this field.
        /// </summary>
        public DataGridViewItemTypeCell CellTemplate;
        public string Format;
        public bool isReadOnly;
        public bool isVisible;


        int index_ = -1;

        public GlacialViewExProp(PriceE e, string label, Type type, int length, System.Drawing.ContentAlignment alignment, string format)
        {
            Index = -1;
            Name = e.ToString();
            Label = label;
            Type = type;
            Length = length;
            Alignment = alignment;
            Format = format;
            isReadOnly = false;
            isVisible = true;
        }
        public GlacialViewExProp(string name, string label, Type type, int length, System.Drawing.ContentAlignment alignment, string format, bool isreadonly)
        {
            Index = -1;
            Name = name;
            Label = label;
            Type = type;
            Length = length;
            Alignment = alignment;
            Format = format;
            isReadOnly = isreadonly;
            isVisible = true;

        }
        public GlacialViewExProp(PriceE e, string label, Type type, int length, System.Drawing.ContentAlignment alignment, string format, bool isreadonly)
        {
            Index = -1;
            Name = e.ToString();
            Label = label;
            Type = type;
            Length = length;
            Alignment = alignment;
            Format = format;
            isReadOnly = isreadonly;
            isVisible = true;

        }

        public int Index
        {
            get { return index_; }
            set { index_ = value; }
        }


    }

}
