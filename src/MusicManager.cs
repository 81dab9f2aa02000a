/*
 * Persistent singleton that owns three background-music sources: menu, gameplay and game over. It
 * records the chosen track in currentBGM even while muted, so muteSound stops that track and
 * unMuteSound plays it again. Any source field left unassigned is looked up by object name the
 * first time a method needs it.
 */
using UnityEngine;

public class MusicManager : MonoBehaviour {

	/// <summary>
	/// Shared instance. It is set by the first Awake, or lazily by the instance getter if accessed
	/// earlier.
	/// </summary>
	private static MusicManager _instance;
	
	public AudioSource BGMmenu;
	public AudioSource BGMPlay;
	public AudioSource BGMLose;
	public bool isMute;

	private AudioSource currentBGM;

	public static  MusicManager instance{
		
		get{
			if(_instance == null){
				_instance = GameObject.FindObjectOfType<MusicManager>();
				DontDestroyOnLoad(_instance.gameObject);
			}else{
				
				return _instance;

			}
			
			return _instance;
		}
		
	}

	void start () {
	
	}

	void Awake(){

		// The first manager survives scene loads. Any later copy destroys its own GameObject, so
		// reloading a scene does not create a second manager.
		if(_instance == null){
			_instance = this;
			DontDestroyOnLoad(this);

		}else{

			if(this != _instance){
				Destroy(this.gameObject);
			}
		}

	}

	public void unMuteSound () {
		isMute = false;
		// Plays whichever track was last requested, including one chosen while muted.
		if(currentBGM != null){
			currentBGM.Play();
		}
	}
	
	public void muteSound(){
		isMute = true;
		initSound();
		if(currentBGM != null){
			currentBGM.Stop();
		}
	}

	/// <summary>
	/// Fills only the fields that are still null, finding the objects named BGMMenu, BGMGamePlay
	/// and BGMGameOver.
	/// </summary>
	void initSound(){
		
		if(BGMmenu == null){

			BGMmenu = GameObject.Find("BGMMenu").GetComponent<AudioSource>();

		}
		
		if(BGMPlay == null){
			
			BGMPlay =  GameObject.Find("BGMGamePlay").GetComponent<AudioSource>();
			
		}
		
		if(BGMLose == null){
			
			BGMLose =  GameObject.Find("BGMGameOver").GetComponent<AudioSource>();
		}

	}
	
	public void stopAllBGM(){
		initSound();
		BGMmenu.Stop();
		BGMPlay.Stop();
		BGMLose.Stop();
		currentBGM = null;
	}
	
	public void PlayBGMMenu(){

		initSound();

		// Recorded before the mute check so that unMuteSound later resumes the right track.
		currentBGM = BGMmenu;
		if(BGMmenu != null && !isMute){
			BGMmenu.Play();
			BGMPlay.Stop();
			BGMLose.Stop();
		}

	}

	public void PlayBGMGamePlay(){
		
		initSound();
		
		currentBGM = BGMPlay;
		if(BGMPlay != null && !isMute){
			BGMmenu.Stop();
			BGMLose.Stop();
			BGMPlay.Play();
		}

		// The start sound effect is looked up by name on every call and is skipped while muted.
		AudioSource SFXGameStart =  GameObject.Find("SFXGameStart").GetComponent<AudioSource>();

		if(SFXGameStart != null && !isMute){
			SFXGameStart.Play();
		}

	}

	public void PlayBGMGameOver(){
		
		initSound();
		
		currentBGM = BGMLose;
		if(BGMLose != null && !isMute){
			// Only the gameplay track is stopped here; the menu track is left as it is.
			BGMPlay.Stop();
			BGMLose.Play();
		}
		
	}
}
