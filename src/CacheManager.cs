/*
 * Keeps player settings in Unity's PlayerPrefs behind a singleton manager. Each setter writes and
 * saves at once, and each getter returns a default (an empty string, or true for Music) when its
 * key is absent.
 */
using UnityEngine;

public class CacheManager : Manager<CacheManager>
{
    
    /// <summary>
    /// These strings are the PlayerPrefs keys, so renaming one orphans any value already saved
    /// under the old key.
    /// </summary>
    string PlayerName = "PlayerName";
    string MUSIC = "Music";
    string Head = "Head";
    string ChangeMusic = "ChangeMusic";
    string LotteryOut = "LotteryOut";
    /// <summary>
    /// 保存数据
    /// </summary>
    public string PLAYERNAME
    {
        get
        {
            return PlayerPrefs.HasKey(PlayerName) ? PlayerPrefs.GetString(PlayerName) : string.Empty;
        }
        set
        {
            PlayerPrefs.SetString(PlayerName, value);
            // Save flushes to disk right away, so the value survives a crash or forced quit before
            // Unity's own save on exit.
            PlayerPrefs.Save();
        }
    }

    public bool Music
    {
        get
        {

            // Music defaults to on when it was never set, and any stored integer other than 1,
            // such as 0, reads as off.
            return PlayerPrefs.HasKey(MUSIC) ? PlayerPrefs.GetInt(MUSIC) == 1 : true;
        }
        set
        {
            PlayerPrefs.SetInt(MUSIC, value ? 1 : 0);
            PlayerPrefs.Save();
        }
    }

    public string HEAD
    {
        get
        {
            return PlayerPrefs.HasKey(Head) ? PlayerPrefs.GetString(Head) : string.Empty;
        }
        set
        {
            PlayerPrefs.SetString(Head, value);
            PlayerPrefs.Save();
        }
    }

    public string CHMusic
    {
        get
        {
            return PlayerPrefs.HasKey(ChangeMusic) ? PlayerPrefs.GetString(ChangeMusic) : string.Empty;
        }
        set
        {
            PlayerPrefs.SetString(ChangeMusic, value);
            PlayerPrefs.Save();
        }
    }

    public string LotteryOuts
    {
        get
        {
            return PlayerPrefs.HasKey(LotteryOut) ? PlayerPrefs.GetString(LotteryOut) : string.Empty;
        }
        set
        {
            PlayerPrefs.SetString(LotteryOut, value);
            PlayerPrefs.Save();
        }
    }
   


}
