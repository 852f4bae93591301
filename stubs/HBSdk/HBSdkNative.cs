// Stand-in for the red-packet (HB) and ad SDK: its native side and its server, as the game's HBSDKMgr calls them.
// The server's state (beans, a red-packet config per reward id, withdraw options, withdraw records, the WX
// binding, announcements, cooldowns, the click reward) is kept in HBSdkServer.json in the folder that PLAYERPREFS_DIR
// names (else the current folder). Questions are answered at once; requests are answered as UnitySendMessage would:
// SendMessage("callback", json) on the GameObject named XSSdkCallback, in a later frame. Ads play AdSeconds of
// frames (ad_play, then ad_over); an ad space asked again within its cooldown answers ad_cd and a toast.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Serialization;
using UnityEngine;

namespace HBSdk
{
    public static class HBSdkNative
    {
        public class Packet { public int type, value, videovalue; }
        public class Option { public int id; public float balance; public int fjBeans, type, residue; }
        public class Record { public int id; public string date; public float amount; public int status; public string msg, info; }

        public class State
        {
            public int beans;
            public bool wxBind, bonus;
            public Dictionary<int, Packet> configs = new Dictionary<int, Packet>
            {
                [1] = new Packet { type = 3, value = 300, videovalue = 1500 },
                [2] = new Packet { type = 2, value = 200, videovalue = 200 },
                [3] = new Packet { type = 1, value = 200, videovalue = 1000 },
                [4] = new Packet { type = 1, value = 400, videovalue = 2000 },
                [5] = new Packet { type = 0, value = 100, videovalue = 100 },
                [6] = new Packet { type = 2, value = 300, videovalue = 300 },
            };
            public List<Option> options = new List<Option>
            {
                new Option { id = 1, balance = 0.3f, fjBeans = 3000, type = 1, residue = 2 },
                new Option { id = 2, balance = 0.5f, fjBeans = 5000, type = 1, residue = 1 },
                new Option { id = 3, balance = 1f, fjBeans = 10000, type = 0, residue = 1 },
                new Option { id = 4, balance = 5f, fjBeans = 50000, type = 2 },
                new Option { id = 5, balance = 10f, fjBeans = 100000, type = 2 },
            };
            public List<Record> records = new List<Record>();
            public List<string> announcements = new List<string> { "玩家1***8提现了0.3元", "玩家7***2提现了5元", "玩家3***5提现了0.5元" };
            public Dictionary<string, float> cooldowns = new Dictionary<string, float> { ["UpLeft"] = 60, ["Drop"] = 30, ["Ad"] = 3, ["Click"] = 10 };
            public int clickValue = 10;

            // Kept for this run only.
            [JsonIgnore] public float adFreeAt, lastClick = float.NegativeInfinity;
            [JsonIgnore] public Dictionary<string, float> adEnds = new Dictionary<string, float>();
            [JsonIgnore] public bool redot;
        }

        public const float AdSeconds = 2;
        static readonly JsonSerializerOptions json = new JsonSerializerOptions { IncludeFields = true, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
        static readonly List<KeyValuePair<float, string>> answers = new List<KeyValuePair<float, string>>();
        static State state;
        static string loadedFrom;

        static HBSdkNative()
        {
            PlayerLoop.AfterUpdate += _ => Deliver();
        }

        static string FilePath => Path.Combine(Environment.GetEnvironmentVariable("PLAYERPREFS_DIR") ?? Directory.GetCurrentDirectory(), "HBSdkServer.json");

        /// <summary>The server's state, read again when PLAYERPREFS_DIR names another folder.</summary>
        public static State Server
        {
            get
            {
                if (state == null || loadedFrom != FilePath)
                {
                    loadedFrom = FilePath;
                    state = File.Exists(FilePath) ? JsonSerializer.Deserialize<State>(File.ReadAllText(FilePath), json) : new State();
                    state.redot = IsWithdrawRedot();
                }
                return state;
            }
        }

        static void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(loadedFrom));
            File.WriteAllText(loadedFrom, JsonSerializer.Serialize(state, json));
        }

        static void Answer(float at, string action, object data)
        {
            int i = answers.FindLastIndex(a => a.Key <= at) + 1;
            answers.Insert(i, new KeyValuePair<float, string>(at, JsonSerializer.Serialize(new { action, jsonData = data }, json)));
        }

        static void Deliver()
        {
            while (answers.Count > 0 && answers[0].Key <= Time.time)
            {
                string answer = answers[0].Value;
                answers.RemoveAt(0);
                GameObject callback = GameObject.Find("XSSdkCallback");
                if (callback != null) callback.SendMessage("callback", answer);
                else Debug.LogWarning("HBSdk: no XSSdkCallback for " + answer);
            }
        }

        static void AddBeans(int count)
        {
            Server.beans += count;
            Save();
            bool redot = IsWithdrawRedot();
            if (redot != state.redot)
            {
                state.redot = redot;
                Answer(Time.time, "withdraw_redot", new { show = redot });
            }
        }

        static string Error(int code, string msg) => JsonSerializer.Serialize(new { code, msg }, json);

        public static int GetBeans() => Server.beans;

        public static float GetCoolDown(string name) => Server.cooldowns[name];

        public static string[] GetAnnouncements() => Server.announcements.ToArray();

        public static bool IsBonusShow() => Server.bonus;

        public static bool IsWXBind() => Server.wxBind;

        /// <summary>True while an option can be withdrawn with the beans there are.</summary>
        public static bool IsWithdrawRedot() => Server.options.Any(o => (o.type == 2 || o.residue > 0) && o.fjBeans <= state.beans);

        public static string GetRedPacketConfig(int rewardId)
        {
            if (!Server.configs.TryGetValue(rewardId, out Packet p)) return Error(1, "没有红包配置：" + rewardId);
            return JsonSerializer.Serialize(new
            {
                code = 0,
                configId = "hb" + rewardId,
                p.value,
                p.videovalue,
                sourceId = rewardId,
                p.type,
                closeable = p.type <= 1,
                doublevalue = p.type == 1 || p.type == 3 ? (float)p.videovalue / p.value : 1f,
            }, json);
        }

        /// <summary>Credits the config's value, or its videovalue for a claim after a video.</summary>
        public static void ClaimRedPacket(string configId, bool isVideo)
        {
            Packet p = null;
            if (configId == null || !configId.StartsWith("hb") || !int.TryParse(configId.Substring(2), out int id) || !Server.configs.TryGetValue(id, out p))
            {
                Answer(Time.time, "redpacket_got", new { code = 1, configId, msg = "没有红包配置：" + configId });
                return;
            }
            int gain = isVideo ? p.videovalue : p.value;
            AddBeans(gain);
            Answer(Time.time, "redpacket_got", new { code = 0, configId, msg = "领取成功 +" + gain });
        }

        public static void OpenRedPacket(string configId) => SendEvent("redpacket_open", "{'configId':'" + configId + "'}");

        public static void CloseRedPacket(string configId) => SendEvent("redpacket_close", "{'configId':'" + configId + "'}");

        /// <summary>clickValue times the level, at most once a Click cooldown; else 0.</summary>
        public static int GetClickReward(int level)
        {
            if (Time.time - Server.lastClick < state.cooldowns["Click"]) return 0;
            state.lastClick = Time.time;
            int gain = state.clickValue * level;
            AddBeans(gain);
            return gain;
        }

        public static void SendEvent(string eventName, string data) => Console.WriteLine("HBSdk event: " + eventName + " " + data);

        public static void ShowAd(string space)
        {
            float start = Math.Max(Time.time, Server.adFreeAt);
            if (state.adEnds.TryGetValue(space, out float end) && start < end + state.cooldowns["Ad"])
            {
                int left = (int)Math.Ceiling(end + state.cooldowns["Ad"] - start);
                Answer(start, "ad_cd", new { space, time = left });
                Answer(start, "toast", new { msg = "视频冷却中，" + left + "秒后再试" });
                return;
            }
            state.adFreeAt = state.adEnds[space] = start + AdSeconds;
            Answer(start, "ad_play", new { space });
            Answer(state.adFreeAt, "ad_over", new { space });
        }

        public static void WXBind()
        {
            if (Server.wxBind)
            {
                Answer(Time.time, "wxbind", new { code = 1, msg = "已绑定账号" });
                return;
            }
            state.wxBind = true;
            Save();
            Answer(Time.time, "wxbind", new { code = 0, msg = "绑定成功" });
        }

        /// <summary>fjAccount: the beans; withdrawConfigs: the options as a JSON string.</summary>
        public static string GetWithdrawConfigs() =>
            JsonSerializer.Serialize(new { fjAccount = Server.beans, withdrawConfigs = JsonSerializer.Serialize(state.options, json) }, json);

        public static void Withdraw(int id)
        {
            Option o = Server.options.Find(x => x.id == id);
            var (code, refusal) = o == null ? (1, "没有该提现档位")
                : !state.wxBind ? (2, "请先绑定账号")
                : o.type != 2 && o.residue <= 0 ? (3, "该档位次数已用完")
                : state.beans < o.fjBeans ? (4, "珠宝不足，还差" + (o.fjBeans - state.beans)) : (0, null);
            if (code != 0)
            {
                Answer(Time.time, "withdraw", new { code, msg = refusal, refresh = false });
                return;
            }
            if (o.type != 2) o.residue--;
            // Newer options are paid at once; the others go to review.
            state.records.Add(new Record
            {
                id = state.records.Count + 1,
                date = DateTime.Now.ToString("yyyy-MM-dd HH:mm"),
                amount = o.balance,
                status = o.type == 2 ? 6 : 1,
                msg = o.type == 2 ? "审核中" : "已到账",
                info = (o.type == 2 ? "不限次提现" : "新人提现") + "到零钱",
            });
            AddBeans(-o.fjBeans);
            Answer(Time.time, "withdraw", new { code = 0, msg = "提现" + o.balance + "元成功", refresh = true });
            Answer(Time.time, "beans_add_sync", new { addAmount = -o.fjBeans, userAmount = state.beans });
        }

        public static void GetWithdrawRecords() =>
            Answer(Time.time, "withdraw_record", new { code = 0, msg = "", data = JsonSerializer.Serialize(Server.records, json) });
    }
}
