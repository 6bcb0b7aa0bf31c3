/*
 * Media backend that calls into native iOS code through the __Internal imports. Each request
 * stores a StructCallBack under its call id in eventTable and then sends a native request. When
 * the native side replies through onActionCallback, the stored entry decides what happens. A list
 * request's JSON goes to an OnJsonResult; for a binary request, the bytes are fetched
 * synchronously from native code and passed to an OnBinaryResult. Each entry is removed once it
 * has been handled.
 */
using System;
using UnityEngine;
using System.Runtime.InteropServices;
using System.Collections.Generic;

namespace com.drarivel.medialist{
	public class iOSMediaList: AMediaList {
		/// <summary>
		/// isCallback marks a JSON list request; otherwise isOriginalImage chooses between the full
		/// photo and a thumbnail or artwork, and type chooses which of the latter two.
		/// </summary>
		public struct StructCallBack {
			public object delegate_value;
			public bool isCallback;
			public bool isOriginalImage;
			public string id;
			public MediaType type;
		}
		[DllImport ("__Internal")]
		static extern void Call_SendMessageParams(string gameObject, string gameMethod); 

		[DllImport ("__Internal")]
		static extern void Call_RequestMediaAssets(int callId, int mediaKind);

		[DllImport ("__Internal")]
		static extern void Call_RequestOriginalPhotoWithPhotoIdentifier(int callId, string photoID);

		[DllImport ("__Internal")]
		static extern int Call_OriginalPhotoWithPhotoIdentifier(string photoID, out IntPtr photo);

		[DllImport ("__Internal")]
		static extern void Call_RequestThumbnailImageWithPhotoIdentifier(int callId, string photoID);

		[DllImport ("__Internal")]
		static extern int Call_ThumbnailImageWithPhotoIdentifier(string photoID, out IntPtr thumbnail);
	
		[DllImport ("__Internal")]
		static extern void Call_RequestAudioArtworkWithAudioIdentifier(int callId, string audioId);

		[DllImport ("__Internal")]
		static extern int Call_AudioArtworkWithAudioIdentifier(string audioID, out IntPtr artwork);
		public Dictionary<int, StructCallBack> eventTable = new Dictionary<int, StructCallBack>();

		byte[] managedData;
		public override void onActionCallback (int callid, string data) {

			// The indexer throws KeyNotFoundException for an unknown id, including the -1 that
			// MediaList._callback sends when a reply has no callid.
			StructCallBack cb = eventTable[callid];
			bool isCallback = cb.isCallback;
			if (isCallback) {
				OnJsonResult func = (OnJsonResult)cb.delegate_value;
				func(callid, data);
			} else {
				string id = cb.id;
				IntPtr nativeData;
				int length;
				if (cb.isOriginalImage) {
					length = Call_OriginalPhotoWithPhotoIdentifier(id, out nativeData); 
				} else if (cb.type == MediaType.Audio) {
					length = Call_AudioArtworkWithAudioIdentifier(id, out nativeData); 
				} else if (cb.type == MediaType.Image || cb.type == MediaType.Video) {
					length = Call_ThumbnailImageWithPhotoIdentifier(id, out nativeData); 
				} else {
					length = -1;
					nativeData = (IntPtr)0;
				}
				// A length of zero or less, or an unknown type (length -1), is reported as error
				// -1 with an empty array.
				if (length > 0) {
					managedData = new byte[length];
					// Copies length bytes from the native buffer into the new managed array;
					// managedData is replaced on every reply.
					System.Runtime.InteropServices.Marshal.Copy(nativeData, managedData, 0, length);
					OnBinaryResult func = (OnBinaryResult)cb.delegate_value;
					func(callid, 0, managedData);
				} else {
					managedData = new byte[0];
					OnBinaryResult func = (OnBinaryResult)cb.delegate_value;
					func (callid, -1, managedData);
				}
			}
			eventTable.Remove (callid);
		}

		public override void setCallbackObjectName (string obj, string callback) {
			Call_SendMessageParams(obj, callback);
		}


		public override void forceUpdate() {
		}

		// List with filter query
		public override void getItemsAsync(int callid, MediaType type, string id, OnJsonResult onResult) {
			
			StructCallBack cb;
			cb.delegate_value = onResult;
			cb.isCallback = true;
			cb.isOriginalImage = false;
			cb.id = string.Empty;
			// type is never read for list entries, because onActionCallback checks isCallback
			// first.
			cb.type = (MediaType)1000;
				
			eventTable.Add(callid, cb);

			// Maps media types to native kinds: Video is 1, Audio is 2, Image is 3; any other type
			// is sent as -1.
			int kind = -1;
			if (type == MediaType.Video) {
				kind = 1;
			} else if (type == MediaType.Audio) {
				kind = 2;
			} else if (type == MediaType.Image) {
				kind = 3;
			}
			Call_RequestMediaAssets(callid, kind);
		}

		// retrieve thumbnail
		public override void getThumbnailAsync(int callid, MediaType type, string id, OnBinaryResult onResult) {
			
			StructCallBack cb;
			cb.delegate_value = onResult;
			cb.isCallback = false;
			cb.isOriginalImage = false;
			cb.id = id;
			cb.type = type;

			eventTable.Add(callid, cb);

			// For any other type the entry is stored but no native request is sent.
			if (type == MediaType.Audio) {
				Call_RequestAudioArtworkWithAudioIdentifier(callid, id);
			} else if (type == MediaType.Image || type == MediaType.Video) {
				Call_RequestThumbnailImageWithPhotoIdentifier(callid, id);
			}
		}

		// retrieve original image
		public override void getImgDataAsync(int callid, string id, OnBinaryResult onResult) {
			
			StructCallBack cb;
			cb.delegate_value = onResult;
			cb.isCallback = false;
			cb.isOriginalImage = true;
			cb.id = id;
			// Original-image entries are marked Image, but onActionCallback checks isOriginalImage
			// before it looks at type.
			cb.type = MediaType.Image;
			eventTable.Add (callid, cb);

			Call_RequestOriginalPhotoWithPhotoIdentifier(callid, id);
		}
	}
}
