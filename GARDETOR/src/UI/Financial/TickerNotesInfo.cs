/*
 * Serializable records holding a ticker's note text with its modification time, and a shared note
 * with an id and e-mail.
 */
using System;

namespace GARDETOR.UI.Financial
{
  [Serializable]
  public sealed class TickerNotesInfo
  {
    public string Ticker;
    public string Notes;
    public DateTime LastModified;
    public TickerNotesInfo()
    {
    }
    public TickerNotesInfo(string ticker, string notes)
    {
      Ticker = ticker;
      Notes = notes;
      // Stamped with local time at creation; the copy constructor keeps the source's timestamp
      // instead.
      LastModified = DateTime.Now;
    }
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
    public TickerSharedInfo()
    {
    }
  }
}
