/*
 * Holds client-side data for the session: the signed-in user's info, a head texture, photo and
 * people counts, a cache of image bytes keyed by ImageItem, and the audio list. All of it is
 * exposed as plain get/set properties with no checks.
 */
using UnityEngine;
using System.Collections.Generic;
using com.drarivel.medialist;

/**
 * UserCenter数据缓存得地方
 * 
 * 含歌曲列表，用户全局数据等
 * 
 * Singleton Pattern
 */
public class GameData : Manager<GameData> {

    private UserInfo myUserinfo;

    private int photonumber;

    public List<AudioItem> AudioList;

    public Login Auto = Login.No;

    public SharePlatform SH = SharePlatform.no;
    void Start () {
	
	}

	public UserInfo MyUserinfo {
		get {
			return myUserinfo;
		}
		set {
			myUserinfo = value;
		}
	}

	public int PhotoNumber {
		get {
			return photonumber;
		}
		set {
			photonumber = value;
		}
	}

	public int Totalpeople {
		get {
			return totalpeople;
		}
		set {
			totalpeople = value;
		}
	}

	/// <summary>
	/// Builds a new AudioItem with the given id and a fixed duration, artist and title. AudioList
	/// is not searched.
	/// </summary>
	public AudioItem GetAudioM(string id)
	{
		return new AudioItem(null){id=id,duration=180000L,artist="drarivel",title="default"};
	}
	private Dictionary<ImageItem,byte[]> imageDictionary=new Dictionary<ImageItem, byte[]>();

	private int totalpeople=10;
	public Dictionary<ImageItem, byte[]> ImageDictionary {
		get {
			return imageDictionary;
		}
		set {
			imageDictionary = value;
		}
	}

	private Texture headImage;
	public Texture HeadImage {
		get {
			return headImage;
		}
		set {
			headImage = value;
		}
	}
}
