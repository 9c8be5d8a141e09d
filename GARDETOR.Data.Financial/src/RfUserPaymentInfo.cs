/*
 * Holds one user payment record: receipt numbers, user and package details, payment method and
 * amount, three expiry dates and two statuses, all filled through the full constructor. Afterwards
 * only the two receipt numbers and the two status fields can change. Compare lets a caller sort
 * records by a field named at run time, matching that name against column names from
 * Trfuserpayment.
 */
namespace GARDETOR.Data.Financial {   
   using System;
   using System.Xml.Schema;
   using System.Xml.Serialization;
   using GARDETOR.Systems.Common;
   using GARDETOR.Data.Metabase;
   [Serializable]
   public sealed class RfUserPaymentInfo: IMemInfoComparer
   {
      //
      // member
      //
      int id;
      int prereg_id;
      string trecp_no = string.Empty;
      string orecp_no = string.Empty;
      /// <summary>
      /// Dates default to 100 years before the moment of construction, so a record built with the
      /// parameterless constructor carries far-past dates rather than DateTime.MinValue.
      /// </summary>
      DateTime trandate = System.DateTime.Now.AddYears(-100);
      //
      int userid;
      string useralias = string.Empty;
      string firstname = string.Empty;
      string lastname  = string.Empty;
      int usertype;
      int tousertype;
      int pkg_days;
      int free_days;      
      DateTime pay_date = System.DateTime.Now.AddYears(-100);
      string pay_method = string.Empty;
      string pay_chq_no = string.Empty;
      string pay_chq_bank = string.Empty;
      /// <summary>
      /// A decimal holds amounts exactly in base ten, so cent values do not pick up binary
      /// rounding.
      /// </summary>
      decimal payable_amt;
      DateTime last_expiry = System.DateTime.Now.AddYears(-100);
      DateTime temp_expiry = System.DateTime.Now.AddYears(-100);
      DateTime next_expiry = System.DateTime.Now.AddYears(-100);
      string reg_status = string.Empty;
      string pay_status = string.Empty;      
      //
      public RfUserPaymentInfo()
      {
      }
      //
      public RfUserPaymentInfo(int Id, int Prereg_id, DateTime Trandate, string Trecp_no, string Orecp_no, 
		  int Userid , string Useralias, string Firstname, string Lastname ,		  
		  int Usertype,		  		  
		  int Tousertype,		  
		  int Pkg_days,
		  int Free_days,		  						  							  							  							  		  
		  DateTime Pay_date,
		  string Pay_method,
		  string Pay_chq_no,
		  string Pay_chq_bank,
		  decimal Payable_amt,      
		  DateTime Last_expiry,
		  DateTime Temp_expiry,
		  DateTime Next_expiry,
		  string Reg_status,
		  string Pay_status)
      {
		  // Assigns every argument directly; passing null for a string replaces its empty-string
		  // default with null.
		  id = Id ;
		  prereg_id = Prereg_id ;		  		  
		  trandate = Trandate;
		  trecp_no = Trecp_no;
		  orecp_no = Orecp_no;
		  userid = Userid ;
		  useralias = Useralias;
		  firstname = Firstname;
		  lastname  = Lastname;
		  usertype = Usertype;
		  tousertype = Tousertype;
		  pkg_days = Pkg_days;
		  free_days = Free_days;		      
		  pay_date = Pay_date;
		  pay_method = Pay_method;
		  pay_chq_no = Pay_chq_no;
		  pay_chq_bank = Pay_chq_bank;
		  payable_amt = Payable_amt;
		  last_expiry = Last_expiry;
		  temp_expiry = Temp_expiry;
		  next_expiry = Next_expiry;
		  reg_status = Reg_status;
		  pay_status = Pay_status;		  							     
      }
      //
      // property
      //
      public int Id
      { get { return id; } }
      public int Prereg_id
      { get { return prereg_id; } }
      public DateTime Trandate
      { get { return trandate; } }
      /// <summary>
      /// The receipt numbers are settable, while the other payment details stay fixed after
      /// construction.
      /// </summary>
      public string Trecp_no
      { 
         get { return trecp_no; }
         set { trecp_no = value; }
      }
      public string Orecp_no
      { 
         get { return orecp_no; }
		 set { orecp_no = value; }
      }
	  public int Userid
      { get { return userid; } }
	  public string Useralias
      { get { return useralias; } }
      public string Firstname
      { get { return firstname; } }
      public string Lastname
      { get { return lastname; } }
      //
      public int Usertype
      { get { return usertype; } }	  
      public int Tousertype
      { get { return tousertype; } }      
      public int Pkg_days
      { get { return pkg_days; } }
      public int Free_days
      { get { return free_days; } }
      public DateTime Pay_date
      { get { return pay_date; } }
      public string Pay_method
      { get { return pay_method; } }
      public string Pay_chq_no
      { get { return pay_chq_no; } }
      public string Pay_chq_bank
      { get { return pay_chq_bank; } }
      public decimal Payable_amt
      { get { return payable_amt; } }
      public DateTime Last_expiry
      { get { return last_expiry; } }
      public DateTime Temp_expiry
      { get { return temp_expiry; } }
      public DateTime Next_expiry
      { get { return next_expiry; } }
      public string Reg_status
      {
         get { return reg_status; }
         set { reg_status = value; }
      }
      public string Pay_status
      {
         get { return pay_status; }
         set { pay_status = value; }
      }
      // ------------------------------
      // Icomparer members
      // ------------------------------
      public int Compare(string SortField, string SortOrder, object x, object y)
      {
		 // A new Trfuserpayment is created on each call only to read its column names.
		 Trfuserpayment Column = new Trfuserpayment ();         
         // Both arguments must be RfUserPaymentInfo instances; otherwise the cast throws
         // InvalidCastException.
         RfUserPaymentInfo a = (RfUserPaymentInfo) x;
         RfUserPaymentInfo b = (RfUserPaymentInfo) y;                         
         //
         if (SortField == Column.trecp_no.ToLower())
         {
			// SortField must equal the lowercase column name exactly, and only a SortOrder of
			// exactly "ASC" sorts ascending; any other value, including "asc", sorts descending.
			// Example: "trecp_no" with "DESC", a.Trecp_no "R1" and b.Trecp_no "R2" returns
			// Compare("R2","R1") > 0, placing a after b.
			if (SortOrder == "ASC")
				return String.Compare(a.Trecp_no, b.Trecp_no);
			else
				return String.Compare(b.Trecp_no, a.Trecp_no);
		 }					
         //
         if (SortField == Column.orecp_no.ToLower())
         {
			// Same rule for the second receipt number; any other SortField falls through to
			// ascending Trecp_no, ignoring SortOrder.
			if (SortOrder == "ASC")
				return String.Compare(a.Orecp_no, b.Orecp_no);
			else
				return String.Compare(b.Orecp_no, a.Orecp_no);
		 }         
         //                
         return String.Compare(a.Trecp_no, b.Trecp_no);         
      }
   }   
}
