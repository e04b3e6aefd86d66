// Stand-in for the Facebook plug-in (a sign-in service, not rebuilt here): login signs in locally
// and then makes the pending post, processPending logs the post that it would make and clears it,
// and the friends' scores come back empty.
using UnityEngine;

public class FacebookScores
{
}

public class FacebookWrapper : MonoBehaviour
{
	public int pendingScore = -1;
	public string pendingMessage = string.Empty;
	public string pendingImageUrl = string.Empty;

	private bool m_bLoggedIn = false;

	public bool isLoggedIn()
	{
		return m_bLoggedIn;
	}

	public void login()
	{
		m_bLoggedIn = true;
		Debug.Log("Facebook: logged in");
		processPending();
	}

	public void processPending()
	{
		if (pendingMessage != string.Empty)
		{
			Debug.Log("Facebook: post \"" + pendingMessage + "\" with picture " + pendingImageUrl + (pendingScore >= 0 ? ", score " + pendingScore : string.Empty));
		}
		pendingScore = -1;
		pendingMessage = string.Empty;
		pendingImageUrl = string.Empty;
	}

	public FacebookScores getFriendScores()
	{
		Debug.Log("Facebook: friends' scores asked for");
		return new FacebookScores();
	}
}
