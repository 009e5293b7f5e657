using UnityEngine;
using System.Linq;

/// <summary>
/// The race-position board. GameManager.InstantiateCars fills the five slots of ps, the player first.
/// Each frame, once every slot is filled, ps is ordered by progress (more laps first, then the later
/// waypoint, then the car nearer to that waypoint) and each car's currentrank is set to its place,
/// 0 for first. GameManager.GameOver reads ps as the finishing order.
/// </summary>
public class RankDisplay : MonoBehaviour {

	public static RankDisplay RD;
	public RankingScript[] ps;

	void Awake()
	{
		RD = this;
	}

	void Update()
	{
		for (int i = 0; i < ps.Length; i++) {
			if (!ps [i])
				return;
		}
		ps = ps.OrderByDescending (p => p.currentLap).ThenByDescending (p => p.currentWaypoint)
			.ThenBy (p => Vector3.Distance (p.transform.position, p.waypoints [p.currentWaypoint].transform.position)).ToArray ();
		for (int i = 0; i < ps.Length; i++) {
			ps [i].currentrank = i;
		}
	}
}
