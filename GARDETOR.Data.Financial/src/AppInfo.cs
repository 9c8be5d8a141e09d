/*
 * Exposes application settings as static properties read from an XML configuration file. The
 * file's location is fixed once per process from the environment. Each setting calls read_ with
 * its tag, and read_ opens, reads and disposes the file on every access, so a property reflects
 * the file's current contents and nothing is cached. Numeric settings go through Int32.Parse and
 * yes/no settings compare against "Y". The trade session properties turn an "hour,minute,second"
 * value into a time today, or fall back to built-in times when the file does not exist, while a
 * few members are constants that never touch the file.
 */
using System;
using System.IO;
using GARDETOR.Systems.Common;
using System.Drawing;

namespace GARDETOR.Data.Financial
{
	/// <summary>
	/// The class holds no instance state; every setting is static, so the public constructor has
	/// nothing to initialize.
	/// </summary>
	[Serializable]
	public sealed class AppInfo
	{
      /// <summary>
      /// Null when the giconfig environment variable is not set, which selects default_folder
      /// below.
      /// </summary>
      private static string custom_folder = System.Environment.GetEnvironmentVariable("giconfig") ;
      /// <summary>
      /// If windir is unset, the null concatenates as an empty string, leaving the separator
      /// followed by giconfig.
      /// </summary>
      private static string default_folder = System.Environment.GetEnvironmentVariable("windir")+ Path.DirectorySeparatorChar + "giconfig" ;
      /// <summary>
      /// Static initializers run in textual order, so custom_folder and default_folder must stay
      /// declared above this line; moved below it, they would still be null here.
      /// </summary>
      private static string folder = (custom_folder == null) ? default_folder : custom_folder ;
      /// <summary>
      /// Fixed at type initialization: changing the environment variables after AppInfo is first
      /// used does not move the file.
      /// </summary>
      private static string config = folder + Path.DirectorySeparatorChar + "GARDETOR.Financial.config.xml"  ;
		public AppInfo()
		{
		}
		//
		// Utilities
      //
      private static string read_(string Tag)
      {
         // Stays empty when the config file is absent, so settings without a default read as an
         // empty string, not null.
         string result = string.Empty ;
         if (System.IO.File.Exists(config))
         {
				// Opens the file anew for each lookup; the finally block disposes the reader even
				// when the tag lookup throws.
				GARDETOR.Systems.Common.XmlReader xml = new XmlReader(config) ;
				try
				{
					// Surrounding whitespace in the XML value is trimmed away before it is
					// returned.
					result = xml[Tag].ToString().Trim() ;
				}
				finally
				{
					xml.Dispose() ;
				}
         }
         return result ;
      }
      /// <summary>
      /// Same lookup as the one-argument overload, but default_value replaces both a missing file
      /// and a value that is empty after trimming; a tag holding only spaces yields default_value.
      /// </summary>
      private static string read_(string Tag, string default_value)
      {
         string result = string.Empty ;
         if (System.IO.File.Exists(config))
         {
				GARDETOR.Systems.Common.XmlReader xml = new XmlReader(config) ;
				try
				{
					result = xml[Tag].ToString().Trim() ;
					if (String.IsNullOrEmpty(result)) { result = default_value ;}
				}
				finally
				{
					xml.Dispose() ;
				}
         }
         else
         {
            // Without a config file every defaulted setting returns its built-in value, which is
            // why the Int32.Parse callers with defaults still receive a number.
            result = default_value ;
         }
         return result ;
      }      
      //
      public readonly static string DOC_COUNTERS_LOG = "Counters_change_log.txt";
      public readonly static string DOC_COUNTERS_FRED_UPDATES = "Counters_fred_updates.txt";
      public readonly static string DOC_LOCAL_CONTACTS = "temp_contacts.txt";
      /// <summary>
      /// Starts and ends with a newline so the message sits on its own line when appended to other
      /// text.
      /// </summary>
      public readonly static string DOC_LOCAL_CONTACTS_MSG = "\n[ You have got local inquiri(es). Please check. ]\n";
      /// <summary>
      /// Fourteen digits on a 24-hour clock, ordered from year to second, so strings in this format
      /// sort in time order.
      /// </summary>
      public readonly static string LongDateFormat = "yyyyMMddHHmmss" ;      
      public readonly static string Fund_SYNC_ALL = "SYNC_ALL" ;      
      /// <summary>
      /// Like the other fields here, these sync values are compiled-in constants and are not taken
      /// from the config file.
      /// </summary>
      public readonly static string Fund_SYNC_UID = "guest_xml" ;
      public readonly static string Fund_SYNC_PWD = "default_password" ;
      public readonly static string Fund_COM_STR = "com:" ;
      public readonly static string Fund_DataFolder = "fund_data" ;
      /// <summary>
      /// Path.Combine inserts the platform separator, giving fund_data\fund_log on Windows; the
      /// result is relative and resolves against whatever base the caller joins it to, or the
      /// current directory.
      /// </summary>
      public readonly static string Fund_LogFolder = System.IO.Path.Combine(Fund_DataFolder , "fund_log") ;      
      public readonly static string Fund_EgalmezaXml = "egalmeza.xml";      
      public readonly static string Port_DataFolder = "port_data" ;
      //
      // Doc Path
      //
      public static string DocPath
      { get { return read_("DocPath");}}	          
      //
      // SwAppLog
      //
      public static string LogFile
      { get { return read_("LogFile");}}	
      //
      public static string LogEventName
      { get { return read_("LogEventName");}}	
      //
      public static bool LogEventInfo
      { get { return read_("LogEventInfo") == "Y" ;}}	
      //
      // App Server
      //
      public static string AppServer
      { get { return read_("AppServer", "127.0.0.1") ;}}	
      //
      public static int AppServerPort
      { get { return Int32.Parse(read_("AppServerPort" , "8088"));}}	
      //
      public static string AppServerName
      { get { return read_("AppServerName", "gifigateway");}}	
      //
      public static string AppAssemblyBase
      { get { return read_("AppAssemblyBase", "d:/bin/gi.net/bin") ;}}	
      //
      // ServerProtocol "http" or "https"
      //
      public static string ServerProtocol
      { get { return read_("ServerProtocol", "http");}}	
      //
      // DATABASES
      //
      public static int DbAccessType
      { get { return Int32.Parse(read_("DbAccessType" , "4")) ;}}	                     
      /// <summary>
      /// Settings read with the one-argument read_ return an empty string, not null, when the file
      /// or the tag is missing.
      /// </summary>
      public static string DbDriver
      { get { return read_("DbDriver");}}	                       
      //      
      public static string UserDynConnect
      { get { return read_("UserDynConn");}}	                
      public static string UserStatConnect
      { get { return read_("UserStatConn");}}	                
      public static string EodUpload
      { get { return read_("EodUpload");}}	                
      public static string EodDataQueue
      { get { return read_("EodDataQueue");}}	                
      public static string EodDataListen
      { get { return read_("EodDataListen");}}	                            
      /// <summary>
      /// Int32.Parse throws FormatException when the configured text is not an integer; the "45"
      /// default only applies when the value is missing or blank.
      /// </summary>
      public static int EodLastMaxFiles
      { get { return Int32.Parse(read_("EodLastMaxFiles", "45"));}}	                            
      public static int EodHistAllowSync
      { get { return Int32.Parse(read_("EodHistAllowSync", "90"));}}	                                        
      public static int EodHistPackSplit
      { get { return Int32.Parse(read_("EodHistPackSplit" , "8"));}}	                                        
      public static string EodTemp
      { get { return read_("EodTemp");}}	                            
      /// <summary>
      /// No default here: with no config file or an empty tag, Int32.Parse receives an empty string
      /// and throws FormatException.
      /// </summary>
      public static int EodTestAccount
      { get { return Int32.Parse(read_("EodTestAccount"));}}	   
      public static int DataSyncLimit
      { get { return Int32.Parse(read_("DataSyncLimit" , "45"));}}	   
      //
      // UPLOADS
      //
      public static string ReaderUpload
      { get
         {
            return read_("ReaderUpload");
         }
      }
      //
      // Market Sync Upload path
      //
      public static string MsyncUpload
      { get
         {
            return read_("MsyncUpload");
         }
      }
      //
      public static string FredUpload
      { get
         {
            return read_("FredUpload");
         }
      }
      //
      public static string WebclientUpload
      { get
         {
            return read_("WebclientUpload");
         }
      }
      //
      // LAUNCHER UPGRADE, SYN ETC
      //
      public static string FundAuthType
      { get
         {
            // Returns "A" when unset; any other string in the file is passed through as written.
            return read_("FundAuthType" , "A");
         }
      }
      //
      // Primary upload
      //
      public static string FundPrimary
      { get
         {
            // The built-in defaults end with a slash, but a configured value is returned only
            // trimmed, so it may or may not carry one.
            return read_("FundPrimary" , "D:/GARDETOR/$Upload/XmlPrimary/");
         }
      }
      //
      // Client sync
      //
      public static string FundSync
      { get
         {
            return read_("FundSync" , "D:/GARDETOR/$Upload/XmlSync/");
         }
      }      
      //
      // Client sync log
      //
      public static string FundSyncLog
      { get
         {
            return read_("FundSyncLog" , "D:/GARDETOR/$Upload/XmlSyncLog/");
         }
      }                  
      public static int FuncSyncLogMaxFiles
      { get { return Int32.Parse(read_("FuncSyncLogMaxFiles", "150"));}}	                            
      //
      public static bool FundSyncInbound
      { get
         {
            // Compared case-sensitively against "Y": a missing value gives true, while "y" or
            // "Yes" in the file gives false.
            return read_("FundSyncInbound" , "Y") == "Y";
         }
      }      
      //
      // Launcher
      //
      public static string DotnetDownloadUrl
      { get
         {
            // The built-in address is used only when the config file supplies none for this tag.
            return read_("DotnetDownloadUrl" , "http://www.microsoft.com/downloads/details.aspx?FamilyID=79bc3b77-e02c-4ad3-aacf-a7633f706ba5");
         }
      }      
      public static string DotnetDownloadUrl2
      { get
         {
            return read_("DotnetDownloadUrl2" , "http://www.microsoft.com/downloads/details.aspx?FamilyID=10CC340B-F857-4A14-83F5-25634C3BF043");
         }
      }      
      public static string DotnetVersion
      { get
         {
            // The default holds two entries separated by a semicolon; splitting them is left to
            // the caller.
            return read_("DotnetVersion" , "2.0.50727;3.0");
         }
      }                        
      //
      public static string EmailQueue
      { get { return read_("EmailQueue");}}	                                   
      /// <summary>
      /// Numeric format string with group separators and two to four decimals; in a culture using
      /// "," for groups and "." for decimals, 1234.5 gives "1,234.50" and 2.71828 gives "2.7183".
      /// </summary>
      public static string PriceFormat
      { get { return read_("PriceFormat" , "#,0.00##") ;}}	                                         
      /// <summary>
      /// PriceDecimal and PercDecimal are read independently of the format strings, so changing one
      /// does not change the other.
      /// </summary>
      public static int PriceDecimal
      { get { return Int32.Parse(read_( "PriceDecimal" , "3")) ;}}	                                         
      public static string VolFormat
      { get { return read_("VolFormat" , "#,0") ;}}	                                   
      public static int PercDecimal
      { get { return Int32.Parse(read_( "PercDecimal" , "2")) ;}}	                                         
      /// <summary>
      /// Two sections, the first for positive values and zero and the second for negatives, each
      /// forcing a sign: 2.5 gives "+2.5", -0.123 gives "-0.12", and 0 gives "+0.0".
      /// </summary>
      public static string PercFormat
      { get { return read_("PercFormat" , "+#,0.0#;-#,0.0#") ;}}	                                   
      //
      public static bool BlackBackground   
      { get { return read_("BlackBackground" , "Y") == "Y";} }  
      //
      // Charts
      //
      public static int ChartDisplayRange
      { get { return Int32.Parse(read_("ChartDisplayRange", "180"));}}	                        
      /// <summary>
      /// Like the other integer settings, a non-numeric configured value throws FormatException
      /// instead of using the default.
      /// </summary>
      public static int ChartZoomRange
      { get { return Int32.Parse(read_("ChartZoomRange" , "90"));}}	                                        
      public static int QuotePriceCount
      { get { return Int32.Parse(read_("QuotePriceCount" , "60") );}}	                                        
      //
      // Real time
      //
      public static string AppReaderLicenseKey
      { get { return read_("AppReaderLicenseKey");}}	                                   
      public static string AppReaderRelease
      { get { return read_("AppReaderRelease");}}	                                                           
      public static string AppDataSyncRelease
      { get { return read_("AppDataSyncRelease");}}	                                                           
      //                     
      public static Color AppAltRowColor
      { get {return Color.WhiteSmoke;} }  
      /// <summary>
      /// Both colors are fixed here and are not read from the config file.
      /// </summary>
      public static Color AppReadOnlyCell
      { get {return Color.LightYellow;} }  
      public static int TradeDownloadTimer
      { get { return Int32.Parse(read_("TradeDownloadTimer" , "5")) ;}}	                               
      public static string TradeDataSource
      { get { return read_("TradeDataSource");}}	                                   
      public static bool TradeData5minUpdate
      { get
         {
            // Defaults to "N", so the property is false unless the file holds exactly "Y".
            return read_("TradeData5minUpdate" , "N") == "Y";
         }
      }      
      /// <summary>
      /// Combines today's date, taken from DateTime.Now at the moment of the call, with the
      /// configured session start time.
      /// </summary>
      public static DateTime TradeSession1_Begin
      {
         get
         {
            DateTime dtz = DateTime.Now ;
            int yy = DateTime.Now.Year;
            int MM = DateTime.Now.Month;
            int dd = DateTime.Now.Day;
            // Tests the file directly rather than relying on read_'s empty result, so an existing
            // file without this tag still takes this branch, and Convert.ToInt16 then receives an
            // empty string and throws.
            if (System.IO.File.Exists(config))
				{
               // Expects "hour,minute,second": "9,30,0" gives today at 09:30:00. Fewer than three
               // parts throws IndexOutOfRangeException, and out-of-range values throw from the
               // DateTime constructor.
               string[] str = read_("TradeSession1_Begin").Split(',');
               dtz = new DateTime(yy , MM, dd , Convert.ToInt16( str[0] ), Convert.ToInt16(str[1]) , Convert.ToInt16(str[2]) , 0) ;				
               return dtz;
            }
            else
            {	       
               // Start time when no config file exists: 09:00:00 today.
               dtz = new DateTime(yy , MM, dd , 9 , 00 , 00 ) ;
            }
            return dtz;
         }
      }
      public static DateTime TradeSession1_End
      {
         get
         {
            DateTime dtz = DateTime.Now ;
            int yy = DateTime.Now.Year;
            int MM = DateTime.Now.Month;
            int dd = DateTime.Now.Day;
            if (System.IO.File.Exists(config))
				{
               string[] str = read_("TradeSession1_End").Split(',');
               // Same "hour,minute,second" parsing and failure cases as TradeSession1_Begin;
               // milliseconds are always zero.
               dtz = new DateTime(yy , MM, dd , Convert.ToInt16( str[0] ), Convert.ToInt16(str[1]) , Convert.ToInt16(str[2]) , 0) ;				
            }
            else
            {	       
               // End time when no config file exists: 12:40:00 today.
               dtz = new DateTime(yy , MM , dd , 12 , 40 , 00 ) ;
            }
            return dtz;
         }
      }
      public static DateTime TradeSession2_Begin
      {
         get
         {
            DateTime dtz = DateTime.Now ;
            int yy = DateTime.Now.Year;
            int MM = DateTime.Now.Month;
            int dd = DateTime.Now.Day;
            if (System.IO.File.Exists(config))
				{
               string[] str = read_("TradeSession2_Begin").Split(',');
               dtz = new DateTime(yy , MM, dd , Convert.ToInt16( str[0] ), Convert.ToInt16(str[1]) , Convert.ToInt16(str[2]) , 0) ;				
               return dtz;
            }
            else
            {	       
               // Start of the second session when no config file exists: 14:30:00 today.
               dtz = new DateTime(yy , MM, dd , 14 , 30 , 00 ) ;
            }
            return dtz;
         }
      }
      /// <summary>
      /// Reads TradeSession2_End in the same format; with no config file the result is 17:10:00
      /// today.
      /// </summary>
      public static DateTime TradeSession2_End
      {
         get
         {
            DateTime dtz = DateTime.Now ;
            int yy = DateTime.Now.Year;
            int MM = DateTime.Now.Month;
            int dd = DateTime.Now.Day;
            if (System.IO.File.Exists(config))
				{
               string[] str = read_("TradeSession2_End").Split(',');
               dtz = new DateTime(yy , MM, dd , Convert.ToInt16( str[0] ), Convert.ToInt16(str[1]) , Convert.ToInt16(str[2]) , 0) ;				
               return dtz;
            }
            else
            {	       
               dtz = new DateTime(yy , MM , dd , 17 , 10 , 00 ) ;
            }
            return dtz;
         }
      }
	}
}
