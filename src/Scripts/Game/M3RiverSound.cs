/*
 * Switches a looping river sound on and off through the shared effect AudioSource. Stopping turns
 * looping off and plays the button sound through the same call, which replaces the river clip.
 */
using UnityEngine;
using UnityEngine.UI;

public class M3RiverSound : MonoBehaviour
{
	public void PlayRiverMusic()
	{
		SoundManager.Instance.m_ASEffect.loop = true;
		SoundManager.Instance.PlayLoopEffect(SoundName.river);
	}

	public void StopRiverMusic()
	{
		SoundManager.Instance.m_ASEffect.loop = false;
		SoundManager.Instance.PlayLoopEffect(SoundName.button);
	}
}
