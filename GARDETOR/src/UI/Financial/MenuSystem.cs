/*
 * Static catalogue of site menu entries. Each nested class holds read-only Text and URL strings,
 * and top-level menus also carry a MenuItems ID and an Idx. HasRights passes a MenuItems name and
 * the session to UserLogon.Get and returns its answer. Edit-style pages check the parent's key
 * with "Ed" appended. Most URLs begin with AdminRoot "~", and the URLjscript variants swap that
 * prefix for ConfigInfo.RootPath.
 */
#region Using Directive

using System;
using GARDETOR.Data.Metabase;
using GARDETOR.Data.Financial;
using GARDETOR.Systems;
using GARDETOR.Systems.Web;
using GARDETOR.Controls.Web;

#endregion

namespace GARDETOR.UI.Financial
{
	/// <summary>
	/// Represents the GARDETOR.UI.Financial admin menu system.
	/// </summary>
	public sealed class MenuSystem
	{
		public MenuSystem () {}

		//Root of the admin folder
		public static readonly string AdminRoot = "~";
		
		/// <summary>
		/// Represents the Logon menu.
		/// </summary>
		public sealed class Logon
		{
			public Logon() {}

			public static readonly string Text = "Logon";
			/// <summary>
			/// The leading "~" is left unresolved here. Whatever renders the link must resolve it
			/// to the application root.
			/// </summary>
			public static readonly string URL = MenuSystem.AdminRoot + "/logon.aspx";
		}
		
		/// <summary>
		/// Represents the Logout menu.
		/// </summary>
		public sealed class Logout
		{
			public Logout() {}

			public static readonly string Text = "Logout";
			public static readonly string URL = MenuSystem.AdminRoot + "/logout.aspx";
		}

		/// <summary>
		/// Public
		/// </summary>
		public sealed class Opened
		{
			/// <summary>
			/// Holds public pages only: no class here implements IAccess or has HasRights.
			/// </summary>
			public Opened () {}

			public sealed class NewUserReg {
				public NewUserReg() {}
				public static readonly string URL = MenuSystem.AdminRoot + "/opened/newuserreg.aspx";
			}
			public sealed class CurrUserReg {
				public CurrUserReg() {}
				public static readonly string URL = MenuSystem.AdminRoot + "/opened/curruserreg.aspx";
			}
			public sealed class Payment {
				public Payment() {}
				public static readonly string URL = MenuSystem.AdminRoot + "/opened/payment.aspx";
			}
			public sealed class ChatBoard {
				public ChatBoard() {}
				public static readonly string URL = MenuSystem.AdminRoot + "/opened/chatboard.aspx";
			}
			public sealed class SimpleQuote {
				public SimpleQuote() {}
				/// <summary>
				/// Has no AdminRoot prefix, so the link resolves against the folder of the page
				/// that uses it.
				/// </summary>
				public static readonly string URL = "simplequote.aspx";
			}
			public sealed class MarketPerfList {
				public MarketPerfList() {}
				public static readonly string URL = "marketperflist.aspx";
				/// <summary>
				/// Gives RootPath + "/opened/marketperflist.aspx". URL is declared above, so it is
				/// already set when this initializer reads it.
				/// </summary>
				public static readonly string URLjscript = StringEx.Add(new string[] { ConfigInfo.RootPath, "/opened/", MarketPerfList.URL });
			}
			public sealed class SummaryIndices {
				public SummaryIndices() {}
				public static readonly string URL = MenuSystem.AdminRoot + "/opened/mpsummary.aspx";
			}
			public sealed class ViewEm {
				public ViewEm() {}
				public static readonly string URL = MenuSystem.AdminRoot + "/opened/viewem.aspx";
				/// <summary>
				/// Replace swaps the single "~", giving RootPath + "/opened/viewem.aspx".
				/// </summary>
				public static readonly string URLjscript = ViewEm.URL.Replace(MenuSystem.AdminRoot, ConfigInfo.RootPath);
			}
			public sealed class ViewEmPrecheck {
				public ViewEmPrecheck() {}
				public static readonly string URL = MenuSystem.AdminRoot + "/opened/viewemprecheck.aspx";
				public static readonly string URLjscript = ViewEmPrecheck.URL.Replace(MenuSystem.AdminRoot, ConfigInfo.RootPath);
			}
			public sealed class PostMessage {
				public PostMessage() {}
				/// <summary>
				/// Relative, like SimpleQuote.
				/// </summary>
				public static readonly string URL = "postmsg.aspx";
			}
		}

		/// <summary>
		/// Home Menu
		/// </summary>
		public sealed class Default : IAccess
		{
			public static readonly string Text = "Home";
			public static readonly string URL = MenuSystem.AdminRoot + "/default.aspx";
			public static readonly MenuItems ID = MenuItems.Home;
			/// <summary>
			/// Top-level menus use Idx 0 to 9 in declaration order, except that Journals and
			/// JournalsMeta share 7.
			/// </summary>
			public static readonly int Idx = 0;

			public bool HasRights (UserSession us)
			{
				// The key is the enum member's name, "Home".
				return UserLogon.Get(MenuItems.Home.ToString(), us);
			}

			public Default () {}

			/// <summary>
			/// Nested menu.
			/// </summary>
			public sealed class Reader : IAccess
			{
				/// <summary>
				/// Nested entries carry no Idx, and this one no ID either. Its rights come from the
				/// separate Reader key.
				/// </summary>
				public static readonly string Text = "DOWNLOAD READER";
				public static readonly string URL = MenuSystem.AdminRoot + "/readerhome.aspx";

				public bool HasRights (UserSession us)
				{
					return UserLogon.Get(MenuItems.Reader.ToString(), us);
				}

				public Reader () {}
			}
		}

		/// <summary>
		/// Trade Menu
		/// </summary>
		public sealed class Trades : IAccess
		{
			public static readonly string Text = "Trades";
			/// <summary>
			/// Shares its URL with Buy, so the Trades menu opens the buy list.
			/// </summary>
			public static readonly string URL = MenuSystem.AdminRoot + "/tradebuylist.aspx";
			public static readonly MenuItems ID = MenuItems.Trades;
			public static readonly int Idx = 1;

			public bool HasRights (UserSession us)
			{
				return UserLogon.Get(MenuItems.Trades.ToString(), us);
			}

			public Trades () {}

			/// <summary>
			/// Nested menu.
			/// </summary>
			public sealed class Summary : IAccess
			{
				public static readonly string Text = "SUMMARY TRADES";
				public static readonly string URL = MenuSystem.AdminRoot + "/tradesummary.aspx";

				public bool HasRights (UserSession us)
				{
					// Uses the SummaryTrade key, not the parent Trades key.
					return UserLogon.Get(MenuItems.SummaryTrade.ToString(), us);
				}

				public Summary () {}
			}

			/// <summary>
			/// Nested menu.
			/// </summary>
			public sealed class Buy : IAccess
			{
				public static readonly string Text = "MY TRADES";
				public static readonly string URL = MenuSystem.AdminRoot + "/tradebuylist.aspx";
				public static readonly MenuItems ID = MenuItems.BuyTrade;

				public bool HasRights (UserSession us)
				{
					return UserLogon.Get(MenuItems.BuyTrade.ToString(), us);
				}

				public Buy () {}

				public class Edit : IAccess
				{
					public static readonly string URL = "tradebuylisted.aspx";

					public bool HasRights (UserSession us)
					{
						// The key becomes "BuyTradeEd", a separate right from viewing the list.
						return UserLogon.Get(MenuItems.BuyTrade.ToString() + "Ed", us);
					}

					public Edit () {}
				}
			}

			public sealed class Sell : IAccess
			{
				/// <summary>
				/// Sell has its own SellTrade key and ID but no Idx.
				/// </summary>
				public static readonly string Text = "Trade/Sell";
				public static readonly string URL = MenuSystem.AdminRoot + "/tradeselllist.aspx";
				public static readonly MenuItems ID = MenuItems.SellTrade;

				public bool HasRights (UserSession us)
				{
					return UserLogon.Get(MenuItems.SellTrade.ToString(), us);
				}

				public Sell () {}
			}
		}

		/// <summary>
		/// Quotes Menu
		/// </summary>
		public sealed class Quotes : IAccess
		{
			public static readonly string Text = "Quotes";
			public static readonly string URL = MenuSystem.AdminRoot + "/quoteslist.aspx";
			public static readonly MenuItems ID = MenuItems.Quotes;
			/// <summary>
			/// Shown third among top-level menus.
			/// </summary>
			public static readonly int Idx = 2;

			public bool HasRights (UserSession us)
			{
				return UserLogon.Get(MenuItems.Quotes.ToString(), us);
			}

			public Quotes () {}
		}

		/// <summary>
		/// Watchlist Menu
		/// </summary>
		public sealed class Watchlist : IAccess
		{
			public static readonly string Text = "Watchlist";
			public static readonly string URL = MenuSystem.AdminRoot + "/watchlist.aspx";
			public static readonly MenuItems ID = MenuItems.WatchList;
			public static readonly int Idx = 3;

			public bool HasRights (UserSession us)
			{
				return UserLogon.Get(MenuItems.WatchList.ToString(), us);
			}

			public Watchlist () {}

			/// <summary>
			/// Repeats the parent's Text, URL and WatchList key, so both resolve to the same page
			/// and rights.
			/// </summary>
			public sealed class Root : IAccess
			{
				public static readonly string Text = "Watchlist";
				public static readonly string URL = MenuSystem.AdminRoot + "/watchlist.aspx";

				public bool HasRights (UserSession us)
				{
					return UserLogon.Get(MenuItems.WatchList.ToString(), us);
				}

				public Root () {}

				public class Edit : IAccess
				{
					public static readonly string URL = "watchlisted.aspx";

					public bool HasRights (UserSession us)
					{
						return UserLogon.Get(MenuItems.WatchList.ToString() + "Ed", us);
					}

					public Edit () {}
				}

				public class AlertEdit : IAccess
				{
					public static readonly string URL = "windalerted.aspx";

					public bool HasRights (UserSession us)
					{
						// Although nested under Watchlist, it checks "WindAlertEd" rather than a
						// WatchList key.
						return UserLogon.Get(MenuItems.WindAlert.ToString() + "Ed", us);
					}

					public AlertEdit () {}
				}
			}
		}

		/// <summary>
		/// Charter Menu
		/// </summary>
		public sealed class Charter : IAccess
		{
			public static readonly string Text = "Chart Summary";
			public static readonly string URL = MenuSystem.AdminRoot + "/charterhome.aspx";
			public static readonly MenuItems ID = MenuItems.Charter;
			/// <summary>
			/// Used as the fifth top-level slot.
			/// </summary>
			public static readonly int Idx = 4;

			public bool HasRights (UserSession us)
			{
				return UserLogon.Get(MenuItems.Charter.ToString(), us);
			}

			public Charter () {}

			public sealed class Dynamic : IAccess
			{
				public static readonly string Text = "TECHNICAL ANALYSIS";
				/// <summary>
				/// {0} and {1} are composite-format placeholders left unfilled here. RedirectURL is
				/// declared before URL, so it is set when URL reads it.
				/// </summary>
				public static readonly string RedirectURL = MenuSystem.AdminRoot + "/chartweb.aspx?expr={0}&redirect=N";
				/// <summary>
				/// Opens the chart page in a named window and focuses it. "return false" stops the
				/// link's own navigation.
				/// </summary>
				public static readonly string URL = StringEx.Append(new string[] { "javascript:window.open('", Dynamic.RedirectURL, "','{1}','location=no,resizable=yes,scrollbars=yes,statusbar=no').focus();return false;" });
				public static readonly MenuItems ID = MenuItems.CharterDynamic;

				public bool HasRights (UserSession us)
				{
					return UserLogon.Get(MenuItems.CharterDynamic.ToString(), us);
				}

				public Dynamic () {}
			}

			public sealed class DynamicTop : IAccess
			{
				public static readonly string Text = "CHART ANALYSIS";
				/// <summary>
				/// Unlike Dynamic, the chart page is relative with no "~", and there is no "return
				/// false". It shares Dynamic's ID and rights key.
				/// </summary>
				public static readonly string URL = StringEx.Append(new string[] { "javascript:window.open('", "chartweb.aspx?expr={0}&redirect=N', '{1}', 'location=no,resizable=yes,scrollbars=yes,statusbar=no').focus();" });
				public static readonly MenuItems ID = MenuItems.CharterDynamic;

				public bool HasRights (UserSession us)
				{
					return UserLogon.Get(MenuItems.CharterDynamic.ToString(), us);
				}

				public DynamicTop () {}
			}
		}

		/// <summary>
		/// Account Menu
		/// </summary>
		public sealed class Account : IAccess
		{
			public static readonly string Text = "Account";
			public static readonly string URL = MenuSystem.AdminRoot + "/settinghome.aspx";
			public static readonly MenuItems ID = MenuItems.Account;
			/// <summary>
			/// Read by EditProfile below to build its query string.
			/// </summary>
			public static readonly int Idx = 5;

			public bool HasRights (UserSession us)
			{
				return UserLogon.Get(MenuItems.Account.ToString(), us);
			}

			public Account () {}

			public sealed class Settings : IAccess
			{
				public static readonly string Text = "SETTINGS";
				public static readonly string URL = MenuSystem.AdminRoot + "/settingpref.aspx";
				public static readonly MenuItems ID = MenuItems.AccountSetting;

				public class ViewLog : IAccess
				{
					public static readonly string URL = "settinglog.aspx";

					public bool HasRights (UserSession us)
					{
						// Uses the AccountLog key rather than the "Ed" suffix pattern.
						return UserLogon.Get(MenuItems.AccountLog.ToString(), us);
					}

					public ViewLog () {}
				}

				public bool HasRights (UserSession us)
				{
					return UserLogon.Get(MenuItems.AccountSetting.ToString(), us);
				}

				public Settings () {}
			}

			public sealed class ChangePwd : IAccess
			{
				public static readonly string Text = "CHANGE PASSWORD";
				public static readonly string URL = MenuSystem.AdminRoot + "/settingpwd.aspx";
				public static readonly MenuItems ID = MenuItems.AccountPwd;

				public bool HasRights (UserSession us)
				{
					return UserLogon.Get(MenuItems.AccountPwd.ToString(), us);
				}

				public ChangePwd () {}
			}

			public sealed class EditProfile: IAccess
			{
				public static readonly string Text = "EDIT PROFILE";
				//Set to edit mode only
				public static readonly string URL = MenuSystem.AdminRoot + WebGridEvent.AddUrlRedirector("/Admin/AdmCustomerEd.aspx", StringEx.Encrypt("edit"), StringEx.Encrypt("0")) + "&idx=" + Account.Idx.ToString();
				public static readonly MenuItems ID = MenuItems.AdmCustomer;

				public bool HasRights (UserSession us)
				{
					return UserLogon.Get(MenuItems.AdmCustomer.ToString(), us);
				}

				public EditProfile () {}
			}

			public sealed class RenewAccount : IAccess
			{
				public static readonly string Text = "RENEW";
				/// <summary>
				/// Reuses the public renewal page "~/opened/curruserreg.aspx" rather than a page of
				/// its own.
				/// </summary>
				public static readonly string URL = MenuSystem.Opened.CurrUserReg.URL;
				public static readonly MenuItems ID = MenuItems.AccountRenew;

				public bool HasRights (UserSession us)
				{
					return UserLogon.Get(MenuItems.AccountRenew.ToString(), us);
				}

				public RenewAccount () {}
			}
		}
		
		/// <summary>
		/// Admin menu.
		/// </summary>
		public sealed class Admin : IAccess
		{
			public static readonly string Text = "Admin.";
			public static readonly string URL = MenuSystem.AdminRoot + "/Admin/adminhome.aspx";
			public static readonly MenuItems ID = MenuItems.Admin;
			/// <summary>
			/// The admin pages below sit under "~/Admin".
			/// </summary>
			public static readonly int Idx = 6;

			public bool HasRights (UserSession us)
			{
				return UserLogon.Get(MenuItems.Admin.ToString(), us);
			}

			public Admin () {}

			public sealed class Prereg : IAccess
			{
				public static readonly string Text = "PREREG.";
				public static readonly string URL = MenuSystem.AdminRoot + "/Admin/AdmPrereg.aspx";

				public bool HasRights (UserSession us)
				{
					return UserLogon.Get(MenuItems.AdmPrereg.ToString(), us);
				}

				public Prereg () {}

				public class Edit : IAccess
				{
					/// <summary>
					/// Unlike the relative Edit pages under Trades and Watchlist, this one is
					/// prefixed with AdminRoot.
					/// </summary>
					public static readonly string URL = MenuSystem.AdminRoot + "/Admin/AdmPreregEd.aspx";

					public bool HasRights (UserSession us)
					{
						return UserLogon.Get(MenuItems.AdmPrereg.ToString() + "Ed", us);
					}

					public Edit () {}
				}
			}

			public sealed class Register: IAccess
			{
				public static readonly string Text = "REGISTERED";
				public static readonly string URL = MenuSystem.AdminRoot + "/Admin/AdmRegister.aspx";

				public bool HasRights (UserSession us)
				{
					return UserLogon.Get(MenuItems.AdmRegister.ToString(), us);
				}

				public Register () {}

				public class Edit : IAccess
				{
					public static readonly string URL = MenuSystem.AdminRoot + "/Admin/AdmRegisterEd.aspx";

					public bool HasRights (UserSession us)
					{
						return UserLogon.Get(MenuItems.AdmRegister.ToString() + "Ed", us);
					}

					public Edit () {}
				}

				public class EditPackage : IAccess
				{
					/// <summary>
					/// Relative, unlike its sibling Edit, and checks "AdmRegPkgEd".
					/// </summary>
					public static readonly string URL = "AdmRegPkgEd.aspx";

					public bool HasRights (UserSession us)
					{
						return UserLogon.Get(MenuItems.AdmRegPkg.ToString() + "Ed", us);
					}

					public EditPackage () {}
				}
			}

			public sealed class Customer: IAccess
			{
				public static readonly string Text = "CUSTOMERS";
				public static readonly string URL = MenuSystem.AdminRoot + "/Admin/AdmCustomer.aspx";

				public bool HasRights (UserSession us)
				{
					return UserLogon.Get(MenuItems.AdmCustomer.ToString(), us);
				}

				public Customer () {}

				public class Edit : IAccess
				{
					public static readonly string URL = MenuSystem.AdminRoot + "/Admin/AdmCustomerEd.aspx";

					public bool HasRights (UserSession us)
					{
						return UserLogon.Get(MenuItems.AdmCustomer.ToString() + "Ed", us);
					}

					public Edit () {}
				}
			}

			public sealed class Payment : IAccess
			{
				public static readonly string Text = "SUBSCRIPTIONS";
				public static readonly string URL = MenuSystem.AdminRoot + "/Admin/AdmPayment.aspx";

				public bool HasRights (UserSession us)
				{
					return UserLogon.Get(MenuItems.AdmPayment.ToString(), us);
				}

				public Payment () {}

				public class Edit : IAccess
				{
					public static readonly string URL = MenuSystem.AdminRoot + "/Admin/AdmPaymentEd.aspx";

					public bool HasRights (UserSession us)
					{
						// Gives "AdmPaymentEd", a separate right from viewing subscriptions.
						return UserLogon.Get(MenuItems.AdmPayment.ToString() + "Ed", us);
					}

					public Edit () {}
				}
			}

			public sealed class Log : IAccess
			{
				public static readonly string Text = "LOG";
				public static readonly string URL = MenuSystem.AdminRoot + "/Admin/AdmLog.aspx";

				public bool HasRights (UserSession us)
				{
					return UserLogon.Get(MenuItems.AdmLog.ToString(), us);
				}

				public Log () {}
			}

			public sealed class EodLog : IAccess
			{
				public static readonly string Text = "POSTEOD";
				public static readonly string URL = MenuSystem.AdminRoot + "/Admin/PostEod.aspx";

				public bool HasRights (UserSession us)
				{
					// Gated by the EodLog key.
					return UserLogon.Get(MenuItems.EodLog.ToString(), us);
				}

				public EodLog () {}
			}
		}

		/// <summary>
		/// Journals Menu
		/// </summary>
		public sealed class Journals : IAccess
		{
			public static readonly string Text = "Journals";
			public static readonly string URL =  MenuSystem.AdminRoot + "/journalshome.aspx";
			/// <summary>
			/// Gives RootPath + "/journalshome.aspx".
			/// </summary>
			public static readonly string URLjscript = Journals.URL.Replace(MenuSystem.AdminRoot, ConfigInfo.RootPath);
			public static readonly MenuItems ID = MenuItems.Journals;
			public static readonly int Idx = 7;

			public bool HasRights (UserSession us)
			{
				return UserLogon.Get(MenuItems.Journals.ToString(), us);
			}

			public Journals () {}
		}
		/// <summary>
		/// Journals Meta Menu
		/// </summary>
		public sealed class JournalsMeta : IAccess
		{
			public static readonly string Text = "MetaEod Journals";
			public static readonly string URL =  MenuSystem.AdminRoot + "/journalsmetahome.aspx";
			/// <summary>
			/// Shares ID, Idx and rights key with Journals, so the same right decides both menus.
			/// </summary>
			public static readonly MenuItems ID = MenuItems.Journals;
			public static readonly int Idx = 7;

			public bool HasRights (UserSession us)
			{
				return UserLogon.Get(MenuItems.Journals.ToString(), us);
			}

			public JournalsMeta () {}
		}

		/// <summary>
		/// FR Standard menu.
		/// </summary>
		public sealed class FRstandard : IAccess
		{
			public static readonly string Text    = "FR Standard";
			/// <summary>
			/// The file query value names the page content to load.
			/// </summary>
			public static readonly string URL     = MenuSystem.AdminRoot + "/FRstandard.aspx?file=reader_updates.html";
			public static readonly MenuItems ID   = MenuItems.FRstandard;
			public static readonly int Idx        = 8;

			public bool HasRights(UserSession us)
			{
				return UserLogon.Get(MenuItems.FRstandard.ToString(), us);
			}
			public FRstandard () {}
		}

		/// <summary>
		/// Meta-EOD download menu.
		/// </summary>
		public sealed class MetaEod : IAccess
		{
			public static readonly string Text    = "Meta-EOD Download";
			/// <summary>
			/// Follows the FRstandard pattern with its own file, key and Idx 9.
			/// </summary>
			public static readonly string URL     = MenuSystem.AdminRoot + "/MetaEod.aspx?file=dsync_updates.html";
			public static readonly MenuItems ID   = MenuItems.MetaEod;
			public static readonly int Idx        = 9;

			public bool HasRights(UserSession us)
			{
				return UserLogon.Get(MenuItems.MetaEod.ToString(), us);
			}
			public MetaEod () {}
		}
	}// Class ends
}
