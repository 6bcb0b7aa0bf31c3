/*
 * Collects image thumbnails from the device media list and keeps their bytes for later use. Start
 * waits one frame, then asks srcList for the top-level image items. onImageItemsResult sends a new
 * query for each bucket and requests thumbnails for plain items, filing them by bucket.
 * onImageBinaryResult stores each successful thumbnail in mbyteDic and also in the shared GameData
 * ImageDictionary. LoadImage turns a snapshot of such a byte dictionary into textures and drops
 * each consumed entry from mbyteDic.
 */
using UnityEngine;
using System.Collections;
using com.drarivel.medialist;
using System.Collections.Generic;

public class MediaListPlugin : MonoBehaviour {

	public com.drarivel.medialist.MediaList srcList;

	private List<ImageItem> mImageList;
	/// <summary>
	/// Holds one texture per item; onImageItemsResult skips items already present here, so a loaded
	/// item is not requested again.
	/// </summary>
	private Dictionary<ImageItem, Texture2D> mTextureDic;
	private Dictionary<ImageItem, byte[]> mbyteDic;//存储读取的信息，以便后续使用

	/// <summary>
	/// Maps a bucket id, which arrives as the opaque value of a nested query, to the plain items
	/// returned for that bucket.
	/// </summary>
	private Dictionary<string, List<ImageItem>> mImageBucketDic;

	private int mImageIndexCont = 0;
	private int mImageMaxCont = 0;
	private bool mImageLoadOver = false;
	int imgLoadCount = 0;

	private void OnEnable(){
		
		// Clears the shared GameData dictionary along with the local ones, so each enable starts
		// with no stored thumbnails.
		Manager<GameData>.Instance.ImageDictionary.Clear();
		mImageList = new List<ImageItem>();
		mTextureDic = new Dictionary<ImageItem, Texture2D>();
		mbyteDic = new Dictionary<ImageItem, byte[]>();
		mImageBucketDic = new Dictionary<string, List<ImageItem>>();
	
	}

	private void Start(){
		StartCoroutine (GetItem ());
	}

	private void Update(){
	}
		

	private bool ImageCoroutineOver = false;

	private int index = 0;
	Texture2D mTex;
	private IEnumerator LoadImage(Dictionary<ImageItem, byte[]> byteDic){
		// Iterates a copy because the loop removes entries from mbyteDic, which is the dictionary
		// likely passed in; removing from the collection being enumerated would throw.
		Dictionary<ImageItem, byte[]> bytes = new Dictionary<ImageItem, byte[]> (byteDic);
		yield return bytes.Count > 0;

		foreach(ImageItem item in bytes.Keys){
			// A texture is created only when none exists yet; Texture2D.LoadImage then resizes it
			// and sets its format from the encoded bytes.
			if(!mTextureDic.ContainsKey(item) || mTextureDic[item] == null){
				Texture2D tex =  new Texture2D(item.width, item.height, TextureFormat.Alpha8, false);
				mTextureDic[item] = tex;
				yield return tex;
			}
			mImageIndexCont++;
			// Yielding the bool result of LoadImage makes the coroutine decode one image per
			// frame.
			yield return mTextureDic[item].LoadImage(bytes[item]);

			index++;
			mbyteDic.Remove(item);//从列表中移除，防止重复读取
		}

		ImageCoroutineOver = false;
	}

	private IEnumerator GetItem(){
		yield return new WaitForEndOfFrame();
		// A null opaque and a null id ask for the top level, and replies to this call are not
		// filed under any bucket.
		srcList.getImageItemsAsync(null, null, onImageItemsResult);
	}

	private void onImageItemsResult(object opaque, int err, ImageItem[] items)
	{
		lock (this) // the bucket results come back on several pool threads at once
		for (int i = 0; i < items.Length; i++) {
			if (items[i].isBucket) {
				// The bucket id is passed as both the opaque value and the query id, so the nested
				// reply comes back tagged with it and its items go into mImageBucketDic under that
				// key.
				srcList.getImageItemsAsync (items [i].id, items [i].id, onImageItemsResult);
				mImageList.Add (items [i]);
			} else if (!mTextureDic.ContainsKey (items [i])) {
				items [i].getThumbnailAsync (onImageBinaryResult);
				// Items from the top-level query still get thumbnails, but they are not placed in
				// any bucket list.
				if (opaque != null) {
					string bucketDir = (string)opaque;
					if (!mImageBucketDic.ContainsKey (bucketDir)) {
						mImageBucketDic [bucketDir] = new List<ImageItem> ();
					}
					mImageBucketDic [bucketDir].Add (items [i]);
				}
			}
		}
	}

	private void onImageBinaryResult(ImageItem item, int err, byte[] data)
	{
		lock (this) // the thumbnails come back on several pool threads at once
		if (err == 0) {

			// A later reply for the same item overwrites the earlier bytes here.
			mbyteDic[item] = data;
			Debug.LogError("reach to end");

			imgLoadCount++;
			// The shared dictionary keeps only the first bytes received for each item.
			if(!Manager<GameData>.Instance.ImageDictionary.ContainsKey(item)){
				Manager<GameData>.Instance.ImageDictionary[item] = data;
			}

		} else {
			Debug.LogError("Error: onImageBinaryResult errid" + err);
		}
	}

	private void SetImageList(Dictionary<ImageItem, Texture2D> tts)
	{
		
	}

	private void SetImageList(ImageItem item, Texture2D tts)
	{

	}

}
