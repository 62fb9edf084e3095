using UnityEngine;

/// <summary>
/// A barrier made of parts: every part is active again each time the barrier is taken from the pool.
/// </summary>
public class OnEnableActice : MonoBehaviour
{
    public GameObject[] barrier;

    private void OnEnable()
    {
        for (int i = 0; i < barrier.Length; i++)
        {
            barrier[i].SetActive(true);
        }
    }
}
