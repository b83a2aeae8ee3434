/*
 * Shows one more of m_blocks on each Progress call. After the third call, a coroutine waits half a
 * second, then hides every block and resets the index to zero.
 */
using UnityEngine;
using System.Collections;

public class CUISequence : MonoBehaviour 
{
	public GameObject[] m_blocks;
	private int m_index;
	// Use this for initialization
	void Start () 
	{
	
	}

	public void Progress()
	{
		m_blocks[m_index].SetActive(true);
		++m_index;
		if (m_index >= 3)
		{
			StartCoroutine(DelayReset());
		}
	}

	public void Reset()
	{
		for (int i = 0; i  < m_blocks.Length; ++i)
		{
			m_blocks[i].SetActive(false);
		}
		m_index = 0;
	}

	IEnumerator DelayReset()
	{
		yield return new WaitForSeconds(0.5f);
		Reset();
	}
}
