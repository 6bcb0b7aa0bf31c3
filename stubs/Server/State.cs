// Stand-in for the app's server: its state (users kept in <dataDir>/users.json, the rest in memory).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace Server
{
    /// <summary>A registered user; the public fields are what users.json holds.</summary>
    public class User
    {
        public string Id, Phone, Pwd, Nickname, Avatar = "", ThirdType, ThirdId, Artist, Waiting;
        /// <summary>attribute (the "call"), title, horoscope, location, sign (signature), score.</summary>
        public Hashtable Detail = new Hashtable { { "attribute", "" }, { "title", "" }, { "horoscope", "" }, { "location", "" }, { "sign", "" }, { "score", "0" } };
        public ArrayList Tokens = new ArrayList();

        /// <summary>First four hex characters of the MD5 of the id, as the client shows it.</summary>
        public string InviteCode
        {
            get
            {
                using (var md5 = MD5.Create())
                    return string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(Id)).Select(b => b.ToString("x2"))).Substring(0, 4);
            }
        }
    }

    public class Artist
    {
        public string Name, Id, Galaxy, HouseId, HouseName, Mood;
        public bool Open;
        public int Threshold;
    }

    public class HutItem
    {
        public string Code;
        public int Status, Likes, ShowLikes;
    }

    public class SignIn
    {
        public DateTime Last;
        public int Count, Total;
    }

    public class LotteryEntry
    {
        public bool Joined;
        public string Name, Mobile, Inviter;
        public int Boards, Pushed;
        public DateTime SharedDay;
    }

    public class Lottery
    {
        /// <summary>-1 not started, 0 results shown, 1 name cards being pushed.</summary>
        public int Status = 1;
        public string Id = "1", Description = "投放名牌，赢取明星签名";
        public Dictionary<string, LotteryEntry> Entries = new Dictionary<string, LotteryEntry>();
        /// <summary>User ids of the first, second and third tier; drawn from the joined users when results are asked for and all are empty.</summary>
        public List<string>[] Winners = { new List<string>(), new List<string>(), new List<string>() };

        public LotteryEntry Of(string userId)
        {
            LotteryEntry e;
            if (!Entries.TryGetValue(userId, out e)) Entries[userId] = e = new LotteryEntry();
            return e;
        }
    }

    public class Channel
    {
        public string Id, UserId, Url, Title, Password, Thumbnail = "";
        public int Beats;
    }

    public class ChatMessage
    {
        public string Id, UserId, Content;
    }

    public partial class State
    {
        public string DataDir;
        public List<User> Users = new List<User>();
        public Dictionary<string, string> Captchas = new Dictionary<string, string>();
        /// <summary>The day sign-in and sharing count by; null means the clock's day.</summary>
        public DateTime? Today;
        public List<Artist> Artists = new List<Artist>
        {
            new Artist { Name = "EXO", Id = "1", Galaxy = "EXO星系", HouseId = "1", HouseName = "EXO的小屋", Mood = "今天心情超好，想见到大家！", Open = true, Threshold = 10000 },
            new Artist { Name = "TFBOYS", Id = "2", Galaxy = "TFBOYS星系", HouseId = "2", HouseName = "TFBOYS的小屋", Mood = "期待和你见面", Open = false, Threshold = 10000 },
        };
        /// <summary>Items of each house by house id; liking an unknown code adds it.</summary>
        public Dictionary<string, List<HutItem>> Items = new Dictionary<string, List<HutItem>>();
        /// <summary>Sign-in records by "userId@houseId".</summary>
        public Dictionary<string, SignIn> Signs = new Dictionary<string, SignIn>();
        public Dictionary<string, HashSet<string>> Online = new Dictionary<string, HashSet<string>>();
        public Lottery Lottery = new Lottery();
        /// <summary>Messages by "targetType/targetId".</summary>
        public Dictionary<string, List<ChatMessage>> Messages = new Dictionary<string, List<ChatMessage>>();
        public List<Channel> Channels = new List<Channel>();
        public Channel Banner = new Channel { Id = "vod1", UserId = "", Url = "rtmp://media.example/vod/vod1", Title = "往期精彩回放" };
        public List<string> VipPasswords = new List<string> { "888888" };
        public int MaxChannels = 20;
        public List<string> QQs = new List<string>();
        int seq;

        public DateTime Day { get { return (Today ?? DateTime.Now).Date; } }

        /// <summary>The last SMS code "sent" to the phone, or null.</summary>
        public string LastCaptcha(string phone)
        {
            lock (this)
            {
                string c;
                return Captchas.TryGetValue(phone, out c) ? c : null;
            }
        }

        public User UserById(string id)
        {
            return Users.Find(u => u.Id == id);
        }

        public User UserByPhone(string phone)
        {
            return string.IsNullOrEmpty(phone) ? null : Users.Find(u => u.Phone == phone);
        }

        public List<HutItem> ItemsOf(string houseId)
        {
            List<HutItem> l;
            if (!Items.TryGetValue(houseId, out l)) Items[houseId] = l = new List<HutItem>();
            return l;
        }

        public static State Load(string dir)
        {
            var s = new State { DataDir = dir };
            string f = Path.Combine(dir, "users.json");
            if (File.Exists(f))
                foreach (Hashtable h in (ArrayList)Json.Parse(File.ReadAllText(f)))
                {
                    var u = new User();
                    foreach (var fi in typeof(User).GetFields())
                        if (h[fi.Name] != null) fi.SetValue(u, h[fi.Name]);
                    s.Users.Add(u);
                }
            return s;
        }

        public void Save()
        {
            lock (this)
            {
                Directory.CreateDirectory(DataDir);
                var list = Users.Select(u => typeof(User).GetFields().ToDictionary(f => f.Name, f => f.GetValue(u))).ToList();
                File.WriteAllText(Path.Combine(DataDir, "users.json"), Json.Write(list));
            }
        }

        public byte[] Image(string name)
        {
            string f = Path.Combine(DataDir, "img", Path.GetFileName(name));
            return File.Exists(f) ? File.ReadAllBytes(f) : null;
        }
    }
}
