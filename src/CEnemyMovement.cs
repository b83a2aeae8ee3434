/*
 * Moves an enemy either in a circle around m_circleArdPoint or along a CWaypoints list, advancing
 * the waypoint index by looping or by ping-pong. Start puts it at the top of the circle or at
 * waypoint m_startAt. Each path leg is a LeanTween move, and m_bIsTweening blocks the next leg
 * until the tween's completion callback clears it. StopPatrolling and StartPatrolling pause and
 * resume it; in circle mode it tweens back to the circle's top point before it resumes.
 */
using UnityEngine;

public enum MovementType
{
	CIRCLE,
	PATH
};

public enum PathMoveType
{
	PING_PONG,
	LOOP
};

public class CEnemyMovement : MonoBehaviour 
{
	public MovementType m_type;
	public float m_speed = 1.0f;
	public float m_radius = 0;
	public Vector3 m_circleArdPoint = Vector3.zero;
	public CWaypoints m_waypoints;
	public PathMoveType m_pathType = PathMoveType.LOOP;
	public int m_startAt;
	public bool m_bIsPatrolling = true;
	
	private int m_ind;
	private bool m_bIsTweening;
	private bool m_bIsGoingBack;

	// Use this for initialization
	void Start ()
	{
		switch (m_type)
		{
			case MovementType.CIRCLE:
				if (m_circleArdPoint == Vector3.zero || m_radius == 0)
				{
					Debug.LogWarning("Circling not set up.");
				}
				else
				{
					// Starts directly above the center at distance m_radius, the same point
					// StartPatrolling returns to.
					transform.position = m_circleArdPoint + Vector3.up * m_radius;
				}
				break;
			case MovementType.PATH:
				if (m_waypoints == null || m_waypoints.m_waypoints.Length == 0)
				{
					Debug.LogWarning("Path waypoint not set up.");
				}
				else
				{
					m_ind = m_startAt;
					transform.position = m_waypoints.m_waypoints[m_ind].transform.position;
				}
				break;
		}
	}

	void Update() 
	{
		if (!m_bIsPatrolling) return;
		switch (m_type)
		{
			case MovementType.CIRCLE:
				transform.RotateAround(m_circleArdPoint, Vector3.forward, m_speed * Time.deltaTime);
				// RotateAround also turns the object, so resetting the rotation keeps it upright
				// while only its position orbits; m_speed is in degrees per second about the z
				// axis.
				transform.rotation = Quaternion.Euler(Vector3.zero);
				break;
			case MovementType.PATH:
				if (!m_bIsTweening)
				{
					switch (m_pathType)
					{
						case PathMoveType.LOOP:
							// Loop order with three waypoints: 0, 1, 2, 0, 1.
							if (m_ind + 1 >= m_waypoints.m_waypoints.Length)
							{
								m_ind = 0;
							}
							else
							{
								++m_ind;
							}
							break;
						case PathMoveType.PING_PONG:
							if (!m_bIsGoingBack)
							{
								// Ping-pong with three waypoints gives 0, 1, 2, 1, 0, 1; at either
								// end the direction flips and the index steps back in the same
								// frame.
								if (m_ind + 1 >= m_waypoints.m_waypoints.Length)
								{
									m_bIsGoingBack = true;
									--m_ind;
								}
								else
								{
									++m_ind;
								}
							}
							else
							{
								if (m_ind - 1 < 0)
								{
									m_bIsGoingBack = false;
									++m_ind;
								}
								else
								{
									--m_ind;
								}
							}
							break;
						
					}
					// Duration is distance divided by m_speed, times 100; for example, 5 units at
					// m_speed 2 gives 250.
					LeanTween.move(gameObject, m_waypoints.m_waypoints[m_ind].transform.position, (m_waypoints.m_waypoints[m_ind].transform.position - gameObject.transform.position).magnitude / m_speed * 100.0f).setOnComplete(OnTweenComplete);
					m_bIsTweening = true;
				}
				break;
		}
	}

	void OnTweenComplete()
	{
		m_bIsTweening = false;
	}

	public void StopPatrolling()
	{
		// Cancels this enemy's active LeanTweens and calls their completion callbacks, so
		// m_bIsTweening is cleared for the next leg.
		LeanTween.cancel(gameObject, true);
		m_bIsPatrolling = false;
	}

	public void StartPatrolling()
	{
		if (m_type == MovementType.CIRCLE)
		{
			// m_bIsPatrolling is set only when this return tween completes, so the orbit does not
			// restart partway back.
			LeanTween.move(gameObject, m_circleArdPoint + Vector3.up * m_radius, (m_circleArdPoint + Vector3.up * m_radius - transform.position).magnitude / m_speed * 100.0f).setOnComplete(OnBackToOri);
		}
		else 
		{
			m_bIsPatrolling = true;
		}
	}

	void OnBackToOri()
	{
		m_bIsPatrolling = true;
	}
}
