/*
 * Parses one comma-separated price record into a serializable point holding open, high, low,
 * close, volume, change and open interest, plus an X position. The constructor picks column
 * offsets from the token count, and decompress_ expands shorthand letters in the volume field
 * before conversion.
 */
using System;

namespace GARDETOR.Chart
{
	[Serializable()]
	public sealed class PointHLOC {
		
		public PointHLOC(double x, string data) {
			string[] dataTokens = data.Split(',');
			x_ = x;
			if(dataTokens.Length == 8) {
				open_   = Convert.ToDouble(dataTokens[1]);
				high_   = Convert.ToDouble(dataTokens[2]);
				low_    = Convert.ToDouble(dataTokens[3]);
				close_  = Convert.ToDouble(dataTokens[4]);
				volume_ = (string.IsNullOrEmpty(dataTokens[5])) ? 0.0 : Convert.ToDouble(decompress_(dataTokens[5]));
				change_ = (string.IsNullOrEmpty(dataTokens[6])) ? 0.0 : Convert.ToDouble(dataTokens[6]);
				oi_     = (string.IsNullOrEmpty(dataTokens[7])) ? 0.0 : Convert.ToDouble(dataTokens[7]);
			}
			else if(dataTokens.Length == 7) {
				open_   = Convert.ToDouble(dataTokens[0]);
				high_   = Convert.ToDouble(dataTokens[1]);
				low_    = Convert.ToDouble(dataTokens[2]);
				close_  = Convert.ToDouble(dataTokens[3]);
				volume_ = (string.IsNullOrEmpty(dataTokens[4])) ? 0.0 : Convert.ToDouble(decompress_(dataTokens[4]));
				change_ = (string.IsNullOrEmpty(dataTokens[5])) ? 0.0 : Convert.ToDouble(dataTokens[5]);
				oi_     = (string.IsNullOrEmpty(dataTokens[6])) ? 0.0 : Convert.ToDouble(dataTokens[6]);
			}
			else {
				// Any other token count is rejected.
				throw new ChartException("Invalid price data format, unexpected columnal values.");
			}
		}
	
		/// <summary>
		/// Replaces every t with 000, every h with 00 and every d with 0.0, so 12h becomes 1200 and
		/// 3t becomes 3000.
		/// </summary>
		string decompress_(string value) {
			string retVal = value;
			if(retVal.IndexOf("t") > -1) {
				retVal = retVal.Replace("t", "000");
			}
			if(retVal.IndexOf("h") > -1) {
				retVal = retVal.Replace("h", "00");
			}
			if(retVal.IndexOf("d") > -1) {
				retVal = retVal.Replace("d", "0.0");
			}
			return retVal;
		}
		
		public double X { get { return x_; } set { x_ = value; } }
		public double Open{ get { return open_; } set { open_ = value; } }
		public double High{ get { return high_; } set { high_ = value; } }
		public double Low{ get { return low_; } set { low_ = value; } }
		public double Close{ get { return close_; } set { close_ = value; } }
		public double Volume{ get { return volume_; } set { volume_ = value; } }
		public double Change{ get { return change_; } set { change_ = value; } }
		public double OI{ get { return oi_; } set { oi_ = value; } }
		
		double x_;
		double open_;
		double high_;
		double low_;
		double close_;
		double volume_;
		double change_;
		double oi_;
	}
}
