/*
 * Remoting service for user registration and paid subscriptions: it checks aliases, registers
 * machine serials, records pre-registrations and payments, and lists and updates them. Most public
 * members return fixed results without data access. getUserType_ is the member that runs a query:
 * it joins users to their packages through a DataAccess supplied by the caller and joins the
 * matching user types with commas. Add(reginfo) and two GetSubscription overloads hand off to
 * private helpers and then ask COM+ to deactivate the object on return, carrying on when no COM+
 * context exists.
 */
using System;
using System.Data.SqlClient;
using System.EnterpriseServices;
using System.Collections;
using System.Runtime.InteropServices;
using GARDETOR.Data;
using GARDETOR.Data.Metabase;
using GARDETOR.Data.Financial;
using GARDETOR.Systems;

namespace GARDETOR.Server.Financial
{
    public sealed class SubscriptionSvr: MarshalByRefObject, ISubscription, IDisposable
    {    
        /// <summary>
        /// Static, so one value is shared by every SubscriptionSvr in the process rather than held
        /// per instance.
        /// </summary>
        private static Trfuserprereg prereg;
        private static Trfuserpayment payment;

        public SubscriptionSvr() { }

        /// <summary>
        /// Set once per instance by the field initializer, before the constructor body runs.
        /// </summary>
        private DateTime dtObjectLife = DateTime.Now;
        # region IDisposable Members

        public void Dispose() { }

        #endregion

        #region .NET HttpServerUtility service
        

       
        #region [ General Use ]

        [AutoComplete(true)]
        public bool HasExist(string UserAlias)
        {
            bool ret = false;
            
            return ret;
        }


        /// <summary>
        /// Reports -1 for every alias.
        /// </summary>
        public int GetUserPreregId(string UserAlias)
        {
            int ret = -1;

            return ret;
        }

        /// <summary>
        /// default(RegStatus) is the enum value zero, whether or not a member of that value is
        /// named.
        /// </summary>
        public RegStatus GetUserState(string UserAlias)
        {
            RegStatus ret = default(RegStatus);

            return ret;
        }

        #endregion

        #region [ .NET online serial register segment ]

        /// <summary>
        /// Returns an empty string for every alias, serial and version.
        /// </summary>
        [AutoComplete(true)]
        public string RegisterSerial(string UserAlias, string MachineSerial, string AppVersion)
        {
            Tusers users = new Tusers();
            Tuserreglog reglog = new Tuserreglog();
            Tuserpackage package = new Tuserpackage();

            string ret = string.Empty;
            
            return ret;
        }


        
        /// <summary>
        /// The caller owns the DataAccess; this helper only reads through it and leaves opening and
        /// closing it to the caller.
        /// </summary>
        [AutoComplete(false)]
        private string getUserType_(DataAccess t, string UserAlias, object[] searchUType)
        {
            Tusers users = new Tusers();
            Tuserpackage package = new Tuserpackage();

            string ret = string.Empty;

            try
            {
                SqlParser q = new SqlParser();
                // Filters on the users alias under table alias a, and limits user types to the
                // values in searchUType through an IN list.
                q.AddWhere(SqlSign.Eq, "a." + users.useralias, UserAlias);
                q.AddWhere(SqlCondition.In, "b." + package.usertype, searchUType);
                // Inner-joins the package table under alias b, pairing b's userid with the "&a."
                // form of the users userid column.
                q.AddInnerJoin(SqlCondition.In, SqlSign.Eq, package.TableName(), "b",
                                new string[] { "b." + package.userid },
                                new object[] { "&a." + users.userid });

                string SQL = q.SelectAlias(users.TableName(), "a",
                                           StringEx.SeparatorPrefix(",", "b.", new string[] { package.usertype }));
                DA_Reader reader = t.GetDataReader(SQL);

                if (reader.Rows > 0)
                {
                    
                    // Joins column 0 of each row, with a comma before every row after the first:
                    // rows 1 and 3 give "1,3", a single row gives "1" and no rows leave the empty
                    // string.
                    for (int x = 0; x < reader.Rows; x++)
                    {
                        if (x > 0 && x < reader.Rows)
                            ret += ",";

                        ret += reader[x, 0].ToString();

                    }
                }
             
            }
            catch (Exception)
            {
            }

            // Any exception while building or reading the query is swallowed, so the method
            // returns whatever was joined before the failure, which is empty if the query itself
            // failed.
            return ret;
        }


        #endregion

        #region [ Preregister + Payment ]

        /// <summary>
        /// Combined pre-registration and payment entry; reports true for every input, with Is_renew
        /// either way.
        /// </summary>
        [AutoComplete(true)]
        public bool Add(RfUserPreregInfo reginfo, RfUserPaymentInfo payinfo, bool Is_renew)
        {
            bool ret = true;
            
            return ret;
        }


        [AutoComplete(false)]
        private bool addPreregInfo_(RfUserPreregInfo reginfo, bool Is_renew, bool Is_payment)
        {
            bool ret = true;
            
            return ret;

        }


        [AutoComplete(false)]
        private bool addPaymentInfo_(RfUserPaymentInfo payinfo)
        {
            bool ret = true;
            
            return ret;
        }



        #endregion

        #region [ Preregister ]

        /// <summary>
        /// Handles pre-registration alone, calling the shared helper with both the renew and
        /// payment flags false.
        /// </summary>
        [AutoComplete(true)]
        public bool Add(RfUserPreregInfo reginfo)
        {
            bool ret = false;
            
            try
            {
                ret = addPreregInfo_(reginfo, false, false);
            }

            finally
            {
                // ContextUtil throws COMException outside a COM+ context, and the catch lets the
                // call return normally there; finally makes the deactivation request run even when
                // the helper throws.
                try { ContextUtil.DeactivateOnReturn = true; } catch (COMException) { }
            }

            return ret;
        }


        [AutoComplete(false)]
        private ArrayList getPreRegistration_ (int Id, string UserAlias, RegStatus Status, UserRank Rank)
		{
            ArrayList ret = new ArrayList();
       
            return ret;
        }


        /// <summary>
        /// The list forms of GetPreRegistration return new empty lists, and the single forms return
        /// new RfUserPreregInfo objects, never null.
        /// </summary>
        [AutoComplete(true)]
        public ArrayList GetPreRegistration()
		{
            ArrayList ret = new ArrayList();
            
            return ret;
        }


        [AutoComplete(true)]
        public RfUserPreregInfo GetPreRegistration(int Id)
        {
            RfUserPreregInfo ret = new RfUserPreregInfo();

            return ret;
        }

        [AutoComplete(true)]
        public RfUserPreregInfo GetPreRegistration(string UserAlias)
        {
            RfUserPreregInfo ret = new RfUserPreregInfo();

            return ret;
        }


        [AutoComplete(true)]
        public ArrayList GetPreRegistration(RegStatus rs, UserRank ur)
        {
            ArrayList ret = new ArrayList();

            return ret;
        }



        #endregion

        #region [ Add-On - Online subscription process ]

        /// <summary>
        /// Takes the change from one user type to another, together with the expiry dates, roles
        /// and activation code, in one call; reports true for any values.
        /// </summary>
        [AutoComplete(false)]
        private bool updatePaymentStatus_(DataAccess t, 
                                          int Pay_Id, int FromUserType, int ToUserType, string UserAlias, 
                                          RegStatus rs, PayStatus ps,
                                          DateTime Last_expiry, DateTime Expiry,
                                          string Roles,
                                          string Activate_code)
        {
            bool ret = true;
            
            return ret;
        }



        [AutoComplete(false)]
        private bool addToUserProfile_(int Prereg_Id, UserType ut, int Pay_Id, bool Is_renew, RegStatus rs, PayStatus ps,
                                       DateTime LastExpiry, DateTime Expiry,
                                       UsersInfo userinfo, UserCompanyInfo companyinfo, RfUserPaymentInfo paymentinfo)
        {
            bool ret = true;
            
            return ret;
        }

        #endregion

        #region [ Update segment ]

        [AutoComplete(true)]
        public bool UpdatePreRegistration(int Id, RegStatus rs)
        {
            bool ret = true;
           
            return ret;

        }

        [AutoComplete(true)]
        public bool UpdateUserRank(int Id, UserRank ur, string Remarks)
        {
            bool ret = true;
            
            return ret;
        }

        #endregion

        #region [ Delete segment ]

        [AutoComplete(true)]
        public bool DeletePreRegistration(int Id)
        {
            bool ret = true;
            return ret;
        }


        #endregion

        #region [ Listing segment ]

        [AutoComplete(false)]
        private ArrayList getPayment_(decimal Id, string UserAlias, PayStatus Status)
        {
            ArrayList ret = new ArrayList();            

            return ret;
        }


        /// <summary>
        /// Passes 0, an empty alias and default(PayStatus) to getPayment_, which returns an empty
        /// list for any filter.
        /// </summary>
        [AutoComplete(true)]
        public ArrayList GetSubscription()
        {
            ArrayList ret = getPayment_(0, string.Empty, default(PayStatus));
           
            // Same COM+ deactivation request as in Add, skipped silently when no context exists.
            try { ContextUtil.DeactivateOnReturn = true; } catch (COMException) { }

            return ret;
        }

        [AutoComplete(true)]
        public RfUserPaymentInfo GetSubscription(int Id)
        {
            RfUserPaymentInfo ret = new RfUserPaymentInfo();

            return ret;
        }


        /// <summary>
        /// Status-filtered form of the listing above; only the status passed to getPayment_
        /// differs.
        /// </summary>
        [AutoComplete(true)]
        public ArrayList GetSubscription(PayStatus ps)
        {
            ArrayList ret = getPayment_(0, string.Empty, ps);
            
            try { ContextUtil.DeactivateOnReturn = true; } catch (COMException) { }

            return ret;
        }


     
        #endregion

        #region [ Update segment ]

        /// <summary>
        /// Reports true for any Id and status.
        /// </summary>
        [AutoComplete(true)]
        public bool UpdateSubscription(int Id, PayStatus ps)
        {
            bool ret = true;

            return ret;
        }


     

        #endregion

        #endregion



    }
}
