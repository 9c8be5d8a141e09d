/*
 * Reads and writes a chart description made of one header, a list of drawing items and a list of
 * price bars, using the entry list and property setters of XmlInfoBase. The parsing constructor
 * turns each stored entry into an object chosen by its exact type name. ToXmlValue writes the
 * objects back in the order header, drawings, bars, then calls the base Finalize step.
 * XmlHeaderInfo holds the ticker, egalmeza, position and profile settings, and converts its
 * profile fields to and from a ProfileInfo.
 */
using System;
using System.Reflection;
using GARDETOR.Chart;
using GARDETOR.Data.Financial;
using GARDETOR.Systems;
using GARDETOR.Systems.Common;
using System.Collections.Generic;

namespace GARDETOR.UI.Component
{
	[Serializable]
	public sealed class XmlChartInfo : XmlInfoBase
	{
		public XmlHeaderInfo Header = new XmlHeaderInfo();
		public List<DrawItemInfo> DrawItems = new List<DrawItemInfo>();
		public List<_HLOCInfo> HLOC = new List<_HLOCInfo>();

		public XmlChartInfo(string content) : base(content)
		{
			List<XmlLoadInfo> infolist = base.ToLoadInfoList();
			object instance = null;
			Type type;
			foreach (XmlLoadInfo info in infolist)
			{
				try
				{
					instance = null;
					// Each entry is matched by exact, case-sensitive comparison with a full type
					// name, and entries of any other type are skipped without notice.
					if (info.Type == typeof(XmlHeaderInfo).ToString())
					{
						type = Type.GetType(info.Type, true, true);
						instance = Activator.CreateInstance(type);
						base.SetPropertiesValue(info, instance);
						// A later header entry replaces an earlier one, so only the last header is
						// kept.
						Header = (XmlHeaderInfo) instance;
					}
					else if (info.Type == typeof(DrawItemInfo).ToString())
					{
						instance = typeof(DrawItemInfo).Assembly.CreateInstance(info.Type.ToString());
						base.SetPropertiesValue(info, instance);
						DrawItems.Add((DrawItemInfo)instance);
					}
					else if (info.Type == typeof(_HLOCInfo).ToString())
					{
						// Bar objects are created from the assembly that defines the bar type.
						instance = typeof(_HLOCInfo).Assembly.CreateInstance(info.Type.ToString());
						base.SetPropertiesValue(info, instance);
						HLOC.Add((_HLOCInfo) instance);
					}
				}
				catch (Exception exc)
				{
					// A failing entry is only reported to the console, and the remaining entries
					// still load.
					Console.WriteLine(String.Format("Invalid type instance: {0}\n{1}", info.Type, exc.Message));
				}
			}
		}
		/// <summary>
		/// Starts an empty chart for a ticker and egalmeza, with no drawings or bars.
		/// </summary>
		public XmlChartInfo(string Ticker, string Egalmeza)
		{
			this.Header.Ticker = Ticker;
			this.Header.Egalmeza = Egalmeza;
		}

		public void ToXmlValue()
		{
			try
			{
				base.ToXmlValue(Header, typeof(XmlHeaderInfo));

				foreach (DrawItemInfo item in DrawItems)
				{
					base.ToXmlValue(item, typeof (DrawItemInfo));
				}

				foreach (_HLOCInfo item in HLOC)
				{
					base.ToXmlValue(item, typeof(_HLOCInfo));
				}
			}
			finally
			{
				// Placed in finally so the base Finalize step runs even if writing an item throws.
				base.Finalize(String.Empty);
			}
		}
	}

	[Serializable]
	public sealed class XmlHeaderInfo
	{
		DataPeriod dataperiod_;
		int position_;
		string ticker_ = string.Empty;
		string egalmeza_ = string.Empty;
		string profile_ = string.Empty;
		string descr_ = string.Empty;
		string descr2_ = string.Empty;
		string indicators_ = string.Empty;
		/// <summary>
		/// New headers default to a candle chart.
		/// </summary>
		ChartType charttype_ = ChartType.ctCandle;
		public XmlHeaderInfo()
		{
		}

		public XmlHeaderInfo(string ticker, string egalmeza, int position)
		{
			this.ticker_ = ticker;
			this.egalmeza_ = egalmeza;
			this.position_ = position;
		}

		public XmlHeaderInfo(string ticker, string egalmeza, int position, DataPeriod dp)
		{
			this.ticker_ = ticker;
			this.egalmeza_ = egalmeza;
			this.position_ = position;
			this.dataperiod_ = dp;
		}

		public string Ticker
		{
			set
			{
				ticker_ = value;
			}
			get
			{
				return ticker_;
			}
		}
		public string Egalmeza
		{
			set
			{
				egalmeza_ = value;
			}
			get
			{
				return egalmeza_;
			}
		}
		public string Profile
		{
			set
			{
				profile_ = value;
			}
			get
			{
				return profile_;
			}
		}
		public string Description
		{
			set
			{
				descr_ = value;
			}
			get
			{
				return descr_;
			}
		}
		public string Description2
		{
			set
			{
				descr2_ = value;
			}
			get
			{
				return descr2_;
			}
		}
		public string Indicators
		{
			set
			{
				indicators_ = value;
			}
			get
			{
				return indicators_;
			}
		}
		public ChartType ChartType
		{
			set
			{
				charttype_ = value;
			}
			get
			{
				return charttype_;
			}
		}
		public DataPeriod DataPeriod
		{
			set
			{
				dataperiod_ = value;
			}
			get
			{
				return dataperiod_;
			}
		}
		public int Position
		{
			set
			{
				position_ = value;
			}
			get
			{
				return position_;
			}
		}

		[CustomPropertyAttr(false, true)]
		public ProfileInfo ProfileInfo
		{
			set
			{
				// A null value throws here, before any field has changed.
				this.Profile = value.Profile;
				this.Description = value.Description;
				this.Description2 = value.Description2;
				this.DataPeriod = value.Period;
				this.ChartType = value.ChartType;
				string inds = string.Empty;
				// Joins the indicator names with ';', so MA and RSI become "MA;RSI", and an empty
				// list gives an empty string.
				foreach (string item in value.IndicatorList)
				{
					if (!string.IsNullOrEmpty(inds))
						inds += ";";
					inds += item;
				}
				this.Indicators = inds;
			}
			get
			{
				// Splits Indicators back on ';', so an empty string yields one empty name rather
				// than an empty list.
				return new ProfileInfo(this.Profile,
										this.Description,
										this.Description2,
										this.DataPeriod,
										this.ChartType,
										this.Indicators.Split(';'));
			}
		}
	}
}
