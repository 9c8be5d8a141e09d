/*
 * Holds portfolio records and converts lists of them to and from XML. PortMaster carries a
 * portfolio's totals, and PortItem carries one position's entry, exit and derived results.
 * PortMasterList and PortItemList each wrap a List of these records on top of XmlBase. When
 * reading, each list constructor lets XmlBase parse the text, creates one blank record per parsed
 * element and has XmlBase fill that record's properties by index; when writing, Value walks the
 * list in order between XmlBase's Initialize and Finalize calls. PortItem.Calculate derives
 * totals, open units, gain and lead time from the entry, exit and last-price fields.
 */
namespace GARDETOR.UI.Component
{
  using System;
  using System.Collections.Generic;

  using GARDETOR.Systems;

  /// <summary>
  /// Plain settable record. The parameterized constructor sets only the name, Egalmeza, ForexCode,
  /// comment and creation time, leaving the id and every total at zero for the caller or the XML
  /// load to fill.
  /// </summary>
  [Serializable()]
  public sealed class PortMaster
  {
    private int masterid_;
    private string name_ = string.Empty;
    private string egalmeza_ = string.Empty;
    private string forexcode_ = string.Empty;
    private double balunit_;
    private double totalentry_;
    private double totalexit_;
    private double marketvalue_;
    private double totalgainloss_;
    private double totalgainlossperc_;
    private double lowestgainlossperc_;
    /// <summary>
    /// Starts as the string "0", not empty, so it reads as zero before any value is assigned.
    /// </summary>
    private string longestleadtime_ = "0";
    private int tradecount_;
    private string comment_ = string.Empty;
    private DateTime created_ = DateTime.MinValue;

    public PortMaster()
    {
    }
    public PortMaster(string Name,
                      string Egalmeza,
                      string ForexCode,
                      string Comment,
                      DateTime Created)
    {
      this.name_ = Name;
      this.egalmeza_ = Egalmeza;
      this.forexcode_ = ForexCode;
      this.comment_ = Comment;
      this.created_ = Created;
    }

    [CustomPropertyAttr(true)]
    public int MasterId
    {
      get { return this.masterid_; }
      set { this.masterid_ = value; }
    }
    public string Name
    {
      get { return this.name_; }
      set { this.name_ = value; }
    }
    public string Egalmeza
    {
      get { return this.egalmeza_; }
      set { this.egalmeza_ = value; }
    }
    public string ForexCode
    {
      get { return this.forexcode_; }
      set { this.forexcode_ = value; }
    }
    [CustomPropertyAttr(false, true)]
    public double BalUnit
    {
      get { return this.balunit_; }
      set { this.balunit_ = value; }
    }
    [CustomPropertyAttr(false, true)]
    public double TotalEntry
    {
      get { return this.totalentry_; }
      set { this.totalentry_ = value; }
    }
    [CustomPropertyAttr(false, true)]
    public double TotalExit
    {
      get { return this.totalexit_; }
      set { this.totalexit_ = value; }
    }
    [CustomPropertyAttr(false, true)]
    public double MarketValue
    {
      get { return this.marketvalue_; }
      set { this.marketvalue_ = value; }
    }
    [CustomPropertyAttr(false, true)]
    public double TotalGainLoss
    {
      get { return this.totalgainloss_; }
      set { this.totalgainloss_ = value; }
    }
    [CustomPropertyAttr(false, true)]
    public double TotalGainLossPerc
    {
      get { return this.totalgainlossperc_; }
      set { this.totalgainlossperc_ = value; }
    }
    [CustomPropertyAttr(false, true)]
    public double LowestGainLossPerc
    {
      get { return this.lowestgainlossperc_; }
      set { this.lowestgainlossperc_ = value; }
    }
    [CustomPropertyAttr(false, true)]
    public string LongestLeadTime
    {
      get { return this.longestleadtime_; }
      set { this.longestleadtime_ = value; }
    }
    [CustomPropertyAttr(false, true)]
    public int TradeCount
    {
      get { return this.tradecount_; }
      set { this.tradecount_ = value; }
    }
    public string Comment
    {
      get { return this.comment_; }
      set { this.comment_ = value; }
    }
    [CustomPropertyAttr(true)]
    public DateTime Created
    {
      get { return this.created_; }
      set { this.created_ = value; }
    }
  }

  /// <summary>
  /// The single-argument constructor starts an empty list, and the two-argument one fills it from
  /// XML text. In both, the Id is kept for Finalize when writing.
  /// </summary>
  public sealed class PortMasterList : XmlBase
  {
    private List<PortMaster> pmasterlist = new List<PortMaster>();
    private string id_ = string.Empty;

    public PortMasterList(string Id)
    {
      this.id_ = Id;
    }
    public PortMasterList(string Id, string xmldata)
      : base(xmldata)
    {
      this.id_ = Id;
      // Capacity is set to the parsed element count, and each blank PortMaster is filled from the
      // element with the same index i.
      this.pmasterlist = new List<PortMaster>(base.EleCount);
      for (int i = 0; i < base.EleCount; i++)
      {
        this.pmasterlist.Add(new PortMaster());
        base.SetPropertiesValue(i, this.pmasterlist[i]);
      }
    }

    public override string Value
    {
      get
      {
        // Every read of Value rebuilds the XML from the current list: Initialize comes before any
        // item, each item is written at its list index using PortMaster's properties, and Finalize
        // comes last with id_.
        base.Initialize();
        for (int i = 0; i < this.pmasterlist.Count; i++)
        {
          base.BuildXmlProperties(i, this.pmasterlist[i], typeof(PortMaster));
        }
        return base.Finalize(this.id_);
      }
    }

    public void Add(PortMaster egalmeza)
    {
      this.pmasterlist.Add(egalmeza);
    }

    /// <summary>
    /// Returns the live list, so items added or changed through it appear in the next Value.
    /// </summary>
    public List<PortMaster> List
    {
      get
      {
        return this.pmasterlist;
      }
    }
  }

  /// <summary>
  /// One position. Calculate treats the E fields as the entry (price, units, commission, date), the
  /// X fields as the exit, and Last as the current price of units still held.
  /// </summary>
  [Serializable()]
  public sealed class PortItem
  {
    private int masterid_;
    private int itemid_;
    private string key_ = string.Empty;

    private string cntr_code_ = string.Empty;
    private byte etype_ = 0;
    private double last_;
    private double volume_;
    private double change_ = 0;

    private DateTime edate_ = DateTime.MinValue;
    private double eprice_;
    private int eunit_;
    private float ecommission_;

    private DateTime xdate_ = DateTime.MinValue;
    private double xprice_;
    private int xunit_;
    private float xcommission_;

    private float stopgainperc_;
    private float stoplossperc_;

    private string comment_ = string.Empty;

    /// <summary>
    /// Results written by Calculate; they keep their defaults, including a lead time of "0", until
    /// Calculate runs.
    /// </summary>
    private int balunit_;
    private double baltotal_;
    private double gainloss_;
    private double gainlossperc_;
    private string leadtime_ = "0";
    private double entrytotal_;
    private double exittotal_;

    public PortItem()
    {
    }
    /// <summary>
    /// Builds Key from Cntr_code followed by EDate as 14 digits in yyyyMMddHHmmss form. ItemId
    /// stays 0 and Last, Volume and Change stay zero.
    /// </summary>
    public PortItem(int MasterId,
                    string Cntr_code, byte EType,
                    DateTime EDate, double EPrice, int EUnit, float ECommission,
                    DateTime XDate, double XPrice, int XUnit, float XCommission,
                    string Comment)
    {
      this.key_ = Cntr_code + EDate.ToString("yyyyMMddHHmmss");
      this.masterid_ = MasterId;
      this.cntr_code_ = Cntr_code;
      this.etype_ = EType;
      this.edate_ = EDate;
      this.eprice_ = EPrice;
      this.eunit_ = EUnit;
      this.ecommission_ = ECommission;
      this.xdate_ = XDate;
      this.xprice_ = XPrice;
      this.xunit_ = XUnit;
      this.xcommission_ = XCommission;
      this.comment_ = Comment;
    }

    [CustomPropertyAttr(true)]
    public int MasterId
    {
      get { return this.masterid_; }
      set { this.masterid_ = value; }
    }
    [CustomPropertyAttr(true)]
    public int ItemId
    {
      get { return this.itemid_; }
      // Setting ItemId rebuilds Key from Cntr_code, the EDate digits and the id, using the values
      // those properties hold at that moment. A Key assigned afterwards replaces it.
      set
      {
        this.itemid_ = value;
        this.key_ = StringEx.Add(new string[] { this.Cntr_code, this.EDate.ToString("yyyyMMddHHmmss"), this.itemid_.ToString() });
      }
    }
    [CustomPropertyAttr(true)]
    public string Key
    {
      get { return this.key_; }
      set { this.key_ = value; }
    }
    public string Cntr_code
    {
      get { return this.cntr_code_; }
      set { this.cntr_code_ = value; }
    }
    public byte EType
    {
      get { return this.etype_; }
      set { this.etype_ = value; }
    }
    [CustomPropertyAttr(false, true)]
    public double Last
    {
      get { return this.last_; }
      set { this.last_ = value; }
    }
    [CustomPropertyAttr(false, true)]
    public double Volume
    {
      get { return this.volume_; }
      set { this.volume_ = value; }
    }
    [CustomPropertyAttr(false, true)]
    public double Change
    {
      get { return this.change_; }
      set { this.change_ = value; }
    }
    public DateTime EDate
    {
      get { return this.edate_; }
      set { this.edate_ = value;  }
    }
    public double EPrice
    {
      get { return this.eprice_; }
      set { this.eprice_ = value; }
    }
    public int EUnit
    {
      get { return this.eunit_; }
      set { this.eunit_ = value; }
    }
    public float ECommission
    {
      get { return this.ecommission_; }
      set { this.ecommission_ = value; }
    }
    public DateTime XDate
    {
      get { return this.xdate_; }
      set { this.xdate_ = value; }
    }
    public double XPrice
    {
      get { return this.xprice_; }
      set { this.xprice_ = value; }
    }
    public int XUnit
    {
      get { return this.xunit_; }
      set { this.xunit_ = value; }
    }
    public float XCommission
    {
      get { return this.xcommission_; }
      set { this.xcommission_ = value; }
    }

    public float StopGainPerc
    {
      get { return this.stopgainperc_; }
      set { this.stopgainperc_ = value; }
    }
    public float StopLossPerc
    {
      get { return this.stoplossperc_; }
      set { this.stoplossperc_ = value; }
    }

    public string Comment
    {
      get { return this.comment_; }
      set { this.comment_ = value; }
    }

    [CustomPropertyAttr(false, true)]
    public int BalUnit
    {
      get { return this.balunit_; }
      set { this.balunit_ = value; }
    }
    [CustomPropertyAttr(false, true)]
    public double BalTotal
    {
      get { return this.baltotal_; }
      set { this.baltotal_ = value; }
    }
    [CustomPropertyAttr(false, true)]
    public double GainLoss
    {
      get { return this.gainloss_; }
      set { this.gainloss_ = value; }
    }
    [CustomPropertyAttr(false, true)]
    public double GainLossPerc
    {
      get { return this.gainlossperc_; }
      set { this.gainlossperc_ = value; }
    }

    [CustomPropertyAttr(false, true)]
    public string LeadTime
    {
      get { return this.leadtime_; }
      set { this.leadtime_ = value; }
    }

    [CustomPropertyAttr(true)]
    public double EntryTotal
    {
      get { return this.entrytotal_; }
      set { this.entrytotal_ = value; }
    }
    [CustomPropertyAttr(true)]
    public double ExitTotal
    {
      get { return this.exittotal_; }
      set { this.exittotal_ = value; }
    }

    /// <summary>
    /// Derives totals, open units, gain or loss and holding time. Example with entry 10 x 100 + 5
    /// commission, exit 12 x 100 - 5, last 0: EntryTotal 1005, ExitTotal 1195, BalUnit 0, GainLoss
    /// 190, GainLossPerc 18.91.
    /// </summary>
    public void Calculate(int DaysInMth)
    {
      // Commission raises the entry cost and reduces the exit proceeds.
      this.entrytotal_ = (eprice_ * eunit_) + ecommission_;
      // When no units have been exited, this is zero minus any exit commission.
      this.exittotal_ = (xprice_ * xunit_) - xcommission_;
      // Units still held. BalTotal values them at Last, rounded to 3 places, so a fully closed
      // position adds nothing.
      this.balunit_ = eunit_ - xunit_;
      this.baltotal_ = Math.Round(balunit_ * last_, 3);
      // Holding time runs to the exit date once any units have been exited, otherwise to the
      // current time.
      TimeSpan ts = xunit_ > 0 ? xdate_ - edate_ : DateTime.Now - edate_;
      // Lead time is whole months of DaysInMth days plus the leftover days, joined as months.days.
      // For 45 days with DaysInMth 30, mths is 1, days is 15 and the text is "1.15". It is not a
      // decimal: 1 month and 5 days gives "1.5".
      int mths = (int)Math.Abs(ts.TotalDays / DaysInMth);
      int days = (int)(ts.TotalDays - (mths * DaysInMth));
      this.leadtime_ = StringEx.Add(new string[] { mths.ToString("0"), ".", days.ToString() });
      // Gain compares exit proceeds plus the value of held units with the entry cost, and is 0
      // when that sum is not positive. Open example: entry 10 x 100 + 5, nothing exited, last 11
      // gives BalTotal 1100 and GainLoss 95.
      this.gainloss_ = Math.Round(exittotal_ + baltotal_ > 0 ? exittotal_ + baltotal_ - entrytotal_ : 0, 2);
      // The percentage is updated only for a positive sum and a nonzero gain; otherwise it keeps
      // its previous value. For the open example it is 100 x 95 / 1005 = 9.45.
      if (exittotal_ + baltotal_ > 0 && this.gainloss_ != 0)
      {
        this.gainlossperc_ = Math.Round(100 * gainloss_ / entrytotal_, 2);
      }
    }
  }

  /// <summary>
  /// Same list-and-XML pattern as PortMasterList, for PortItem records. The constructor does not
  /// call Calculate on the items it reads, so their results hold whatever the XML supplied.
  /// </summary>
  public sealed class PortItemList : XmlBase
  {
    private List<PortItem> pitemlist = new List<PortItem>();
    private string id_ = string.Empty;

    public PortItemList(string Id)
    {
      this.id_ = Id;
    }
    public PortItemList(string Id, string xmldata)
      : base(xmldata)
    {
      this.id_ = Id;
      this.pitemlist = new List<PortItem>(base.EleCount);
      // One blank PortItem per parsed element, filled from the element with the same index.
      for (int i = 0; i < base.EleCount; i++)
      {
        this.pitemlist.Add(new PortItem());
        base.SetPropertiesValue(i, this.pitemlist[i]);
      }
    }

    public override string Value
    {
      get
      {
        // Rebuilt from the current list on every read, with Initialize first, each item written
        // using PortItem's properties, and Finalize last with id_.
        base.Initialize();
        for (int i = 0; i < this.pitemlist.Count; i++)
        {
          base.BuildXmlProperties(i, this.pitemlist[i], typeof(PortItem));
        }
        return base.Finalize(this.id_);
      }
    }

    public void Add(PortItem item)
    {
      this.pitemlist.Add(item);
    }

    public List<PortItem> List
    {
      // Returns the live list, so changes made through it appear in the next Value.
      get
      {
        return this.pitemlist;
      }
    }
  }
}
