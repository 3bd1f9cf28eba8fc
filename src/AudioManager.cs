/*
 * Keeps one persistent music player and exposes its AudioSource through static fields, so ad and
 * hint code can pause the music or play effects without holding a reference. Start plays the main
 * track. ChangeBGM swaps the clip by name, and SoundSE plays a one-shot effect from
 * Resources/Sound unless the static pause flag is set.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour {

  public static AudioManager instance;
  public static AudioSource audioSource;
  public static bool pause;
  public AudioClip BGM;
  public AudioClip BGM_no;
  public AudioClip BGM_typing;
  public AudioClip BGM_st25;
  public AudioClip BGM_end;

  private AudioClip SE;

  private void Awake()
  {
    if(instance != null){
      Destroy(this.gameObject);
      return;
    }else if(instance == null){
      instance = this;
    }

    DontDestroyOnLoad(this.gameObject);

    // A duplicate that is about to be destroyed returns above, so the static source stays the
    // first instance's AudioSource.
    audioSource = this.gameObject.GetComponent<AudioSource>();
  }

  private void Start()
  {
    audioSource.clip = BGM;
    audioSource.Play();
  }

  /// <summary>
  /// A name that matches no branch leaves the current clip playing.
  /// </summary>
  public void ChangeBGM(string BGMname){
    if(BGMname == "no"){
      audioSource.clip =BGM_no;
      audioSource.Play();
    }else if(BGMname == "typing"){
      audioSource.clip =BGM_typing;
      audioSource.Play();
    }else if(BGMname == "st25"){
      audioSource.clip =BGM_st25;
      audioSource.Play();
    }else if(BGMname == "normal"){
      audioSource.clip =BGM;
      audioSource.Play();
    }else if(BGMname == "end"){
      audioSource.clip =BGM_end;
      audioSource.Play();
    }
  }

  public void SoundSE(string soundName){
    if(AudioManager.pause  == false){
      // The clip is loaded by path on each call. For example, "s_OK" loads Resources/Sound/s_OK.
      SE = Resources.Load<AudioClip>("Sound/"+soundName);
      audioSource.PlayOneShot(SE);
    }
  }
}
