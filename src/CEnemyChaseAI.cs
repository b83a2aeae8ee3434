/*
 * Sits on a child trigger of an enemy and moves the parent. When a collider tagged Player enters,
 * it pauses the parent's CEnemyMovement patrol, and each frame the parent moves straight toward
 * that player at m_chaseSpeed units per second. Patrolling resumes when the player leaves the
 * trigger or is dead.
 */
using UnityEngine;

public class CEnemyChaseAI : MonoBehaviour 
{
	public float m_chaseSpeed;

	private CEnemyMovement m_enemyMovement;
	private bool m_bIsChasing;
	private GameObject m_chaseTarget;

	void Start() 
	{
		m_enemyMovement = gameObject.transform.parent.gameObject.GetComponent<CEnemyMovement>();
	}

	void Update() 
	{
		if(m_bIsChasing)
		{
			if (m_chaseTarget.GetComponent<PlayerScript>().dead)
			{
				m_bIsChasing = false;
				m_enemyMovement.StartPatrolling();
			}
			// Normalizing the offset keeps the speed the same at any distance from the target.
			gameObject.transform.parent.position += (m_chaseTarget.transform.position - gameObject.transform.parent.position).normalized * m_chaseSpeed * Time.deltaTime;
		}
	}

	void OnTriggerEnter(Collider oth)
	{
		if(oth.gameObject.tag == "Player")
		{
			m_bIsChasing = true;
			m_enemyMovement.StopPatrolling();
			m_chaseTarget = oth.gameObject;
		}
	}

	void OnTriggerExit(Collider oth)
	{
		if(oth.gameObject.tag == "Player")
		{
			m_bIsChasing = false;
			m_enemyMovement.StartPatrolling();
		}
	}
}
