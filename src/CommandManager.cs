/*
 * Maps string keys to Command objects so callers can run behaviour by name. Add stores an entry,
 * Execute runs it and returns its result, and Clean empties the map and then forces asset
 * unloading and garbage collection.
 */
using UnityEngine;
using System.Collections.Generic;

public class Command
{
	public Command()
	{}
	
	/// <summary>
	/// The base command does nothing and reports success; subclasses override this to do real work.
	/// </summary>
	public virtual bool Execute()
	{
		return true;
	}
}

public class StringCommandManager : Singleton<StringCommandManager>
{
	private Dictionary<string, Command> m_CommandDictionary;
	
	public StringCommandManager()
	{
		m_CommandDictionary = new Dictionary<string, Command>();
	}
	
	public void Add(string key, Command cmd)
	{
		if(!string.IsNullOrEmpty(key) && cmd!=null)
		{
			// A repeated key replaces the old command, and a null or empty key or a null command
			// is ignored.
			if(m_CommandDictionary.ContainsKey(key))
			{
				m_CommandDictionary[key] = cmd;
			}else
			{
				m_CommandDictionary.Add(key, cmd);
			}
		}
		
	}
	
	public bool Execute(string key)
	{
		if(Check(key))
		{
			return m_CommandDictionary[key].Execute();
		}
		
		return false;
	}
	
	public void Remove(string key)
	{
		if(Check(key))
		{
			m_CommandDictionary.Remove(key);	
		}
	}
	
	private bool Check(string key)
	{
		if(m_CommandDictionary.Count == 0)
			return false;
		if(!string.IsNullOrEmpty(key) && m_CommandDictionary.ContainsKey(key))
		{
			return true;
		}
		
		return false;
	}
	
	[System.Obsolete("use Clean")]
	public void RemoveAll()
	{
		Clean();
	}
	
	public void Clean()
	{
		m_CommandDictionary.Clear();
		SystemManager.GarbageClear();
	}
	
	
}
