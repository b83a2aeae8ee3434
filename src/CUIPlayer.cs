using UnityEngine;

/// <summary>
/// Status icon that tilts 90 degrees when marked dead and back when revived. Left and right icons
/// turn opposite ways.
/// </summary>
public class CUIPlayer : MonoBehaviour 
{
	public bool m_bIsLeft;

	private bool m_bIsDead;

	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (Input.GetKeyDown(KeyCode.B))
		{
			Toggle();
		}
	}

	public void Toggle()
	{
		if (m_bIsDead)
		{
			if (m_bIsLeft)
			{
				LeanTween.rotateAround(gameObject, Vector3.forward, -90, 0.2f);
			}
			else
			{
				LeanTween.rotateAround(gameObject, Vector3.forward, 90, 0.2f);
			}
		}
		else
		{
			if (m_bIsLeft)
			{
				LeanTween.rotateAround(gameObject, Vector3.forward, 90, 0.2f);
			}
			else
			{
				LeanTween.rotateAround(gameObject, Vector3.forward, -90, 0.2f);
			}
		}
		m_bIsDead = !m_bIsDead;
	}

	/// <summary>
	/// Undoes the dead tilt and clears m_bIsDead. It only acts while m_bIsDead is set.
	/// </summary>
	public void Reset()
	{
		if (m_bIsDead)
		{
			if (m_bIsLeft)
			{
				LeanTween.rotateAround(gameObject, Vector3.forward, -90, 0.2f);
			}
			else
			{
				LeanTween.rotateAround(gameObject, Vector3.forward, 90, 0.2f);
			}
			m_bIsDead = false;
		}
	}
}
