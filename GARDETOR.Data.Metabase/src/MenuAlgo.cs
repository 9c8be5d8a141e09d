/*
 * Reads menu rows from a table into MenuConf records and checks whether a session's roles grant
 * access to a menu label. The class keeps no state: InitMenuConf returns the array, and the caller
 * passes it back to HasRights. HasRights uses _IsParentActive to skip entries under inactive
 * parents.
 */
#region Using Directives
using System;
using System.Data;

#endregion

  
namespace GARDETOR.Data.Metabase
{
	public class MenuAlgo
	{

		public MenuAlgo()
		{
		}


		public static MenuConf[] InitMenuConf(string Connection, string Table, string[] Fields, string OrderBy)
		{
			DataAccess		da	= new DataAccess(Connection, DA_Type.SqlClient);
			MenuConf[]		Menu = null;
			try
			{
				SqlParser  sp = new SqlParser();
				sp.AddOrderBy(new string[]{OrderBy});
				// Fields must name the columns in the order read below: id, parent id, label,
				// role, URL, active flag, general flag. Ids must fit Int16, and no rows yields
				// null rather than an empty array.
				string sql = sp.Select(Table, Fields);
				DA_Reader	dar	= da.GetDataReader(sql);
				if(dar.Rows > 0)
				{
					Menu		= new MenuConf[dar.Rows];
					for(int i = 0; i < dar.Rows;i++)
					{
						MenuConf	m = new MenuConf();
						m.ID				= Convert.ToInt16(dar[i,0]);
						m.Parent_ID			= Convert.ToInt16(dar[i,1]);
						m.Menu_Label		= dar[i,2].ToString();
						m.Menu_Role			= dar[i,3].ToString();
						m.Menu_URL			= dar[i,4].ToString();
						m.Is_Active			= dar[i,5].ToString()=="Y";
						m.Is_General		= dar[i,6].ToString()=="Y";
						Menu[i]				= m;
					}
				}
			}
			catch(Exception e)
			{
				throw new Exception(e.Message.ToString());
			}
			finally
			{
				da.Dispose();
			}
			return Menu;
		}


		/// <summary>
		/// Checks only the immediate parent; the first entry with that ID decides, and a missing
		/// parent counts as inactive.
		/// </summary>
		private static bool _IsParentActive(MenuConf[] menu, int parent_ID)
		{
			bool result = false;
			for(int i = 0;i < menu.Length;i++)
			{
				if(menu[i].ID == parent_ID)
				{
					result = menu[i].Is_Active;
					break;
				}
			}
			return result;
		}

		public static bool HasRights(MenuConf[] menu, string MenuItemText, UserSession us)
		{
			bool result = false;			
			string roles	= us.Roles;
			string[] roleArray = roles.Split(new char[]{'|'});

			for(int j = 0; j < roleArray.Length; j++)			
			{
				if(menu == null)
				{
					break;
				}
				for(int i = 0;i < menu.Length;i++)
				{
					if(menu[i].Parent_ID == 0)
					{
						if(!menu[i].Is_Active)
						{
							continue;
						}
					}
					else
					{
						if(!_IsParentActive(menu, menu[i].Parent_ID))
						{
							continue;
						}
					}
					if(menu[i].Menu_Label == MenuItemText)
					{
						// A role matches when its text occurs anywhere in Menu_Role. Empty
						// segments left by Split are skipped, and a null menu leaves the result
						// false.
						if(roleArray[j].Length > 0 && menu[i].Menu_Role.ToString().IndexOf(roleArray[j].ToString()) >=0)
						{
							if(!(menu[i].Is_Active || menu[i].Is_General))
							{
								result = false;
								break;
							}
							result = true;
							break;
						}
					}
				} 
			}
				
			return result;
		}
	}
}
