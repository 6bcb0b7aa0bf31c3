/*
 * Keeps the background-music track and an on/off flag in PlayerPrefs, and drives a KplayerCtrl
 * from them. SetBGMURI records a track's metadata. StartBGM fills in any missing URI or flag, then
 * reloads the stored URI into the player. Disable and Enable flip the flag and the player
 * together. Pause and Resume only act while the flag is on, so they never bring back music the
 * user turned off.
 */
using UnityEngine;

public static class BGMController {

    public static readonly string DefaultURI = "Hut.mp3";

    public static void SetDefaultBGM() {
        SetBGMURI(DefaultURI, "a0001", 180000, "drarivel", "default");
    }

    public static void SetBGMURI(string uri, string id, int duration, string singer, string title) {
        PlayerPrefs.SetString("AudioURI", uri);
        PlayerPrefs.SetString("AudioId", id);
        PlayerPrefs.SetInt("AudioDuration", duration);
        PlayerPrefs.SetString("Singer", singer);
        PlayerPrefs.SetString("Title", title);
        // Save writes the keys to disk at once instead of waiting for a normal quit.
        PlayerPrefs.Save();
    }

	/// <summary>
	/// På¬±³¾°ÒôÀÖ¡£
	/// </summary>
	public static void StartBGM(KplayerCtrl player){
        // Only AudioURI gets a default here; the other metadata keys stay unset until SetBGMURI
        // runs.
        if (!PlayerPrefs.HasKey("AudioURI")) {
            PlayerPrefs.SetString("AudioURI", DefaultURI);
            PlayerPrefs.Save();
        }
        if (!PlayerPrefs.HasKey("AudioOn")) {
            PlayerPrefs.SetInt("AudioOn", 1);
            PlayerPrefs.Save();
        }
		// The player is closed and given the stored URI even when music is off, so a later
		// EnableBGM can start it.
		player.close();
        player.setUri(PlayerPrefs.GetString("AudioURI"));
		if (PlayerPrefs.GetInt("AudioOn") == 1) {
			player.start();
		}
	}

	/// <summary>
	/// ½ûÓÃ±³¾°ÒôÀÖ²¥·Å¡£
	/// </summary>
	public static void DisableBGM(KplayerCtrl player){
		PlayerPrefs.SetInt("AudioOn", 0);
		PlayerPrefs.Save();
		player.setPause(true);
	}

	/// <summary>
	/// Æô¶¯±³¾°ÒôÀÖ²¥·Å¡£
	/// </summary>
	public static void EnableBGM(KplayerCtrl player, long time){
		PlayerPrefs.SetInt("AudioOn", 1);
		PlayerPrefs.Save();
		// Only a paused player seeks to time; any other state calls start() and ignores time.
		if (player.getState() == KplayerCtrl.PlayerState.Paused) {
			player.setPause (false);
			player.setTime (time);
		} else {
			player.start();
		}
	}

	/// <summary>
	/// ÔÝÍ£±³¾°ÒôÀÖ²¥·Å¡£
	/// </summary>
	public static void PauseBGM(KplayerCtrl player){
		// GetInt returns 0 for a missing key, so before StartBGM has run this does nothing.
		if (PlayerPrefs.GetInt("AudioOn") == 1) {
			player.setPause(true);
		}
	}

	/// <summary>
	/// »Ö¸´±³¾°ÒôÀÖ²¥·Å¡£
	/// </summary>
	public static void ResumeBGM(KplayerCtrl player){
		if (PlayerPrefs.GetInt ("AudioOn") == 1) {
			player.setPause(false);
		}
	}
}
