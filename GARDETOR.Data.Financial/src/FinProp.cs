/*
 * Turns stored status and type codes into display labels, keeps a static catalogue of chart
 * indicators with their default parameters, and wraps lists of records for XML and binary
 * persistence. IndicatorInfo holds one indicator's type, id, child and parent ids, up to three
 * parameters and overlay kind. IndicatorProp looks entries up in a read-only table and always
 * returns fresh copies, so callers can change parameters without altering the defaults. UniqueId
 * turns an indicator into a string of the form "id.child.parent:p1,p2,p3" and parses it back,
 * pulling names and overlay kind from the catalogue for ids under 256. The list classes fill their
 * items from XML given to the XmlBase constructor and rebuild XML on every read of Value, while
 * MarketProp supplies "label;code" pairs for menus.
 */
using System;
using System.Collections.Generic;
using System.Text;
using GARDETOR.Systems;
using GARDETOR.Data.Metabase;
using GARDETOR.Data.Financial;

namespace GARDETOR.Data.Financial
{
    #region UserTypeProp
    /// <summary>
    /// Maps a UserType value to a short label through a chain of equality tests, so only the first
    /// matching branch sets the result.
    /// </summary>
    [Serializable]
    public class UserTypeProp
    {
        public static string DisplayName(UserType ut)
        {
            string dispname = "None";
            // utEDTrial maps to the trial name; "None" is only returned for values not listed.
            if (ut == UserType.utEDTrial)
            {
                dispname = "End-day Trial";
            }
            else if ((ut == UserType.utEDFree))
            {
                dispname = "End-day Free";
            }
            else if ((ut == UserType.utFRstandard))
            {
                dispname = "NFR (Offline)";
            }
            else if ((ut == UserType.utOnlineNFR))
            {
                dispname = "NFR (Online) KLSE";
            }
            else if (ut == UserType.utEodKLSE)
            {
                dispname = "EOD KLSE Download";
            }
            else if (ut == UserType.utEodFOREX)
            {
                dispname = "EOD Forex Download";
            }
            else if (ut == UserType.utEDYrAdvance)
            {
                dispname = "End-day Adv.(Yr)";
            }
            else if (ut == UserType.utMetaEod)
            {
                dispname = "MetaEOD KLSE";
            }

            else if (ut == UserType.utEodFOREX)
            {
                dispname = "MetaEOD FOREX";
            }

            return dispname;
        }

    } // UserTypeProp

    #endregion

    #region RegStatusProp

    ///
    /// shared property: Registration Status 
    ///
    
    [Serializable]
    public class RegStatusProp
    {
        /// <summary>
        /// Compares the status against one-character strings, so the match is exact and
        /// case-sensitive: "A" gives "Approved", while "a", "A " or null fall through to "None".
        /// The label for "N" carries bold tags, so it is markup rather than plain text.
        /// </summary>
        public static string DisplayName(string Reg_status)
        {
            string dispname = "None";
            if (Reg_status == 'N'.ToString())
            {
                dispname = "<b>New*</b>";
            }
            else if ((Reg_status == 'A'.ToString()))
            {
                dispname = "Approved";
            }
            else if ((Reg_status == 'T'.ToString()))
            {
                dispname = "Temp.Enabled";
            }
            else if ((Reg_status == 'R'.ToString()))
            {
                dispname = "Rejected";
            }

            return dispname;
        }

    } // RegStatusProp

    #endregion

    #region PayStatusProp

    ///
    /// shared property: Payment Status
    ///
    
    [Serializable]
    public class PayStatusProp
    {
        /// <summary>
        /// Uses the same exact one-character match as the registration status: "P" gives "Pending"
        /// and "D" gives "Closed". Any other string, including null or lower case, returns "None".
        /// </summary>
        public static string DisplayName(string Pay_status)
        {
            string dispname = "None";
            if (Pay_status == 'P'.ToString())
            {
                dispname = "Pending";
            }
            else if ((Pay_status == 'C'.ToString()))
            {
                dispname = "Canceled";
            }
            else if ((Pay_status == 'T'.ToString()))
            {
                dispname = "Temp.Enabled";
            }
            else if ((Pay_status == 'D'.ToString()))
            {
                dispname = "Closed";
            }

            return dispname;
        }

    } // PayStatusProp

    #endregion

    #region PayMethodProp

    ///
    /// shared property: Payment Method
    ///
    
    [Serializable]
    public class PayMethodProp
    {
        /// <summary>
        /// Only "H" (Cash) and "Q" (Cheque) are recognised. Every other value, including null,
        /// returns "None".
        /// </summary>
        public static string DisplayName(string Pay_method)
        {
            string dispname = "None";
            if (Pay_method == 'H'.ToString())
            {
                dispname = "Cash";
            }
            else if ((Pay_method == 'Q'.ToString()))
            {
                dispname = "Cheque";
            }

            return dispname;
        }

    } // PayMethodProp

    #endregion

    #region IndicatorInfo

    ///
    /// shared property: IndicatorInfo information of an indicator (release 2.4.0.0)
    /// - It can be easily designed with more indicators and overlay plots.
    ///   The DisplayName returns the indicator/overlay abbreviated, ie: Boll.U+ or Boll.U- etc.
    ///   The HeaderId returns the uniqueId to identify the indicator/overlay header for redraw,
    ///   ie: 512 for uptrend bollinger, 513 for downtrend bollinger, etc.
    ///   The UniqueId returns a string for sending to indicator service for calculation,
    ///   ie: 1,20.0,20,2.0 for uptrend bollinger with period = 20 and factor = 2, etc.
    ///   For 2.3.3.0, these are meant for only the indicators (overlays), not the charts (display styles).
    /// 

    [Serializable]
    public class IndicatorInfo : IComparable<IndicatorInfo>
    {
        /// <summary>
        /// The indicator kind. The custom-id constructor sets it to itCustom and stores an
        /// arbitrary id in id_; the other constructors store (int)type in id_.
        /// </summary>
        private IndicatorType indtype_;

        private int id_;
        private string displayname = string.Empty;
        private string description = string.Empty;
        /// <summary>
        /// A value of 0 means no child. Values 1 to 5 are given names by the ChildId setter, and
        /// HeaderId prints this field.
        /// </summary>
        private int childid_;
        private string childname_ = string.Empty;
        private OverlayType ot_ = OverlayType.ilNone;
        /// <summary>
        /// -1 means no parent. HeaderId prints the bare id only while this is -1 and childid_ is 0.
        /// </summary>
        private int parentid_ = -1;
        /// <summary>
        /// The number of meaningful parameters. In the IndicatorProp table it matches the count of
        /// defaults given, e.g. 3 for MACD with 12, 26 and 9, and 1 for SMA with 10.
        /// </summary>
        private int paramrange_;
        private float param1_;
        private float param2_;
        private float param3_;
        private bool alert;

        // 07/08/2008: added for copy instead of referencing
        public IndicatorInfo(IndicatorInfo indicator)
        {
            // Copies through the public properties and leaves childid_ and childname_ alone, so
            // the copy has no child. Because DisplayName includes any child suffix, a source
            // "Price" with child 4 copies as the plain name "Price_Close", with no child set.
            indtype_ = indicator.Type;
            id_ = indicator.Id;
            displayname = indicator.DisplayName;
            description = indicator.Description;
            param1_ = indicator.Param1;
            param2_ = indicator.Param2;
            param3_ = indicator.Param3;
            paramrange_ = indicator.ParamRange;
            parentid_ = indicator.ParentId;
            ot_ = indicator.OverlayType;
            alert = indicator.Alert;
        }

        // 25/01/2010: added for other methods
        public IndicatorInfo()
        {
        }

        /// <summary>
        /// Builds a parameterless entry. All three parameters and the range end as 0, so UniqueId
        /// later emits only the header followed by ":".
        /// </summary>
        public IndicatorInfo(IndicatorType type, OverlayType ot, string DisplayName, string Description, bool Alert)
        {
            indtype_ = type;
            id_ = (int)type;
            param3_ = Param3;
            displayname = DisplayName;
            description = Description;
            param1_ = 0;
            param2_ = 0;
            param3_ = 0;
            paramrange_ = 0;
            ot_ = ot;
            alert = Alert;
        }

        /// <summary>
        /// Builds a catalogue entry with explicit defaults. The id is the enum value, so Get(int)
        /// and Get(IndicatorType) find the same entry.
        /// </summary>
        public IndicatorInfo(IndicatorType type, OverlayType ot, string DisplayName, string Description, int ParamRange, float Param1, float Param2, float Param3, bool Alert)
        {
            indtype_ = type;
            id_ = (int)type;
            displayname = DisplayName;
            description = Description;
            param1_ = Param1;
            param2_ = Param2;
            param3_ = Param3;
            paramrange_ = ParamRange;
            ot_ = ot;
            alert = Alert;
        }

        /// <summary>
        /// Builds an entry that has no IndicatorType of its own. The type is forced to itCustom and
        /// the caller's id is kept, which matches the UniqueId setter: it treats ids of 256 and
        /// above as custom.
        /// </summary>
        public IndicatorInfo(int Id, OverlayType ot, string DisplayName, string Description, int ParamRange, float Param1, float Param2, float Param3, bool Alert)
        {
            indtype_ = IndicatorType.itCustom;
            id_ = Id;
            displayname = DisplayName;
            description = Description;
            param1_ = Param1;
            param2_ = Param2;
            param3_ = Param3;
            paramrange_ = ParamRange;
            ot_ = ot;
            alert = Alert;
        }

        // 26/03/2008: added for candlesticks
        public IndicatorInfo(IndicatorType type, OverlayType ot, string DisplayName, string Description, int ParamRange, float Param1, float Param2, float Param3, bool Alert, int childid)
        {
            indtype_ = type;
            id_ = (int)type;
            displayname = DisplayName;
            description = Description;
            param1_ = Param1;
            param2_ = Param2;
            param3_ = Param3;
            paramrange_ = ParamRange;
            ot_ = ot;
            alert = Alert;
            // Assigns through the property rather than the field, so childname_ is also derived
            // and DisplayName gains the child suffix.
            ChildId = childid;
        }

        /// <summary>
        /// Takes the caller's parameters and copies the overlay kind, name and description from the
        /// catalogue. If the type is not in the table, Get returns a blank record, so the names
        /// stay empty and the overlay kind is ilNone.
        /// </summary>
        public IndicatorInfo(IndicatorType type, int ParamRange, float Param1, float Param2, float Param3, bool Alert)
        {
            indtype_ = type;
            id_ = (int)type;
            param1_ = Param1;
            param2_ = Param2;
            param3_ = Param3;
            paramrange_ = ParamRange;
            alert = Alert;
            IndicatorInfo i = IndicatorProp.Get(type);
            ot_ = i.OverlayType;
            displayname = i.DisplayName;
            description = i.Description;
        }

        /// <summary>
        /// Same as the parameterised form but with all parameters and the range at 0, taking names
        /// and overlay kind from the catalogue.
        /// </summary>
        public IndicatorInfo(IndicatorType type, bool Alert)
        {
            indtype_ = type;
            id_ = (int)type;
            param1_ = 0;
            param2_ = 0;
            param3_ = 0;
            paramrange_ = 0;
            alert = Alert;
            IndicatorInfo i = IndicatorProp.Get(type);
            ot_ = i.OverlayType;
            displayname = i.DisplayName;
            description = i.Description;
        }

        public IndicatorType Type
        {
            get { return indtype_; }
        }

        public int Id
        {
            get { return id_; }
        }

        /// <summary>
        /// Joins the base name and the child name with an underscore when a child name is set, e.g.
        /// "Price" with child 4 reads "Price_Close". Otherwise it returns the base name.
        /// </summary>
        public string DisplayName
        {
            get
            {
                string ret;
                if (!string.IsNullOrEmpty(childname_))
                {
                    ret = StringEx.Add(displayname, "_", childname_);
                }
                else
                {
                    ret = displayname;
                }
                return ret;
            }
        }

        public string Description
        {
            get { return description; }
        }

        // returns root.one.two
        public string HeaderId
        {
            // Once either the child or the parent differs from its default, all three parts are
            // printed. For example, id 2 with child 4 and no parent gives "2.4.-1", and child 0
            // with parent 1 gives "2.0.1".
            get
            {
                if (childid_ == 0 && parentid_ == -1)
                {
                    return Id.ToString(); // child is zero & no parent
                }
                return StringEx.Add(Id, ".", childid_, ".", parentid_);
            }
        }

        public string UniqueId
        {
            // Emits parameters only as a run of non-zero values starting at Param1. Header "H"
            // with 20, 2, 0 gives "H:20,2". Any other pattern, such as 0, 5, 0 or 20, 0, 3, falls
            // to the last branch and emits just "H:", dropping the values.
            get
            {
                string result = HeaderId;
                if (param1_ != 0 && param2_ == 0 && param3_ == 0)
                {
                    result = StringEx.Add(result, ":", param1_);
                }
                else if (param1_ != 0 && param2_ != 0 && param3_ == 0)
                {
                    result = StringEx.Add(result, ":", param1_, ",", param2_);
                }
                else if (param1_ != 0 && param2_ != 0 && param3_ != 0)
                {
                    result = StringEx.Add(result, ":", param1_, ",", param2_, ",", param3_);
                }
                else
                {
                    result = StringEx.Add(result, ":");
                }
                return result;
            }
            set
            {

                // Accepts two forms. Without ":" it is a comma list whose first item is the id and
                // whose remaining items are parameters. With ":" it is "id.child.parent:p1,p2,p3".
                // A FormatException or OverflowException ends parsing silently and leaves earlier
                // assignments in place; a null value throws NullReferenceException, which is not
                // caught.
                try
                {
                    int idnum = 0;
                    string[] s = null;
                    // The form without a colon never touches childid_ or parentid_, so their
                    // current values survive.
                    bool tovalue = value.IndexOf(":") < 0;
                    if (tovalue)
                    {
                        if (value.IndexOf(',') < 0)
                        {
                            s = new string[] { value };
                        }
                        else
                        {
                            s = value.Split(',');
                        }
                        if (s.Length > 0)
                        {
                            if (s[0] == "pchart")
                            {
                                idnum = 1; // price may come in as pchart;
                            }
                            else
                            {
                                idnum = int.Parse(s[0]);
                            }
                        }
                    }
                    else
                    {
                        // A value with a colon always splits into at least two parts. A trailing
                        // colon leaves the second part empty, which gives an empty parameter list.
                        string[] s2 = value.Split(':');
                        string[] hdr = s2[0].Split('.');
                        if (!string.IsNullOrEmpty(s2[1].Trim()))
                        {
                            s = s2[1].Split(',');
                        }
                        else
                        {
                            s = new string[] { };
                        }
                        if (hdr.Length > 0)
                        {
                            // TryParse writes 0 on failure, so a bad id part leads to the early
                            // return below. A bad child part sets childid_ to 0, and a bad parent
                            // part sets parentid_ to 0 rather than -1.
                            int.TryParse(hdr[0], out idnum);
                        }
                        if (hdr.Length > 1)
                        {
                            int.TryParse(hdr[1], out childid_);
                        }
                        if (hdr.Length > 2)
                        {
                            int.TryParse(hdr[2], out parentid_);
                        }
                    }
                    IndicatorInfo ii = null;
                    // With id 0 nothing else is updated. In the colon form, child and parent have
                    // already been written straight into the fields, so "0.3.1:" leaves childid_ 3
                    // and parentid_ 1 without changing childname_.
                    if (idnum == 0)
                    {
                        return;
                    }
                    // Ids below 256 are looked up in the catalogue. An id missing from the table
                    // returns a blank record, so id_ becomes 0 and the type takes the enum's
                    // default value.
                    if (idnum < 256)
                    {
                        ii = IndicatorProp.Get(idnum);
                        indtype_ = ii.Type;
                        id_ = ii.Id;
                        paramrange_ = ii.ParamRange;
                    }
                    else
                    {
                        // Custom ids keep the current names, overlay kind and range, and only the
                        // type and id change.
                        indtype_ = IndicatorType.itCustom;
                        id_ = idnum;
                    }
                    // ii is null for custom ids such as 515
                    if (ii == null)
                    {
                        if (s.Length > 0)
                        {
                            param1_ = float.Parse(s[0]);
                        }
                        if (s.Length > 1)
                        {
                            param2_ = float.Parse(s[1]);
                        }
                        if (s.Length > 2)
                        {
                            param3_ = float.Parse(s[2]);
                        }
                    }
                    else if (ii.Type != IndicatorType.itPrice && ii.Type != IndicatorType.itVolume)
                    {
                        // In the form without a colon, the first item is the id, so parameters
                        // start at the second item: an id followed by ",14" sets Param1 to 14.
                        // Price and volume never take parameters from the string. Parameters
                        // absent from the string keep their earlier values rather than being reset
                        // to 0.
                        if (tovalue)
                        {
                            if (s.Length > 1)
                            {
                                param1_ = float.Parse(s[1]);
                            }
                            if (s.Length > 2)
                            {
                                param2_ = float.Parse(s[2]);
                            }
                            if (s.Length > 3)
                            {
                                param3_ = float.Parse(s[3]);
                            }
                        }
                        else
                        {
                            if (s.Length > 0)
                            {
                                param1_ = float.Parse(s[0]);
                            }
                            if (s.Length > 1)
                            {
                                param2_ = float.Parse(s[1]);
                            }
                            if (s.Length > 2)
                            {
                                param3_ = float.Parse(s[2]);
                            }
                        }
                    }

                    if (ii != null && ii.Type != IndicatorType.itUndefined)
                    {
                        // Names and overlay kind come from a catalogue copy, which has no child,
                        // so they are plain. The ChildId assignment that follows re-derives
                        // childname_ from the child id parsed out of the header.
                        displayname = ii.DisplayName;
                        description = ii.Description;

                        //v3.3.3.150a: big ticket
                        ot_ = ii.OverlayType;
                        if (ii.isOverlay && ot_ == OverlayType.ilPriceOnly)
                        {
                            parentid_ = 1;
                        }
                        // use the values sent, not the standard
                        ChildId = childid_;
                    }
                }
                catch (ArithmeticException)
                {
                }
                catch (FormatException)
                {
                }
            }
        }

        // 26/03/2008: added for candlesticks (1:open, 2:high, 3:low, 4:close, 5:volume);
        // remember to synchronize to FinObj.CanvasPane.cs during load
        public int ChildId
        {
            // Storing the id also recomputes childname_, so any value outside 1 to 5, including 0,
            // clears the child name.
            get { return childid_; }
            set
            {
                childid_ = value;
                switch (childid_)
                {
                    case 1:
                        childname_ = "Open";
                        break;
                    case 2:
                        childname_ = "High";
                        break;
                    case 3:
                        childname_ = "Low";
                        break;
                    case 4:
                        childname_ = "Close";
                        break;
                    case 5:
                        childname_ = "Volume";
                        break;
                    default:
                        childname_ = string.Empty;
                        break;
                }
            }
        }
        public string ChildName
        {
            get { return childname_; }
            // Writing the name directly does not change childid_, so the two can disagree until
            // ChildId is next assigned.
            set { childname_ = value; }
        }

        public bool isOverlay
        {
            // True for every overlay kind except ilNone and ilPriceOnly. In the catalogue, SMA and
            // EMA (ilAllLow) and the Bollinger-type entries (ilAllHigh) are overlays, while the
            // pane indicators marked ilPriceOnly are not.
            get { return !(ot_ == OverlayType.ilNone || ot_ == OverlayType.ilPriceOnly); }
        }

        public OverlayType OverlayType
        {
            get { return ot_; }
        }

        // so that we know our covering stuff is an overlay!
        public int ParentId
        {
            // Defaults to -1, and the setter stores any value without checks. HeaderId stops
            // printing the bare id as soon as this differs from -1.
            get { return parentid_; }
            set { parentid_ = value; }
        }
        public int ParamRange
        {
            get { return paramrange_; }
            set { paramrange_ = value; }
        }

        public float Param1
        {
            get { return param1_; }
            set { param1_ = value; }
        }

        public float Param2
        {
            get { return param2_; }
            set { param2_ = value; }
        }

        public float Param3
        {
            get { return param3_; }
            set { param3_ = value; }
        }

        public bool Alert
        {
            // Fixed at construction, or copied by the copy constructor; no setter exists.
            get { return alert; }
        }

        public int CompareTo(IndicatorInfo other)
        {
            // Orders by Description with string.CompareTo, which is what List.Sort uses in Get().
            // For example, "Boll(inger Bands)" sorts before "EMA". A null argument throws.
            return Description.CompareTo(other.Description);
        }
    } // IndicatorInfo

    #endregion

    #region IndicatorProp

    ///
    ///shared property: (release 2.4.0.0)
    /// |--------------------------------------------------------------------|
    ///  Type   S  Position    Colour      Mode  Shadow  Opacity   Line

    ///  0               Multi-Pane             

    ///  1      Vol.     Pane                 

    ///  5 Vol.Weighted     Pane                 

    ///  2      Price     Pane                 

    ///  3     Stoch.     Pane                 

    ///  4        RSI     Pane
    /// 
    ///         Indicators shortlisted ~ and more to come
    /// |--------------------------------------------------------------------|

    ///     Ichimoku(9,26,52)		Overlay-BarChart			

    ///     Bollinger(20)			Overlay

    ///     SAR(0.02)				Overlay-BarChart			

    ///     Price Chnl(20)			Overlay		

    ///     SMA(10)					Overlay

    ///     EMA(10)					Overlay	

    ///     ADX(14)					Pane

    ///     ATR(14)					Pane	

    ///     CCI(20)					Pane

    ///     MACD					Pane

    ///     MFI(20)					Pane                            

    ///     Momentum(10)			Pane                   

    ///     OBV(0)					Pane										

    ///     PPO						Pane					

    ///     PVO						Pane							

    ///     QStick(0)				Pane				

    ///     ROC(12)					Pane   

    ///     RSI(14)					Pane                                                                             

    ///     STO						Pane                                 

    ///     W% R(14)				Pane                                 

    ///     AccDist					Pane                                 

    ///     Chaikin Oscillator		Pane                                 

    ///     Aroon(25)				Pane                                 

    ///     Aroon Oscillator(25)	Pane                                 

    /// |--------------------------------------------------------------------|
    /// 

    [Serializable]
    public sealed class IndicatorProp
    {
        // 26/03/2008: new characteristics for candlestick
        private static readonly IndicatorInfo[] indicatorlist = new IndicatorInfo[]
        {

           new IndicatorInfo(IndicatorType.itVolume, OverlayType.ilPriceOnly, "Volume", "Volume", true),
           new IndicatorInfo(IndicatorType.itPrice, OverlayType.ilPriceOnly, "Price", "Price", true),

            //       type                 paneloc      name                              desc                      ok

            // etc.
            // Overlays: parameter:10;
          new IndicatorInfo(IndicatorType.itSMA, OverlayType.ilAllLow, "SMA", "SMA", 1, 10, 0, 0, true),
          new IndicatorInfo(IndicatorType.itEMA, OverlayType.ilAllLow, "EMA", "EMA", 1, 10, 0, 0, true),

            // Bollinger
            // etc.
            // Overlays: parameters:20,2;
          new IndicatorInfo(IndicatorType.itBollinger, OverlayType.ilAllHigh, "Boll", "Boll(inger Bands)", 2, 20, 2, 0, false),

            // SD Enveloppes
            // etc.
            // Overlays: parameters:10;
          new IndicatorInfo(IndicatorType.itSDenv, OverlayType.ilAllHigh, "SD Env.", "SD:Std Deviations", 1, 10, 0, 0, false),

            // Stop & Reverse (SAR)
            // etc.
            // BarChart
            // Overlays: parameters:0.02,0.2;
          new IndicatorInfo(IndicatorType.itSAR, OverlayType.ilAllHigh, "SAR", "SAR:Stop & Reversal", 2, 0.02f, 0.2f, 0, true),

            // Price Channels
            // etc.
            // BarChart
            // Overlays: parameters:20;
          new IndicatorInfo(IndicatorType.itChannel, OverlayType.ilAllHigh, "PriceCh", "Price Ch(annels)", 1, 20, 0, 0, false),

            // Ichimoku
            // etc.
            // BarChart
            // Overlays: parameters:9,26,52;
          new IndicatorInfo(IndicatorType.itIchimoku, OverlayType.ilAllHigh, "Ichimoku", "Ichimoku", 3, 9, 26, 52, false),

            // SHADOW: ADX(x)
          new IndicatorInfo(IndicatorType.itADX, OverlayType.ilPriceOnly, "ADX", "ADX:Ave.Direction Index", 1, 14, 0, 0, true),

            // SHADOW: ATR(x)
          new IndicatorInfo(IndicatorType.itATR, OverlayType.ilPriceOnly, "ATR", "ATR:Ave.True Range", 1, 14, 0, 0, true),

            // SHADOW: CCI(x)
          new IndicatorInfo(IndicatorType.itCCI, OverlayType.ilPriceOnly, "CCI", "CCI:Channel Commo.Index", 1, 20, 0, 0, true),

            // SHADOW: MACD
          new IndicatorInfo(IndicatorType.itMACD, OverlayType.ilPriceOnly, "MACD", "MACD", 3, 12, 26, 9, true),

            // SHADOW: MFI(x)
          new IndicatorInfo(IndicatorType.itMFI, OverlayType.ilPriceOnly, "MFI", "MFI:Money Flow Index", 1, 14, 0, 0, true),

            // SHADOW: Monentum
          new IndicatorInfo(IndicatorType.itMomentum, OverlayType.ilPriceOnly, "Momentum", "Momentum", 1, 10, 0, 0, true),

            // SHADOW: On Balance Volume (OBV)
          new IndicatorInfo(IndicatorType.itOBV, OverlayType.ilPriceOnly, "OBV", "OBV:On Balance Volume", true),

            // SHADOW:Percentage Price Oscillator
          new IndicatorInfo(IndicatorType.itPPO, OverlayType.ilPriceOnly, "PPO", "PPO:% Prc. Oscillator", 3, 12, 26, 9, true),

            // SHADOW: Percentage Volume Oscillator
          new IndicatorInfo(IndicatorType.itPVO, OverlayType.ilPriceOnly, "PVO", "PVO:% Vol. Oscillator", 3, 12, 26, 9, true),

            // SHADOW:QStick
          new IndicatorInfo(IndicatorType.itQstick, OverlayType.ilPriceOnly, "Qstick", "Qstick", 1, 8, 0, 0, true),

            // SHADOW: ROC
          new IndicatorInfo(IndicatorType.itROC, OverlayType.ilPriceOnly, "ROC", "ROC:Rate of Change", 1, 12, 0, 0, true),

            // RSI
          new IndicatorInfo(IndicatorType.itRSI, OverlayType.ilPriceOnly, "RSI", "RSI:Relative Strength", 1, 14, 0, 0, true),

            // STO
          new IndicatorInfo(IndicatorType.itSTO, OverlayType.ilPriceOnly, "Slow STO", "STO:Slow Stochastic", 2, 14, 3, 0, true),

            // W%R and AccDist
          new IndicatorInfo(IndicatorType.itWpR, OverlayType.ilPriceOnly, "W%R", "W%R:William %R", 1, 14, 0, 0, true),
          new IndicatorInfo(IndicatorType.itAccDist, OverlayType.ilPriceOnly, "AccDist", "AccDist:Acc/Distribution", 1, 21, 0, 0, true),

            // Chaiki Oscillator
          new IndicatorInfo(IndicatorType.itChaikinOsc, OverlayType.ilPriceOnly, "ChaikinOsc", "Chaikin Osc(illator)", 3, 3, 10, 21, true),

            // Aroon
            // Overlays:
            // Lines:
            // Parameter:25;
          new IndicatorInfo(IndicatorType.itAroon, OverlayType.ilPriceOnly, "Aroon", "Aroon", 1, 25, 0, 0, false),

            // AroonOscillator
          new IndicatorInfo(IndicatorType.itAroonOsc, OverlayType.ilPriceOnly, "AroonOsc", "Aroon Osc(illator)", 1, 25, 0, 0, true)
        };

        // validates our indicator!
        private static IndicatorInfo CreateInfo(IndicatorType it)
        {
            // Scans the table for the first entry with this type and returns a copy, so callers
            // can change parameters without touching the shared defaults. A missing type returns a
            // blank IndicatorInfo with empty names, ilNone and id 0.
            IndicatorInfo i = new IndicatorInfo();
            for (int x = 0; x < indicatorlist.Length; x++)
            {
                if (it == indicatorlist[x].Type)
                {
                    i = new IndicatorInfo(indicatorlist[x]);
                    break;
                }
            }
            return i;
        }

        public static List<IndicatorInfo> Get()
        {
            // Copies every entry and sorts the copies by Description, so the result follows
            // description order rather than table order.
            List<IndicatorInfo> inds = new List<IndicatorInfo>();
            foreach (IndicatorInfo indinfo in indicatorlist)
            {
                inds.Add(new IndicatorInfo(indinfo));
            }
            // 28/08/08: sort alphabetical on Description
            inds.Sort();
            return inds;
        }

        // type in indicator name ~ value in RPC means IndicatorType.ToString()
        public static IndicatorInfo Get(string Type)
        {
            // Matches the enum name as text, e.g. "itRSI", case-sensitively, then builds the copy
            // through CreateInfo. Names that do not match return a blank record.
            IndicatorInfo i = new IndicatorInfo();
            for (int x = 0; x < indicatorlist.Length; x++)
            {
                if (Type == indicatorlist[x].Type.ToString())
                {
                    i = CreateInfo(indicatorlist[x].Type);
                    break;
                }
            }
            return i;
        }


        // get by description instead of type ~ case insensitive
        public static IndicatorInfo GetDescription(string Description)
        {
            // Compares lower-cased full descriptions, so "rsi:relative strength" matches but the
            // display name "RSI" does not. A null argument throws NullReferenceException.
            IndicatorInfo i = new IndicatorInfo();
            for (int x = 0; x < indicatorlist.Length; x++)
            {
                if (Description.ToLower() == indicatorlist[x].Description.ToString().ToLower())
                {
                    i = new IndicatorInfo(indicatorlist[x]);
                    break;
                }
            }
            return i;
        }

        // new: 2.4.0.0 - 20/02/2007
        public static IndicatorInfo Get(int Id)
        {
            // Matches on Id, which equals (int)type for every table entry. The UniqueId setter
            // relies on this for ids below 256, and a missing id returns a blank record.
            IndicatorInfo i = new IndicatorInfo();
            for (int x = 0; x < indicatorlist.Length; x++)
            {
                if (Id == indicatorlist[x].Id)
                {
                    i = new IndicatorInfo(indicatorlist[x]);
                    break;
                }
            }
            return i;
        }

        public static IndicatorInfo Get(IndicatorType it)
        {
            // Same lookup as CreateInfo, exposed publicly by enum value.
            IndicatorInfo i = CreateInfo(it);
            return i;
        }

        // 15/06/2012; notes that we associate with the value!
        public static string[] HighLow
        {
            // Each entry is "label;code". A new array is built on every read, so changes a caller
            // makes do not leak to others.
            get { return new string[] { "Greater or Equal;H", "Less or Equal;L" }; }
        }

    } // IndicatorProp

    #endregion

    #region Custom: RfForexList

    // new:2.3.0.0 - 24/01/2007
    [Serializable]
    public sealed class RfForexList : XmlBase
    {
        /// <summary>
        /// Holds the records that Value serialises. The XML constructor rebuilds it with one item
        /// per element.
        /// </summary>
        private List<RfForexInfo> forexes = new List<RfForexInfo>();
        private string id_ = string.Empty;

        /// <summary>
        /// Starts an empty list to be filled with Add before reading Value.
        /// </summary>
        public RfForexList(string Id)
        {
            id_ = Id;
        }

        /// <summary>
        /// The base constructor takes the XML first. For each element counted by EleCount, an empty
        /// RfForexInfo is added and SetPropertiesValue fills it from element x.
        /// </summary>
        public RfForexList(string Id, string xmldata)
            : base(xmldata)
        {
            id_ = Id;
            forexes = new List<RfForexInfo>(EleCount);
            for (int x = 0; x < EleCount; x++)
            {
                forexes.Add(new RfForexInfo());
                SetPropertiesValue(x, forexes[x]);
            }
        }

        // 0'th is a System.RxForexList;
        public override string Value
        {
            // Rebuilds the XML on every read from the current list: Initialize, then
            // BuildXmlProperties for each item in order with its type, then Finalize with this
            // list's id.
            get
            {
                Initialize();
                for (int x = 0; x < forexes.Count; x++)
                {
                    BuildXmlProperties(x, forexes[x], typeof(RfForexInfo));
                }
                return Finalize(id_);
            }
        }

        /// <summary>
        /// Appends without checking for duplicates. The item appears in the next Value read.
        /// </summary>
        public void Add(RfForexInfo forex)
        {
            forexes.Add(forex);
        }

        public List<RfForexInfo> List
        {
            // Returns the live list, not a copy, so changes made through it show in the next Value
            // read.
            get { return forexes; }
        }

    } // RfForexList

    #endregion

    #region Custom: RfEgalmezaList
    // new:2.3.0.0 - 12/05/2007
    [Serializable]
    public sealed class RfEgalmezaList : XmlBase
    {
        private List<CustomEgalmezaInfo> egalmezas = new List<CustomEgalmezaInfo>();
        private string id_ = string.Empty;

        public RfEgalmezaList(string Id)
        {
            id_ = Id;
        }

        /// <summary>
        /// Follows the same pattern as the forex list: one empty CustomEgalmezaInfo per element,
        /// filled by SetPropertiesValue.
        /// </summary>
        public RfEgalmezaList(string Id, string xmldata)
            : base(xmldata)
        {
            id_ = Id;
            egalmezas = new List<CustomEgalmezaInfo>(EleCount);
            for (int x = 0; x < EleCount; x++)
            {
                egalmezas.Add(new CustomEgalmezaInfo());
                SetPropertiesValue(x, egalmezas[x]);
            }
        }

        // 0'th is a System.RxForexList;
        public override string Value
        {
            get
            {
                // Serialises each record with CustomEgalmezaInfo as its type, in list order, then
                // closes with this list's id.
                Initialize();
                for (int x = 0; x < egalmezas.Count; x++)
                {
                    BuildXmlProperties(x, egalmezas[x], typeof(CustomEgalmezaInfo));
                }
                return Finalize(id_);
            }
        }

        public void Add(CustomEgalmezaInfo egalmeza)
        {
            egalmezas.Add(egalmeza);
        }

        public List<CustomEgalmezaInfo> List
        {
            get { return egalmezas; }
        }

    } // RfEgalmezaList

    /// <summary>
    /// A plain record of exchange fields. Row_state and Lastcode can only be set through their
    /// properties.
    /// </summary>
    [Serializable]
    public sealed class CustomEgalmezaInfo
    {
        private int id_;
        public int Id
        {
            set { id_ = value; }
            get { return id_; }
        }
        private string excode_ = string.Empty;
        public string ExCode
        {
            get { return excode_; }
            set { excode_ = value; }
        }
        private string exdesc_ = string.Empty;
        public string ExDesc
        {
            get { return exdesc_; }
            set { exdesc_ = value; }
        }
        private string regioncode_ = string.Empty;
        public string RegionCode
        {
            set { regioncode_ = value; }
            get { return regioncode_; }
        }
        private string row_state_ = string.Empty;
        public string Row_state
        {
            get { return row_state_; }
            set { row_state_ = value; }
        }
        private string lastcode_ = string.Empty;
        public string Lastcode
        {
            get { return lastcode_; }
            set { lastcode_ = value; }
        }

        /// <summary>
        /// The XML constructor of RfEgalmezaList creates records with this constructor before
        /// filling them.
        /// </summary>
        public CustomEgalmezaInfo()
        {
        }

        public CustomEgalmezaInfo(int Id, string ExCode, string ExDesc, string RegionCode)
        {
            id_ = Id;
            excode_ = ExCode;
            exdesc_ = ExDesc;
            regioncode_ = RegionCode;
        }
    }
    #endregion

    #region CounterFundList
    // v3.5.2.54a: bursa delisting statistics: TickerCode, Listing Date, Deslisting Date and Remarks:To Market, Liquidation etc
    // using type for db model sql:CounterFundInfo.cs
    public sealed class CounterFundList : XmlBase
    {
        private List<CounterFundInfo> tickers = new List<CounterFundInfo>();
        private string id_ = string.Empty;

        public CounterFundList(string Id)
        {
            id_ = Id;
        }

        /// <summary>
        /// Fills one CounterFundInfo per element of the XML passed to the base, in element order.
        /// </summary>
        public CounterFundList(string Id, string xmldata)
            : base(xmldata)
        {
            id_ = Id;
            tickers = new List<CounterFundInfo>(EleCount);
            for (int x = 0; x < EleCount; x++)
            {
                tickers.Add(new CounterFundInfo());
                SetPropertiesValue(x, tickers[x]);
            }
        }

        // 0'th is a System.RxForexList;
        public override string Value
        {
            get
            {
                // Serialises the current tickers in list order as CounterFundInfo elements, then
                // finalises with this list's id.
                Initialize();
                for (int x = 0; x < tickers.Count; x++)
                {
                    BuildXmlProperties(x, tickers[x], typeof(CounterFundInfo));
                }
                return Finalize(id_);
            }
        }

        public void Add(CounterFundInfo ticker)
        {
            tickers.Add(ticker);
        }

        public List<CounterFundInfo> List
        {
            get { return tickers; }
        }

    } // CounterFundList

    /// <summary>
    /// Holds CounterFundInfo records for binary save and load through BinBase.
    /// </summary>
    [Serializable]
    public sealed class CounterFundBin : GARDETOR.Data.Metabase.BinBase
    {

        // System type, xmldata, conversion
        #region vars

        private List<CounterFundInfo> data_ = new List<CounterFundInfo>();
        private string id_ = string.Empty;
        #endregion

        private void Create()
        {
            data_ = new List<CounterFundInfo>();
        }

        /// <summary>
        /// Starts with an empty list and the given id.
        /// </summary>
        public CounterFundBin(string Id)
        {
            Create();
            id_ = Id;
        }

        public string Id
        {
            get { return id_; }
        }

        // ~ use to copy data
        public CounterFundBin(List<CounterFundInfo> data)
        {
            // Stores the caller's list by reference, so later changes through either holder show
            // in both. In this case id_ stays empty.
            data_ = data;
        }

        public override void Dispose()
        {
            // Clears the list before releasing it. With the constructor that takes a list, this
            // also empties the caller's list, and Add afterwards throws because data_ is null.
            if (data_ != null)
            {
                data_.Clear();
                data_ = null;
            }
            base.Dispose();
        }

        public override bool Save(string Filename)
        {
            return base.Save(Filename);
        }

        public override BinBase Load(string Filename)
        {
            // The loaded object is cast to CounterFundBin, so a file holding another BinBase type
            // throws InvalidCastException. Only the list is taken over: this instance keeps its
            // own id, and the loaded object is returned.
            GARDETOR.Data.Metabase.BinBase tokenBase = base.Load(Filename);
            if (tokenBase != null)
            {
                data_ = ((CounterFundBin)tokenBase).Data;
            }
            return tokenBase;
        }

        // add an entry
        public void Add(CounterFundInfo info)
        {
            data_.Add(info);
        }

        public List<CounterFundInfo> Data
        {
            get { return data_; }
            // Replaces the list reference without copying it.
            set { data_ = value; }
        }

    }
    #endregion

    #region MarketProp

    // 07/06/2009: readonly instead of const
    // 20/01/2010: changed some shortlist names: Indices, Sectors etc.
    [Serializable]
    public class MarketProp
    {
        public static string[] KlseList
        {
            get
            {
                // Each entry is "label;code", and the code is "group,sector". Entries with an
                // empty code, such as "-- Board --;", are section headings, and a trailing comma,
                // as in "TACTIVE,", means no sector. A new array is built on every read.
                return new string[] {"Top Active;TACTIVE,",
                "Top Gainers;TGAINER,",
                "Top Losers;TLOSER,",
                "52-week High;YRHIGH,",
                "52-week Low;YRLOW,",
                
                // v3.1.8.145b: really want to refine this list!
                "-- Board --;",
                "ALL;KLSE-ALL,",
                "Indices;KLSE1,INDEX",
                "Mainboard;KLSE1,",
                "FBM-MDQ;KLSE1,",
                "KLOFFE;KLOFFE,",
                "Global Indices;WORLDIDX,",
                "Foreign Egalmeza;FOREX,",

                // v3.2.1.150a: sector
                "-- Sector --;",
                "Consumer;KLSE1,CONSUMER",
                "Finance;KLSE1,FINANCE",
                "Trad/Serv;KLSE1,TRAD/SERV",
                "Ind-product;KLSE1,IND-PROD",
                "Technology;KLSE1,TECHNOLOGY",
                "Constructn;KLSE1,CONSTRUCTN",
                "Property;KLSE1,PROPERTY",
                "Plantation;KLSE1,PLANTATION",
                "IPC;KLSE1,IPC",
                "Loans;KLSE1,LOAN",
                "Mining;KLSE1,MINING",
                "Hotels;KLSE1,HOTEL",
                "Trust;KLSE1,Trust",
                "Warrant;KLSE1,CALL-WARR",
                "2nd Consumer;KLSE2,CONSUMER",
                "2nd Finance;KLSE2,FINANCE",
                "2nd Trad/Serv;KLSE2,TRAD/SERV",
                "2nd Ind-product;KLSE2,IND-PROD",
                "2nd Technology;KLSE2,TECHNOLOGY",
                "2nd Constructn;KLSE2,CONSTRUCTN",
                "2nd Property;KLSE2,PROPERTY",
                "2nd Plantation;KLSE2,PLANTATION",
                "2nd Loans;KLSE2,LOAN",
                "2nd Closed/Fund;KLSE2,FUND",
                "2nd Trust;KLSE2,Trust",
                "Mdq Consumer;MESDAQ,CONSUMER",
                "Mdq Finance;MESDAQ,FINANCE",
                "Mdq Trad/Serv;MESDAQ,TRAD/SERV",
                "Mdq Ind-product;MESDAQ,IND-PROD",
                "Mdq Technology;MESDAQ,TECHNOLOGY",
                "Mdq Loans;MESDAQ,LOAN",
                "-- Private --;"

                };
            }
        }

        // 30/06/2009: streamlined to match e6/e7
        public static string[] SectorList
        {
            get
            {
                // Each entry is "label;sector code" with no group part, e.g.
                // "Construction;CONSTRUCTN".
                return new string[] {
                "Indices;INDEX",
                "Consumer;CONSUMER",
                "Ind-product;IND-PROD",
                "Construction;CONSTRUCTN",
                "Trad/Serv;TRAD/SERV",
                "Technology;TECHNOLOGY",
                "Finance;FINANCE",
                "Property;PROPERTY",
                "Plantation;PLANTATION",
                "Infrastructure;IPC",
                "Loan;LOAN",
                "Mining;MINING",
                "Hotel;HOTEL",
                "Trust;TRUST",
                "Call-Warrant;CALL-WARR"
                };
            }
        }

        // 19/06/2009
        public static string[] MesdaqSectorList
        {
            get
            {
                // Uses the same "label;code" form; "Technology" maps to the code "MESDAQ" rather
                // than "TECHNOLOGY".
                return new string[] {
                "Consumer;CONSUMER",
                "Finance;FINANCE",
                "Ind-product;IND-PROD",
                "Trad/Serv;TRAD/SERV",
                "Technology;MESDAQ"
                };
            }
        }
    } // MarketProp

    #endregion

    [Serializable]
    public class CustomType
    {
        public CustomType()
        {
        }

        // map trade connection with parameter
        public static string MapStatConn(string UserStatConn)
        {
            // When AppInfo.DbAccessType is 3, the text "Driver={name};" is put in front of the
            // caller's string. For example, driver D and "X" give "Driver={D};X"; otherwise the
            // string is returned unchanged. If an exception is raised, the message is written and
            // the string is instead formatted with "localhost" and "Portfolio" filling its {0} and
            // {1} placeholders.
            string conn = string.Empty;
            try
            {
                StringBuilder sbconn = new StringBuilder();
                if (AppInfo.DbAccessType == 3)
                {
                    sbconn.Append("Driver={");
                    sbconn.Append(AppInfo.DbDriver);
                    sbconn.Append("};");
                }
                sbconn.Append(UserStatConn);
                conn = sbconn.ToString();
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message.ToString());
                conn = string.Format(UserStatConn, "localhost", "Portfolio");
            }
            return conn;
        }
    }

}
