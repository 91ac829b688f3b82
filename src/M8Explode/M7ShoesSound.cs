/*
 * Loops the jump sound while this object is active, then switches looping off and plays the button
 * sound when it's disabled.
 */
using UnityEngine;

public class M7ShoesSound : MonoBehaviour
{
    private void OnEnable()
    {
        SoundManager.Instance.m_ASEffect.loop = true;
        SoundManager.Instance.PlayLoopEffect(SoundName.jump);
    }

    private void OnDisable()
    {
        SoundManager.Instance.m_ASEffect.loop = false;
        SoundManager.Instance.PlayLoopEffect(SoundName.button);
    }
}
