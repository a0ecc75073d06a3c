// Stand-in for the game's servers: the level mode's answers (each player's progress: the highest level
// passed and each level's stars, stamina, beans, skill points, the gun's strengthen and skill levels; starting,
// winning and leaving a level, strengthening, skills) through the handler registry (see HandlerRegistry.cs),
// from the client's own tables AO_GameCof.xml and AO_StrengthenCof.xml (Assets/Games_Resource/BY/Common/config).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Happy_BuYu.GlobalVO;
using Utilities;

namespace BuYu.Server
{
    /// <summary>One player's level-mode record.</summary>
    public class LevelProgress
    {
        public int PassMax;
        public readonly Dictionary<int, int> Stars = new Dictionary<int, int>();
        public int Tili;
        public long TiliTime;
        public int Bean = 100;
        public int SkillPoint = 3;
        public readonly int[] Strengthen = new int[6];
        public readonly int[] Skills = { 1, 1, 1, 1 };
    }

    class LevelServerPart : IServerPart
    {
        static readonly Dictionary<Player, LevelProgress> progress = new Dictionary<Player, LevelProgress>();
        static List<AdvanceOnCustoms> customs;
        static List<AO_StrengthenData> strengthen;
        static int tiliMax, tiliRestore, tiliPoint;

        public void Register(HandlerRegistry r)
        {
            r.Http(90, Of((req, p, me) => Info(req, p)));
            r.Http(91, Of((req, p, me) => Start(req, p, SocialServerPart.Int(req, 0))));
            r.Http(92, Of((req, p, me) => Win(req, p, me)));
            r.Http(93, Of((req, p, me) => req.Reply(0)));
            r.Http(94, Of((req, p, me) =>
            {
                Restore(p);
                req.Reply(0, p.Tili, (int)p.TiliTime);
            }));
            r.Http(95, Of((req, p, me) => Strengthen(req, p, SocialServerPart.Int(req, 0))));
            r.Http(96, Of((req, p, me) =>
            {
                int num = SocialServerPart.Int(req, 0);
                if (p.SkillPoint <= 0 || num < 1 || num > 4)
                {
                    req.Error(2, "技能点不足");
                    return;
                }
                p.SkillPoint--;
                p.Skills[num - 1]++;
                req.Reply(0, num, p.Skills[num - 1], p.SkillPoint);
            }));
            r.Http(97, Of((req, p, me) =>
            {
                if (me.Diamond < AO_Param.skillWashSpendDiamond)
                {
                    req.Error(2, "钻石不足");
                    return;
                }
                me.Diamond -= AO_Param.skillWashSpendDiamond;
                p.SkillPoint += p.Skills.Sum(lv => lv - 1);
                for (int i = 0; i < p.Skills.Length; i++)
                    p.Skills[i] = 1;
                req.Reply(0, p.SkillPoint, me.Diamond);
            }));
        }

        static Action<HttpRequest> Of(Action<HttpRequest, LevelProgress, Player> handler)
        {
            return req =>
            {
                if (req.Player == null)
                {
                    req.Error(1, "token expired");
                    return;
                }
                Load(req.Server);
                LevelProgress p;
                if (!progress.TryGetValue(req.Player, out p))
                    progress[req.Player] = p = new LevelProgress { Tili = tiliMax, TiliTime = Now() };
                handler(req, p, req.Player);
            };
        }

        static void Load(GameServer server)
        {
            if (customs != null)
                return;
            ConfFileReader conf = new ConfFileReader();
            conf.LoadStr(File.ReadAllText(TaskStore.ConfigFile(server, "AO_GameCof.xml")));
            tiliMax = conf.GetInt("set", "energyLimitMax", 30);
            tiliRestore = conf.GetInt("set", "energyRestoreTime", 300000) / 1000;
            tiliPoint = conf.GetInt("set", "energyResstorePoint", 1);
            customs = TaskStore.Rows(conf, "custom", "index_").Select(f => { AdvanceOnCustoms c = new AdvanceOnCustoms(); c.Init(f); return c; }).ToList();
            conf.LoadStr(File.ReadAllText(TaskStore.ConfigFile(server, "AO_StrengthenCof.xml")));
            strengthen = TaskStore.Rows(conf, "info", "index_").Select(f => { AO_StrengthenData d = new AO_StrengthenData(); d.Init(f); return d; }).ToList();
        }

        static long Now()
        {
            return DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        }

        /// <summary>Stamina comes back a point each restore time while under the limit.</summary>
        static void Restore(LevelProgress p)
        {
            long now = Now();
            while (p.Tili < tiliMax && now - p.TiliTime >= tiliRestore)
            {
                p.Tili += tiliPoint;
                p.TiliTime += tiliRestore;
            }
            if (p.Tili >= tiliMax)
                p.TiliTime = now;
        }

        /// <summary>90: as AO_NetSender.ReadInfo reads it.</summary>
        static void Info(HttpRequest req, LevelProgress p)
        {
            Restore(p);
            req.Reply(Wire.Le(x =>
            {
                x.Write(0);
                x.Write(p.PassMax);
                x.Write(p.Tili);
                x.Write((int)p.TiliTime);
                x.Write(p.Bean);
                x.Write(p.SkillPoint);
                foreach (int lv in p.Strengthen)
                    x.Write(lv);
                foreach (int lv in p.Skills)
                    x.Write(lv);
                x.Write(customs.Count);
                foreach (AdvanceOnCustoms c in customs)
                    x.Write(p.Stars.TryGetValue(c.num, out int star) ? star : 0);
            }));
        }

        /// <summary>91: a level starts when the stamina it costs is there; reply its number, stamina and its time.</summary>
        static void Start(HttpRequest req, LevelProgress p, int num)
        {
            AdvanceOnCustoms custom = customs.FirstOrDefault(c => c.num == num);
            Restore(p);
            if (custom == null || p.Tili < custom.energyAngle)
            {
                req.Error(2, "体力不足");
                return;
            }
            if (p.Tili >= tiliMax)
                p.TiliTime = Now();
            p.Tili -= custom.energyAngle;
            req.Reply(0, num, p.Tili, (int)p.TiliTime);
        }

        /// <summary>92: a level won; its first win gives the first-pass award, later ones the other. Beans (53) go to the bean count.</summary>
        static void Win(HttpRequest req, LevelProgress p, Player me)
        {
            int num = SocialServerPart.Int(req, 0), star = SocialServerPart.Int(req, 1), score = SocialServerPart.Int(req, 2);
            AdvanceOnCustoms custom = customs.First(c => c.num == num);
            bool first = !p.Stars.ContainsKey(num);
            p.Stars[num] = Math.Max(star, first ? 0 : p.Stars[num]);
            p.PassMax = Math.Max(p.PassMax, num);
            int[][] awards = AquariumStore.Pairs(first ? custom.firstPassAwarStr : custom.normalPassAwardStr);
            foreach (int[] award in awards.Where(a => a[0] == 53))
                p.Bean += award[1];
            int[][] goods = awards.Where(a => a[0] != 53).ToArray();
            Aquarium aq = AquariumStore.Of(req.Server).Of(me);
            foreach (int[] award in goods)
                AquariumServerPart.Credit(aq, me, award[0], award[1]);
            req.Reply(Wire.Le(x =>
            {
                x.Write(0);
                x.Write(star);
                x.Write(score);
                x.Write(p.PassMax);
                x.Write(p.Bean);
                x.Write(goods.Length);
                foreach (int[] award in goods)
                {
                    x.Write(award[0]);
                    x.Write(award[1]);
                }
            }));
        }

        /// <summary>95: the next level of a strength for the beans it costs; reply its type, level and the beans left.</summary>
        static void Strengthen(HttpRequest req, LevelProgress p, int type)
        {
            AO_StrengthenData next = strengthen.FirstOrDefault(d => (int)d.type == type && d.lv == p.Strengthen[type - 1] + 1);
            if (next == null || p.Bean < next.need_LvUp)
            {
                req.Error(2, "豆子不足");
                return;
            }
            p.Bean -= next.need_LvUp;
            p.Strengthen[type - 1] = next.lv;
            req.Reply(0, type, next.lv, p.Bean);
        }
    }
}
