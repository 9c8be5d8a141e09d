/*
 * Static helpers that line indicator output up with price bars: the first bar's date, a date some
 * bars past a given date, and zero padding at the front of value lists. The Fill methods change
 * the given list or model in place and return it.
 */
using System;
using System.Collections.Generic;

using GARDETOR.Data.Financial;
namespace GARDETOR.Model.Financial
{
  /// <summary>TAmodelEx class</summary>
  [Serializable]
  public sealed class TAmodelEx
  {
    public TAmodelEx() { }
    public static DateTime GetDate(List<_HLOCInfo> raw)
    {
      return raw[0].Date;
    }
    /// <summary>
    /// Daily data only: takes the first bar dated on or after Dateend and returns the date
    /// Period_range + 1 bars later, capped at the last bar. For example, a match at i = 3 with
    /// Period_range = 2 gives raw[6].Date. Otherwise Dateend is returned.
    /// </summary>
    public static DateTime GetDateForward(List<_HLOCInfo> raw, DateTime Dateend, int Period_range, DataPeriod dp)
    {
      DateTime Dateforward = Dateend;
      if (dp == DataPeriod.dpDaily)
      {
        for (int i = 0; i < raw.Count; i++)
        {
          DateTime rawdate = raw[i].Date;
          if (rawdate >= Dateend)
          {
            if (i + Period_range + 1 >= raw.Count)
            {
              Dateforward = raw[raw.Count - 1].Date;
              break;
            }
            else
            {
              Dateforward = raw[i + Period_range + 1].Date;
              break;
            }
          }
        }
      }
      return Dateforward;
    }
    public static TAmodelInfo Fill(int Count, TAmodelInfo model, int Dimension)
    {
      TAmodelInfo modelinfo = model;
      int Inscount = Count - modelinfo.Values[Dimension].Count;
      // Pads at index 0 so existing values stay aligned with the newest bars. Count 5 with 3
      // values inserts two zeros, and a list that is already that long gets none.
      for (int i = 0; i < Inscount; i++)
      {
        modelinfo.Values[Dimension].List.Insert(0, 0);
      }
      return modelinfo;
    }
    public static List<double> Fill(int Count, List<double> value)
    {
      List<double> inList = value;
      int Inscount = Count - inList.Count;
      for (int i = 0; i < Inscount; i++)
      {
        inList.Insert(0, 0);
      }
      return inList;
    }
    public static TAmodelInfo FillDate(List<_HLOCInfo> _HLOCInfoList, TAmodelInfo model, int Dimension)
    {
      TAmodelInfo modelinfo = model;
      int Inscount = _HLOCInfoList.Count - modelinfo.Values[Dimension].Count;
      for (int i = 0; i < Inscount; i++)
      {
        modelinfo.Values[Dimension].List.Insert(0, 0);
      }
      return modelinfo;
    }
  }
}
