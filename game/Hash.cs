using System;
using System.Collections.Generic;

public class Hash
{
	static private Hash NullHash = null;
	
	//List stored in a hash table for efficient lookups
	static Dictionary<string, Hash> m_Map = new Dictionary<string, Hash>();
	
	private int m_uHash = 0;
	
	public Hash(Hash parent)
	{
		if (parent != null)
		{
			// Intermediate hashes need to store the parent hash value
			m_uHash = parent.m_uHash;
		}
	}
	
	// Utility function
	public static Hash MakeHash(string name)
	{
		return MakeHash(name, NullHash);
	}
	
	public static Hash MakeHash(string name, Hash uParentHashValue)
	{
		// If this string has already been encountered under this parent, the hash will exist in the map
		string key = uParentHashValue != null ? uParentHashValue.m_uHash + ":" + name : name;
		if (m_Map.ContainsKey(key))
		{
			return m_Map[key];
		}

		// We haven't seen the string before - need to construct the has value and 
		// insert it into the map
		Hash hashValue = new Hash(uParentHashValue);
		
		// convert the string to upper case one character at a time 
		foreach (char s in name.ToCharArray())
		{
			// Am I a lower-case ASCII Char?
			int i = (int)s;
			// Only ASCII a–z are folded to upper case, so names differing only in those letters
			// share a hash.
			if (i <=122 && i >= 97) //lower case, convert to upper
				i -= 32;
	
			// Rotate-left by 5 within 32 bits, then XOR the character. An arithmetic shift
			// sign-extends negative values, so it is not a pure rotation. Example: "AB" gives (65
			// << 5) ^ 66 = 2146.
			hashValue.m_uHash = (hashValue.m_uHash << 5) ^ (hashValue.m_uHash >> 27) ^ i;
		}
		
		// push the name string and hash value into the map
		m_Map[key] = hashValue;
		
		// return the value
		return hashValue;
	}
}
