/*
 * Plays the game's sounds through one shared instance: Awake stores itself in the static Manager
 * and adds its own AudioSource for effects, so the static Play helpers need that Awake to have
 * run. Effects play as one-shots at GameData.OptionSoundVolume; music replaces the clip on the
 * main camera's AudioSource, sets GameData.OptionMusicVolume and restarts from the start.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour
{
	public static AudioManager Manager;

	// Effects
	public AudioClip DoorsSmashOpen;
	public AudioClip GranCackle;
	public AudioClip MetalSmash;
	public AudioClip BlimpSmash;
	public AudioClip ClothesLineSmash;
	public AudioClip GranSlide;
	public AudioClip GranTripSplat;
	public AudioClip Splat;
	public AudioClip MoneyChing;
	public AudioClip Powerup;
	public AudioClip Jump;
	public AudioClip MaleDeath;
	public AudioClip FemaleDeath;

	// Menus
	public AudioClip MenuForward;
	public AudioClip MenuBack;
	public AudioClip ShopUpgrade;
	public AudioClip MenuBongoTry;
	public AudioClip MenuMultiplierPower;
	public AudioClip Sparkle;
	public AudioClip Stamp;

	// Music, played on the main camera's source (the one the Options sliders set)
	public AudioClip MainMusic;
	public AudioClip AmbientStreet;

	private AudioSource m_EffectSource;

	void Awake()
	{
		Manager = this;
		m_EffectSource = gameObject.AddComponent<AudioSource>();
	}

	public void PlaySound(AudioClip clip)
	{
		// One-shots on the same source can overlap; the volume is read per call, so a later slider
		// change affects only later sounds.
		m_EffectSource.PlayOneShot(clip, GameData.OptionSoundVolume);
	}

	private void PlayMusic(AudioClip clip)
	{
		// Needs Camera.main to carry an AudioSource; volume is copied when the music starts.
		AudioSource source = Camera.main.audio;
		source.clip = clip;
		source.volume = GameData.OptionMusicVolume;
		source.Play();
	}

	public static void PlayJump() { Manager.PlaySound(Manager.Jump); }
	public static void PlayMaleDeath() { Manager.PlaySound(Manager.MaleDeath); }
	public static void PlayFemaleDeath() { Manager.PlaySound(Manager.FemaleDeath); }
	public static void PlayMenuForward() { Manager.PlaySound(Manager.MenuForward); }
	public static void PlayMenuBack() { Manager.PlaySound(Manager.MenuBack); }
	public static void PlayShopUpgrade() { Manager.PlaySound(Manager.ShopUpgrade); }
	public static void PlayMainMusic() { Manager.PlayMusic(Manager.MainMusic); }
	public static void PlayAmbientStreet() { Manager.PlayMusic(Manager.AmbientStreet); }
}
