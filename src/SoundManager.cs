/*
 * Plays the effect at an index unless the saved sound setting is off.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour {

	public AudioSource[] Sounds;                            //Sound effects by index

	public void PlaySound(int index)
	{
		if (!Constant.GetSoundStatus ()) {
			Sounds [index].Play ();
		}
	}
}
