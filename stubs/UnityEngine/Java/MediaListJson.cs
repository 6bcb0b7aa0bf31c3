// Stand-in for the Java class com/drarivel/medialist/MediaListJson: lists the image, video and audio files of a
// media folder as the JSON that com.drarivel.medialist.MediaList parses; thumbnails are the files themselves.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;

namespace com.drarivel.medialist
{
    public class MediaListJson
    {
        /// <summary>The phone's media: Application.persistentDataPath/media.</summary>
        public static string MediaFolder { get { return Path.Combine(Application.persistentDataPath, "media"); } }

        static IEnumerable<string> Files(string dir, bool deep, params string[] exts)
        {
            if (!Directory.Exists(dir)) return new string[0];
            return Directory.GetFiles(dir, "*", deep ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly)
                .Where(f => exts.Contains(Path.GetExtension(f).ToLowerInvariant())).OrderBy(f => f);
        }

        static readonly string[] images = { ".jpg", ".jpeg", ".png", ".gif" };

        public static void forceScan(object activity) { }

        /// <summary>No id: one bucket per folder that holds images; a bucket's id: its images.</summary>
        public static string getImageList(int callid, object activity, string id)
        {
            if (string.IsNullOrEmpty(id))
                return Json(Files(MediaFolder, true, images).Select(Path.GetDirectoryName).Distinct()
                    .Select(d => Item(d, true, Path.GetFileName(d))));
            return Json(Files(id, false, images).Select(f =>
            {
                var item = FileItem(f);
                byte[] bytes = null;
                try { bytes = System.IO.File.ReadAllBytes(f); }
                catch (IOException) { } // the media store lists a file it can't read, without its size
                var size = Texture2D.ImageSize(bytes);
                if (size != null) { item["width"] = size[0]; item["height"] = size[1]; }
                return item;
            }));
        }

        public static string getVideoList(int callid, object activity)
        {
            return Json(Files(MediaFolder, true, ".mp4", ".3gp", ".mkv", ".avi", ".mov").Select(FileItem));
        }

        public static string getAudioList(int callid, object activity)
        {
            return Json(Files(MediaFolder, true, ".mp3", ".m4a", ".aac", ".wav", ".ogg", ".flac").Select(f =>
            {
                var item = FileItem(f);
                item["artist"] = "<unknown>"; // as Android's media store names the artist of an untagged file
                item["duration"] = Duration(f);
                return item;
            }));
        }

        /// <summary>An audio file's length in ms, read from its own headers; 0 when they can't be read.</summary>
        public static long Duration(string path)
        {
            try { using (var file = TagLib.File.Create(path)) return (long)file.Properties.Duration.TotalMilliseconds; }
            catch (Exception) { return 0; }
        }

        public static string getImgThumbUri(object activity, string id) { return "file://" + id; }

        public static string getVideoThumbUri(object activity, string id) { return "file://" + id; }

        static Dictionary<string, object> Item(string id, bool bucket, string title)
        {
            return new Dictionary<string, object> { { "id", id }, { "isBucket", bucket }, { "title", title } };
        }

        static Dictionary<string, object> FileItem(string path)
        {
            var item = Item(path, false, Path.GetFileNameWithoutExtension(path));
            var mtime = new DateTimeOffset(System.IO.File.GetLastWriteTimeUtc(path)).ToUnixTimeSeconds();
            item["date"] = mtime * 1000;
            item["mtime"] = mtime;
            item["size"] = new FileInfo(path).Length;
            item["uri"] = path;
            return item;
        }

        static string Json(IEnumerable<Dictionary<string, object>> items)
        {
            var sb = new StringBuilder("{\"err\":0,\"items\":[");
            sb.Append(string.Join(",", items.Select(i => "{" + string.Join(",", i.Select(p => Str(p.Key) + ":" + Value(p.Value))) + "}")));
            return sb.Append("]}").ToString();
        }

        static string Value(object v) { return v is string ? Str((string)v) : v is bool ? ((bool)v ? "true" : "false") : v.ToString(); }

        static string Str(string s) { return "\"" + s.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\""; }
    }
}
