using System;
using System.Collections.Generic;
using MiniJSONJoey;
using Parse;
/// <summary>
/// Class to allow accurate serialization and sending of Parse objects accross the internet. 
/// Basically, can only contain a String, Parse Poiner, or an array of either. 
/// Values are sent as a Dictionary of Strings to anonymous types. 
/// It's quite ugly, but I can't think of how else to thell whether values are Pointers without checking. 
/// </summary>
[Serializable]
public class ParseProxyObject{
	
	/// <summary>
	/// Never read in this class.
	/// </summary>
	private static float serialVersionUID = 1f;
	private Dictionary<string, object> values = new Dictionary<string, object>();
	
	/// <summary>
	/// Copies only byte[], string, int and bool values; ParseUser values become nested proxies, and
	/// every other type is silently dropped.
	/// </summary>
	public ParseProxyObject(ParseObject theObject){
		foreach(string key in theObject.Keys){
			// A null value has no type to copy, so it is dropped like the other types.
			if(theObject[key] == null){
				continue;
			}
			Type theType = theObject[key].GetType();
			
			if(theType == typeof(byte[]) || theType == typeof(string) || theType == typeof(int) || theType == typeof(bool)){
				values.Add(key, theObject[key]);
			}
			else if(theType == typeof(ParseUser)){
				var pointer = new ParseProxyObject((ParseObject)theObject[key]);
				values.Add(key, pointer);
			}
		}
	}
	
	public Dictionary<string, object> getValues(){
		return values;
	}
	
	/// <summary>
	/// Nested proxies go to the serializer as objects, not dictionaries, so their output depends on
	/// how MiniJSONJoey handles unknown types.
	/// </summary>
	public string ToJson() {
		return Json.Serialize(values);
	}
	
	/// <summary>
	/// Replaces the dictionary by reference; later changes to the caller's dictionary show up here.
	/// </summary>
	public void setValues(Dictionary<string, object> values){
		this.values = values;
	}
	
	/// <summary>
	/// The getters return defaults for missing keys but throw InvalidCastException when the stored
	/// type differs.
	/// </summary>
	public string getString(string key){
		if(has(key)){
			return (string)values[key];
		}
		return string.Empty;
	}
	
	public int getInt(string key){
		if(has(key)){
			return (int)values[key];
		}
		return 0;
	}
	public bool getBoolean(string key){
		if(has(key)){
			return (bool)values[key];
		}
		return false;
	}
	
	public byte[] getBytes(string key)
	{
		if(has (key))
		{
			return (byte[])values[key];
		}
		
		// A missing key yields an empty array, never null.
		return new byte[0];
	}
	
	public ParseProxyObject getParseUser(string key){
		if(has(key)){
			return (ParseProxyObject)values[key];
		}
		// Unlike the other getters, a missing key yields null.
		return null;
	}
	
	public bool has(string key){
		return values.ContainsKey(key);
	}
}
