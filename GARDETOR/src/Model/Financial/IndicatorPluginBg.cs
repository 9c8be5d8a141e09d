/*
 * Wraps indicator plugins in local objects that forward chart-model calls to an instance created
 * through a PluginManager. BridgeBase asks the manager to construct a named class and keeps the
 * result in refobject_. The derived bridges cast refobject_ to IChartPlugin, IChartModel or
 * IPluginClasses on each call. IndicatorPluginBg reads the plugin's metadata once into an
 * IndicatorInfo and then delegates calculation calls. RootPluginBg exposes the plugin's id-to-name
 * list. Both check that the configured plugin file exists first, and each Dispose releases the
 * remote object before clearing local references.
 */
using System;
using System.IO;
using System.Reflection;
using System.Collections.Generic;
using System.Drawing;

using GARDETOR.Proxy.Metabase;
using GARDETOR.Data.Financial;
using GARDETOR.Chart.Windows;
namespace GARDETOR.Model.Financial
{
  /// <summary>
  /// Holds the remote plugin object plus reflection helpers that read, write and call public
  /// instance members by name on instance_ through type_.
  /// </summary>
  public class BridgeBase : MarshalByRefObject, IDisposable
  {
    protected PluginManager pmanager_;
    protected MarshalByRefObject refobject_;
    protected object instance_;
    protected Type type_;
    private string classname_ = String.Empty;
    /// <summary>
    /// Creates the remote object only while instance_ is null, using a public parameterless
    /// constructor. The manager must already be started; otherwise an exception is thrown and no
    /// reference is kept, though classname_ has already been recorded.
    /// </summary>
    protected void init_(PluginManager pmanager, string file, string classname)
    {
      if (instance_ == null)
      {
        classname_ = classname;
        if (pmanager.isStarted)
        {
          pmanager_ = pmanager;
          refobject_ = (MarshalByRefObject)pmanager_.CreateInstance(classname, BindingFlags.CreateInstance |
            BindingFlags.Instance | BindingFlags.Public, new object[0]);
        }
        else
        {
          throw(new Exception("Plugin can't be loaded properly"));
        }
      }
    }
    /// <summary>
    /// Only drops references and never calls Dispose on the remote object; the derived Dispose
    /// methods do that before calling this.
    /// </summary>
    public void Dispose()
    {
      if (refobject_ != null) refobject_ = null;
      if (type_ != null) type_ = null;
      if (instance_ != null) instance_ = null;
    }
    protected object getProp_(string field)
    {
      PropertyInfo info = type_.GetProperty(field, BindingFlags.Instance | BindingFlags.Public);
      return info.GetValue(instance_, null);
    }
    protected void setProp_(string field, object value)
    {
      PropertyInfo info = type_.GetProperty(field, BindingFlags.Instance | BindingFlags.Public);
      info.SetValue(instance_, value, null);
    }
    protected object invoke_(string methodName, object[] args)
    {
      MethodInfo minfo = type_.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public);
      return minfo.Invoke(instance_, args);
    }
  }
  public class IndicatorPluginBg : BridgeBase, IChartModel, IChartBase, IDisposable
  {
    private TAmodelInfo modelinfo_;
    private string file_ = new LocalConfig().folder.PluginIndicator;
    private IndicatorInfo indicatorinfo_ = new IndicatorInfo();
    public IndicatorPluginBg(PluginManager pmanager, string IndicatorClass)
    {
      if (pmanager == null)
      {
        throw(new Exception("Plugin not defined"));
      }
      if (!File.Exists(file_))
      {
        throw(new FileNotFoundException("Plugin not found: " + file_));
      }
      init_(pmanager, IndicatorClass);
    }
    private void init_(PluginManager pmanager, string IndicatorClass)
    {
      base.init_(pmanager, file_, IndicatorClass);
      IChartPlugin IChartPluginRef = (IChartPlugin)refobject_;
      int IndicatorId    = IChartPluginRef.IndicatorId;
      var IndicatorGroup = IChartPluginRef.IndicatorGroup;
      OverlayType OverlayType = IChartPluginRef.OverlayType;
      string DisplayName = IChartPluginRef.DisplayName;
      string Description = IChartPluginRef.Description;
      int ParamRange     = IChartPluginRef.ParamRange;
      float Param1       = IChartPluginRef.Param1;
      float Param2       = IChartPluginRef.Param2;
      float Param3       = IChartPluginRef.Param3;
      // Derived rather than read from the plugin: true only when the plugin reports OnPriceChart.
      bool OverlaysOnPriceAxis = (OverlayType == OverlayType.OnPriceChart);
      // Goes through the property setter, so the assembled info is also pushed back to the plugin.
      // modelinfo_ is cleared so that ModelInfo rebuilds its copy.
      this.IndicatorInfo = new IndicatorInfo(IndicatorId, OverlayType, DisplayName,
        Description, ParamRange, Param1, Param2, Param3, OverlaysOnPriceAxis);
      modelinfo_ = null;
    }
    /// <summary>
    /// Hides rather than overrides the base method, so a call through a BridgeBase reference skips
    /// the remote Dispose. The remote object is disposed first because base.Dispose nulls
    /// refobject_.
    /// </summary>
    public new void Dispose()
    {
      ((IChartModel)refobject_).Dispose();
      base.Dispose();
    }
    public IndicatorType Indicator
    {
      get {return IndicatorType.itCustom; }
    }
    public IndicatorInfo IndicatorInfo
    {
      get { return indicatorinfo_; }
      set
      {
        indicatorinfo_ = value;
        ((IChartModel)refobject_).IndicatorInfo = value;
      }
    }
    public List<_HLOCInfo> Data
    {
      set { ((IChartModel)refobject_).Data = value; }
    }
    public TAmodelInfo ModelInfo
    {
      // Built once and cached. A local TAmodelInfo sized by the plugin's Dimension is filled by
      // copying the plugin model's properties, and later reads return that same copy.
      get
      {
        if (modelinfo_ == null)
        {
          modelinfo_ = new TAmodelInfo(((IChartModel)refobject_).ModelInfo.Dimension);
          Clone(((IChartModel)refobject_).ModelInfo, modelinfo_);
        }
        return modelinfo_;
      }
    }
    /// <summary>
    /// Shallow copy by reflection: each public property that is both readable and writable on
    /// Source is written to Destination, so reference-typed values end up shared. Both objects must
    /// be non-null and of exactly the same runtime type.
    /// </summary>
    private void Clone(object Source, object Destination)
    {
      if (Source == null) throw(new System.ArgumentNullException("Source object is null, cloning failed"));
      if (Destination == null) throw(new System.ArgumentNullException("Destination object is null, cloning failed"));
      if (Destination.GetType() != Source.GetType()) throw(new System.ArgumentException("Source/destination object type mismatch, cloning failed"));
      PropertyInfo[] PropertyInfoList = Source.GetType().GetProperties();
      foreach(PropertyInfo item in PropertyInfoList)
      {
        if (item.CanRead && item.CanWrite)
        {
          item.SetValue(Destination, item.GetValue(Source,null), null);
        }
      }
    }
    public double[] EndValue
    {
      get { return ((IChartModel)refobject_).EndValue; }
    }
    public void Initialize()
    {
      ((IChartModel)refobject_).Initialize();
    }
    public void Calculate(int i, _HLOCInfo previous, _HLOCInfo current, _HLOCInfo next)
    {
      ((IChartModel)refobject_).Calculate(i, previous, current, next);
    }
    public void Finalize_()
    {
      ((IChartModel)refobject_).Finalize_();
    }
    public TAmodelInfo GetModelInfo(List<_HLOCInfo> HLOCInfoList, float Param1, float Param2,	float Param3, DateTime Dateend, int Period_range, DataPeriod dp, bool isZoom)
    {
      return ((IChartModel)refobject_).GetModelInfo(HLOCInfoList, Param1, Param2, Param3, Dateend, Period_range, dp, isZoom);
    }
    public double[] GetEndValue(List<_HLOCInfo> HLOCInfoList, float Param1, float Param2,	float Param3)
    {
      return ((IChartModel)refobject_).GetEndValue(HLOCInfoList, Param1, Param2, Param3);
    }
    public MasterDrawTemplate DrawTemplate
    {
      get { return ((IChartPlugin)refobject_).DrawTemplate;}
    }
    public FiChart2D Create( ChartData data,
                             int Height, int Width,
                             IndicatorInfo indicator, List<IndicatorInfo> overlays,
                             Color BgColor, bool isGrid)
    {
      return null;
    }
  }
  /* RootPlugin */
  public sealed class RootPluginBg : BridgeBase, IPluginClasses, IDisposable
  {
    private string file_ = new LocalConfig().folder.PluginIndicator;
    public RootPluginBg(PluginManager pmanager)
    {
      if (!File.Exists(file_))
      {
        throw(new FileNotFoundException("Plugin not found: " + file_));
      }
      init_(pmanager);
    }
    private void init_(PluginManager pmanager)
    {
      // Always creates the fixed PluginClasses class from the same plugin file path used for
      // indicators.
      init_(pmanager, file_, "GARDETOR.Model.Financial.PluginClasses");
    }
    public new void Dispose()
    {
      ((IPluginClasses)refobject_).Dispose();
      base.Dispose();
    }
    public Dictionary<int, string> List
    {
      // Reads the id-to-name map from the remote object when one exists, otherwise by reflection
      // on the local instance.
      get
      {
        if (refobject_ == null) return (Dictionary<int, string>) getProp_("List");
        return ((IPluginClasses)refobject_).List;
      }
    }
  }
}
