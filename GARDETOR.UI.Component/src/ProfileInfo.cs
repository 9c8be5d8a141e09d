namespace GARDETOR.UI.Component
{
    /// <summary>
    /// Stores the info associated with a profile.
    /// </summary>
    [System.Serializable]
    public sealed class ProfileInfo
    {
        #region Members

        /// <summary>
        /// The id of a default profile.
        /// </summary>
        private const string defaultProfile_ = "profile00";

        /// <summary>
        /// Unique id associated with a profile.
        /// </summary>
        private string profile_ = ProfileInfo.defaultProfile_;

        /// <summary>
        /// The user description.
        /// </summary>
        private string description_ = "Default";

        /// <summary>
        /// The user description 2.
        /// </summary>
        private string description2_ = string.Empty;

        /// <summary>
        /// The data period.
        /// </summary>
        private GARDETOR.Data.Financial.DataPeriod dp_;

        private GARDETOR.Data.Financial.ChartType ct_ = GARDETOR.Data.Financial.ChartType.ctCandle;

        /// <summary>
        /// The selected indicators.
        /// </summary>
        private string[] indicators_ = new string[] { };

        /// <summary>
        /// Modified flag.
        /// </summary>
        private bool ismodified_ = false;

        /// <summary>
        /// Key used mainly as dictionary key.
        /// </summary>
        private string profilekey_;

        #endregion

        /// <summary>
        /// This is the id given to a profile when none is supplied or parsed.
        /// </summary>
        public static string DefaultProfile
        {
            get
            {
                return ProfileInfo.defaultProfile_;
            }
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public ProfileInfo()
        {
        }


        public ProfileInfo(string ProfileFormat)
        {
            // Defaults are set again before parsing. If parsing fails, fields not yet reached keep
            // these values, while fields assigned before the failing token keep what was parsed.
            this.profile_ = ProfileInfo.defaultProfile_;
            this.description_ = "Default";
            this.description2_ = string.Empty;
            this.ct_ = GARDETOR.Data.Financial.ChartType.ctCandle;
            this.indicators_ = new string[] { };

            // A record with exactly 5 fields uses the older layout that has no second description;
            // any other count is read as the 6-field layout written by Value.
            string[] toks = ProfileFormat.Split('|');

            try
            {
                if (toks.Length == 5)
                {
                    this.profile_ = toks[0];
                    this.description_ = toks[1];
                    // Convert.ToByte throws on non-numeric text or on values above 255, and that
                    // also lands in the catch block.
                    this.dp_ = (GARDETOR.Data.Financial.DataPeriod)System.Convert.ToByte(toks[2]);
                    this.ct_ = (GARDETOR.Data.Financial.ChartType)System.Convert.ToByte(toks[3]);
                    this.indicators_ = toks[4].Split(';');
                    this.setProfileKey_();
                }
                else
                {
                    // Fewer than 5 fields, or 4 fields, fail on a missing index here or below and
                    // end in the message box rather than an exception to the caller.
                    this.profile_ = toks[0];
                    this.description_ = toks[1];
                    this.description2_ = toks[2];
                    this.dp_ = (GARDETOR.Data.Financial.DataPeriod)System.Convert.ToByte(toks[3]);
                    this.ct_ = (GARDETOR.Data.Financial.ChartType)System.Convert.ToByte(toks[4]);
                    this.indicators_ = toks[5].Split(';');
                    this.setProfileKey_();
                }
            }
            catch (System.Exception eee)
            {
                // Reading failures are reported to the user and swallowed, so the caller always
                // gets an object back.
                System.Windows.Forms.MessageBox.Show(
                    string.Format("Unsupported profile format. Please download latest version.\nState: {0}", eee.Message),
                    GARDETOR.Proxy.Metabase.LocalConfig.ProductName,
                    System.Windows.Forms.MessageBoxButtons.OK,
                    System.Windows.Forms.MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="info">The profile info object.</param>
        public ProfileInfo(GARDETOR.UI.Component.ProfileInfo info)
        {
            // indicators_ ends up as the same array instance as in info. Add and Remove replace
            // the array rather than changing it, so later changes do not affect the other object.
            this.profile_ = info.Profile;
            this.description_ = info.Description;
            this.description2_ = info.Description2;
            this.dp_ = info.Period;
            this.ct_ = info.ChartType;
            this.indicators_ = info.IndicatorList;
            this.setProfileKey_();
        }

        /// <summary>
        /// Overloaded constructor.
        /// </summary>
        /// <param name="Profile">The profile id.</param>
        /// <param name="Description">User description.</param>
        /// <param name="Description2">User description 2.</param>
        /// <param name="dp">The data period.</param>
        /// <param name="ct">The chart type.</param>
        /// <param name="IndicatorList">List of active indicators.</param>
        public ProfileInfo(string Profile, string Description, string Description2, GARDETOR.Data.Financial.DataPeriod dp, GARDETOR.Data.Financial.ChartType ct, string[] IndicatorList)
        {
            this.profile_ = Profile;
            this.description_ = Description;
            this.description2_ = Description2;
            this.dp_ = dp;
            this.ct_ = ct;
            this.indicators_ = IndicatorList;
            this.setProfileKey_();
        }

        /// <summary>
        /// Computes for the profilekey based on the indicator list sorted by
        /// indicator id.
        /// </summary>
        private void setProfileKey_()
        {
            // copy the active indicators
            string[] copy = (string[])this.indicators_.Clone();
            string key = string.Empty;

            // Sorting a clone gives the same key whatever order the indicators were added in,
            // without reordering indicators_.
            System.Array.Sort<string>(copy);
            for (int i = 0; i < copy.Length; i++)
            {
                // Blank or whitespace-only entries do not contribute to the key.
                if (!string.IsNullOrEmpty(copy[i].Trim()))
                {
                    // Only the text before the first comma is used, so "RSI,14" and "RSI,20" give
                    // the same segment "RSI".
                    string[] seg = copy[i].Split(',');
                    key = GARDETOR.Systems.StringEx.Add(key, (string.IsNullOrEmpty(key) ? string.Empty : "|"), seg[0]);
                }
            }

            // The chart type comes first, so the same indicators under a different chart type give
            // a different key.
            this.profilekey_ = GARDETOR.Systems.StringEx.Add(this.ct_.ToString(), "|", key);
        }

        /// <summary>
        /// Gets or sets the profile id.
        /// </summary>
        public string Profile
        {
            get
            {
                return this.profile_;
            }
            set
            {
                this.profile_ = value;
            }
        }

        /// <summary>
        /// Gets or sets the user description.
        /// </summary>
        public string Description
        {
            get
            {
                return this.description_;
            }
            set
            {
                this.description_ = value;
            }
        }

        /// <summary>
        /// Gets or sets the user description 2.
        /// </summary>
        public string Description2
        {
            get
            {
                return this.description2_;
            }
            set
            {
                this.description2_ = value;
            }
        }

        /// <summary>
        /// Gets or sets the data period.
        /// </summary>
        public GARDETOR.Data.Financial.DataPeriod Period
        {
            get
            {
                return this.dp_;
            }
            set
            {
                // Like ChartType, this setter only ever raises the flag.
                if (this.dp_ != value)
                    this.ismodified_ = true;

                this.dp_ = value;
            }
        }

        /// <summary>
        /// Gets or sets the chart type.
        /// </summary>
        public GARDETOR.Data.Financial.ChartType ChartType
        {
            get
            {
                return this.ct_;
            }
            set
            {
                // The flag is only raised here, so setting the current value again keeps an
                // earlier change.
                if (this.ct_ != value)
                    this.ismodified_ = true;
                this.ct_ = value;
                this.setProfileKey_();

                // Choosing Volume always counts as a change, even when it was already selected.
                if (this.ct_ == GARDETOR.Data.Financial.ChartType.Volume)
                    this.ismodified_ = true;
            }
        }

        public bool isModified
        {
            get
            {
                return this.ismodified_;
            }
            set
            {
                this.ismodified_ = value;
            }
        }

        /// <summary>
        /// This is null on an object made with the parameterless constructor until the indicators
        /// or the chart type are set or changed.
        /// </summary>
        public string ProfileKey
        {
            get { return this.profilekey_; }
        }

        public string IndicatorToString()
        {
            string result = string.Empty;

            // Empty entries are skipped, so the result has no leading, trailing or doubled ';'.
            foreach (string item in this.indicators_)
            {
                if (!string.IsNullOrEmpty(item))
                {
                    if (string.IsNullOrEmpty(result))
                    {
                        result = item;
                    }
                    else
                    {
                        result += ";" + item;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Gets or sets the active indicator list.
        /// </summary>
        public string[] IndicatorList
        {
            get
            {
                return this.indicators_;
            }
            set
            {
                this.indicators_ = value;
                this.setProfileKey_();
            }
        }

        /// <summary>
        /// Adds an indicator to the active indicator list.
        /// </summary>
        /// <param name="selected">The selected indicator to add.</param>
        public void Add(GARDETOR.Data.Financial.IndicatorInfo selected)
        {
            int newLen = this.indicators_.Length + 1;
            this.indicators_ = (string[])GARDETOR.Systems.ArrayUtil.Resize(this.indicators_, newLen);
            // No check for duplicates is made, so the same indicator can be added twice.
            this.indicators_[newLen - 1] = selected.UniqueId;
            this.setProfileKey_();
        }

        /// <summary>
        /// Removes an indicator from the active indicator list.
        /// </summary>
        /// <param name="selected">The selected indicator to remove.</param>
        public void Remove(GARDETOR.Data.Financial.IndicatorInfo selected)
        {
            System.Collections.Generic.List<string> result = new System.Collections.Generic.List<string>();

            foreach (string item in this.indicators_)
            {
                // Every entry equal to the id is dropped, not just the first.
                if (item != selected.UniqueId)
                {
                    result.Add(item);
                }
            }

            this.indicators_ = result.ToArray();
            this.setProfileKey_();
        }

        /// <summary>
        /// Sorts the list based on the indicator id or parent id.
        /// </summary>
        public void Sort(System.Collections.Generic.List<int> IndParents)
        {
            System.Collections.Generic.List<string> sorted = new System.Collections.Generic.List<string>();

            // The output follows the order of IndParents. Entries matching no parent are dropped,
            // and an entry matching more than one parent appears once per match.
            foreach (int parentId in IndParents)
            {
                foreach (string indicatorId in this.indicators_)
                {
                    if (string.IsNullOrEmpty(indicatorId.Trim()))
                        continue;

                    GARDETOR.Data.Financial.IndicatorInfo ind = new GARDETOR.Data.Financial.IndicatorInfo();
                    ind.UniqueId = indicatorId;

                    // Research indicators never survive a sort.
                    if (ind.Type == GARDETOR.Data.Financial.IndicatorType.Research)
                        continue;

                    if (ind.Id == parentId || ind.ParentId == parentId)
                    {
                        sorted.Add(indicatorId);
                    }
                }
            }

            // The key is not recomputed because it comes from a sorted copy and does not depend on
            // this order.
            this.indicators_ = sorted.ToArray();
        }

        /// <summary>
        /// Gets the value which is stored in the metabase.
        /// </summary>
        public string Value
        {
            get
            {
                string indicators = string.Empty;

                foreach (string item in this.indicators_)
                {
                    if (!string.IsNullOrEmpty(item))
                    {
                        // Blank entries are left out of the stored indicator text.
                        indicators = GARDETOR.Systems.StringEx.Add(indicators, item, ";");
                    }
                }

                // This writes the 6-field layout that the string constructor reads in its second
                // branch. The byte casts match the Convert.ToByte calls there.
                return GARDETOR.Systems.StringEx.Add(this.profile_, "|",
                    this.description_, "|",
                    this.description2_, "|",
                    ((byte)this.dp_).ToString(), "|",
                    ((byte)this.ct_).ToString(), "|",
                    indicators);
            }
        }
    }
}
