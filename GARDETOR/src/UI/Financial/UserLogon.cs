/*
 * User & Role Management 
 */
using System;
using System.Web.UI;

using GARDETOR.Data.Metabase;

namespace GARDETOR.UI.Financial
{
    /// <summary>
    /// Holds a user's subscription packages and remembers the last package matched by isFound.
    /// </summary>
    [Serializable]
    public sealed class Package
    {
        /// <summary>
        /// Starts empty, so a default Package finds nothing and is not expired.
        /// </summary>
        GARDETOR.Data.Metabase.CustomUserExpiryInfo[] list_ = new GARDETOR.Data.Metabase.CustomUserExpiryInfo[] { };
        GARDETOR.Data.Metabase.CustomUserExpiryInfo current_ = new GARDETOR.Data.Metabase.CustomUserExpiryInfo();
        public Package()
        {
        }
        public Package(GARDETOR.Data.Metabase.CustomUserExpiryInfo[] list)
        {
            list_ = list;
        }
        /// <summary>
        /// Every package type except the main product type.
        /// </summary>
        public static byte[] All
        {
            get
            {
                return new byte[] {
                    (byte)GARDETOR.Data.Financial.UserType.Unknown,
                    (byte)GARDETOR.Data.Financial.UserType.Analyst,
                    (byte)GARDETOR.Data.Financial.UserType.Pin,
                    (byte)GARDETOR.Data.Financial.UserType.Investor,
                    (byte)GARDETOR.Data.Financial.UserType.MetaICE,
                    (byte)GARDETOR.Data.Financial.UserType.utMetaEod,
                    (byte)GARDETOR.Data.Financial.UserType.utFRstandard

                };
            }
        }
        public static byte[] Portfolio
        {
            get
            {
                return new byte[] {
                    (byte)GARDETOR.Data.Financial.UserType.Unknown,
                    (byte)GARDETOR.Data.Financial.UserType.Analyst,
                    (byte)GARDETOR.Data.Financial.UserType.Pin,
                    (byte)GARDETOR.Data.Financial.UserType.Investor
                };

            }
        }
        public static byte[] FRstandard
        {
            get { return new byte[] { (byte)GARDETOR.Data.Financial.UserType.utFRstandard }; }
        }
        public static byte[] MetaEod
        {
            get
            {
                return new byte[] {
                    (byte)GARDETOR.Data.Financial.UserType.MetaICE,
                    (byte)GARDETOR.Data.Financial.UserType.utMetaEod
                };
            }
        }

        /// <summary>
        /// Sets Current to the first package of the given type. When none is found, Current is
        /// reset to an empty record.
        /// </summary>
        public bool isFound(GARDETOR.Data.Financial.UserType ut)
        {
            bool f = false;
            foreach (GARDETOR.Data.Metabase.CustomUserExpiryInfo p in list_)
            {
                if (p.Usertype == (byte)ut)
                {
                    current_ = p;
                    f = true;
                    break;
                }
            }
            if (!f) current_ = new CustomUserExpiryInfo();
            return f;
        }


        /// <summary>
        /// Tries the types in search order, and the first type that has any package wins. Current
        /// is reset when none match.
        /// </summary>
        public bool isFound(GARDETOR.Data.Financial.UserType[] search)
        {
            bool ret = false;
            for (int i = 0; i < search.Length; i++ )
            {
                GARDETOR.Data.Financial.UserType ut = search[i];
                foreach (GARDETOR.Data.Metabase.CustomUserExpiryInfo p in list_)
                {
                    if (p.Usertype == (byte)ut)
                    {
                        current_ = p;
                        ret = true;
                        break;
                    }
                }
                if (ret)
                    break;
            }
            if (!ret) current_ = new CustomUserExpiryInfo();
            return ret;
        }

        /// <summary>
        /// True only when every package has expired. One live package makes it false, and an empty
        /// list gives false.
        /// </summary>
        public bool isExpired
        {
            get
            {
                bool f = false;
                foreach (GARDETOR.Data.Metabase.CustomUserExpiryInfo p in list_)
                {
                    // A package counts as expired from the exact moment of its expiry, using local
                    // time.
                    if (System.DateTime.Now >= p.Serviceexpiry)
                    {
                        f = true;
                    }
                    else
                    {
                        f = false;
                        break;
                    }
                }
                return f;
            }
        }
        public GARDETOR.Data.Metabase.CustomUserExpiryInfo Current { get { return current_; } }

        /// <summary>
        /// Replaces the held list with the session's packages and returns the highest-ranked type
        /// found, in the order below. A null session or no match gives Unknown.
        /// </summary>
        public GARDETOR.Data.Financial.UserType GetUserType(UserSession us)
        {
            GARDETOR.Data.Financial.UserType ut = GARDETOR.Data.Financial.UserType.Unknown;
            if (us != null)
            {
                list_ = us.PackageList;
                if (isFound(GARDETOR.Data.Financial.UserType.Wellelio))
                {
                    ut = GARDETOR.Data.Financial.UserType.Wellelio;
                } else if (isFound(GARDETOR.Data.Financial.UserType.Analyst))
                {
                    ut = GARDETOR.Data.Financial.UserType.Analyst;
                } else if (isFound(GARDETOR.Data.Financial.UserType.Pin))
                {
                    ut = GARDETOR.Data.Financial.UserType.Pin;
                } else if (isFound(GARDETOR.Data.Financial.UserType.Investor))
                {
                    ut = GARDETOR.Data.Financial.UserType.Investor;
                } else if (isFound(GARDETOR.Data.Financial.UserType.MetaICE))
                {
                    ut = GARDETOR.Data.Financial.UserType.MetaICE;
                } else if (isFound(GARDETOR.Data.Financial.UserType.utMetaEod))
                {
                    ut = GARDETOR.Data.Financial.UserType.utMetaEod;
                } else if (isFound(GARDETOR.Data.Financial.UserType.utFRstandard))
                {
                    ut = GARDETOR.Data.Financial.UserType.utFRstandard;
                } else if (isFound(GARDETOR.Data.Financial.UserType.utEDFree))
                {
                    ut = GARDETOR.Data.Financial.UserType.utEDFree;
                }
            }
            return ut;
        }

    }
    
#if WEBFORMS // page access checks of the ASP.NET version; left out of the desktop build
    [Serializable]
    public sealed  class UserLogon
    {
        /// <summary>
        /// Asks the menu service whether the session may open this menu item. The service is
        /// disposed even when the check throws.
        /// </summary>
        public static bool Get(string MenuItemText, GARDETOR.Data.Metabase.UserSession us)
        {
            bool ret = false;
            GARDETOR.Server.Financial.IMenu obj = new GARDETOR.Server.Financial.MenuSvr();
            try
            {
                ret = obj.HasRights(MenuItemText, us);
            }
            finally
            {
                ((IDisposable)obj).Dispose();
            }
            return ret;
        }

        /// <summary>
        /// Grants access when the session user is an admin or passes the page's rights check, and
        /// then fails the result if every package has expired.
        /// </summary>
        public static AccessResult IsAccessible(Page page, IAccess access)
        {
            AccessResult retValue = AccessResult.arFailed;

            // No session, or a session under another key, fails the check without showing a
            // message.
            GARDETOR.Data.Metabase.UserSession us = (GARDETOR.Data.Metabase.UserSession)page.Session["usersession"];
            if (us == null)
                return retValue;

            // Admins skip the rights check, but they are still subject to the expiry check below.
            if (us.IsAdmin)
            {
                retValue = AccessResult.arOK;
            }
            else
            {
                retValue = access.HasRights(us)?AccessResult.arOK:AccessResult.arFailed;
            }

            if (retValue == AccessResult.arOK)
            {
                //check service validity
                Package p = new Package(us.PackageList);
                // Expiry is checked only after rights pass, so a user who lacks rights sees only
                // the authorization message.
                if (p.isExpired)
                {
                    GARDETOR.Controls.Web.MessageBox.Show("Your subscribed service(s) has expired. Please (re)subscribe to gain access.");
                    retValue = AccessResult.arExpired;
                }

            }
            else
            {
                GARDETOR.Controls.Web.MessageBox.Show("You are NOT authorized to access the intended page.");
            }
            return retValue;

        }

    }
#endif
}
