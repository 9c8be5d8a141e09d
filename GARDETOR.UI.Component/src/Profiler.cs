/*
 * Keeps chart profiles in the settings XML file that LocalConfig names. An index entry under
 * ProfileIndex lists the profile keys, each followed by a semicolon, and each key has its own
 * entry holding a ProfileInfo's Value string. Every read, write and removal opens the settings
 * file anew through the Xml class, so nothing is cached between calls. The listing members first
 * call createDefault_, which adds the default profile when the index is empty. Add and Update keep
 * the index and the entries in step, and Remove drops both.
 */
namespace GARDETOR.UI.Component
{
  using System;
  using System.Collections.Generic;
  using System.Windows.Forms;
  using GARDETOR.Proxy.Metabase;
  using GARDETOR.Systems.Profile;
  using GARDETOR.Systems;

  public sealed class Profiler
  {
    private const string _PROFILEINDEX_ = "ProfileIndex";

    private LocalConfig config = new LocalConfig();
    /// <summary>
    /// Profile chosen at construction: a blank ProfileInfo, or the one whose description matches,
    /// with the default profile as fallback.
    /// </summary>
    private ProfileInfo info_;
    public Profiler()
    {
      this.info_ = new ProfileInfo();
    }
    public Profiler(string Description)
    {
      this.info_ = this.GetProfile(Description);
    }

    public ProfileInfo ProfileInfo
    {
      get
      {
        return this.info_;
      }
    }
    /// <summary>
    /// found is false only when the entry is missing; Default is then returned unchanged.
    /// </summary>
    private string readConfig_(string Tagname, string Default, out bool found)
    {
      string result = Default;
      found = true;

      Xml xml_ = new Xml(this.config.folder.SettingsFile);
      if (xml_.Get(Tagname) == null)
      {
        found = false;
      }
      else
      {
        result = xml_.Get(Tagname).ToString();
      }
      return result;
    }
    private void writeConfig_(string Tagname, string value)
    {
      Xml xml_ = new Xml(this.config.folder.SettingsFile);
      xml_.SetValue(Tagname, value);
    }
    private void removeConfig_(string Tagname)
    {
      Xml xml_ = new Xml(this.config.folder.SettingsFile);
      xml_.RemoveEntry(Tagname);
    }

    /// <summary>
    /// Seeds the Default profile through Add when the index is empty or missing, so listing never
    /// starts from an empty store.
    /// </summary>
    private void createDefault_()
    {
      bool found;

      string value = this.readConfig_(_PROFILEINDEX_, string.Empty, out found);
      if (string.IsNullOrEmpty(value))
      {
        this.Add(new ProfileInfo(ProfileInfo.DefaultProfile, "Default", string.Empty, Data.Financial.DataPeriod.dpDaily, Data.Financial.ChartType.ctCandle, this.config.chart.IndOrder.Split(';')));
      }
    }
    public List<ListItem> Items
    {
      get
      {
        List<ListItem> items = new List<ListItem>();
        this.createDefault_();

        bool found;
        string value = this.readConfig_(_PROFILEINDEX_, string.Empty, out found);
        string[] sections = value.Split(';');
        // The index ends with a semicolon, so its last split section is empty and skipped: a;b;
        // splits into a, b and an empty string. Keys whose own entry is missing are left out.
        for (int i = 0; i < sections.Length - 1; i++)
        {
          string section = sections[i];
          if (this[section] != null)
          {
            items.Add(new ListItem(this[section].Description, section));
          }
        }
        return items;
      }
    }
    /// <summary>
    /// Selects the item whose key matches DefaultProfile, ignoring case; otherwise, or when
    /// DefaultProfile is empty, the first item. With no items nothing is selected.
    /// </summary>
    public void Assign(ComboBox control, string DefaultProfile)
    {
      control.Items.Clear();
      control.Items.AddRange(this.Items.ToArray());
      if (string.IsNullOrEmpty(DefaultProfile) && control.Items.Count > 0)
      {
        control.SelectedIndex = 0;
        return;
      }
      bool b = false;
      {
        for (int i = 0; i < control.Items.Count; i++)
        {
          ListItem item = (ListItem)control.Items[i];
          if (item.Value.ToLower() == DefaultProfile.ToLower())
          {
            control.SelectedIndex = i;
            b = true;
            break;
          }
        }
        if (!b && control.Items.Count > 0)
        {
          control.SelectedIndex = 0;
        }
      }
    }
    /// <summary>
    /// Falls back to the first profile's description when no key matches, and to an empty string
    /// when there are no profiles.
    /// </summary>
    public string GetDescription(string Profile)
    {
      string str = string.Empty;
      List<ListItem> items = this.Items;
      if (items.Count > 0)
      {
        str = items[0].Text;
      }
      foreach (ListItem item in this.Items)
      {
        if (item.Value.ToLower() == Profile.ToLower())
        {
          str = item.Text;
          break;
        }
      }
      return str;
    }
    /// <summary>
    /// Matches on the description, ignoring case, not on the key.
    /// </summary>
    public bool isExists(string Description)
    {
      bool result = false;

      List<ListItem> items = this.Items;
      if (items.Count == 0)
      {
        return false;
      }
      foreach (ListItem item in this.Items)
      {
        if (item.Text.ToLower() == Description.ToLower())
        {
          result = true;
          break;
        }
      }
      return result;
    }
    /// <summary>
    /// Returns null when the key has no entry; otherwise it makes sure the default exists and
    /// parses the stored string.
    /// </summary>
    public ProfileInfo this[string Profile]
    {
      get
      {
        bool found;
        string value = this.readConfig_(Profile, ProfileInfo.DefaultProfile, out found);
        if (found)
        {
          this.createDefault_();

          return new ProfileInfo(value);
        }
        return null;
      }
    }
    /// <summary>
    /// Matches on the description, ignoring case, and scans every index section. When none matches,
    /// the finally block switches to the default profile.
    /// </summary>
    public ProfileInfo GetProfile(string Description)
    {
      ProfileInfo result = null;
      bool found = false;
      try
      {
        bool bfound;
        string defaultValue = this.readConfig_(_PROFILEINDEX_, string.Empty, out bfound);

        string[] sections = defaultValue.Split(';');
        foreach (string section in sections)
        {
          if (this[section] != null)
          {
            ProfileInfo info = this[section];
            if (info.Description.ToLower() == Description.ToLower())
            {
              result = info;
              found = true;
              break;
            }
          }
        }
      }
      finally
      {
        if (!found)
        {
          result = this.GetDefault(ProfileInfo.DefaultProfile);
        }
      }
      return result;
    }
    /// <summary>
    /// Returns the profile of the key matched ignoring case, using the stored spelling of that key;
    /// otherwise it returns the first listed profile.
    /// </summary>
    public ProfileInfo GetDefault(string Profile)
    {
      string str = string.Empty;
      List<ListItem> items = this.Items;
      if (items.Count > 0)
      {
        str = items[0].Value;
      }
      bool found = false;
      foreach (ListItem item in this.Items)
      {
        if (item.Value.ToLower() == Profile.ToLower())
        {
          Profile = item.Value;
          found = true;
          break;
        }
      }
      if (!found)
      {
        Profile = str;
      }
      return this[Profile];
    }
    public ProfileInfo Add(ProfileInfo info)
    {
      // A profile without a key gets one. For an empty index it receives the default key and the
      // description Default; otherwise it receives the first of profile00 to profile98 not already
      // present in the index.
      if (string.IsNullOrEmpty(info.Profile))
      {
        bool found;
        string value = this.readConfig_(_PROFILEINDEX_, string.Empty, out found);
        if (string.IsNullOrEmpty(value))
        {
          info.Profile = ProfileInfo.DefaultProfile;
          info.Description = "Default";
        }
        else
        {
          for (int index = 0; index < 99; index++)
          {
            string str = StringEx.Append(new string[] { "profile", index.ToString("00") });
            // The check is a substring search over the whole index text, so a name counts as taken
            // if it appears anywhere in it.
            if (value.IndexOf(str) < 0)
            {
              info.Profile = str;
              break;
            }
          }
        }
      }
      this.Update(info);
      return info;
    }

    /// <summary>
    /// Rewrites only the description, under the same key; the index is left unchanged.
    /// </summary>
    public ProfileInfo Rename(string Profile, string Newdescription)
    {
      bool found;
      string value = this.readConfig_(Profile, ProfileInfo.DefaultProfile, out found);

      ProfileInfo info = new ProfileInfo(value);
      info.Description = Newdescription;
      this.writeConfig_(Profile, info.Value);
      return info;
    }
    /// <summary>
    /// Appends the key and a semicolon to the index only when no section equals the key exactly,
    /// then writes the entry. For example, index a; plus key b becomes a;b;.
    /// </summary>
    public void Update(ProfileInfo info)
    {
      bool found;
      string defaultValue = this.readConfig_(_PROFILEINDEX_, string.Empty, out found);
      if (string.IsNullOrEmpty(defaultValue))
      {
        this.writeConfig_(_PROFILEINDEX_, StringEx.Append(new string[] { info.Profile, ";" }));
      }
      else
      {
        string[] sections = defaultValue.Split(';');
        bool b = false;
        {
          foreach (string section in sections)
          {
            if (section == info.Profile)
            {
              b = true;
              break;
            }
          }
          if (!b)
          {
            this.writeConfig_(_PROFILEINDEX_, StringEx.Append(new string[] { defaultValue, info.Profile, ";" }));
          }
        }
      }
      this.writeConfig_(info.Profile, info.Value);
    }
    public bool Remove(string Profile)
    {
      // The default profile cannot be removed; false signals the refusal.
      if (Profile == ProfileInfo.DefaultProfile)
      {
        return false;
      }
      this.removeConfig_(Profile);

      bool found;
      string value = this.readConfig_(_PROFILEINDEX_, string.Empty, out found);

      string[] sections = value.Split(';');
      string s = string.Empty;
      foreach (string section in sections)
      {
        if (section != Profile)
        {
          s = StringEx.Append(new string[] { s, section, ";" });
        }
      }
      // Rebuilding also appends a semicolon after the empty trailing section, hence the Replace.
      // Removing b from a;b;c; builds a;c;; and writes a;c;.
      this.writeConfig_(_PROFILEINDEX_, s.Replace(";;", ";"));
      return true;
    }
  }
}
