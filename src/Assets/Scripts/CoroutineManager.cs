/*
 * Runs coroutines on a component added lazily to GameManager's GameObject, keeping named ones in a
 * dictionary so that starting a name again stops its previous run. It also offers fire-and-forget
 * delays counted in frames or in seconds.
 */
using UnityEngine;
using System.Collections.Generic;

public class CoroutineManager: MonoBehaviour
{
    private static CoroutineManager m_Instance;
    public static CoroutineManager Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = GameManager.Instance.gameObject.AddComponent<CoroutineManager>();
            }
            return m_Instance;
        }
    }
    Dictionary<string, Coroutine> m_Coroutines = new Dictionary<string, Coroutine>();
    
    public  void AddCoroutine(string name, System.Collections.IEnumerator action)
    {
        // Stops any coroutine already under this name first, which also keeps Dictionary.Add from
        // throwing on a duplicate key.
        RemoveCoroutine(name);
        Coroutine coroutine = StartCoroutine(action);
        m_Coroutines.Add(name, coroutine);
    }
    public  void RemoveCoroutine(string name)
    {
        Coroutine coroutine;
        if (m_Coroutines.TryGetValue(name, out coroutine))
        {
            StopCoroutine(coroutine);
            m_Coroutines.Remove(name);
        }
    }
    #region DelayShow
    public void DelayStart(int Frame, System.Action Action)
    {
        this.StartCoroutine(Delay(Frame, Action));
    }

    public void DelayStart(float Time, System.Action Action)
    {
        this.StartCoroutine(Delay(Time, Action));
    }

    private System.Collections.IEnumerator Delay(int Frame, System.Action Action)
    {
        // A Frame of 0 or less runs Action at once inside StartCoroutine; Frame 3 runs it on the
        // third frame after.
        for (int i = 0; i < Frame; i++)
            yield return null;
        Action();
    }

    private System.Collections.IEnumerator Delay(float Time, System.Action Action)
    {
        // WaitForSeconds counts scaled time, so a timeScale of zero holds Action back.
        yield return new WaitForSeconds(Time);
        Action();
    }
    #endregion
}
