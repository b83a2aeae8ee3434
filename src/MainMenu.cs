/*
 * Switches between a credits object and the other menu objects, showing one side and hiding the
 * other. Any left mouse click hides the credits again, and GoToGame loads the scene at build index
 * 1.
 */
using UnityEngine;

public class MainMenu : MonoBehaviour 
{
	public GameObject m_credits;
	public GameObject[] m_theRest;

	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (Input.GetMouseButtonDown(0))
		{
			HideCredits();
		}
	}

	public void GoToGame()
	{
		Application.LoadLevel(1);
	}

	public void ShowCredits()
	{
		m_credits.SetActive(true);
		for (int i = 0; i < m_theRest.Length; ++i)
		{
			m_theRest[i].SetActive(false);
		}
	}

	public void HideCredits()
	{
		m_credits.SetActive(false);
		for (int i = 0; i < m_theRest.Length; ++i)
		{
			m_theRest[i].SetActive(true);
		}
	}
}
