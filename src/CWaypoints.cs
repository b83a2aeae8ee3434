using UnityEngine;

/// <summary>
/// Ordered path points that CEnemyMovement visits by index.
/// </summary>
public class CWaypoints : MonoBehaviour 
{
	public GameObject[] m_waypoints;
	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
}
