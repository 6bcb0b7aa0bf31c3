/*
 * Holds the metadata of one video, audio or image entry and turns its byte requests into callbacks
 * that carry the item itself. Each request takes a number from CallID.get(), records the caller's
 * callback under it, and passes the item's private onBinaryResult to AMediaList. When the result
 * comes back on a worker thread, that method looks up the number, calls the stored callback and
 * removes the entry. The locks exist because entries are added on the caller's thread but looked
 * up and removed on the worker.
 */
using System.Collections.Generic;
using UnityEngine;

namespace com.drarivel.medialist {
    public class VideoItem {
        public string id;
        public bool isBucket;
        public string title;
        public int width;
        public int height;
        public float dar;
        public long duration;
        public long date;
        public long size;
        public long mtime;
        public string uri;

        private AMediaList m_mediaList;
        /// <summary>
        /// Pending requests keyed by call ID; several may be outstanding at once, each matched to
        /// its result by the ID passed through AMediaList.
        /// </summary>
        private Dictionary<int, OnVideoBinaryResult> m_callDic;
        public VideoItem(AMediaList mediaList) {
            m_mediaList = mediaList;
            m_callDic = new Dictionary<int, OnVideoBinaryResult>();
        }

        public void getThumbnailAsync(OnVideoBinaryResult onResult) {
            int callid = CallID.get();
            lock (m_callDic) {
                // Dictionary.Add throws if the same call ID is already pending, and then no
                // request is sent.
                m_callDic.Add(callid, onResult);
            }
            m_mediaList.getThumbnailAsync(callid, MediaType.Video, id, this.onBinaryResult);
        }

        public void debugPrint() {
        }

        /// <summary>
        /// The stored callback runs outside the lock, so a slow handler does not block other
        /// requests. The entry is removed only after the callback returns, so an exception from the
        /// handler leaves the entry in place.
        /// </summary>
        private void onBinaryResult(int callid, int err, byte[] data) {
            OnVideoBinaryResult onResult;
            bool found;
            lock (m_callDic) {
                found = m_callDic.TryGetValue(callid, out onResult);
            }
            if (found) {
                onResult(this, err, data);
                lock (m_callDic) {
                    m_callDic.Remove(callid);
                }
            } else {
                Debug.LogError("Failed to get OnVideoBinaryResult");
            }
        }
    }

    public class AudioItem {
        public string id;
        public bool isBucket;
        public string title;
        public string artist;
        public string album;
        public string genre;
        public long duration;
        public long date;
        public long size;
        public long mtime;
        public string uri;
        public string artworkuri;

        private AMediaList m_mediaList;
        private Dictionary<int, OnAudioBinaryResult> m_callDic;
        public AudioItem(AMediaList mediaList) {
            m_mediaList = mediaList;
            m_callDic = new Dictionary<int, OnAudioBinaryResult>();
        }

        public void getArtworkAsync(OnAudioBinaryResult onResult) {
            int callid = CallID.get();
            lock (m_callDic) {
                m_callDic.Add(callid, onResult);
            }
            // The artwork URI is used when present; with the Audio type, AndroidMediaList reads
            // this value directly as a file path.
            string realId = (artworkuri != null ? artworkuri : id);
            m_mediaList.getThumbnailAsync(callid, MediaType.Audio, realId, this.onBinaryResult);
        }

        public void debugPrint() {
        }

        private void onBinaryResult(int callid, int err, byte[] data) {
            OnAudioBinaryResult onResult;
            bool found;
            lock (m_callDic) {
                found = m_callDic.TryGetValue(callid, out onResult);
            }
            if (found) {
                onResult(this, err, data);
                lock (m_callDic) {
                    m_callDic.Remove(callid);
                }
            } else {
                Debug.LogError("Failed to get OnAudioBinaryResult");
            }
        }
    }

    public class ImageItem {
        public string id;
        public bool isBucket;
        public string title;
        public string model;
        public string software;
        public int width;
        public int height;
        public long date;
        public long size;
        public long mtime;
        public string imgid;
        public string uri;

        private AMediaList m_mediaList;
        private Dictionary<int, OnImageBinaryResult> m_callDic;
        public ImageItem(AMediaList mediaList) {
            m_mediaList = mediaList;
            m_callDic = new Dictionary<int, OnImageBinaryResult>();
        }

        public void getThumbnailAsync(OnImageBinaryResult onResult) {
            int callid = CallID.get();
            lock (m_callDic) {
                m_callDic.Add(callid, onResult);
            }
            // imgid, when set, replaces id for the thumbnail lookup.
            string realId = (imgid != null ? imgid : id);
            m_mediaList.getThumbnailAsync(callid, MediaType.Image, realId, this.onBinaryResult);
        }

        /// <summary>
        /// Reads the full image from uri, or from id if uri is null. It shares the callback map
        /// with thumbnails, so both kinds of request can be pending together.
        /// </summary>
        public void getBytes(OnImageBinaryResult onResult) {
            int callid = CallID.get();
            lock (m_callDic) {
                m_callDic.Add(callid, onResult);
            }
            string realId = (uri != null ? uri : id);
            m_mediaList.getImgDataAsync(callid, realId, this.onBinaryResult);
        }

        public void debugPrint() {
        }

        private void onBinaryResult(int callid, int err, byte[] data) {
            OnImageBinaryResult onResult;
            bool found;
            lock (m_callDic) {
                found = m_callDic.TryGetValue(callid, out onResult);
            }
            if (found) {
                onResult(this, err, data);
                lock (m_callDic) {
                    m_callDic.Remove(callid);
                }
            } else {
                Debug.LogError("Failed to get OnImageBinaryResult");
            }
        }
    }
}
