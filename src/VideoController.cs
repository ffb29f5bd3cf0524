/*
 * Plays the movie on this object's UITexture material and sends its soundtrack through the
 * attached AudioSource when sound is enabled. stopVideo halts both.
 */
using UnityEngine;

public class VideoController : MonoBehaviour {

	private MovieTexture movie;
	private AudioSource audio;

	void Start () {
		movie = GetComponent<UITexture>().material.mainTexture as MovieTexture;
		audio = GetComponent<AudioSource>();
		audio.clip = movie.audioClip;
		movie.Play();
		int sfxOnOff = PlayerPrefs.GetInt ("soundOnOff", 1);
		if(sfxOnOff == 1){
			float sfxVol = PlayerPrefs.GetFloat("musicVol", 0.6f);
			// The audio plays at half the saved music volume; the default 0.6 gives 0.3.
			audio.volume = sfxVol*0.5f;
			audio.Play();
		}
	}
	
	public void stopVideo(){
		movie.Stop ();
		audio.Stop ();
	}
}
