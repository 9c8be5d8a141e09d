/*
 * Keeps a list of CounterInfo items under an id and converts it to and from XML through the
 * XmlBase base class.
 */
using System.Collections.Generic;
using GARDETOR.Systems;

namespace GARDETOR.Data.Financial
{
    public sealed class CounterInfoList : XmlBase
    {
        List<CounterInfo> list = new List<CounterInfo>();
        string id_ = string.Empty;
        
        public CounterInfoList(string Id) { id_ = Id; }
        public CounterInfoList(string Id, string xmldata) : base(xmldata) 
        { 
            id_ = Id;  
            // Creates one CounterInfo for each element the base counts, in element order, and
            // fills it with SetPropertiesValue.
            list = new List<CounterInfo>(base.EleCount);
            for (int i = 0; i < base.EleCount; i++)
            {
                list.Add(new CounterInfo());
                SetPropertiesValue(i, list[i]);
            }
        }
        
        public override string  Value
        {
 	        get 
            {
                // The XML is rebuilt from the current list on every read, so items added later
                // through Add or List show up in the result.
                Initialize();
                for (int i = 0; i < list.Count; i++) { BuildXmlProperties(i, list[i], typeof(CounterInfo)); }
                return Finalize(id_); 
            }
        }

        public void Add(CounterInfo info) { list.Add(info); }
        public List<CounterInfo> List { get { return list; } }
    }
}
