/*
 * Holds one package definition: user type, description, length in days, type, price, free days,
 * several credit counts and a set of string flags. Every value is fixed by the constructor and
 * exposed through read-only properties. The class implements IMemInfoComparer, but its Compare
 * reports every pair as equal, so it gives no ordering.
 */
#region "Using..."
using System;
using GARDETOR.Data.Metabase;
#endregion

namespace GARDETOR.Data.Financial
{
    #region "Class"
    [Serializable()]
    public sealed class RfPackageInfo : IMemInfoComparer
    {
        #region "private"
        /// <summary>
        /// Numeric fields default to zero and string fields to empty. With no setters, an instance
        /// from the parameterless constructor keeps these defaults for its whole life.
        /// </summary>
        private int id = 0;
        private int usertype = 0;
        private string pkg_desc = string.Empty;
        private int pkg_days = 0;
        private string pkg_type = string.Empty;
        /// <summary>
        /// Price is a Decimal, so a value such as 19.90 is kept exactly rather than approximated as
        /// a floating-point number would be.
        /// </summary>
        private Decimal pkg_price = 0;
        private int free_days = 0;
        /// <summary>
        /// Credit counts are plain ints with no range check, so negative values are accepted.
        /// </summary>
        private int sms_cr = 0;
        private int watchlist_cr = 0;
        private int watchind_cr = 0;
        private int chartind_cr = 0;
        /// <summary>
        /// The Is_ values are stored as strings, not booleans. This class does not check or
        /// interpret their content, so any meaning is left to callers.
        /// </summary>
        private string is_kloffe = string.Empty;
        private string is_gindices = string.Empty;
        private string is_forex = string.Empty;
        private string is_price = string.Empty;
        private string is_active = string.Empty;
        #endregion

        /// <summary>
        /// Leaves every field at its declared default.
        /// </summary>
        public RfPackageInfo() { }

        /// <summary>
        /// Parameters follow the field declaration order one to one. Values are stored as given, so
        /// a null string replaces the empty default and is returned as null.
        /// </summary>
        public RfPackageInfo(int Id,
            int Usertype,
            string Pkg_desc,
            int Pkg_days,
            string Pkg_type,
            Decimal Pkg_price,
            int Free_days,
            int Sms_cr,
            int Watchlist_cr,
            int Watchind_cr,
            int Chartind_cr,
            string Is_kloffe,
            string Is_gindices,
            string Is_forex,
            string Is_price,
            string Is_active)
        {
            id = Id;
            usertype = Usertype;
            pkg_desc = Pkg_desc;
            pkg_days = Pkg_days;
            pkg_type = Pkg_type;
            pkg_price = Pkg_price;
            free_days = Free_days;
            sms_cr = Sms_cr;
            watchlist_cr = Watchlist_cr;
            watchind_cr = Watchind_cr;
            chartind_cr = Chartind_cr;
            is_kloffe = Is_kloffe;
            is_gindices = Is_gindices;
            is_forex = Is_forex;
            is_price = Is_price;
            is_active = Is_active;
        }

        #region Reader properties...
        /// <summary>
        /// Id property.
        /// </summary>
        public int Id
        {
            get
            {
                return id;
            }
        }

        /// <summary>
        /// Usertype property.
        /// </summary>
        public int Usertype
        {
            get
            {
                return usertype;
            }
        }

        /// <summary>
        /// Pkg_desc property.
        /// </summary>
        public string Pkg_desc
        {
            get
            {
                return pkg_desc;
            }
        }

        /// <summary>
        /// Pkg_days property.
        /// </summary>
        public int Pkg_days
        {
            get
            {
                return pkg_days;
            }
        }

        /// <summary>
        /// Pkg_type property.
        /// </summary>
        public string Pkg_type
        {
            get
            {
                return pkg_type;
            }
        }

        /// <summary>
        /// Pkg_price property.
        /// </summary>
        public Decimal Pkg_price
        {
            get
            {
                return pkg_price;
            }
        }

        /// <summary>
        /// Free_days property.
        /// </summary>
        public int Free_days
        {
            get
            {
                return free_days;
            }
        }

        /// <summary>
        /// Sms_cr property.
        /// </summary>
        public int Sms_cr
        {
            get
            {
                return sms_cr;
            }
        }

        /// <summary>
        /// Watchlist_cr property.
        /// </summary>
        public int Watchlist_cr
        {
            get
            {
                return watchlist_cr;
            }
        }

        /// <summary>
        /// Watchind_cr property.
        /// </summary>
        public int Watchind_cr
        {
            get
            {
                return watchind_cr;
            }
        }

        /// <summary>
        /// Chartind_cr property.
        /// </summary>
        public int Chartind_cr
        {
            get
            {
                return chartind_cr;
            }
        }

        /// <summary>
        /// Is_kloffe property.
        /// </summary>
        public string Is_kloffe
        {
            get
            {
                return is_kloffe;
            }
        }

        /// <summary>
        /// Is_gindices property.
        /// </summary>
        public string Is_gindices
        {
            get
            {
                return is_gindices;
            }
        }

        /// <summary>
        /// Is_forex property.
        /// </summary>
        public string Is_forex
        {
            get
            {
                return is_forex;
            }
        }

        /// <summary>
        /// Is_price property.
        /// </summary>
        public string Is_price
        {
            get
            {
                return is_price;
            }
        }

        /// <summary>
        /// Is_active property.
        /// </summary>
        public string Is_active
        {
            get
            {
                return is_active;
            }
        }
        #endregion

        /// <summary>
        /// Ignores SortField, SortOrder and both objects and returns 0, so no field or direction
        /// has any effect. Since x and y are never cast, passing another type or null does not
        /// throw here. After a sort, the order of packages depends on the sort routine, because an
        /// unstable sort may reorder items that compare equal.
        /// </summary>
        public int Compare(string SortField, string SortOrder, object x, object y)
        {
            return 0;
        }
        #endregion
    }
}
