/*
 * Lists device media and reads thumbnail bytes on Android by calling static methods of a Java
 * helper class through raw JNI. The constructor captures the current activity and the helper's
 * method IDs once, so later calls can come from any thread. getItemsAsync and getThumbnailAsync
 * hand the work to a pool thread via delegate BeginInvoke. That thread attaches to the JVM, calls
 * Java, detaches, and then runs the caller's callback itself, not on Unity's main thread. A
 * completion method then ends each invocation with EndInvoke.
 */
using System;
using UnityEngine;

namespace com.drarivel.medialist {
    public abstract class AMediaList {
        public abstract void onActionCallback(int callid, string data);
        public abstract void setCallbackObjectName(string obj, string callback);
        public abstract void forceUpdate();
        public abstract void getItemsAsync(int callid, MediaType type, string id, OnJsonResult onResult);
        public abstract void getThumbnailAsync(int callid, MediaType type, string id, OnBinaryResult onResult);
        public abstract void getImgDataAsync(int callid, string id, OnBinaryResult onResult);
    }

    public class AndroidMediaList : AMediaList {
        /// <summary>
        /// Global reference to the helper class. FindClass returns a local reference that is valid
        /// only in the creating thread's current JNI frame, and worker threads need this handle.
        /// </summary>
        private IntPtr m_jcls;
        private IntPtr m_activity;
        private IntPtr m_forceScanMethodId;
        private IntPtr m_getImageListMethodId;
        private IntPtr m_getVideoListMethodId;
        private IntPtr m_getAudioListMethodId;
        private IntPtr m_getImgThumbMethodId;
        private IntPtr m_getVideoThumbMethodId;

        public AndroidMediaList() {
            Debug.Log("new AndroidMediaList");

            // get activity instance
            IntPtr clsUP = AndroidJNI.FindClass("com/unity3d/player/UnityPlayer");
            IntPtr fieldActivity = AndroidJNI.GetStaticFieldID(clsUP, "currentActivity", "Landroid/app/Activity;");
            m_activity = AndroidJNI.GetStaticObjectField(clsUP, fieldActivity);
            // Promoted to a global reference for the same reason, since every list and thumbnail
            // call passes the activity to Java.
            m_activity = AndroidJNI.NewGlobalRef(m_activity);

            // MediaListJson.class
            m_jcls = AndroidJNI.FindClass("com/drarivel/medialist/MediaListJson");
            m_jcls = AndroidJNI.NewGlobalRef(m_jcls);

            // Signatures must match the Java declarations exactly or the lookup fails. Image lists
            // take (int, Activity, String), video and audio lists take only (int, Activity), and
            // both thumbnail lookups take (Activity, String) and return a URI string.
            m_forceScanMethodId = AndroidJNI.GetStaticMethodID(m_jcls, "forceScan", "(Landroid/app/Activity;)V");
            m_getImageListMethodId = AndroidJNI.GetStaticMethodID(m_jcls, "getImageList", "(ILandroid/app/Activity;Ljava/lang/String;)Ljava/lang/String;");
            m_getVideoListMethodId = AndroidJNI.GetStaticMethodID(m_jcls, "getVideoList", "(ILandroid/app/Activity;)Ljava/lang/String;");
            m_getAudioListMethodId = AndroidJNI.GetStaticMethodID(m_jcls, "getAudioList", "(ILandroid/app/Activity;)Ljava/lang/String;");
            m_getImgThumbMethodId = AndroidJNI.GetStaticMethodID(m_jcls, "getImgThumbUri", "(Landroid/app/Activity;Ljava/lang/String;)Ljava/lang/String;");
            m_getVideoThumbMethodId = AndroidJNI.GetStaticMethodID(m_jcls, "getVideoThumbUri", "(Landroid/app/Activity;Ljava/lang/String;)Ljava/lang/String;");
        }

        public override void onActionCallback(int callid, string data) {

        }

        public override void setCallbackObjectName(string obj, string callback) {

        }

        /// <summary>
        /// Runs synchronously on the calling thread, which must already be attached to the JVM, as
        /// Unity's main thread is.
        /// </summary>
        public override void forceUpdate() {
            Debug.Log("forceUpdate");
            jvalue[] args = new jvalue[1];
            args[0] = new jvalue { l = m_activity };
            AndroidJNI.CallStaticVoidMethod(m_jcls, m_forceScanMethodId, args);
        }

        private delegate void GetItemsHandler(int callid, MediaType type, string id, OnJsonResult onResult);

        public override void getItemsAsync(int callid, MediaType type, string id, OnJsonResult onResult) {
            Debug.Log("getItemsAsync: callid=" + callid + " type=" + type + " id=" + id + " onResult=" + onResult);

            GetItemsHandler handler = this.getItems;
            AsyncCallback callback = new AsyncCallback(this.onGetItemsCompleted);
            // Returns at once; the handler itself is passed as the async state so
            // onGetItemsCompleted can end this same invocation.
            handler.BeginInvoke(callid, type, id, onResult, callback, handler);
        }

        private void onGetItemsCompleted(IAsyncResult asyncResult) {
            GetItemsHandler handler = (GetItemsHandler)asyncResult.AsyncState;
            // EndInvoke must pair each BeginInvoke; it also rethrows, here on the pool thread, any
            // exception getItems threw.
            handler.EndInvoke(asyncResult);
        }


        /// <summary>
        /// Runs on the pool thread. For Video and Audio the id is ignored, and for Image it is
        /// passed to Java as a string. Any other type leaves json null, and the callback still
        /// receives that null.
        /// </summary>
        private void getItems(int callid, MediaType type, string id, OnJsonResult onResult) {
            Debug.Log("getItems");
            string json = null;

            AndroidJNI.AttachCurrentThread();
            switch (type) {
                case MediaType.Video: {
                        jvalue[] args = new jvalue[2];
                        args[0] = new jvalue { i = callid };
                        args[1] = new jvalue { l = m_activity };
                        json = AndroidJNI.CallStaticStringMethod(m_jcls, m_getVideoListMethodId, args);
                        break;
                    }
                case MediaType.Audio: {
                        jvalue[] args = new jvalue[2];
                        args[0] = new jvalue { i = callid };
                        args[1] = new jvalue { l = m_activity };
                        json = AndroidJNI.CallStaticStringMethod(m_jcls, m_getAudioListMethodId, args);
                        break;
                    }
                case MediaType.Image: {
                        jvalue[] args = new jvalue[3];
                        args[0] = new jvalue { i = callid };
                        args[1] = new jvalue { l = m_activity };

                        args[2] = new jvalue { l = AndroidJNI.NewStringUTF(id) };
                        Debug.Log("id: " + args[2].l);
                        json = AndroidJNI.CallStaticStringMethod(m_jcls, m_getImageListMethodId, args);
                        break;
                    }
                default:
                    break;
            }

            // Detached before the callback, so the thread is released from the JVM whatever the
            // callback does.
            AndroidJNI.DetachCurrentThread();

            Debug.Log("Ret: " + json);

            if (onResult != null) {
                onResult(callid, json);
            }
        }

        private delegate void GetThumbnailHandler(int callid, MediaType type, string id, OnBinaryResult onResult);

        public override void getThumbnailAsync(int callid, MediaType type, string id, OnBinaryResult onResult) {
            GetThumbnailHandler handler = this.getThumbnail;
            AsyncCallback callback = new AsyncCallback(this.onGetThumbnailCompleted);
            handler.BeginInvoke(callid, type, id, onResult, callback, handler);
        }

        private void onGetThumbnailCompleted(IAsyncResult asyncResult) {
            GetThumbnailHandler handler = (GetThumbnailHandler)asyncResult.AsyncState;
            handler.EndInvoke(asyncResult);
        }

        /// <summary>
        /// Video and Image ask Java for a thumbnail URI, while Audio takes id itself as the URI or
        /// path; getImgDataAsync relies on that. Any other type leaves the URI null.
        /// </summary>
        private void getThumbnail(int callid, MediaType type, string id, OnBinaryResult onResult) {
            int err = 0;
            string thumbUri = null;
            byte[] bytes = null;

            AndroidJNI.AttachCurrentThread();
            switch (type) {
                case MediaType.Video: {
                        jvalue[] args = new jvalue[2];
                        args[0] = new jvalue { l = m_activity };
                        args[1] = new jvalue { l = AndroidJNI.NewStringUTF(id) };
                        thumbUri = AndroidJNI.CallStaticStringMethod(m_jcls, m_getVideoThumbMethodId, args);
                        break;
                    }
                case MediaType.Audio: {
                        thumbUri = id;
                        break;
                    }
                case MediaType.Image: {
                        jvalue[] args = new jvalue[2];
                        args[0] = new jvalue { l = m_activity };
                        args[1] = new jvalue { l = AndroidJNI.NewStringUTF(id) };
                        thumbUri = AndroidJNI.CallStaticStringMethod(m_jcls, m_getImgThumbMethodId, args);
                        break;
                    }
                default:
                    break;
            }
            AndroidJNI.DetachCurrentThread();

            if (thumbUri != null && thumbUri.StartsWith("file://")) {
                // Dropping the seven characters of the file scheme prefix leaves the plain path
                // that System.IO can open.
                thumbUri = thumbUri.Remove(0, 7);
            }
            Debug.Log("ThumbUri: " + thumbUri);

            // Missing files, I/O errors and permission errors all leave bytes null rather than
            // throwing to the caller.
            if (thumbUri != null && System.IO.File.Exists(thumbUri)) {
                try {
                    bytes = System.IO.File.ReadAllBytes(thumbUri);
                } catch (System.IO.IOException) {
                } catch (UnauthorizedAccessException) {
                }
            }
            int byteLength = (bytes == null ? 0 : bytes.Length);
            Debug.Log("Return: " + byteLength + " bytes");

            // err is -1 when the URI is null or no file there can be read; otherwise it is 0.
            err = (bytes != null) ? 0 : -1;
            if (onResult != null) {
                onResult(callid, err, bytes);
            }
        }

        private delegate void GetImgDataHandler(int callid, string id, OnBinaryResult onResult);

        /// <summary>
        /// Reuses the Audio thumbnail route, so id is read straight from disk as a file path or
        /// file URI without any Java call.
        /// </summary>
        public override void getImgDataAsync(int callid, string id, OnBinaryResult onResult) {
            getThumbnailAsync(callid, MediaType.Audio, id, onResult);
        }
    }
}
