/*
 * Wraps a list of short abscissa values and a parallel list of comma-separated price strings,
 * turning each string into a PointHLOC on demand and suggesting axes that fit the data. The
 * indexer and the window-based SuggestYAxis parse the strings again on every call instead of
 * keeping parsed points. Both lists are held by reference, so later changes to them show through
 * here.
 */
using System.Collections.Generic;
using System;

namespace GARDETOR.Chart
{
	public sealed class CandleDataAdapter
	{
		public CandleDataAdapter(List<short> AbscissaData, List<string> HLOC)	{
			abscissaData_ = AbscissaData;
			hloc_ = HLOC; 		
		}

		/// <summary>
		/// Needs both lists; the point's X is the position i itself, and its prices come from
		/// parsing hloc_[i].
		/// </summary>
		public PointHLOC this[int i] { 
			get { 
				if(abscissaData_ != null && hloc_ != null) {
					short tmpX = abscissaData_[i];
					return new PointHLOC(i, hloc_[i]);
				}
				throw new ChartException("Internal absolute position and HLOC not implemented yet");
			} 
		}
		
		/// <summary>
		/// Counts the price strings only; a null price list gives 0.
		/// </summary>
		public int Count { get { 
				if(hloc_ == null) { return 0; }
				if(hloc_ is List<string>) {
					List<string> hl = hloc_;
					return hl.Count;
				}
				throw new ChartException("data not in correct format");
		} }

		public Axis SuggestXAxis() {
			double max, min, spacing = 0.0;
			Utils.ArrayMinMax((System.Collections.IList)abscissaData_, out min, out max);
			// Pads the min–max range by half the smaller of the first two gaps: abscissa 10, 12,
			// 13 gives gaps 2 and 1, so spacing is 1 and the axis runs from 9.5 to 13.5. With one
			// value, spacing stays 0.
			if(abscissaData_.Count > 1) {
				short x0 = abscissaData_[0];
				short x1 = abscissaData_[1];
				spacing = Math.Abs(x1 - x0);
			}
			if(abscissaData_.Count > 2) {
				short y0 = abscissaData_[1];
				short y1 = abscissaData_[2];
				if(Math.Abs(y1 - y0) < spacing) {
					spacing = Math.Abs(y1 - y0);
				}
			}
			if(((System.Collections.IList)abscissaData_)[0] is DateTime) {
				return new DateTimeAxis(min - spacing/2.0, max + spacing/2.0);
			}
			return new LinearAxis(min - spacing/2.0, max + spacing/2.0);
			
		}

		public Axis SuggestYAxis() {
			double min, max;
			// The lowest low and the highest high set the range, which IncreaseRange(0.08) then
			// widens.
			Utils.ArrayMinMax(hloc_, PriceType.ctLow, out min, out max);
			double tmpMin, tmpMax;
			Utils.ArrayMinMax(hloc_, PriceType.ctHigh, out tmpMin, out tmpMax);
			Axis retVal = new LinearAxis(min, tmpMax);
			retVal.IncreaseRange(0.08);
			return retVal;			
		}

		public Axis SuggestYAxis(double WorldMin, double WorldMax) {
			
			double min = double.MaxValue, max = 0.0;
			// Steps by 1 from WorldMin while below WorldMax, truncating each step to an index and
			// skipping positions outside the list: 2.5 to 5 visits 2, 3 and 4. With no index in
			// range, min stays double.MaxValue and max stays 0.0.
			for(double i = WorldMin; i < WorldMax; i += 1.0) {
				int index = ((int)i >= 0 && (int)i < hloc_.Count) ? (int)i : -1;
				if(index != -1) {
					PointHLOC hlocPoint = new PointHLOC(index, hloc_[index]);
					min = Math.Min(min, hlocPoint.Low);
					max = Math.Max(max, hlocPoint.High);
				}
			}
			Axis retVal = new LinearAxis(min, max);
			retVal.IncreaseRange(0.08);
			return retVal;
		}

		List<short> abscissaData_;
		List<string> hloc_;
	}
}
