/*
 * When the fence tween finishes, it runs the base completion, then the inspector event, then
 * starts the board's blink.
 */
using UnityEngine;
using UnityEngine.Events;
public class BreakM1FenceOperAnim : OperationAnim
{
    public UnityEvent m_Event = new UnityEvent();

    public override void CompleteTween()
    {
        base.CompleteTween();
        m_Event.Invoke();
        GameObject.Find("BtnBorad").GetComponent<M1BgBlink>().PlayBlink();

    }
}
