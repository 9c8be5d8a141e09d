using System;
using System.Globalization;
using System.IO;

namespace GARDETOR.UI.Financial
{
    /// <summary>
    /// One bar of a Metastock security: the date (as its YYYMMDD number) and the prices, indexed
    /// by TickerDataType. As a text line (export/import): symbol, name, yyyyMMdd, open, high, low,
    /// close, volume, separated by commas.
    /// </summary>
    public sealed class MetaTicker
    {
        private readonly double[] values_ = new double[6];

        public MetaTicker()
        {
            Symbol = string.Empty;
            Name = string.Empty;
        }

        public MetaTicker(DateTime date, float open, float high, float low, float close, float volume)
            : this()
        {
            values_[(int)TickerDataType.Date] = Converter.DateToFloat(date);
            values_[(int)TickerDataType.Open] = open;
            values_[(int)TickerDataType.High] = high;
            values_[(int)TickerDataType.Low] = low;
            values_[(int)TickerDataType.Close] = close;
            values_[(int)TickerDataType.Volume] = volume;
        }

        public MetaTicker(MetaTicker ticker)
        {
            Array.Copy(ticker.values_, values_, values_.Length);
            Symbol = ticker.Symbol;
            Name = ticker.Name;
        }

        /// <summary>
        /// Reads a line written by ToString; isValid tells whether it was one.
        /// </summary>
        public MetaTicker(string line)
            : this()
        {
            string[] f = line.Split(',');
            if (f.Length != 8) return;
            DateTime date;
            if (!DateTime.TryParseExact(f[2].Trim(), "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
                return;
            for (int i = 3; i < 8; i++)
                if (!double.TryParse(f[i].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out values_[i - 2]))
                    return;
            Symbol = f[0].Trim();
            Name = f[1].Trim();
            values_[(int)TickerDataType.Date] = Converter.DateToFloat(date);
        }

        public double this[TickerDataType field]
        {
            get { return values_[(int)field]; }
            set { values_[(int)field] = value; }
        }

        public DateTime Date { get { return Converter.FloatToDate((long)values_[(int)TickerDataType.Date]); } }

        /// <summary>
        /// True for a bar with a symbol and a date.
        /// </summary>
        public bool isValid { get { return Symbol.Length > 0 && Date != Converter.BADDATE; } }

        public string Symbol { get; set; }
        public string Name { get; set; }

        /// <summary>
        /// The column line of the text form; isName false leaves out the name column.
        /// </summary>
        public string ToHeader(bool isName)
        {
            return isName ? "<TICKER>,<NAME>,<DTYYYYMMDD>,<OPEN>,<HIGH>,<LOW>,<CLOSE>,<VOL>" : "<TICKER>,<DTYYYYMMDD>,<OPEN>,<HIGH>,<LOW>,<CLOSE>,<VOL>";
        }

        public override string ToString()
        {
            return string.Join(",", new string[] {
                Symbol, Name.Replace(",", " "), Date.ToString("yyyyMMdd", CultureInfo.InvariantCulture),
                this[TickerDataType.Open].ToString(CultureInfo.InvariantCulture), this[TickerDataType.High].ToString(CultureInfo.InvariantCulture),
                this[TickerDataType.Low].ToString(CultureInfo.InvariantCulture), this[TickerDataType.Close].ToString(CultureInfo.InvariantCulture),
                this[TickerDataType.Volume].ToString(CultureInfo.InvariantCulture) });
        }
    }

    /// <summary>
    /// A security of a Metastock folder with its bar count and last bar.
    /// </summary>
    public sealed class SymbolStatInfo
    {
        public SymbolStatInfo(string Symbol, string Path, int Count)
        {
            this.Symbol = Symbol;
            this.Path = Path;
            this.Count = Count;
            Name = string.Empty;
        }

        public string Symbol { get; private set; }
        public string Path { get; private set; }
        /// <summary>
        /// Name of the folder the security is in.
        /// </summary>
        public string PathName { get { return new DirectoryInfo(Path).Name; } }
        public int Count { get; private set; }
        public string Name { get; set; }
        public DateTime Date { get; set; }
        public double Open { get; set; }
        public double High { get; set; }
        public double Low { get; set; }
        public double Close { get; set; }
        public double Volume { get; set; }
    }
}
