// Stand-in for the app's server: the JSON-RPC methods the client sends and the avatar upload, answered from State.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace Server
{
    public class RpcError : Exception
    {
        public RpcError(string m) : base(m) { }
    }

    public partial class State
    {
        public static readonly HashSet<string> Paths = new HashSet<string> { "/web/login", "/web/user", "/web/star", "/web/hut", "/web/interActiveRpc", "/live" };
        static readonly Random rnd = new Random();

        public string Rpc(string path, string body)
        {
            object id = null;
            try
            {
                var req = (Hashtable)Json.Parse(body);
                id = req["id"];
                string method = req["method"] as string;
                Console.WriteLine("[server] " + path + " " + method);
                Hashtable result;
                lock (this) result = Call(path + " " + method, req["params"] as Hashtable ?? new Hashtable());
                return Json.Write(H("jsonrpc", "2.0", "result", result, "id", id));
            }
            catch (Exception e)
            {
                string m = e is RpcError ? e.Message : "服务器错误: " + e.Message;
                if (!(e is RpcError)) Console.WriteLine("[server] " + e);
                return Json.Write(H("jsonrpc", "2.0", "error", H("code", -32000, "message", m), "id", id));
            }
        }

        Hashtable Call(string m, Hashtable p)
        {
            switch (m)
            {
                case "/web/login login": return Login(p);
                case "/web/login sendCaptcha": return SendCaptcha(p);
                case "/web/login checkCaptcha": Captcha(p); return Ok();
                case "/web/login register": return Register(p);
                case "/web/login resetPwd": return ResetPwd(p);
                case "/web/user fetchUserInfo": return FetchUserInfo(p);
                case "/web/user updateUserInfo": return UpdateUserInfo(p);
                case "/web/star fetchGalaxyInfo": { var a = Followed(Auth(p)); return H("galaxy_info", H("artist_name", a.Name, "galaxy_name", a.Galaxy)); }
                case "/web/star followArtist": return FollowArtist(p);
                case "/web/star fetchArtistMood": return H("artist_mood", Followed(Auth(p)).Mood);
                case "/web/star waitingArtist": return WaitingArtist(p);
                case "/web/star fetchArtistOpenPercentage": return OpenPercentage(p);
                case "/web/hut getHutInfo": { var a = Followed(Auth(p)); return H("house_name", a.HouseName, "house_id", a.HouseId, "artist_id", a.Id); }
                case "/web/hut userOnline": return UserOnline(p);
                case "/web/hut getHutSignData": return SignData(p);
                case "/web/hut userHutSign": return HutSign(p);
                case "/web/hut getArtistItemInfos":
                    Auth(p);
                    return H("house_object_infos", L(ItemsOf(House(p)).Select(i => H("house_object_info", H("object_code", i.Code, "status", i.Status)))));
                case "/web/hut getArtistItemRank":
                    Auth(p);
                    return H("ranks", L(ItemsOf(House(p)).OrderByDescending(i => i.Likes).Select(i =>
                        H("house_object_like_count", H("object_code", i.Code, "like_count", i.Likes, "show_like_count", i.ShowLikes)))));
                case "/web/hut likeHutObject": return Like(p);
                case "/web/hut getLotteryStatus":
                    return H("status", Lottery.Status, "description", Lottery.Description, "board_count", Lottery.Of(Auth(p).Id).Pushed, "lottery_id", Lottery.Id);
                case "/web/hut getLotteryUserList": return LotteryUsers(p);
                case "/web/hut doesUserJoined": return H("joined", Lottery.Of(Auth(p).Id).Joined);
                case "/web/hut joinLottery": return JoinLottery(p);
                case "/web/hut getUserBoard": return H("board_count", Lottery.Of(Auth(p).Id).Boards);
                case "/web/hut putBoard": return PutBoard(p);
                case "/web/hut invitedByUser": return Invited(p);
                case "/web/hut sharedByUser": return Shared(p);
                case "/web/interActiveRpc sendMessage": return SendMessage(p);
                case "/web/interActiveRpc getMessages": return GetMessages(p);
                case "/live saveQQ": return SaveQQ(p);
                case "/live getVodBanner": Auth(p); return H("video_info", Video(Banner));
                case "/live getLiveList": Auth(p); return H("lives", L(Channels.Where(c => c.Title != null).Select(c => H("video_info", Video(c)))));
                case "/live reqLiveChannel": return ReqLiveChannel(p);
                case "/live setLiveTitle": return LiveTitle(p, true);
                case "/live sendLiveHeartBeat": return LiveTitle(p, false);
                case "/live quitLive": { var c = MyChannel(p); Channels.Remove(c); return Ok(); }
            }
            throw new RpcError("未知方法: " + m);
        }

        // ---- helpers ----
        static Hashtable H(params object[] kv)
        {
            var h = new Hashtable();
            for (int i = 0; i < kv.Length; i += 2) h[kv[i]] = kv[i + 1];
            return h;
        }

        static ArrayList L(IEnumerable<Hashtable> items)
        {
            return new ArrayList(items.ToList());
        }

        static string S(Hashtable p, string k)
        {
            return p == null || p[k] == null ? null : p[k].ToString();
        }

        static Hashtable Ok()
        {
            return H("success", true);
        }

        User Auth(Hashtable p)
        {
            var m = p["user_meta"] as Hashtable;
            string id = S(m, "user_id"), tok = S(m, "token");
            var u = tok == null ? null : Users.Find(x => x.Tokens.Contains(tok) && (id == null || x.Id == id));
            if (u == null) throw new RpcError("token无效，请重新登录");
            return u;
        }

        Hashtable Issue(User u)
        {
            string t = Guid.NewGuid().ToString("N");
            u.Tokens.Add(t);
            Save();
            return H("user_meta", H("user_id", u.Id, "token", t));
        }

        User NewUser()
        {
            var u = new User { Id = (Users.Select(x => int.Parse(x.Id)).DefaultIfEmpty(10000).Max() + 1).ToString() };
            u.Nickname = "饭米粒" + u.Id;
            Users.Add(u);
            return u;
        }

        static Hashtable Info(User u)
        {
            return H("user_id", u.Id, "nickname", u.Nickname, "avatar_url", u.Avatar);
        }

        Artist Followed(User u)
        {
            var a = Artists.Find(x => x.Name == u.Artist);
            if (a == null) throw new RpcError("您还没有关注明星");
            return a;
        }

        string House(Hashtable p)
        {
            string h = S(p, "house_id");
            if (!Artists.Any(a => a.HouseId == h)) throw new RpcError("小屋不存在");
            return h;
        }

        // ---- /web/login ----
        Hashtable Login(Hashtable p)
        {
            if (p["user_meta"] != null) return H("user_meta", H("user_id", Auth(p).Id, "token", S((Hashtable)p["user_meta"], "token")));
            User u;
            if (p.ContainsKey("third_party_id"))
            {
                string type = S(p, "third_party_type"), tid = S(p, "third_party_id");
                if (string.IsNullOrEmpty(tid)) throw new RpcError("第三方登录失败");
                u = Users.Find(x => x.ThirdType == type && x.ThirdId == tid);
                if (u == null)
                {
                    u = NewUser();
                    u.ThirdType = type;
                    u.ThirdId = tid;
                    if (!string.IsNullOrEmpty(S(p, "third_party_nickname"))) u.Nickname = S(p, "third_party_nickname");
                    u.Avatar = S(p, "third_party_avatar") ?? "";
                }
                return Issue(u);
            }
            string phone = S(p, "user_phone"), pwd = S(p, "user_pwd");
            if (string.IsNullOrEmpty(phone)) throw new RpcError("请输入用户名");
            if (string.IsNullOrEmpty(pwd)) throw new RpcError("请输入密码");
            u = UserByPhone(phone);
            if (u == null) throw new RpcError("该手机号未注册");
            if (u.Pwd != pwd) throw new RpcError("密码错误");
            return Issue(u);
        }

        Hashtable SendCaptcha(Hashtable p)
        {
            string phone = S(p, "user_phone") ?? "";
            if (!Regex.IsMatch(phone, @"^1\d{10}$")) throw new RpcError("手机号格式不正确");
            string usage = S(p, "usage");
            if (usage == "0" && UserByPhone(phone) != null) throw new RpcError("该手机号已注册");
            if (usage == "1" && UserByPhone(phone) == null) throw new RpcError("该手机号未注册");
            var code = new StringBuilder();
            for (int n = rnd.Next(4, 7); n > 0; n--) code.Append(rnd.Next(10));
            Captchas[phone] = code.ToString();
            // No text message is sent: the code is only printed to the server console, where it
            // must be read to register or reset a password.
            Console.WriteLine("[server] SMS captcha for " + phone + ": " + code);
            return Ok();
        }

        string Captcha(Hashtable p)
        {
            string phone = S(p, "user_phone") ?? "", c;
            if (!Captchas.TryGetValue(phone, out c) || c != S(p, "captcha")) throw new RpcError("验证码错误");
            return phone;
        }

        static string Pwd(Hashtable p)
        {
            string pwd = S(p, "user_pwd") ?? "";
            if (pwd.Length < 6 || pwd.Length > 20) throw new RpcError("密码应在6-20位");
            return pwd;
        }

        Hashtable Register(Hashtable p)
        {
            if (UserByPhone(S(p, "user_phone")) != null) throw new RpcError("该手机号已注册");
            string phone = Captcha(p), pwd = Pwd(p);
            var u = NewUser();
            u.Phone = phone;
            u.Pwd = pwd;
            Captchas.Remove(phone);
            return Issue(u);
        }

        Hashtable ResetPwd(Hashtable p)
        {
            var u = UserByPhone(S(p, "user_phone"));
            if (u == null) throw new RpcError("该手机号未注册");
            Captcha(p);
            u.Pwd = Pwd(p);
            Captchas.Remove(u.Phone);
            Save();
            return Ok();
        }

        // ---- /web/user ----
        Hashtable FetchUserInfo(Hashtable p)
        {
            var me = Auth(p);
            var t = string.IsNullOrEmpty(S(p, "user_id")) ? me : UserById(S(p, "user_id"));
            if (t == null) throw new RpcError("用户不存在");
            var d = new Hashtable(t.Detail);
            d["user_id"] = t.Id;
            return H("user_info", Info(t), "user_detail", d,
                "user_follow_count", H("followers", 0, "follow", 0),
                "user_relation", H("is_self", t == me, "is_followed", false), "users", new ArrayList());
        }

        Hashtable UpdateUserInfo(Hashtable p)
        {
            var me = Auth(p);
            var ui = p["user_info"] as Hashtable ?? new Hashtable();
            if (!string.IsNullOrEmpty(S(ui, "nickname"))) me.Nickname = S(ui, "nickname");
            if (!string.IsNullOrEmpty(S(ui, "avatar_url"))) me.Avatar = S(ui, "avatar_url");
            var d = p["user_detail"] as Hashtable ?? new Hashtable();
            foreach (string k in new[] { "attribute", "title", "horoscope", "location", "sign" })
                if (d[k] != null) me.Detail[k] = S(d, k);
            Save();
            return Ok();
        }

        // ---- /web/star ----
        Artist FindArtist(Hashtable p)
        {
            var a = Artists.Find(x => x.Name == S(p, "artist_name"));
            if (a == null) throw new RpcError("没有找到该明星");
            return a;
        }

        Hashtable FollowArtist(Hashtable p)
        {
            var me = Auth(p);
            var a = FindArtist(p);
            if (!a.Open) throw new RpcError("该明星的星系还未开放");
            me.Artist = a.Name;
            Save();
            return Ok();
        }

        Hashtable WaitingArtist(Hashtable p)
        {
            var me = Auth(p);
            me.Waiting = FindArtist(p).Name;
            Save();
            return Ok();
        }

        Hashtable OpenPercentage(Hashtable p)
        {
            var me = Auth(p);
            var a = Artists.Find(x => x.Name == me.Waiting) ?? Artists.Find(x => !x.Open);
            if (a == null) throw new RpcError("没有等待开放的明星");
            return H("artist_waiting_info", H("artist_name", a.Name, "user_threshold", a.Threshold.ToString(),
                "waiting_users", Users.Count(u => u.Waiting == a.Name).ToString()));
        }

        // ---- /web/hut ----
        Hashtable UserOnline(Hashtable p)
        {
            var me = Auth(p);
            string h = House(p);
            HashSet<string> set;
            if (!Online.TryGetValue(h, out set)) Online[h] = set = new HashSet<string>();
            if (p["online"] is bool && (bool)p["online"]) set.Add(me.Id); else set.Remove(me.Id);
            return Ok();
        }

        SignIn SignOf(Hashtable p)
        {
            string key = Auth(p).Id + "@" + House(p);
            SignIn s;
            if (!Signs.TryGetValue(key, out s)) Signs[key] = s = new SignIn();
            return s;
        }

        Hashtable SignData(Hashtable p)
        {
            var s = SignOf(p);
            bool streak = s.Last == Day || s.Last == Day.AddDays(-1);
            return H("checkin_count", streak ? s.Count : 0, "today_sign", s.Last == Day, "total_checkin_count", s.Total);
        }

        Hashtable HutSign(Hashtable p)
        {
            var s = SignOf(p);
            if (s.Last == Day) throw new RpcError("今天已经签到过了呦!");
            s.Count = s.Last == Day.AddDays(-1) ? s.Count + 1 : 1;
            s.Total++;
            s.Last = Day;
            return Ok();
        }

        Hashtable Like(Hashtable p)
        {
            Auth(p);
            string code = S(p, "object_code");
            if (string.IsNullOrEmpty(code)) throw new RpcError("物品不存在");
            var items = ItemsOf(House(p));
            var it = items.Find(i => i.Code == code);
            if (it == null) items.Add(it = new HutItem { Code = code });
            it.Likes++;
            if (it.ShowLikes > 0) it.ShowLikes++;
            return Ok();
        }

        Hashtable LotteryUsers(Hashtable p)
        {
            Auth(p);
            var w = Lottery.Winners;
            if (Lottery.Status == 0 && w.All(t => t.Count == 0))
            {
                var ids = Lottery.Entries.Where(e => e.Value.Joined).OrderByDescending(e => e.Value.Pushed).Select(e => e.Key).ToList();
                for (int i = 0; i < ids.Count && i < 6; i++) w[i == 0 ? 0 : i < 3 ? 1 : 2].Add(ids[i]);
            }
            var r = new Hashtable();
            string[] keys = { "first_price", "second_price", "third_price" };
            for (int k = 0; k < 3; k++)
                r[keys[k]] = L(w[k].Select(UserById).Where(u => u != null).Select(u =>
                    H("user_info", Info(u), "name", Lottery.Of(u.Id).Name ?? u.Nickname, "mobile", Lottery.Of(u.Id).Mobile ?? u.Phone ?? "")));
            return r;
        }

        Hashtable JoinLottery(Hashtable p)
        {
            var e = Lottery.Of(Auth(p).Id);
            if (Lottery.Status == -1) throw new RpcError("抽奖活动还未开始");
            if (string.IsNullOrEmpty(S(p, "name"))) throw new RpcError("抽奖人为空");
            if (string.IsNullOrEmpty(S(p, "mobile"))) throw new RpcError("联系电话为空");
            if (!e.Joined) e.Boards++;
            e.Joined = true;
            e.Name = S(p, "name");
            e.Mobile = S(p, "mobile");
            return Ok();
        }

        Hashtable PutBoard(Hashtable p)
        {
            var e = Lottery.Of(Auth(p).Id);
            if (!e.Joined) throw new RpcError("请先报名参加抽奖");
            if (Lottery.Status != 1) throw new RpcError("现在不能投放名牌");
            if (e.Boards <= 0) throw new RpcError("您没有可投放的名牌了");
            e.Boards--;
            e.Pushed++;
            return H("board_count", e.Boards, "pushed_board_count", e.Pushed);
        }

        Hashtable Invited(Hashtable p)
        {
            var me = Auth(p);
            var e = Lottery.Of(me.Id);
            string code = (S(p, "inviter_code") ?? "").Trim().ToLowerInvariant();
            if (S(p, "lottery_id") != Lottery.Id) throw new RpcError("抽奖活动不存在");
            if (code.Length == 0) throw new RpcError("请输入邀请码");
            if (code == me.InviteCode) throw new RpcError("不能填写自己的邀请码");
            if (e.Inviter != null) throw new RpcError("您已经填写过邀请码了");
            var inviter = Users.Find(u => u != me && u.InviteCode == code);
            if (inviter == null) throw new RpcError("邀请码无效");
            e.Inviter = inviter.Id;
            e.Boards++;
            Lottery.Of(inviter.Id).Boards++;
            return H("board_count", e.Boards, "pushed_board_count", e.Pushed);
        }

        Hashtable Shared(Hashtable p)
        {
            var e = Lottery.Of(Auth(p).Id);
            if (e.SharedDay == Day) return H("success", false);
            e.SharedDay = Day;
            e.Boards++;
            return Ok();
        }

        // ---- /web/interActiveRpc ----
        List<ChatMessage> MessagesOf(Hashtable p)
        {
            string key = S(p, "target_type") + "/" + S(p, "target_id");
            List<ChatMessage> l;
            if (!Messages.TryGetValue(key, out l)) Messages[key] = l = new List<ChatMessage>();
            return l;
        }

        Hashtable SendMessage(Hashtable p)
        {
            var me = Auth(p);
            string c = S(p, "content");
            if (string.IsNullOrEmpty(c) || c.Trim().Length == 0) throw new RpcError("消息内容不能为空");
            if (string.IsNullOrEmpty(S(p, "target_id"))) throw new RpcError("消息对象不存在");
            MessagesOf(p).Add(new ChatMessage { Id = (++seq).ToString(), UserId = me.Id, Content = c });
            return Ok();
        }

        Hashtable GetMessages(Hashtable p)
        {
            Auth(p);
            var l = MessagesOf(p);
            return H("target_id", S(p, "target_id") ?? "", "target_type", S(p, "target_type") ?? "",
                "messages", L(l.Skip(Math.Max(0, l.Count - 50)).Select(m => H("message", H("message_id", m.Id, "message_content", m.Content,
                    "user_info", Info(UserById(m.UserId) ?? new User { Id = m.UserId }))))));
        }

        // ---- /live ----
        Hashtable SaveQQ(Hashtable p)
        {
            string qq = (S(p, "qq") ?? "").Trim();
            if (qq.Length == 0) throw new RpcError("QQ号不能为空");
            if (!Regex.IsMatch(qq, @"^\d{5,12}$")) throw new RpcError("QQ号格式不正确");
            QQs.Add(qq);
            return Ok();
        }

        static Hashtable Video(Channel c)
        {
            return H("video_id", c.Id, "thumbnail", c.Thumbnail, "url", c.Url, "title", c.Title, "user_id", c.UserId);
        }

        Hashtable ReqLiveChannel(Hashtable p)
        {
            var me = Auth(p);
            string pw = S(p, "password");
            if (string.IsNullOrEmpty(pw)) pw = null;
            else if (!VipPasswords.Contains(pw)) throw new RpcError("直播通道码错误");
            Channels.RemoveAll(c => c.UserId == me.Id);
            if (pw == null && Channels.Count(c => c.Password == null) >= MaxChannels) throw new RpcError("直播通道已满，请稍后再试");
            string id = "live" + (++seq);
            // No streaming server stands behind this URL, as its host is under the reserved
            // .example domain; a channel exists only as a record in Channels.
            var ch = new Channel { Id = id, UserId = me.Id, Url = "rtmp://media.example/live/" + id, Password = pw };
            Channels.Add(ch);
            return H("live_channel", H("url", ch.Url, "video_id", ch.Id, "password", ch.Password));
        }

        Channel MyChannel(Hashtable p)
        {
            var me = Auth(p);
            var c = Channels.Find(x => x.Id == S(p, "video_id") && x.UserId == me.Id);
            if (c == null) throw new RpcError("直播已结束");
            return c;
        }

        Hashtable LiveTitle(Hashtable p, bool set)
        {
            var c = MyChannel(p);
            string t = (S(p, "video_title") ?? "").Trim();
            if (set && t.Length == 0) throw new RpcError("直播标题不可为空，请重新输入");
            if (t.Length > 0) c.Title = t;
            if (!set) c.Beats++;
            return Ok();
        }

        // ---- resource :8084 ----
        /// <summary>Avatar upload; a good one answers JSON, a refused one plain text (the client only checks that the reply decodes).</summary>
        public string Upload(Dictionary<string, byte[]> f)
        {
            lock (this)
            {
                Func<string, string> fieldText = k => f.ContainsKey(k) ? Encoding.UTF8.GetString(f[k]) : null;
                Console.WriteLine("[server] upload avatar of " + fieldText("userId"));
                var u = UserById(fieldText("userId"));
                if (u == null || !u.Tokens.Contains(fieldText("token") ?? "")) return "上传失败: token无效";
                if (!f.ContainsKey("avatar") || f["avatar"].Length == 0) return "上传失败: 没有图片";
                Directory.CreateDirectory(Path.Combine(DataDir, "img"));
                File.WriteAllBytes(Path.Combine(DataDir, "img", u.Id + ".jpg"), f["avatar"]);
                // The host is under the reserved .example domain, so this URL cannot be loaded as
                // given; the image itself is only written under DataDir.
                u.Avatar = "http://resource.service.example:8084/img/" + u.Id + ".jpg?v=" + DateTime.Now.Ticks;
                Save();
                return Json.Write(H("result", H("success", true, "avatar_url", u.Avatar)));
            }
        }
    }
}
