/*
 * Gathers the UI enums for access results, app modes, price-grid columns, price actions, buy or
 * sell, menu entries and chart periodicity.
 */
namespace GARDETOR.UI.Financial
{
    enum DataFilterPeriod : byte {dfWeek, dfMonth};

    public enum AccessResult : byte {arOK=0, arFailed=1, arExpired=2};
	
	public enum AppMode : byte {NFR=0, NFSync=1, GFSync=2, Mannual=3};

	/// <summary>
	/// Members take values from 0 upward in the listed order, so inserting one shifts the number of
	/// every later column.
	/// </summary>
	public enum PriceE : int {
		_check_, _info_, _chart_, _price_, no, date, weekhi, weeklo,
		customweekhi, customweeklo, percoff_weekhilo,
		counter, market, description, last_val, open_val,
		high_val, low_val, change_val, change_perc, 
		volume_val, open_int, status, blackout
	}
    public enum PriceAction : byte {None, Split, Merge}
    public enum PortItemEType : byte {Buy = 0, Sell = 1}

    public enum MenuItems : byte {
		Home=0, Trades=1, Quotes=2, Charter=3,
        CharterStatic=4, CharterDynamic=5,
        WatchList=6, WindAlert=7, Reader=8,
        FRstandard=9, MetaEod=10,

		Admin=11, AdmPrereg=12, AdmRegister=13, AdmRegPkg=14, 
        AdmCustomer=15, AdmPayment=16, AdminUserOffice=17, AdmLog=18,
        EodLog = 19,

		Account=20, AccountSetting=21, AccountLog=22, AccountPwd=23,
        AccountRenew=24, Journals=25, Contact=26, Logout=27,

        SummaryTrade=28, BuyTrade=29, SellTrade=30,
        Indices=31, Sectors=32, Counters=33
	}

    /// <summary>
    /// These six names repeat MenuItems 28 to 33 but are numbered 0 to 5, so a value from one enum
    /// cannot be cast to the other as it is.
    /// </summary>
    public enum MenuSubItems : byte {
        SummaryTrade=0, BuyTrade=1, SellTrade=2,
        Indices=3, Sectors=4, Counters=5
    }

    public enum Periodicity : int 
	{ 
		Day = 0, 
		Week, 
		Month
	};
}
