/*
 * Declares the shared enumerations used across the financial data code, every one backed by byte
 * except IndicatorType, which is backed by int, and one serializable value type holding a sale's
 * date, price, cost and total returns. Most enums start at zero and count up, but several jump to
 * fixed values such as 20, 30 or ASCII letter codes, so a stored byte may have no named member.
 * None of the enums is marked Flags, so values are meant to be used singly.
 */
using System;
namespace GARDETOR.Data.Financial
{
    #region Enumerations
    #region public enum OverlayType : byte
    /// <summary>
    /// Members without an explicit value count up from ilIgnore = 0 to Frequency = 11, so 12 to 19
    /// and 22 to 29 have no name, and a cast from those bytes gives an unnamed value.
    /// </summary>
    public enum OverlayType : byte {
		ilIgnore,
		ilNone,
		ilPriceOnly,
		ilGeneric,
        ilBothOverlay,
        ilAllLow,
        ilAllHigh,
        otIndependent,
        otResult,
        otEMA,
        otShapeLine,
        Frequency,
        /// <summary>
        /// Numbering restarts here at 20; anything added above this line takes the next implicit
        /// number and must stay below 20.
        /// </summary>
        Existing = 20,
        OnPriceChart = 21,
        otComparative = 30,
        PriceVolumeHistogram = 31
    }
    #endregion

    #region public enum LogType : byte
    public enum LogType : byte {
        ltSMS,
        ltEmail
    }
    #endregion

    #region public enum LogSource : byte
    public enum LogSource : byte {
        lsTrades,
        lsWatchlist,
        lsMetaEod
    }
    #endregion

    #region public enum EgalmezaSummary : byte
    /// <summary>
    /// esNone is 0 and the implicit values run to esCustomWeekLow = 11, so a new implicit member
    /// added before All must stay below 20.
    /// </summary>
    public enum EgalmezaSummary : byte {
        esNone,
        esActive,
        esAdvances,
        esDeclines,
        esUnchanged,
        esOutdated,
        esQuotes,
        esWatchlist,
        es52WeekHigh,
        es52WeekLow,
        esCustomWeekHigh,
        esCustomWeekLow,
        All = 20,
        Update = 21
    }
    #endregion

    #region public enum ChartType : byte
    /// <summary>
    /// ctClose through Volume take 0 to 8; StrictOverlay jumps to 20.
    /// </summary>
    public enum ChartType : byte {
        ctClose,
        ctOpen,
        ctHigh,
        ctLow,
        ctCandle,
        ctStick,
        ctRangeChg,
        ctCompare,
        Volume,
        StrictOverlay = 20,
        Endofday = 21
    }
    #endregion

    #region public enum ImageType : byte
    /// <summary>
    /// PNG is 0, so default(ImageType) is PNG.
    /// </summary>
    public enum ImageType : byte {
        PNG,
        JPEG
    }
    #endregion

    #region public enum IndicatorGroup : byte
    /// <summary>
    /// Implicit values run from igGeneral = 0 to Popular = 5.
    /// </summary>
    public enum IndicatorGroup : byte {
        igGeneral,
        igMomentum,
        igVolatile,
        igTrend,
        Favorite,
        Popular
    }
    #endregion

    #region public enum IndicatorType : int
    /// <summary>
    /// itUndefined is 0 and the values after it are set explicitly; itVolume is 20 although it is
    /// listed second.
    /// </summary>
    public enum IndicatorType : int {
        itUndefined,
        itVolume = 20,
        itPrice = 1,
        itOBV = 2,
        itMomentum = 3,
        itSMA = 4,
        itEMA = 5,
        itRSI = 6,
        itSTO = 7,
        itMACD = 8,
        itPPO = 9,
        itADX = 10,
        itCCI = 11,
        itSDenv = 12,
        itBollinger = 13,
        itQstick = 14,
        itROC = 15,
        itMFI = 16,
        itATR = 17,
        itSAR = 18,
        itChannel = 19,
        /// <summary>
        /// Values 21 to 25 and, below, 36 to 39 and 52 to 255 have no member.
        /// </summary>
        itWpR = 26,
        itAccDist = 27,
        itChaikinOsc = 28,
        itAroon = 29,
        itAroonOsc = 30,
        itPVO = 31,
        itIchimoku = 32,
        MABand = 33,
        PctBand = 34,
        Research = 35,
        Lra = 40,
        Wma = 41,
        FuelGauge = 42,
        Vma = 43,
        Vstop = 44,
        Svm = 45,
        Up = 46,
        Hl2 = 47,
        Vr = 48,
        MacdHG = 49,
        CMF = 50,
        Fs = 51,
        /// <summary>
        /// 256 does not fit in a byte, which is why this enum is backed by int.
        /// </summary>
        itCustom = 256
    }
    #endregion

    #region public enum IndicesSubType : byte
    public enum IndicesSubType : byte {
        Composite,
        Finance,
        Mesdaq,
        Industrial
    }
    #endregion

    #region public enum IndicesType : byte
    public enum IndicesType : byte {
        Indices,
        Active,
        AtGlance,
        Gainers,
        Losers
    }

    #endregion

    #region public enum TAfield : byte
    public enum TAfield : byte {
        /// <summary>
        /// Numbering starts at 1, so default(TAfield), which is 0, matches no member.
        /// </summary>
        tfOpen=1,
        tfHigh=2,
        tfLow=3,
        tfClose=4,
        tfVolume=5,
        tfHiLoAvg=6,
        OCO=7,
        Momentum=8,
        TP=9
}
    #endregion

    #region public enum CounterValue : byte
    public enum CounterValue : byte {
        Value,
        Changes,
        Volume
    }
    #endregion

    #region public enum UserRole : byte
    /// <summary>
    /// Manager is 1 and User is 2 here, but 3 and 4 in Roles, so casting a UserRole to Roles
    /// changes the meaning; only Admin = 0 lines up.
    /// </summary>
    public enum UserRole : byte {
        Admin, 
        Manager, 
        User
    }
    #endregion

    #region public enum Roles : byte
    /// <summary>
    /// Values run from 0 to 10 with no gaps.
    /// </summary>
    public enum Roles : byte {
        Admin = 0,
        Trustee = 1,
        Director = 2,
        Manager = 3,
        User = 4,
        View = 5,
        EodLiveKLCI = 6,
        EodLiveForex = 7,
        MetaUser = 8,
        EodSyncKLCI = 9,
        EodSyncForex = 10
    }
    #endregion

    #region public enum UserRank : byte
    /// <summary>
    /// The nonzero values are ASCII letter codes, as the inline comments show.
    /// </summary>
    public enum UserRank : byte {
        /// <summary>
        /// urAll is 0, which is also default(UserRank).
        /// </summary>
        urAll = 0x00,
        urActive = 0x41,// 65, //A
        urExpire = 0x45,//69, //E
        urNonInterest = 0x4E, //78
        urDelist = 0x44, //68
        urBlacklist = 0x42 //66
    }
    #endregion

    #region public enum UserType : byte
    public enum UserType : byte
    {
        /// <summary>
        /// Values are explicit apart from the run from Paid to User, which follows EvalUser.
        /// </summary>
        utEDTrial = 0x00,
        utEDFree = 0x01,
        utFRstandard = 0x02,
        utOnlineNFR = 0x03,
        utEodKLSE = 0x04,
        utEodFOREX = 0x05,
        utEDYrAdvance = 0x06,
        utMetaEod = 0x07,
        utEodSyncForex = 0x08,
        Sync = 0x09,
        Demo = 0x0A,
        /// <summary>
        /// 0xFF is the largest value a byte can hold.
        /// </summary>
        Unknown = 0xFF,
        Analyst = 0x30,
        Pin = 0x31,
        Investor = 0x32,
        MetaICE = 0x33,
        Wellelio = 0x34,
        GFN_FOREX = 0x35,
        MSN_FOREX = 0x36,
        GFN_EOD_US = 0x37,
        MSN_EOD = 0x38,
        LSEDailyMeta = 0x39,
        LSEDailyGid = 0x3A,
        QUICK_FIN_SERVER = 0x3B,
        QUICK_RISK_SERVER = 0x3C,
        RTD = 0x3D,
        NormalUser = 0x3E,
        EvalUser = 0x3F,
        /// <summary>
        /// Counting on from EvalUser = 0x3F gives Paid = 0x40, Member = 0x41, ICUser = 0x42,
        /// RF_CLIENT = 0x43 and User = 0x44.
        /// </summary>
        Paid,
        Member,
        ICUser,
        RF_CLIENT,
        User,
        /// <summary>
        /// 0x20 to 0x22 sit below Analyst = 0x30, so sorting by value does not follow declaration
        /// order.
        /// </summary>
        Basic = 0x20,
        utPublic = 0x21,
        utPrivate = 0x22
    }
    #endregion

    #region public enum RegStatus : byte
    /// <summary>
    /// rsNew, rsTemp and rsReject use ASCII codes for N, T and R, in the same way as rsApproved.
    /// </summary>
    public enum RegStatus : byte {
        rsAll = 0,
        rsNew     = 78,
        rsTemp    = 84,
        rsApproved = 65,//65, //A
        rsReject  = 82
    }
    #endregion

    #region public enum PayMethod : byte
    /// <summary>
    /// The values are ASCII codes for H and Q.
    /// </summary>
    public enum PayMethod : byte {
        pmAll = 0,
        pmCash = 72,
        pmCheque = 81
    }
    #endregion

    #region public enum EgalmezaId : byte
    public enum EgalmezaId : byte {
        /// <summary>
        /// None is 0, the default value of an unset EgalmezaId.
        /// </summary>
        None = 0x00,
        KLSE = 0x01,
        FOREX = 0x02,
        amex = 0x03,
        ams = 0x04,
        MetaEod = 0x05,
        MetaEodForex = 0x06
    }
    #endregion

    #region public enum DataFormat : byte
    public enum DataFormat : byte {
        HLOC,
        PlainString
    }
    #endregion

    #region public enum ConnectType : byte
    public enum ConnectType : byte {
        ctWeb,
		ctWin,
		Local,
		/// <summary>
		/// RefCode skips from Local = 2 to 10, leaving 3 to 9 unnamed.
		/// </summary>
		RefCode = 10
	}
	#endregion

    #region public enum PayStatus : byte
    /// <summary>
    /// Each nonzero value is the ASCII code of the letter noted beside it.
    /// </summary>
    public enum PayStatus : byte {
        psAll     = 0,
        psPending = 80,//80, //P 
        psTemp    = 84, //84 //T
        psClosed  = 68, //68 //D
        psCancel  = 67 //C
    }
    #endregion

    #region public enum DataPeriod : byte
    /// <summary>
    /// This ordering runs opposite to CounterChartType, where Daily is 2, so the two enums cannot
    /// be cast directly into each other.
    /// </summary>
    public enum DataPeriod : byte {
        dpDaily = 0,
        dpWeekly = 1,
        dpMonthly = 2
    }
    #endregion

    #region public enum CounterChartType : byte
    public enum CounterChartType : byte {
        /// <summary>
        /// Monthly is 0, so a default CounterChartType is Monthly, not Daily.
        /// </summary>
        Monthly = 0,
        Weekly = 1,
        Daily = 2
    }
    #endregion

    #endregion

    #region Structures
    #region SellPriceType
    /// <summary>
    /// Being a struct, it is copied on assignment; a default instance has Sell_date equal to
    /// DateTime.MinValue and every decimal field at zero.
    /// </summary>
    [Serializable()]
    public struct _SellPriceInfo {
        public DateTime Sell_date;
        public decimal Sell_prc;
        public decimal Sell_cost;
        /// <summary>
        /// Nothing here computes TotalReturns; it holds whatever value a caller assigns.
        /// </summary>
        public decimal TotalReturns;
    }
    #endregion
    #endregion
}
