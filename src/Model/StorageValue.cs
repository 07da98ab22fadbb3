/*
 * Typed wrappers over PlayerPrefs. The base class keeps a cached copy of one entry plus a flag
 * marking the cache as out of step, and the Int, String, Bool and DateTime subclasses expose value
 * and temp_value in their own type. Reading value returns the cache while nothing is pending, and
 * reads PlayerPrefs directly after a temp_value write. Reset drops pending changes by rereading
 * PlayerPrefs, and DateTime entries go through the string path.
 */
using UnityEngine;

namespace FenleZo.FindDiff.Model {
	/// <summary>
	/// Caches one PlayerPrefs entry stored under "fenlezo.finddiff." plus id. Writing value goes
	/// straight to PlayerPrefs and saves; writing temp_value changes only the cache until Publish.
	/// </summary>
	public class StorageValue {
		const string PREFIX = "fenlezo.finddiff.";
		public enum Type {
			String,
			Int,
			Bool,
			DateTime,
		}
		Type type;
		string id;
		/// <summary>
		/// True while temp_value holds an unpublished write; while it is set, the value getters
		/// skip the cache and read PlayerPrefs.
		/// </summary>
		bool is_value_changed;
		int _temp_value_int;
		string _temp_value_string;
		bool _temp_value_bool;

		public StorageValue(Type type, string id) {
			this.type = type;
			this.id = PREFIX + id;
			Reset();
		}

		protected int temp_value_int{
			get { 
				return _temp_value_int; 
			}
			set { 
				_temp_value_int=value;
        		is_value_changed=true;
			}
		}

		protected string temp_value_string{
			get { 
				return _temp_value_string; 
			}
			set { 
				_temp_value_string=value;
        		is_value_changed=true;
			}
		}

		protected bool temp_value_bool{
			get { 
				return _temp_value_bool; 
			}
			set { 
				_temp_value_bool=value;
        		is_value_changed=true;
			}
		}

		public void Reset(){
			// Setting the flag first makes the value getters below read PlayerPrefs instead of the
			// cache, and clearing it afterwards marks the cache as current.
			is_value_changed = true;
			switch(type){
				case Type.Int:
					_temp_value_int=value_int;
					break;
				case Type.String:
					_temp_value_string=value_string;
					break;
				case Type.Bool:
					_temp_value_bool=value_bool;
					break;
				case Type.DateTime:
					_temp_value_string=value_string;
					break;
			}
			is_value_changed=false;
		}

		public void Publish(){
			switch(type){
				case Type.Int:
					// Writes only when the pending copy differs from the stored one, which skips
					// an extra PlayerPrefs write and Save.
					if(_temp_value_int != value_int){
						value_int=_temp_value_int;
					}
					break;

				case Type.String:
					if(_temp_value_string != value_string){
						value_string=_temp_value_string;
					}
					break;

				case Type.Bool:
					if(_temp_value_bool != value_bool){
						value_bool=_temp_value_bool;
					}
					break;
				case Type.DateTime:
					if(_temp_value_string != value_string){
						value_string=_temp_value_string;
					}
					break;
			}
			is_value_changed=false;
		}

		protected int value_int{
			get{ 
				if(!is_value_changed){
					return _temp_value_int;
				}
				// A missing key reads as 0, so a new int entry starts at 0.
				return PlayerPrefs.GetInt(id); 
			}
			// Writes through and saves at once, and also overwrites any pending temp value.
			set { 
				PlayerPrefs.SetInt(id,value);
				_temp_value_int = value;
				PlayerPrefs.Save();
			}
		}

		protected string value_string{
			get {
				if(!is_value_changed){
					return _temp_value_string;
				}
				return PlayerPrefs.GetString(id);
			}
			set {
				PlayerPrefs.SetString(id, value);
				_temp_value_string = value;
				PlayerPrefs.Save();
			}
		}

		protected bool value_bool{
			get{ 
				if(!is_value_changed){
					return _temp_value_bool;
				}
				// Stored as 1 or 0, so a missing key reads as false.
				return PlayerPrefs.GetInt(id)==1; 
			}
			set { 
				PlayerPrefs.SetInt(id,value?1:0);
				_temp_value_bool = value;
				PlayerPrefs.Save();
			}
		}
	}

	public class StorageValueInt : StorageValue{
		public StorageValueInt(string id):base(Type.Int, id){
			
		}

		public int value{
			get{ return value_int; }
			set{ value_int=value; }
		}

		public int temp_value{
			get{ return temp_value_int; }
			set{ temp_value_int=value; }
		}
	}

	public class StorageValueString : StorageValue{
		public StorageValueString(string id):base(Type.String, id){

		}

		public string value{
			get{ return value_string; }
			set{ value_string=value; }
		}

		public string temp_value{
			get{ return temp_value_string; }
			set{ temp_value_string=value; }
		}
	}

	public class StorageValueBool : StorageValue{
		public StorageValueBool(string id):base(Type.Bool, id){

		}

		public bool value{
			get{ return value_bool; }
			set{ value_bool=value; }
		}

		public bool temp_value{
			get{ return temp_value_bool; }
			set{ temp_value_bool=value; }
		}
	}

	public class StorageValueDateTime : StorageValue{
		public StorageValueDateTime(string id):base(Type.DateTime, id){

		}

		public System.DateTime value{
			get{ 
				System.DateTime parsedDateTime;
				// If TryParse fails, as with an empty entry, the result is DateTime.MinValue;
				// values are written with ToString and parsed with TryParse, both in the current
				// culture.
				System.DateTime.TryParse(value_string, out parsedDateTime);
				return parsedDateTime; 
			}
			set{ value_string=value.ToString(); }
		}

		public System.DateTime temp_value{
			get
			{ 
				System.DateTime parsedDateTime;
				System.DateTime.TryParse(temp_value_string, out parsedDateTime);
				return parsedDateTime; 
			}
			set{ temp_value_string=value.ToString(); }
		}
	}
}
