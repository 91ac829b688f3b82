/*
 * Adds each frame's Time.deltaTime to m_timer; overrides must call base.Update to keep counting.
 */
using UnityEngine;
public class ChacaterBase : MonoBehaviour {
	public ChacaterName m_ChacaterName;
   protected float m_timer;
    protected virtual void Update() {
            m_timer += Time.deltaTime;
    }
}
