/*
 * Holds every game sound as an Inspector-assigned AudioSource and exposes them through a static
 * instance, so other scripts play a clip by reaching AudioManager.instance and its field directly.
 * Callers gate each play on the PlayerPrefs key "Sound" being 1, and since PlayerPrefs.GetInt
 * returns 0 for a missing key, sound stays off until that key is set. StopAll halts the music and
 * result tracks, and LogPrint reports which sources are playing.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour 
{
	/// <summary>
	/// Set in Awake; if more than one AudioManager wakes, the last one to run replaces the earlier
	/// reference.
	/// </summary>
	public static AudioManager instance;
	public AudioSource menubgSound;
	public AudioSource gamebgSound;
	public AudioSource levelFailSound;
	public AudioSource levelCompleteSound;
	public AudioSource bossGamebgSound;
	public AudioSource bat_hit;
	public AudioSource boss_pin_damage;
	public AudioSource boss_pin_death;
	public AudioSource button_click;
	public AudioSource canon_fire;
	public AudioSource canon_reload;
	public AudioSource explosion;
	public AudioSource glass_crack;
	public AudioSource grass_crack;
	public AudioSource ice_crack;
	public AudioSource rock_crack;
	public AudioSource light_flicker;
	public AudioSource pin_damage;
	public AudioSource pop_up;
	public AudioSource purchase;
    public AudioSource blackhole_launch;
    public AudioSource blackhole_hit;
    public AudioSource earthquake_launch;
    public AudioSource earthquake_hit;
    public AudioSource lightball_launch;
    public AudioSource lightball_hit;
    public AudioSource glowball_launch;
    public AudioSource glowball_hit;
	public AudioSource baseball_damage;
	public AudioSource switchSound;
	public AudioSource star_ranking;
	public AudioSource score_tally;
	public AudioSource poisonball_explosion;

	public AudioSource street_light_on;
	public AudioSource street_light_off;
	public AudioSource teleport;
	public AudioSource exit_pause_sound;
	public AudioSource page_change;
	public AudioSource tap_to_start;
	public AudioSource brick_spawn;
	public AudioSource swipe_3;
	public AudioSource swipe_4;

	void Awake()
	{
		instance = this;
	}

	/// <summary>
	/// Stops only the menu and game background tracks, the boss track and the fail and complete
	/// jingles; effect sources such as explosion keep playing. Each of these five fields must be
	/// assigned, since reading isPlaying on an unassigned source throws.
	/// </summary>
	public void StopAll()
	{
		if (menubgSound.isPlaying)
			menubgSound.Stop ();

		if (gamebgSound.isPlaying)
			gamebgSound.Stop ();

		if (levelFailSound.isPlaying)
			levelFailSound.Stop ();

		if (levelCompleteSound.isPlaying)
			levelCompleteSound.Stop ();

		if (bossGamebgSound.isPlaying)
			bossGamebgSound.Stop ();
	}

	/// <summary>
	/// Plays baseball_damage only when sound is on and the tag is exactly "NormalBall"; any other
	/// tag does nothing.
	/// </summary>
	public void PlayBallDamageSound(string tag)
	{
		if (PlayerPrefs.GetInt ("Sound") == 1)
		{
			if (tag == "NormalBall")
				baseball_damage.Play ();
		}
	}
	/// <summary>
	/// Writes one debug line per playing source, covering the music tracks and a subset of the
	/// effects; sources such as pin_damage or teleport are never checked here.
	/// </summary>
	public void LogPrint()
	{
		if (menubgSound.isPlaying)
			Debug.Log ("menubg playing");

		if (gamebgSound.isPlaying)
			Debug.Log ("gamebgSound playing");

		if (levelFailSound.isPlaying)
			Debug.Log ("levelFailSound playing");

		if (levelCompleteSound.isPlaying)
			Debug.Log ("levelCompleteSound playing");

		if (bossGamebgSound.isPlaying)
			Debug.Log ("bossGamebgSound playing");


		if (bat_hit.isPlaying)
			Debug.Log ("bat_hit playing");

		if (boss_pin_damage.isPlaying)
			Debug.Log ("boss_pin_damage playing");

		if (boss_pin_death.isPlaying)
			Debug.Log ("boss_pin_death playing");

		if (button_click.isPlaying)
			Debug.Log ("button_click playing");

		if (canon_fire.isPlaying)
			Debug.Log ("canon_fire playing");

		if (canon_reload.isPlaying)
			Debug.Log ("canon_reload playing");

		if (explosion.isPlaying)
			Debug.Log ("explosion playing");

		if (glass_crack.isPlaying)
			Debug.Log ("glass_crack playing");

		if (grass_crack.isPlaying)
			Debug.Log ("grass_crack playing");

		if (ice_crack.isPlaying)
			Debug.Log ("ice_crack playing");

		if (rock_crack.isPlaying)
			Debug.Log ("rock_crack playing");

		if (light_flicker.isPlaying)
			Debug.Log ("light_flicker playing");

		if (star_ranking.isPlaying)
			Debug.Log ("star_ranking playing");

		if (score_tally.isPlaying)
			Debug.Log ("score_tally playing");


	}
}
