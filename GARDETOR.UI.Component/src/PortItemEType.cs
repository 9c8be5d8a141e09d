/*
 * Defines a byte-backed enum with two values, Buy and Sell.
 */
namespace GARDETOR.UI.Component
{
    public enum PortItemEType: byte{Buy,Sell}
}
