/*
 * Names database tables and their columns as string constants. UsrTables returns each table name
 * from a static property. Each T-prefixed class exposes its column names as readonly instance
 * fields plus a TableName method returning the matching UsrTables name, so callers create an
 * instance to reach them, as RfUserPaymentInfo.Compare does with Trfuserpayment. Each column field
 * holds a string equal to its own identifier, so renaming the field without its string, or the
 * reverse, makes the two disagree. Nothing here checks that the tables or columns exist.
 */
namespace GARDETOR.Data.Financial {
   using System;
   /// <summary>
   /// All members are static; the public constructor creates an instance with nothing in it.
   /// </summary>
   public sealed class UsrTables
   {
       public UsrTables() { }      
       /// <summary>
       /// Each property returns a literal equal to its own name, so the property name and the table
       /// name read the same.
       /// </summary>
       public static string CounterEOD   
       { get { return "CounterEOD"; } }
       public static string CounterList
       { get { return "CounterList"; } }   	   
       public static string WatchList
       { get { return "WatchList"; } } 	   	     
       public static string ChatBoard
       { get { return "ChatBoard"; } } 	   	              
       public static string RfMenuConf
       { get { return "RfMenuConf"; } } 	   	              
       public static string RfPackage
       { get { return "RfPackage"; } } 	   	                     
       public static string CounterFund
       { get { return "CounterFund"; } } 	   	                            
       public static string RfForex
       { get { return "RfForex"; } } 	   	                                   
       public static string RfSystems
       { get { return "RfSystems"; } } 	   	                                          
	   /// <summary>
	   /// The prereg and payment tables are the ones whose column sets appear in Trfuserprereg and
	   /// Trfuserpayment.
	   /// </summary>
	   public static string RfUserPrereg
       { get { return "RfUserPrereg"; } } 	   	                                          	   	                                          
	   public static string RfUserPayment
       { get { return "RfUserPayment"; } } 	   	                                          	   
   }  
   // ===========================
   // CounterList
   // ===========================
   [Serializable]
   public sealed class Tcounterlist
   {      
      /// <summary>
      /// An instance method, unlike the static UsrTables properties, so it needs a Tcounterlist
      /// object to be called.
      /// </summary>
      public string TableName() { return UsrTables.CounterList;}
      public readonly string id = "id" ;                                             
      public readonly string trandate = "trandate";  
      public readonly string trantime = "trantime";
      /// <summary>
      /// Four rank columns sit alongside the code, description and price columns in the same row.
      /// </summary>
      public readonly string rank_active = "rank_active" ;
      public readonly string rank_gainer = "rank_gainer" ;
      public readonly string rank_loser = "rank_loser" ;
      public readonly string rank_trend = "rank_trend" ;                   
      public readonly string cntr_code = "cntr_code";
      public readonly string market_cat = "market_cat";   
      public readonly string board_cat = "board_cat" ;      
      public readonly string stock_no = "stock_no" ;      
      public readonly string reuter_code = "reuter_code" ;      
      public readonly string cntr_desc = "cntr_desc" ;      
      public readonly string cntr_marketurl = "cntr_marketurl" ;  
      public readonly string cntr_priurl = "cntr_priurl" ;  
      public readonly string cntr_remarks = "cntr_remarks" ;  
      public readonly string is_active = "is_active" ;   
      /// <summary>
      /// The price columns ref_val through open_int use the same strings as in Tcountereod, so
      /// price field names can be shared between the two tables.
      /// </summary>
      public readonly string ref_val = "ref_val" ;
      public readonly string open_val = "open_val" ;
      public readonly string high_val = "high_val" ;
      public readonly string low_val = "low_val" ;
      public readonly string last_val = "last_val" ;
      public readonly string change_val = "change_val" ;
      public readonly string change_perc = "change_perc" ;
      public readonly string volume_val = "volume_val" ;
      public readonly string open_int = "open_int" ;
      public readonly string year_high = "year_high" ;
      public readonly string year_low = "year_low" ;      
      /// <summary>
      /// As in every table class here, the row ends with a transtamp column.
      /// </summary>
      public readonly string transtamp = "transtamp" ;       
   }  
   // ===========================
   // CounterEOD
   // ===========================
   [Serializable]
   public sealed class Tcountereod
   {      
      /// <summary>
      /// Returns the end-of-day table name from UsrTables.
      /// </summary>
      public string TableName() { return UsrTables.CounterEOD;}
      public readonly string id = "id" ;                                             
      public readonly string trandate = "trandate";       
      public readonly string cntr_code = "cntr_code";       
      /// <summary>
      /// Mixed-case strings such as Cntr_DescVR keep their case; code that compares against
      /// lowercased input, as RfUserPaymentInfo.Compare does, must lowercase these too.
      /// </summary>
      public readonly string Cntr_DescVR = "Cntr_DescVR" ;             
      public readonly string ref_val = "ref_val" ;
      public readonly string open_val = "open_val" ;
      public readonly string high_val = "high_val" ;
      public readonly string low_val = "low_val" ;
      public readonly string last_val = "last_val" ;
      public readonly string change_val = "change_val" ;
      public readonly string change_perc = "change_perc" ;
      public readonly string volume_val = "volume_val" ;
      public readonly string open_int = "open_int" ;      
      /// <summary>
      /// Among the two counter tables, only the end-of-day one has a status column.
      /// </summary>
      public readonly string status = "status" ;
      public readonly string transtamp = "transtamp" ;       
   }  
   // ===========================
   // WatchList
   // ===========================
   [Serializable]
   public sealed class Twatchlist
   {      
      public string TableName() { return UsrTables.WatchList;}
      public readonly string id = "id" ;                                                   
      /// <summary>
      /// Strings ending in VR, here and in other tables, are mixed case, unlike the plain lowercase
      /// columns.
      /// </summary>
      public readonly string Stock_noVR = "Stock_noVR";       
      public readonly string cntr_code = "cntr_code";       
      public readonly string Cntr_DescVR = "Cntr_DescVR" ;             
      public readonly string market_cat = "market_cat";   
      public readonly string board_cat = "board_cat" ;            
      public readonly string mark_val = "mark_val" ;                   
      public readonly string isshowchart = "isshowchart" ;           
      /// <summary>
      /// Each watch list row carries a userid column.
      /// </summary>
      public readonly string userid = "userid" ; 
      public readonly string NoVR = "NoVR" ;
      public readonly string OpenVR = "OpenVR" ;
      public readonly string HighVR = "HighVR" ;
      public readonly string LowVR = "LowVR" ;
      public readonly string CloseVR = "CloseVR" ;
      public readonly string VolumeVR = "VolumeVR" ;
      public readonly string ChangeVR = "ChangeVR" ;
      public readonly string Change_percVR = "Change_percVR" ;
      /// <summary>
      /// High and low values each come with their own date column.
      /// </summary>
      public readonly string LastHighValVR = "LastHighValVR" ;
      public readonly string LastHighDateVR = "LastHighDateVR" ;
      public readonly string LastLowValVR = "LastLowValVR" ;
      public readonly string LastLowDateVR = "LastLowDateVR" ;
      public readonly string AlertCntVR = "AlertCntVR" ;
      public readonly string transtamp = "transtamp" ;       
   }  
   [Serializable]
   public sealed class Tchatboard
   {      
      /// <summary>
      /// Here and in the following classes id is declared before TableName; member order does not
      /// affect any value.
      /// </summary>
      public readonly string id = "id" ;                                             
      public string TableName() { return UsrTables.ChatBoard;}
      public readonly string userid = "userid" ;                
      public readonly string firstname = "firstname" ;      
      public readonly string nickname = "nickname" ;      
      public readonly string message = "message" ;      
      /// <summary>
      /// This table has three time columns: TranstampVR, transtamp and chatstamp.
      /// </summary>
      public readonly string TranstampVR = "TranstampVR" ;                  
      public readonly string transtamp = "transtamp" ;       
      public readonly string chatstamp = "chatstamp" ;       
   }   
   [Serializable]
   public sealed class Trfpackage
   {   	  	     
      public readonly string id = "id" ;  
      public string TableName() { return UsrTables.RfPackage;}
      public readonly string usertype = "usertype";	  	  	  
      public readonly string pkg_desc = "pkg_desc" ;       
      /// <summary>
      /// pkg_days and free_days use the same strings as the matching columns in Trfuserpayment.
      /// </summary>
      public readonly string pkg_days = "pkg_days" ;      	  	  	  	  	  	  	    	  	  
      public readonly string pkg_type = "pkg_type" ;      
      public readonly string pkg_price = "pkg_price" ;      
      public readonly string free_days = "free_days" ;            
      /// <summary>
      /// The four _cr columns and the five is_ columns follow the price as separate fields.
      /// </summary>
      public readonly string sms_cr = "sms_cr" ;      
      public readonly string watchlist_cr = "watchlist_cr" ;      
      public readonly string watchind_cr = "watchind_cr" ;      
      public readonly string chartind_cr = "chartind_cr" ;      
      public readonly string is_kloffe = "is_kloffe" ;      
      public readonly string is_gindices = "is_gindices" ;      
      public readonly string is_forex = "is_forex" ;            
      public readonly string is_price = "is_price" ;             
      public readonly string is_active = "is_active" ;             
      public readonly string transtamp = "transtamp" ;       	        	        	        	  	  	  
   }
   [Serializable]
   public sealed class Tcounterfund
   {
      public readonly string id = "id" ;                              
      public string TableName() { return UsrTables.CounterFund;}
      public readonly string exch_id = "exch_id" ;              
      public readonly string stock_no = "stock_no" ;              
      public readonly string cntr_code = "cntr_code" ;              
      public readonly string cntr_desc = "cntr_desc" ;              
      public readonly string cntr_category = "cntr_category" ;                        
      public readonly string cntr_profile = "cntr_profile" ;                        
      public readonly string market_cap = "market_cap" ;                        
      public readonly string shares = "shares" ;                        
      public readonly string pe = "pe" ;                        
      public readonly string eps = "eps" ;                        
      public readonly string div_yield = "div_yield" ;                        
      public readonly string trade_scale = "trade_scale" ;                        
      public readonly string sources = "sources" ;                        
      public readonly string update_by = "update_by" ;                              
      public readonly string update_dt = "update_dt" ;                        
      /// <summary>
      /// Row_state and Lastcode are spelled identically in Trfforex, so the same strings serve both
      /// tables.
      /// </summary>
      public readonly string Row_state = "Row_state" ;                        
      public readonly string Lastcode   = "Lastcode" ;                                                                                                                                                       
      public readonly string transtamp = "transtamp" ;       	  
   }
   [Serializable]
   public sealed class Trfforex
   {
      public readonly string id = "id" ;                                    
      public string TableName() { return UsrTables.RfForex;}
      public readonly string fxcode = "fxcode" ;              
      public readonly string fxdesc = "fxdesc" ;                                     
      public readonly string Row_state = "Row_state" ;                        
      public readonly string Lastcode   = "Lastcode" ;   
      public readonly string transtamp = "transtamp" ;       	        
   }
   [Serializable]
   public sealed class Trfsystems
   {
      public readonly string id = "id" ;                                                   
      public string TableName() { return UsrTables.RfSystems;}
      /// <summary>
      /// exch_code and exch_desc name the exchange columns; regioncode follows them.
      /// </summary>
      public readonly string exch_code = "exch_code" ;              
      public readonly string exch_desc = "exch_desc" ;                     
      public readonly string regioncode = "regioncode" ;                     
      public readonly string max_day_load = "max_day_load" ;        
      public readonly string last_eodhist = "last_eodhist" ;        
      public readonly string last_dupdate = "last_dupdate" ;        
      public readonly string last_dupload = "last_dupload" ;        
      public readonly string tabsummary = "tabsummary" ;        
      public readonly string EodInVR = "EodInVR";   
      public readonly string EodLastVR = "EodLastVR";   
      public readonly string EodHistVR = "EodHistVR";                                                   
      public readonly string ntrade_days = "ntrade_days";  
      public readonly string index_tick = "index_tick";  
      /// <summary>
      /// Two sessions, each with begin and end columns, the same split AppInfo uses for its
      /// TradeSession properties.
      /// </summary>
      public readonly string ses1_begin = "ses1_begin" ;                                                                                                                          
      public readonly string ses1_end = "ses1_end" ;                                                   
      public readonly string ses2_begin = "ses2_begin" ;                                                                                                                          
      public readonly string ses2_end = "ses2_end" ;                                                   
      public readonly string transtamp = "transtamp" ;                                                               	        
   }
   [Serializable]
   public sealed class Trfuserprereg
   {
	  /// <summary>
	  /// Returns the prereg table name from UsrTables.
	  /// </summary>
	  public string TableName() { return UsrTables.RfUserPrereg;}
      public readonly string id = "id" ;                                             
      //
      public readonly string UserIdVR = "UserIdVR";
      public readonly string useralias = "useralias";  
      public readonly string firstname = "firstname" ;
      public readonly string lastname = "lastname" ;  
      //
      public readonly string passwordraw = "passwordraw";
      public readonly string passwordhash = "passwordhash" ;
      public readonly string salt = "salt" ;
      //       
      public readonly string roles = "roles";  
      //      
	  public readonly string usertype = "usertype";	  
	  /// <summary>
	  /// usertype appears again in Trfpackage, and usertype and tousertype both appear in
	  /// Trfuserpayment.
	  /// </summary>
	  public readonly string tousertype = "tousertype";	  	      
	  //	  
      public readonly string address1 = "address1" ;
      public readonly string address2 = "address2" ;
      public readonly string address3 = "address3" ;
      public readonly string address4 = "address4" ; 
	  public readonly string postcode = "postcode" ;
      public readonly string state = "state" ;
	  public readonly string countrycode = "countrycode" ;      
	  //
      public readonly string mobile_no1 = "mobile_no1" ;
      public readonly string tel_no1 = "tel_no1" ;            
      //
	  public readonly string servicebegin = "servicebegin";
	  public readonly string serviceexpiry = "serviceexpiry";      
	  //	  
      public readonly string email = "email";
	  //      	        
      public readonly string reg_status = "reg_status" ;
      public readonly string user_rank = "user_rank";
	  //
      public readonly string is_payment = "is_payment" ;         
      public readonly string is_renew = "is_renew" ;         
      public readonly string activate_lic = "activate_lic" ;         
      public readonly string remarks = "remarks" ;         
      public readonly string transtamp = "transtamp" ;                     
   }   
   [Serializable]
   public sealed class Trfuserpayment
   {
      /// <summary>
      /// These strings match the private field names of RfUserPaymentInfo one for one, which holds
      /// no field for transtamp.
      /// </summary>
      public readonly string id = "id" ;                                             
      public readonly string prereg_id = "prereg_id" ;                                                   
      public string TableName() { return UsrTables.RfUserPayment;}      
      public readonly string trandate = "trandate";
      /// <summary>
      /// trecp_no and orecp_no are the two columns RfUserPaymentInfo.Compare sorts by; they are
      /// already lowercase, so its ToLower calls leave them unchanged.
      /// </summary>
      public readonly string trecp_no = "trecp_no";
      public readonly string orecp_no = "orecp_no";            
      //
      // Userid
      //
      public readonly string userid = "userid" ;      
      public readonly string useralias = "useralias";  
      public readonly string firstname = "firstname" ;
      public readonly string lastname = "lastname" ;      
      //
	  public readonly string usertype = "usertype";	  
	  public readonly string tousertype = "tousertype";	  	      
      //
      public readonly string pkg_days = "pkg_days" ;                                             
      public readonly string free_days = "free_days" ;                                             
      public readonly string pay_date = "pay_date";
      public readonly string pay_method = "pay_method" ;
      public readonly string pay_chq_no = "pay_chq_no" ;
      public readonly string pay_chq_bank = "pay_chq_bank" ;
      public readonly string payable_amt = "payable_amt" ;
      /// <summary>
      /// last_expiry, temp_expiry and next_expiry back the three expiry dates of a payment record.
      /// </summary>
      public readonly string last_expiry = "last_expiry";
      public readonly string temp_expiry = "temp_expiry";
      public readonly string next_expiry = "next_expiry";
      public readonly string reg_status = "reg_status" ;
      public readonly string pay_status = "pay_status" ;
      public readonly string transtamp = "transtamp" ;                                                   
   }
}
