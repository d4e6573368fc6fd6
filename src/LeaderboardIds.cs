/*
 * Publishes the inspector's Android leaderboard id through a static field once the component
 * wakes.
 */
using UnityEngine;
public class LeaderboardIds : MonoBehaviour {
    public static string staticLeaderboardId = string.Empty;
	public string iosLeaderbaordId = string.Empty;
	public string androidLeaderdId = string.Empty;
	 void Awake(){
		staticLeaderboardId = androidLeaderdId;
	}
}
