/*
 * Serializable line made of two endpoints, P1 and P2, each holding a double X value and a double Y
 * value.
 */
using System;
using System.Windows.Forms;

namespace GARDETOR.Chart
{
    [Serializable]
    public struct LineValueEx
    {
        public struct LineValuePointEx
        {
            public Double Xvalue;
            public Double Yvalue;
        }
        public LineValuePointEx P1;
        public LineValuePointEx P2;
    }
}
