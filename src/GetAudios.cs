/*
 * Drives background music through a KplayerCtrl player and gathers audio items from a MediaList
 * into the shared GameData audio list. Start seeds that list, hooks player state and the pause and
 * resume messages, then initialises the player, and MusicStart begins playback that restarts at
 * each end of stream. Update decodes pending image bytes into textures on the main thread and
 * polls the playback time.
 */
using UnityEngine;
using System.Collections.Generic;
using com.drarivel.medialist;
public class GetAudios : MonoBehaviour {
	public static GetAudios Instance;
    public MediaList srcList;
    public KplayerCtrl playerCtrl;
    private KplayerCtrl.PlayerState mState = KplayerCtrl.PlayerState.Uninited;
    List<AudioItem> mAudioList;
    Dictionary<AudioItem, Texture2D> mAudioTextureDic;
    /// <summary>
    /// Image bytes waiting to be decoded, filled by onAudioBinaryResult and emptied each frame by
    /// Update.
    /// </summary>
    Dictionary<AudioItem, byte[]> mAudiobyteDic;
    Dictionary<string, List<AudioItem>> mAudioBucketDic;
    /// <summary>
    /// Counts decoded images; Update compares it to mAudioMaxCont, and mAudioLoadOver keeps that
    /// final step to a single run.
    /// </summary>
    int mAudioIndexCont = 0;
    int mAudioMaxCont;
    bool mAudioLoadOver;
    private long mTime = 0;
    private int Audioindex;
    private List<AudioItem> mAudios;
    private Texture2D mTex;

    void Awake()
    {
		Instance = this;
    }

    void Start()
    {
        Manager<GameData>.Instance.AudioList = new List<AudioItem>();
        Manager<GameData>.Instance.AudioList.Add(Manager<GameData>.Instance.GetAudioM("a0001"));
        
        playerCtrl.mOnStateChangedListener += OnState;
        playerCtrl.init();
        // The projector pauses the background music while its film plays and resumes it after.
        Messenger.AddListener("PauseBGM", () => BGMController.PauseBGM(playerCtrl));
        Messenger.AddListener("PlayBGM", () => BGMController.ResumeBGM(playerCtrl));

		mAudioList = new List<AudioItem>();
		mAudioTextureDic = new Dictionary<AudioItem, Texture2D>();
		mAudiobyteDic = new Dictionary<AudioItem, byte[]>();
		mAudioBucketDic = new Dictionary<string, List<AudioItem>>();
        
    }

    public void MusicStart()
    {
        BGMController.StartBGM(playerCtrl);
        // Loop starts the music again at each end of stream, so the background track repeats.
        playerCtrl.mOnEOSListener += Loop;
    }

    void Loop()
    {
        BGMController.StartBGM(playerCtrl);
    }

    void Update()
    {
        if (mAudiobyteDic.Count > 0)
        {
            foreach (AudioItem ai in mAudiobyteDic.Keys)
            {
                if (!mAudioTextureDic.ContainsKey(ai) || mAudioTextureDic[ai] == null)
                {
                    // LoadImage replaces both size and contents, so 100x100 is only a placeholder
                    // and an existing texture is reused.
                    mAudioTextureDic[ai] = new Texture2D(100, 100);
                }
                mAudioIndexCont++;
                mAudioTextureDic[ai].LoadImage(mAudiobyteDic[ai]);
                SetAudioList(ai, mAudioTextureDic[ai]);
            }
            // Cleared after the loop rather than inside it, since removing keys while enumerating
            // them would throw.
            mAudiobyteDic.Clear();
        }
        if (mAudioIndexCont >= mAudioMaxCont && mAudioTextureDic.Count > 0 && !mAudioLoadOver)
        {
            mAudioLoadOver = true;
            SetAudioList(mAudioTextureDic);
        }
        

        if (playerCtrl != null && mState != KplayerCtrl.PlayerState.Uninited)
        {
            // Time is polled every frame once the player has reported a state, and GetPlayProgress
            // reads it.
            mTime = playerCtrl.getTime();
        }
      
        
    }
    void OnDestroy()
    {
        playerCtrl.mOnStateChangedListener -= OnState;
        playerCtrl.release();
    }

    public void GetAudio()
    {
        srcList.getAudioItemsAsync(null, null,onAudioItemsResult);
    }

    void onAudioItemsResult(object opaque, int err, AudioItem[] items)
    {
        lock (this) // the bucket results come back on several pool threads at once
        for (int i = 0; i < items.Length; i++ )
        {
            if (items[i].isBucket)
            {
                // A bucket is queried again with its own id, and its results return through this
                // same callback, so nested buckets are walked to any depth.
                srcList.getAudioItemsAsync(items[i].id, items[i].id,onAudioItemsResult);
                mAudioList.Add(items[i]);
            }
            else
            {
                // Items whose id is already in GameData's list are skipped, so repeated results
                // add no duplicates.
                AudioItem ai = Manager<GameData>.Instance.AudioList.Find(ite => {
                    return ite.id == items[i].id;
                });
                if (ai == null)
                {
                    Manager<GameData>.Instance.AudioList.Add(items[i]);
                }
            }
        }
    }


    void onAudioBinaryResult(AudioItem item, int err, byte[] data)
    {
        // An item with an empty uri only logs the error code, and its bytes are dropped.
        if (!string.IsNullOrEmpty(item.uri))
        {
            mAudiobyteDic[item] = data;
        }
        else
        {
            Debug.LogError("Error: onAudioBinaryResult errid" + err );
        }
    }

    void SetAudioList(Dictionary<AudioItem, Texture2D> tts)
    {
        List<AudioItem> temp = new List<AudioItem>(tts.Keys);
        // Newest mtime first.
        temp.Sort(delegate(AudioItem item1, AudioItem item2)
        {
            return item2.mtime.CompareTo(item1.mtime);
        });
    }
    void SetAudioList(AudioItem Audio, Texture2D tts)
    {
    }



    void OnState(KplayerCtrl.PlayerState state)
    {
        mState = state;
    }
    private AudioItem mAudioItem;
    //播放进度
    private float GetPlayProgress()
    {
        if (mAudioItem != null)
        {
            // For example, mTime 30000 against a duration of 60000 yields 0.5; with no item the
            // progress is 0.
            return (float)mTime / (float)mAudioItem.duration;
        }
        return 0;
    }

    bool paused = false;
    bool isPlayingBeforePause = false;
    void OnApplicationFocus(bool focusStatus)
    {
        paused = !focusStatus;

        if (paused)
        {
            // The playing state is captured when focus is lost, so regaining focus resumes only
            // music that was playing before.
            isPlayingBeforePause = playerCtrl.getState() == KplayerCtrl.PlayerState.Playing;
            if (isPlayingBeforePause)
            {
                BGMController.PauseBGM(playerCtrl);
            }
        }
        else
        {
            if (isPlayingBeforePause)
            {
                BGMController.ResumeBGM(playerCtrl);
            }
        }
        
        Debug.Log(playerCtrl.getState());
    }
}
public class SeletedAudio : MonoBehaviour
{
    public delegate void ClickAudio(AudioItem ai);
    public ClickAudio ClickDelegate;
    public AudioItem Item;
    void OnClick()
    {
       // ClickDelegate must be assigned before a click, or invoking it throws
       // NullReferenceException.
       ClickDelegate(Item);
    }
}
