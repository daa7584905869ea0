// Stand-in for the rewarded-video ad service, which cannot be had here: no video plays. A view
// counts as watched to the end, unless skipNext is set, and the result goes back to the garage
// as the service's callback would.
using UnityEngine;

public class VideoManager : MonoBehaviour
{
	/// <summary>A setting: the next view is a skipped one.</summary>
	public bool skipNext;

	void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}

	public bool isVideoAvailable()
	{
		return true;
	}

	public void ShowVideo()
	{
		Debug.Log("ad: rewarded video plays");
		SelectPlayer garage = FindObjectOfType<SelectPlayer>();
		if (skipNext)
			garage.ShowNoRewardMessage();
		else
			garage.ShowRewardMessage(GameManager.freeVideoAmount);
		skipNext = false;
	}
}
