/*
 * Thrown when a plot finds no price records under its HLOCId.
 */
using System;

namespace GARDETOR.Chart
{
	public class ChartException : Exception
	{
		public ChartException(string message) : base(message)
		{
		}
	}
}
