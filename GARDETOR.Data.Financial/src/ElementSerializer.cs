/*
 * Serializable containers built on BinBase. IndexSerializer is a read-only bundle of an id, an
 * update time and a symbol array. CounterStatInfoBin collects CounterStatInfo records with
 * case-insensitive lookup by counter, keeping the records in data_ and their lowercased Counter
 * keys in index_, aligned by position. Add, AddAt and Delete each change both lists at the same
 * position. Load and the list constructor rebuild the key list from the records, and Save defers
 * entirely to BinBase.
 */
namespace GARDETOR.Data.Financial {
   using System;
   using System.Collections;
   using System.Collections.Generic;
   using System.Xml.Schema;
   using System.Xml.Serialization;
   using GARDETOR.Systems.Common;
   using GARDETOR.Data.Metabase;

   [Serializable]
   public sealed class IndexSerializer: BinBase
   {
      // member
      string id_;
      DateTime lastupdate_;
      string[] symbollist_;

      public IndexSerializer()
      {	
      }
      public IndexSerializer(string Id , DateTime LastUpdate, string[] SymbolList)
      {
         id_ = Id;
         lastupdate_ = LastUpdate;
         // Stores the caller's array reference, so later changes to that array show through
         // SymbolList.
         symbollist_ = SymbolList;
      }
      public string Id
      { get { return id_; }}
      public DateTime LastUpdate
      { get { return lastupdate_; }}
      public string[] SymbolList
      { get { return symbollist_; }}
   }   
   [Serializable]
   public sealed class CounterStatInfoBin: BinBase
   {
         private List<CounterStatInfo> data_ = new System.Collections.Generic.List<CounterStatInfo>();
         /// <summary>
         /// index_[i] holds data_[i].Counter in lowercase; every lookup depends on this pairing.
         /// </summary>
         private List<string> index_ = new System.Collections.Generic.List<string>();
		   public CounterStatInfoBin() 
		   { 
				Create() ;
			}
         private void Create()
         {
            data_ = new System.Collections.Generic.List<CounterStatInfo>();
            index_ = new System.Collections.Generic.List<string>();
         }
         public CounterStatInfoBin(List<CounterStatInfo> data)
         {
            // Keeps the caller's list itself; the field initializer has already created an empty
            // index_ for buildIndex_ to fill.
            data_ = data;
            buildIndex_() ;
         }
			public override void Dispose()
			{
				// Clear empties the list object itself, which may be one a caller passed to the
				// constructor or the Data setter; afterwards most members throw
				// NullReferenceException.
				if(data_ != null)
				{
					data_.Clear();
					data_= null;
               index_.Clear() ;
               index_ = null ;
				}
            base.Dispose();
			}    
         private void buildIndex_()
         {            
            // With no records the existing index is left as it is, not cleared.
            if(data_.Count > 0)
            {
               index_.Clear() ;
               foreach(CounterStatInfo tmp in data_)
               {
                  index_.Add(tmp.Counter.ToLower());
               }                
            }
         }
			public override bool Save(string Filename)
			{
				return base.Save(Filename);
			}
			public override BinBase Load(string Filename)
			{
				BinBase tmp = base.Load(Filename);
				if(tmp != null)
				{
					// Fills this instance from the file: the loaded object must be a
					// CounterStatInfoBin or the cast throws InvalidCastException, and its record
					// list is adopted before the keys are rebuilt.
					data_ = ((CounterStatInfoBin)tmp).Data ;				
					if (data_ != null && index_ != null)
						buildIndex_() ;
				}
				return tmp;
			}			
         public List<CounterStatInfo> Data
         {
            get {return data_;}
            // Setting Data leaves index_ unchanged, so ticker lookups keep using the previous keys
            // until buildIndex_ runs again through Load.
            set {data_ = value;}
         }
   		public void Add(CounterStatInfo info) 
		   {
            data_.Add(info) ;
            index_.Add(info.Counter.ToLower());
   		}
         public void AddAt(int i , CounterStatInfo info)
         {
            data_.Insert(i,info);
            index_.Insert(i, info.Counter.ToLower());            
         }
         public void Sort()
         {
            // Records sort by String.Compare on Counter, which is culture-sensitive, while the
            // keys sort separately with the default ordering of the lowercased strings.
            CounterStatInfoComparer comp = new CounterStatInfoComparer();
            data_.Sort(comp);
            index_.Sort() ;
         }
         public CounterStatInfo this[string Ticker]
         {
            get
            {
               if (index_.Count <= 0)
                  return null;
				   // Linear search; with duplicate counters the first match wins.
				   int i = index_.IndexOf(Ticker.ToLower());
				   if(i < 0)
					   return null;
				   return data_[i];
                
            }
            set
            {
               if (index_.Count <= 0)
                  return ;
				   // An unknown ticker is ignored rather than added, and the stored key is not
				   // updated from value.Counter.
				   int i = index_.IndexOf(Ticker.ToLower());
				   if (i >= 0)
					   data_[i] = value;
            }
         }
         public int IndexOf(string Ticker)
         {
            if (index_.Count <= 0)
               return -1;
			   return index_.IndexOf(Ticker.ToLower());
         }
		   public bool Delete(string Ticker)
		   {
			   try
			   {
				   int i = IndexOf(Ticker);
				   if(i < 0)
					   return false;
				   index_.RemoveAt(i); 
				   data_.RemoveAt(i); 
			   }
			   catch
			   {
				   // Any exception, such as one from a null ticker, is reported as false instead
				   // of propagating.
				   return false;
			   }
			   return true;
		   }
		   public void Replace(string Ticker, CounterStatInfo data)
		   {
			   // The position is taken before deletion so the replacement goes back into the same
			   // slot; if the ticker is absent, nothing is inserted.
			   int i = IndexOf(Ticker);
			   if(Delete(Ticker))
				   AddAt(i,data);
		   }		
		   public bool ContainsKey(string Ticker)
		   {
            if (index_.Count <= 0)
               return false;
			   return index_.IndexOf(Ticker.ToLower()) > -1;
		   }	         
	}   
   [Serializable]
   class CounterStatInfoComparer: IComparer<CounterStatInfo>
   {
      public int Compare(CounterStatInfo x, CounterStatInfo y)
      {  
	     // Culture-sensitive and case-sensitive; a null Counter sorts before any string.
	     return String.Compare(x.Counter , y.Counter);
      }
   }
   [Serializable]
   class CounterInfoComparer: IComparer<CounterInfo>
   {
      public int Compare(CounterInfo x, CounterInfo y)
      {  
	     return String.Compare(x.Counter , y.Counter);
      }
   }
}
