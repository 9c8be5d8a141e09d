/*
 * Plain serializable records for a ticker's notes and for shared notes, each carrying a
 * last-modified time.
 */
using System;
using System.Xml.Serialization;

namespace GARDETOR.UI.Component
{
    /// <summary>
    /// Store the data for the last updated data
    /// </summary>

    [Serializable]
    public sealed class TickerNotesInfo
    {
        public string Ticker;
        public string Notes;
        public DateTime LastModified;

        /// <summary>
        /// XmlSerializer needs a public parameterless constructor to create instances.
        /// </summary>
        public TickerNotesInfo() { }

        public TickerNotesInfo(string ticker, string notes)
        {
            Ticker = ticker;
            Notes = notes;
            // Stamped with the local time at construction.
            LastModified = DateTime.Now;
        }

        /// <summary>
        /// The copy keeps the source's timestamp instead of taking a new one; source must not be
        /// null.
        /// </summary>
        public TickerNotesInfo(TickerNotesInfo source)
        {
            Ticker = source.Ticker;
            Notes = source.Notes;
            LastModified = source.LastModified;
        }
    }

    [Serializable]
    public sealed class TickerSharedInfo
    {
        public string Notes;
        public string Id;
        public string Email;
        public DateTime LastModified;

        public TickerSharedInfo() { }
    }
}
