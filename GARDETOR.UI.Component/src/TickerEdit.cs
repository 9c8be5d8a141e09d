/*
 * Builds a labelled text box for each FIELDS_ entry, keyed by field name, and moves values between
 * those boxes and either a DataRow of a fund table or a CounterFundInfo. Fields are matched to
 * table columns by name and to CounterFundInfo properties by lower-cased property name through
 * reflection. Mode "V" makes every box read-only and hides OK. After OK in "A" or "E", the values
 * are converted to the target's types and written back, and the CounterFundInfo overload saves
 * through CounterFundViewer. SingleAdd fills the given info but leaves saving to the caller.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

using GARDETOR.Data.Financial;
using GARDETOR.Proxy.Metabase;

namespace GARDETOR.UI.Component
{
    /// <summary>
    /// Ticker details (fundamentals) form. Mode "A" adds, "E" edits and "V" only shows. It works
    /// on a row of the fund table of the data viewer (saved later with the table) or on a
    /// CounterFundInfo, which an add or edit writes to the egalmeza's fund list.
    /// </summary>
    public class TickerEdit : Form
    {
        // CounterFundInfo fields the user keeps, as the fund table names its columns
        private static readonly string[,] FIELDS_ = new string[,]
        {
            { "cntr_code", "Ticker" },
            { "stock_no", "Ticker no." },
            { "cntr_desc", "Name" },
            { "search_by", "Search by" },
            { "market_cat", "Category" },
            { "profile", "Profile" },
            { "market_cap", "Market Capital (millions)" },
            { "shares", "Shares (millions)" },
            { "pe", "PE Ratio" },
            { "eps", "EPS" },
            { "div_yield", "Dividend Yield" },
            { "trade_scale", "Recommended Rating" },
            { "sources", "Supporting Sources" }
        };

        /// <summary>
        /// Keyed by the first column of FIELDS_; every load and store walks this map.
        /// </summary>
        private Dictionary<string, TextBox> boxes_ = new Dictionary<string, TextBox>();
        private Button ButtonOK;
        private Button ButtonCancel;
        /// <summary>
        /// Supplies UserEmail for the update_by value.
        /// </summary>
        private LocalConfig config_ = new LocalConfig();

        public TickerEdit()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            int y = 10;
            for (int i = 0; i < FIELDS_.GetLength(0); i++)
            {
                Label label = new Label();
                label.Text = FIELDS_[i, 1];
                label.SetBounds(10, y + 3, 160, 18);
                TextBox box = new TextBox();
                box.Name = FIELDS_[i, 0];
                box.SetBounds(175, y, 250, 20);
                if (box.Name == "sources" || box.Name == "profile")
                {
                    box.Multiline = true;
                    box.ScrollBars = ScrollBars.Vertical;
                    box.Height = 60;
                }
                boxes_.Add(box.Name, box);
                this.Controls.Add(label);
                this.Controls.Add(box);
                y += box.Height + 6;
            }

            this.ButtonOK = new Button();
            this.ButtonOK.Text = "OK";
            this.ButtonOK.SetBounds(265, y + 6, 75, 24);
            this.ButtonOK.Click += new EventHandler(ButtonOK_Click);
            this.ButtonCancel = new Button();
            this.ButtonCancel.Text = "Cancel";
            this.ButtonCancel.DialogResult = DialogResult.Cancel;
            this.ButtonCancel.SetBounds(350, y + 6, 75, 24);
            this.Controls.Add(this.ButtonOK);
            this.Controls.Add(this.ButtonCancel);

            this.AcceptButton = this.ButtonOK;
            this.CancelButton = this.ButtonCancel;
            this.ClientSize = new Size(440, y + 40);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.ResumeLayout(false);
        }

        private void ButtonOK_Click(object sender, EventArgs e)
        {
            // The ticker is required unless its box is read-only; text of only spaces counts as
            // empty.
            if (boxes_["cntr_code"].ReadOnly == false && string.IsNullOrEmpty(boxes_["cntr_code"].Text.Trim()))
            {
                MessageBox.Show("Ticker is required.", LocalConfig.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                boxes_["cntr_code"].Focus();
                return;
            }
            this.DialogResult = DialogResult.OK;
        }

        private void setMode_(string Mode, string ExchName, string Ticker)
        {
            // Any mode but "V" is editable; the title says Add for "A", Edit for "E", and View for
            // anything else.
            bool isView = Mode == "V";
            foreach (TextBox box in boxes_.Values)
                box.ReadOnly = isView;
            this.ButtonOK.Visible = !isView;
            this.ButtonCancel.Text = isView ? "Close" : "Cancel";

            string action = Mode == "A" ? "Add" : (Mode == "E" ? "Edit" : "View");
            // For example, Mode "E", Ticker "ABC" and ExchName "X" give "Edit ticker details -
            // ABC.X"; an empty ticker shows "[new]".
            this.Text = string.Format("{0} ticker details - {1}.{2}", action, string.IsNullOrEmpty(Ticker) ? "[new]" : Ticker, ExchName);
        }

        /// <summary>
        /// Compares each lower-cased property name with the key, so a property Cntr_code matches
        /// "cntr_code"; with no match it returns null and that field is skipped.
        /// </summary>
        private static PropertyInfo property_(string Name)
        {
            foreach (PropertyInfo p in typeof(CounterFundInfo).GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (p.Name.ToLower() == Name)
                    return p;
            }
            return null;
        }

        private void load_(CounterFundInfo info)
        {
            foreach (KeyValuePair<string, TextBox> pair in boxes_)
            {
                PropertyInfo p = property_(pair.Key);
                if (p != null)
                    pair.Value.Text = Convert.ToString(p.GetValue(info, null));
            }
        }

        /// <summary>
        /// Exch_id, Update_by and Update_dt are set after the fields, whatever the boxes hold.
        /// </summary>
        private void store_(CounterFundInfo info, int ExchId)
        {
            foreach (KeyValuePair<string, TextBox> pair in boxes_)
            {
                PropertyInfo p = property_(pair.Key);
                if (p != null)
                    p.SetValue(info, convert_(pair.Value.Text.Trim(), p.PropertyType), null);
            }
            info.Exch_id = ExchId;
            info.Update_by = config_.general.UserEmail;
            info.Update_dt = DateTime.Now;
        }

        /// <summary>
        /// Parsing uses the current culture; e.g. "12.5" for a double gives 12.5.
        /// </summary>
        private static object convert_(string Value, Type type)
        {
            if (type == typeof(string))
                return Value;
            // an empty number box stands for zero
            if (string.IsNullOrEmpty(Value))
                return Convert.ChangeType(0, type);
            // An empty box never reaches this line for a number: it has already become 0 of that
            // type.
            return Convert.ChangeType(Value, type);
        }

        /// <summary>
        /// Shows a row of the fund table; "A" adds a new row (Row is null), "E" edits Row.
        /// </summary>
        public void Execute(string Mode, int ExchId, string ExchName, DataTable Table, DataRow Row)
        {
            // "E" or "V" without a row returns without showing the dialog.
            if (Mode != "A" && Row == null)
                return;

            if (Row != null)
            {
                // Boxes with no matching column keep their current text.
                foreach (KeyValuePair<string, TextBox> pair in boxes_)
                {
                    if (Table.Columns.Contains(pair.Key))
                        pair.Value.Text = Convert.ToString(Row[pair.Key]);
                }
            }
            // The title uses the row's cntr_code, or "[new]" when there is no row.
            setMode_(Mode, ExchName, Row == null ? string.Empty : Convert.ToString(Row["cntr_code"]));

            if (ShowDialog() != DialogResult.OK || Mode == "V")
                return;

            // "A" builds the row from the table's schema and adds it only after EndEdit; "E" edits
            // Row in place.
            DataRow row = Mode == "A" ? Table.NewRow() : Row;
            row.BeginEdit();
            foreach (KeyValuePair<string, TextBox> pair in boxes_)
            {
                if (Table.Columns.Contains(pair.Key))
                    row[pair.Key] = convert_(pair.Value.Text.Trim(), Table.Columns[pair.Key].DataType);
            }
            // The exchange and update columns are filled only where the table has them.
            if (Table.Columns.Contains("exch_id"))
                row["exch_id"] = ExchId;
            if (Table.Columns.Contains("update_by"))
                row["update_by"] = config_.general.UserEmail;
            if (Table.Columns.Contains("update_dt"))
                row["update_dt"] = DateTime.Now;
            row.EndEdit();
            if (Mode == "A")
                Table.Rows.Add(row);
        }

        /// <summary>
        /// Shows the details of a ticker; with "A" or "E" the changes are written to the
        /// egalmeza's fund list.
        /// </summary>
        public void Execute(string Mode, int ExchId, string ExchName, string Ticker, CounterFundInfo Info)
        {
            // With no Info, a new object holding only the ticker is filled and saved.
            CounterFundInfo info = Info;
            if (info == null)
            {
                info = new CounterFundInfo();
                info.Cntr_code = Ticker;
            }
            load_(info);
            setMode_(Mode, ExchName, Ticker);

            if (ShowDialog() != DialogResult.OK || Mode == "V")
                return;

            // A given Info is the caller's object, so the caller sees the edits even if saving
            // fails.
            store_(info, ExchId);
            bool saved;
            using (CounterFundViewer viewer = new CounterFundViewer(ExchId, ExchName))
                saved = Mode == "A" ? viewer.Add(info) : viewer.Update(info);

            // A failed save is only reported to the user; nothing is returned.
            if (!saved)
                MessageBox.Show("Failed to save ticker details. Please try again.", LocalConfig.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>
        /// Asks for the details of a new ticker; the caller stores them. False when cancelled.
        /// </summary>
        public bool SingleAdd(int ExchId, string ExchName, ref CounterFundInfo Info)
        {
            // Info must not be null: both loading and the title read from it.
            load_(Info);
            setMode_("A", ExchName, Info.Cntr_code);

            if (ShowDialog() != DialogResult.OK)
                return false;

            // Info is changed in place only after OK; the reference itself is not replaced.
            store_(Info, ExchId);
            return true;
        }
    }
}
