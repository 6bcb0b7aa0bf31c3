/*
 * Unity front end for a platform media backend. getInstance creates that backend lazily. Each
 * get*ItemsAsync call takes a new call id, records the media type, delegate and opaque value in
 * m_callDic, then asks the backend for items. The backend's JSON reply reaches onJsonResult, which
 * finds the record, parses and sorts the items for that type, invokes the caller's delegate and
 * removes the record. Native messages enter through _callback, which extracts the callid and
 * forwards the raw data to the backend. Start must run before any request, because it creates
 * m_callDic.
 */
using UnityEngine;
using System.Collections;
using com.drarivel.medialist;
using System.Collections.Generic;
using System;

namespace com.drarivel.medialist
{
	public class MediaList : MonoBehaviour {

		/// <summary>
		/// onResult is stored as object and cast back to the delegate type matching the stored
		/// media type in onJsonResult.
		/// </summary>
		private struct ResultInfo{
			public MediaType type;
			public object onResult;
			public object opaque;
		}

		
		/// <summary>
		/// Newest first when both entries carry a date, then undated ones in title order.
		/// </summary>
		private class ImageItemCompare : IComparer
		{
			public int Compare(object x, object y)
			{
				Hashtable xtable = (Hashtable)x;
				Hashtable ytable = (Hashtable)y; 
				if (xtable.ContainsKey("date") && ytable.ContainsKey("date")) {
					long xdate = (long)(double)xtable ["date"];
					long ydate = (long)(double)ytable ["date"];
					// Decoded JSON numbers are doubles, so dates are cast through double. Example:
					// an x date of 100 and a y date of 200 give n = 100, so Compare returns 1 and
					// x sorts after the newer y.
					long n = ydate - xdate;
					if (n > 0)
						return 1;
					else if (n < 0)
						return -1;
					else
						return 0;
				} else if (xtable.ContainsKey("date") != ytable.ContainsKey("date")) {
					// Dated entries come before undated ones, so mixed lists still sort consistently.
					return xtable.ContainsKey("date") ? -1 : 1;
				} else {
					// Only used when neither side has a date.
					return string.Compare((string)xtable ["title"], (string)ytable ["title"]);
				}
			}
		}

		private class VideoItemCompare : IComparer
		{
			public int Compare(object x, object y)
			{
				Hashtable xtable = (Hashtable)x;
				Hashtable ytable = (Hashtable)y; 
				// string.Compare without options uses the current culture, so title order can vary
				// with the device locale.
				return string.Compare((string)xtable ["title"], (string)ytable ["title"]);
			}
		}

		private class AudioItemCompare : IComparer
		{
			public int Compare(object x, object y)
			{
				Hashtable xtable = (Hashtable)x;
				Hashtable ytable = (Hashtable)y; 
				return string.Compare((string)xtable ["title"], (string)ytable ["title"]);
			}
		}

		private AMediaList m_mediaList;
		private Dictionary<int, ResultInfo> m_callDic;

		private AMediaList getInstance()
		{
			if (m_mediaList == null) {
				// Only the Android backend is created here, whatever the platform; the instance is
				// reused afterwards.
				m_mediaList = new AndroidMediaList ();
			}
			return m_mediaList;
		}

		private void Start()
		{
			Debug.Log ("MediaList Start");
			// addInfoDict and onJsonResult lock on this dictionary, so it must exist before the
			// first request.
			m_callDic = new Dictionary<int, ResultInfo> ();
			getInstance().forceUpdate ();
		}

		private void _callback(string data)
		{
			// callid stays -1 when the data is empty, fails to decode or has no callid key; the
			// data is still forwarded, and the backend decides what to do with it.
			int callid = -1;
			if (!string.IsNullOrEmpty (data)) {
				Hashtable ht = (Hashtable)MiniJSON.jsonDecode (data);
				if (MiniJSON.lastDecodeSuccessful () && ht != null) {
					// MiniJSON returns numbers as doubles, hence the double cast before int.
					if (ht.ContainsKey ("callid"))
						callid = (int)(double)ht ["callid"];
				}
			}

			// Uses the field directly instead of getInstance, so it relies on Start having already
			// created the backend.
			m_mediaList.onActionCallback (callid, data);
		}

		public void setObjectName(string name)
		{
			// Tells the backend which GameObject, and which method ("_callback"), native replies
			// should be sent to.
			getInstance().setCallbackObjectName (name, "_callback");
		}

		public void getImageItemsAsync(object opaque, string id, OnImageItemsResult onResult)
		{
			// The record is added before the backend is asked, so a reply that arrives at once
			// still finds its ResultInfo.
			int callid = CallID.get ();
			ResultInfo result;
			result.type = MediaType.Image;
			result.onResult = onResult;
			result.opaque = opaque;
			addInfoDict (callid, result);

			getInstance ().getItemsAsync (callid, MediaType.Image, id, onJsonResult);
		}

		public void getVideoItemsAsync(object opaque, string id, OnVideoItemsResult onResult)
		{
			int callid = CallID.get ();
			ResultInfo result;
			result.type = MediaType.Video;
			result.onResult = onResult;
			result.opaque = opaque;
			addInfoDict (callid, result);

			getInstance ().getItemsAsync (callid, MediaType.Video, id, onJsonResult);
		}

		public void getAudioItemsAsync(object opaque, string id, OnAudioItemsResult onResult)
		{
			int callid = CallID.get ();
			ResultInfo result;
			result.type = MediaType.Audio;
			result.onResult = onResult;
			result.opaque = opaque;
			addInfoDict (callid, result);

			getInstance ().getItemsAsync (callid, MediaType.Audio, id, onJsonResult);
		}

		private void onJsonResult(int callid, string data)
		{
			Debug.Log (string.Format ("onJsonResult: callid={0}", callid));
			ResultInfo result;
			bool found;
			// The lock covers only the lookup; the caller's delegate runs outside it.
			lock (((ICollection)m_callDic).SyncRoot) {
				found = m_callDic.TryGetValue (callid, out result);
			}
			if (found) {
				// err stays -1 when the type matches none of the branches.
				int err = -1;
				if (result.type == MediaType.Image) {
					OnImageItemsResult onResult = (OnImageItemsResult)result.onResult;
					ImageItem[] items;
					err = jsonToImgItems (data, out items);
					onResult (result.opaque, err, items);
				} else if (result.type == MediaType.Video) {
					OnVideoItemsResult onResult = (OnVideoItemsResult)result.onResult;
					VideoItem[] items;
					err = jsonToVideoItems (data, out items);
					onResult (result.opaque, err, items);
				}
				if (result.type == MediaType.Audio) {
					OnAudioItemsResult onResult = (OnAudioItemsResult)result.onResult;
					AudioItem[] items;
					err = jsonToAudioItems (data, out items);
					onResult (result.opaque, err, items);
				}
				// The record is removed only after the delegate returns; a second reply with the
				// same id then goes to the error branch.
				removeInfoDict (callid);
			} else {
				Debug.LogError ("Failed to get ResultInfo from callid");
			}
		}

		private int jsonToImgItems(string data, out ImageItem[] items)
		{
			int err = -1;
			items = null;
			// An empty reply yields err -1 and a null items array, and that null array is passed
			// to the caller's delegate.
			if (string.IsNullOrEmpty (data)) {
				return err;
			}

			Hashtable ht = (Hashtable)MiniJSON.jsonDecode (data);
			if (MiniJSON.lastDecodeSuccessful () && ht != null) {
				// err is whatever the reply reports; the items are parsed whatever its value.
				err = (int)(double)ht ["err"];
				ArrayList itemlist = (ArrayList)ht ["items"];
				ImageItemCompare comp = new ImageItemCompare ();
				// Sorting happens on the raw tables, so the delivered array follows
				// ImageItemCompare order: dated items newest first, then undated items by title.
				itemlist.Sort (comp);
				Hashtable[] ary = (Hashtable[])itemlist.ToArray (typeof(Hashtable));
				int len = ary.Length;
				items = new ImageItem[len];
				for (int i = 0; i < len; i++) {
					Hashtable table = ary [i];
					// Each item keeps a reference to the backend, which lets it request its own
					// thumbnail later.
					ImageItem item = new ImageItem (m_mediaList);
					item.id = (string)table ["id"];
					item.isBucket = (bool)table ["isBucket"];
					item.title = (string)table ["title"];
					// Optional fields missing from the JSON keep their default values.
					if (table.ContainsKey ("width"))
						item.width = (int)(double)table ["width"];
					if (table.ContainsKey ("height"))
						item.height = (int)(double)table ["height"];
					if (table.ContainsKey ("date"))
						item.date = (long)(double)table ["date"];
					if (table.ContainsKey ("size"))
						item.size = (long)(double)table ["size"];
					if (table.ContainsKey ("mtime"))
						item.mtime = (long)(double)table ["mtime"];
					if (table.ContainsKey ("imgid"))
						item.imgid = (string)table ["imgid"];
					if (table.ContainsKey ("uri"))
						item.uri = (string)table ["uri"];
					items [i] = item;
				}
			} else {
				// On a decode failure err stays -1, items stays null, and the caller still
				// receives the result.
				Debug.LogError ("Failed to Decode json string");
			}

			return err;
		}

		/// <summary>
		/// Works like jsonToImgItems but sorts by title only and logs nothing when decoding fails.
		/// </summary>
		private int jsonToVideoItems(string data, out VideoItem[] items)
		{
			int err = -1;
			items = null;
			if (string.IsNullOrEmpty (data)) {
				return err;
			}

			Hashtable ht = (Hashtable)MiniJSON.jsonDecode (data);
			if (MiniJSON.lastDecodeSuccessful () && ht != null) {
				err = (int)(double)ht ["err"];
				ArrayList itemlist = (ArrayList)ht ["items"];
				VideoItemCompare comp = new VideoItemCompare ();
				itemlist.Sort (comp);
				Hashtable[] ary = (Hashtable[])itemlist.ToArray (typeof(Hashtable));
				int len = ary.Length;
				items = new VideoItem[len];
				for (int i = 0; i < len; i++) {
					Hashtable table = ary [i];
					VideoItem item = new VideoItem (m_mediaList);
					item.id = (string)table ["id"];
					item.isBucket = (bool)table ["isBucket"];
					item.title = (string)table ["title"];
					if (table.ContainsKey ("width"))
						item.width = (int)(double)table ["width"];
					if (table.ContainsKey ("height"))
						item.height = (int)(double)table ["height"];
					if (table.ContainsKey ("dar"))
						item.dar = (float)(double)table ["dar"];
					if (table.ContainsKey ("duration"))
						item.duration = (long)(double)table ["duration"];
					if (table.ContainsKey ("date"))
						item.date = (long)(double)table ["date"];
					if (table.ContainsKey ("size"))
						item.size = (long)(double)table ["size"];
					if (table.ContainsKey ("mtime"))
						item.mtime = (long)(double)table ["mtime"];
					if (table.ContainsKey ("uri"))
						item.uri = (string)table ["uri"];
					items [i] = item;
				}
			}
			return err;
		}

		/// <summary>
		/// Works like jsonToVideoItems, with the audio-specific fields artist, album, genre and
		/// artworkuri.
		/// </summary>
		private int jsonToAudioItems(string data, out AudioItem[] items)
		{
			int err = -1;
			items = null;
			if (string.IsNullOrEmpty (data)) {
				return err;
			}

			Hashtable ht = (Hashtable)MiniJSON.jsonDecode (data);
			if (MiniJSON.lastDecodeSuccessful () && ht != null) {
				err = (int)(double)ht ["err"];
				ArrayList itemlist = (ArrayList)ht ["items"];
				AudioItemCompare comp = new AudioItemCompare ();
				itemlist.Sort (comp);
				Hashtable[] ary = (Hashtable[])itemlist.ToArray (typeof(Hashtable));
				int len = ary.Length;
				items = new AudioItem[len];
				for (int i = 0; i < len; i++) {
					Hashtable table = ary [i];
					AudioItem item = new AudioItem (m_mediaList);
					item.id = (string)table ["id"];
					item.isBucket = (bool)table ["isBucket"];
					item.title = (string)table ["title"];
					if (table.ContainsKey ("artist"))
						item.artist = (string)table ["artist"];
					if (table.ContainsKey ("album"))
						item.album = (string)table ["album"];
					if (table.ContainsKey ("genre"))
						item.genre = (string)table ["genre"];
					if (table.ContainsKey ("duration"))
						item.duration = (long)(double)table ["duration"];
					if (table.ContainsKey ("date"))
						item.date = (long)(double)table ["date"];
					if (table.ContainsKey ("size"))
						item.size = (long)(double)table ["size"];
					if (table.ContainsKey ("mtime"))
						item.mtime = (long)(double)table ["mtime"];
					if (table.ContainsKey ("uri"))
						item.uri = (string)table ["uri"];
					if (table.ContainsKey ("artworkuri"))
						item.artworkuri = (string)table ["artworkuri"];
					items [i] = item;
				}
			}
			return err;
		}

		private void addInfoDict(int callid, ResultInfo info)
		{
			// Add throws if the callid is already present; CallID ids increase, so this happens
			// only if the counter wraps around.
			lock (((ICollection)m_callDic).SyncRoot) {
				m_callDic.Add (callid, info);
			}
		}

		private void removeInfoDict(int callid)
		{
			lock (((ICollection)m_callDic).SyncRoot) {
				m_callDic.Remove (callid);
			}
		}
	}
}
