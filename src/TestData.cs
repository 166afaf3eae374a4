/*
 * Component holding one integer, m_i, which defaults to 10.
 */
using UnityEngine;

public class TestData : MonoBehaviour
{
	public int m_i = 10;
    private void Start()
    {
    }

    private void Update()
    {
    }
}
