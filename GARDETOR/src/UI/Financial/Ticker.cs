/*
 * Server control that renders a scrolling marquee of the signed-in user's ticker data.
 * CreateChildControls fetches the data through CounterTrx using the session's user id, formats
 * each record, and registers a client script that reloads the page every four minutes. Page_Load
 * only forces child creation.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using MetBase = GARDETOR.Data.Metabase;

namespace GARDETOR.UI.Financial
{
	public class Ticker:System.Web.UI.Control,System.Web.UI.INamingContainer
	{
		string _symbols=null;
		string _path=null;
		string _color=null;
		int _hoursDiff=0;

		public string StockSymbols{set{_symbols=value;}get{return _symbols;}}

		/// <summary>
		/// Returns the stored path mapped to a physical server path through the current context.
		/// </summary>
		public string XSLSource{set{_path=value;}get{return Context.Server.MapPath(_path);}}

		public string BackgroundColor
		{
			// A null or empty value falls back to "beige".
			set{_color=value;}get{return _color==null?"beige":_color==string.Empty?"beige":_color;}
		}

		public int TimeDiffFromEST
		{
			set{_hoursDiff=value;}get{return _hoursDiff;}
		}

		private string[] getStockData_(string stocks)
		{
			string[] r;
			// Response.Redirect with only a URL ends the response, so a missing session does not
			// reach the UserId read.
			MetBase.UserSession ses_ = (MetBase.UserSession)Page.Session["usersession"];
			if(ses_==null)Page.Response.Redirect(MenuSystem.Logon.URL);
			GARDETOR.Server.Financial.ICounterTrx trx=new GARDETOR.Server.Financial.CounterTrx();
			r=trx.GetTickerData(ses_.UserId);
			((IDisposable)trx).Dispose();
			return r;
		}

		protected override void CreateChildControls()
		{
			string temptickertochk_="";
 
			foreach(string arrString in getStockData_(StockSymbols))
			{
				string[] stockElements=arrString.Split(';');
				// Each record needs at least three ';'-separated fields: a name followed by two
				// decimals, each formatted with the price format and separated by spaces.
				temptickertochk_=temptickertochk_ + stockElements[0] + " " + System.Convert.ToDecimal(stockElements[1]).ToString(UIInfo.PriceFormat) + " " + System.Convert.ToDecimal(stockElements[2]).ToString(UIInfo.PriceFormat) + " ";
			}

			//CONTROLS
			Label ticker=new Label();
			ticker.Text=temptickertochk_;

			//AddRefreshCode - Add code to refresh the stockticker every 4 mins
			string ref_code="<!-- REFRESH THE STOCK TICKER EVERY 4 MINUTES -->\n\t\t"
				+ "<script type=\"text/javascript\">\n\t\t\t"
				+ "var intervalID;\n\t\t\t"
				+ "intervalID = window.setInterval(\"refreshStockTicker()\",240000);\n\t\t\t"
				+ "function refreshStockTicker() {document.execCommand(\"Refresh\");}\n\t\t"
				+ "</script>\n\t\n\n\n";
			// The key check means that with several tickers on one page the script block is
			// registered only once.
			if(!Page.IsClientScriptBlockRegistered("refreshCode"))
			{
				Page.RegisterClientScriptBlock("refreshCode", ref_code);
			}


			Label stmessage=new Label();
			System.DateTime nw=DateTime.Now.AddHours(TimeDiffFromEST);
			System.DateTime ts=System.DateTime.Parse("9:00:00 AM").AddHours(TimeDiffFromEST);
			System.DateTime tse=System.DateTime.Parse("5:10:00 PM").AddHours(TimeDiffFromEST);
            
			//checks to see the current date and if its a weekend
			if(nw.DayOfWeek.ToString() != "Saturday" && nw.DayOfWeek.ToString() != "Sunday")
			{
				//checks current time to see if its before or after the market hours.
				if(nw.Subtract(ts).Ticks >= 0 && tse.Subtract(nw).Hours > 0)
					stmessage.Text = "Market is open, data as at " + DateTime.Now.AddHours(TimeDiffFromEST).ToLongTimeString();
				else
					stmessage.Text = "Market has closed";
			}

			else
				stmessage.Text = "Market is closed on weekends";

			//RENDERING///////////////////////////////////////////////////

			//Write the Refresh Script
			Controls.Add(new LiteralControl(ref_code));

			//Render Banner
			Controls.Add(new LiteralControl("<marquee id=\"" + ClientID + "\" bgcolor=\"" + BackgroundColor + "\" width=\"100%\" height=18 scrolldelay=\"4\" scrollamount=\"2\" loop=\"infinite\">"));
			// The label is placed between the opening and closing marquee literals, so its text
			// scrolls inside the banner.
			Controls.Add(ticker);
			Controls.Add(new LiteralControl("</marquee><br/><br/>"));
		}

		protected void Page_Load(object sender, System.EventArgs e)
		{
			// Builds the children on load if they have not been built already.
			EnsureChildControls();
		}
	}
}
