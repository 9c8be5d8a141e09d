using System;
using System.Collections;

using System.Runtime.Serialization.Formatters.Binary;

using System.IO;

namespace GARDETOR.Data.Metabase
{
	/// <summary>
	/// Base for objects persisted whole with BinaryFormatter. Subclasses and every field they hold
	/// must be serializable, or Save returns false.
	/// </summary>
	[Serializable]
	public class BinBase:IDisposable
	{	
		public BinBase()
		{
		}
		
		public virtual void Dispose()
		{
		}

		/// <summary>
		/// Returns false instead of throwing on any failure, including a null filename. The error
		/// is written only to the console.
		/// </summary>
		public virtual bool Save(string filename)
		{
			FileStream xstream = null;
			bool x_ = true;
			try
			{
				if (filename == null)
				{
					throw new Exception("BinBase Serialize Error: Path not set");
				}
				else
				{
					// A File Contains a Directory Issue. Directory will be
					// created if non-existance.
					// Eg. users\\user_1.dat
					string path=Path.GetDirectoryName(filename);
					if (path != null && path.Trim().Length > 0 && !Directory.Exists(path))
					{
						Directory.CreateDirectory(path);
					}
				}

				// FileMode.Create overwrites any existing file.
				xstream = new FileStream(filename, FileMode.Create);

				BinaryFormatter formatter1 = new BinaryFormatter() ;
				formatter1.Serialize(xstream, this);
			}
			catch (Exception e1)
			{
				Console.WriteLine( e1.ToString() );
				x_ = false;
			}
			finally
			{
				if (xstream != null)
				{
					xstream.Flush();	
					xstream.Close();
				}
				
			}
			return x_;
		}

		/// <summary>
		/// Returns a new deserialized object and leaves this instance unchanged. The result is null
		/// when the file is missing or unreadable.
		/// </summary>
		public virtual BinBase Load(string filename)
		{
			BinBase xtype = null;
			if (!(File.Exists(filename)))
			{
				return null;
			}

			FileStream xstream = null;
			try
			{
				xstream = new FileStream(filename, FileMode.Open);
				if (filename == null)
				{
					throw new Exception("BinBase Serialize Error: Path not set");
				}
				else
				{
					// A File Contains a Directory Issue. Directory will be
					// created if non-existance.
					// Eg. users\\user_1.dat
					string path=Path.GetDirectoryName(filename);
					if (path != null && path.Trim().Length > 0 && !Directory.Exists(path))
					{
						Directory.CreateDirectory(path);
					}
				}

				BinaryFormatter formatter1 = new BinaryFormatter() ;
				xtype = (BinBase) formatter1.Deserialize( xstream );
			}
			catch(Exception ex)
			{
				Console.WriteLine(ex.ToString());
			}
			finally
			{
				if (xstream != null)
				{
					xstream.Flush();
					xstream.Close();
				}
			}
			return xtype;
		}
	}

	/// <summary>
	/// Persists a Hashtable of values, which must all be serializable for Serialize to succeed.
	/// </summary>
	[Serializable]
	public class HashSerializer  
	{ 
		protected Hashtable ht; 

		/// <summary> 
		/// Default Constructor 
		/// </summary> 
		public HashSerializer ()
		{ 
			ht = new Hashtable(); 
		} 

		/// <summary> 
		/// Constructor from existing hashtable 
		/// </summary> 
		public HashSerializer (object t )
		{ 
			// Throws InvalidCastException unless t is a Hashtable. The table is shared with the
			// caller, not copied.
			ht = (Hashtable)t; 
		} 

		/// <summary> 
		/// Serialization 
		/// </summary> 
		public bool Serialize(string filename)
		{ 
			FileStream fileStr = null;
			bool rv = true;
			try
			{
				if (filename == null)
				{
					throw new Exception("_Serialize: Path not set");
				}
				else
				{
					// A File Contains a Directory Issue. Directory will be
					// created if non-existance.
					// Eg. users\\user_1.dat
					string path=Path.GetDirectoryName(filename);
					if (path != null && path.Trim().Length > 0 && !Directory.Exists(path))
					{
						Directory.CreateDirectory(path);
					}
				}
						
				fileStr = new FileStream(filename, FileMode.Create); 
				BinaryFormatter bf = new BinaryFormatter(); 
				bf.Serialize(fileStr, ht); 

			}
			catch(Exception e)
			{ 
				Console.WriteLine(e.ToString()); 
				rv = false; 
			} 
			finally
			{ 
				if(fileStr != null)
				{
					fileStr.Flush();
					fileStr.Close(); 
				}
			} 
			return rv; 
		} 

		/// <summary> 
		/// Deserialization 
		/// </summary> 
		public bool Deserialize(string filename)
		{ 
			FileStream fileStr = null;
			bool rv = true;

			try
			{
				if(File.Exists(filename))
				{
					fileStr = new FileStream(filename, FileMode.Open); 
					BinaryFormatter bf = new BinaryFormatter(); 
					ht = (Hashtable)bf.Deserialize(fileStr); 
				}
				else
				{
					rv = false;
				}
			} 
			catch(Exception e)
			{ 
				Console.WriteLine(e.ToString()); 
				rv = false; 
			} 
			finally
			{ 
				if(fileStr != null) 
					fileStr.Close(); 
			} 
			return rv; 
		} 

		/// <summary> 
		/// Clear Hash Table 
		/// </summary> 
		public void Clear()
		{ 
			ht.Clear(); 
		} 

		/// <summary> 
		/// Add object of type object to Hash Table 
		/// </summary> 
		public void Add(string key, object t)
		{
			if (ht == null)
			{
				ht = new Hashtable();
			}
			// Hashtable.Add throws on a duplicate key, and Insert behaves the same way.
			ht.Add (key, t); 
		} 
		
		public void Insert(string key, object t)
		{ 
			Add (key, t); 
		} 

		/// <summary> 
		/// Remove object of type object to Hash Table 
		/// </summary> 
		public void Remove(string key)
		{ 
			ht.Remove(key); 
		} 

		/// <summary> 
		/// Number of Hash Table Entries 
		/// </summary> 
		public int Count
		{ 
			get{ return ht.Count;} 
		} 

		/// <summary> 
		/// Return hashtable of object 
		/// </summary> 
		public Hashtable GetHashtable
		{
			get{ return ht;}
		}
	}
}
