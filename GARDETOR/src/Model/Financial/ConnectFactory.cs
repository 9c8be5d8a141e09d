/*
 * Picks an IConnect implementation from an indicator's type. Price and volume indicators get their
 * own classes, and every other type falls back to Genericconnect.
 */
using System;
using GARDETOR.Data.Financial;

namespace GARDETOR.Model.Financial
{
    public class ConnectFactory
    {
        public ConnectFactory()
        {
        }

        /// <summary>
        /// The indicator must not be null, because its Type is read straight away.
        /// </summary>
        public static IConnect Create(IndicatorInfo indicator)
        {
            IndicatorType type = indicator.Type;
            IConnect connect = null;

            if (type == IndicatorType.itPrice)
                connect = new Priceconnect();
            else if (type == IndicatorType.itVolume)
                connect = new Volumeconnect();
            else
                connect = new Genericconnect();

            return connect;
        }
    }
}
