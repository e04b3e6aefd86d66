using UnityEngine;

/// <summary>
/// One of the five player profiles, saved in PlayerPrefs under its id. A profile never saved is
/// free and carries the default name.
/// </summary>
public class UserProfile
{
	public static UserProfile[] profiles;
	public static UserProfile current = null;

	public int id;
	public string name;
	public bool bAvailable;

	public UserProfile(int id)
	{
		this.id = id;
		name = PlayerPrefs.GetString("profile" + id + "_name", Settings.DefaultName);
		bAvailable = PlayerPrefs.GetInt("profile" + id + "_available", 1) == 1;
	}

	/// <summary>
	/// Builds and loads the profiles on the first call; later calls keep them.
	/// </summary>
	public static void initialise()
	{
		if (profiles == null)
		{
			profiles = new UserProfile[5];
			for (int i = 0; i < profiles.Length; i++)
			{
				profiles[i] = new UserProfile(i);
			}
		}
	}

	public void Save()
	{
		PlayerPrefs.SetString("profile" + id + "_name", name);
		PlayerPrefs.SetInt("profile" + id + "_available", bAvailable ? 1 : 0);
	}
}
