// Stand-in for the game's servers: the goods part's pay answers through the handler registry (see
// HandlerRegistry.cs): orders for coupons (payment itself never completes: the billing stand-in answers
// unpaid, so the to-account check finds nothing new), coupons exchanged for gold, diamonds and the packs of
// the money table, and the coupon exchange shop with its records. All answered from the player's balance.
using System;
using System.Collections.Generic;
using System.Linq;

namespace BuYu.Server
{
    class GoodsPayServerPart : IServerPart
    {
        // Lobby http request types: PayWay_TencentAndroid.MSG_*, UI_Pay.MSG_*, UI_ExchangeShop(Info).MSG_*.
        const int GET_ORDER_NO = 56, CHECK_TO_ACCOUNT = 60, COUPON_EXCHANGE = 76, COUPON_INFO = 77, EXCHANGE = 80, EXCHANGE_RECORD = 84;

        const int FirstPayId = 49, MonthCardId = 50, MonthCardAdd = 30;

        /// <summary>A row of the money table (moneyCof.xml, read as ConfInfo_Money reads it).</summary>
        class Item
        {
            public int id, type, price, count, bonus;
        }

        readonly Dictionary<int, List<ExchangeRecordDef>> records = new Dictionary<int, List<ExchangeRecordDef>>();
        int orders;

        public void Register(HandlerRegistry r)
        {
            r.Http(GET_ORDER_NO, GoodsStore.Handler((req, g) =>
            {
                Item item = Find(req.Server, req.Read<GetOrderNoReqDef>().iPropId);
                bool ok = item != null && item.type == 0;
                req.Reply(new GetOrderNoResDef { iResult = ok ? 0 : 1, iPropId = ok ? item.id : 0, szOrderNo = ok ? "BY" + g.Player.UserId + "_" + ++orders : string.Empty });
            }));
            r.Http(CHECK_TO_ACCOUNT, GoodsStore.Handler((req, g) => req.Reply(new CheckInfullResDef
            {
                iTotalInfullNum = g.Player.TotalInfull, iMoneyNum = g.Player.Money, iRedGemNum = g.Player.Diamond, coupon = g.Player.Coupon,
            })));
            r.Http(COUPON_EXCHANGE, GoodsStore.Handler(CouponExchange));
            r.Http(COUPON_INFO, GoodsStore.Handler((req, g) =>
            {
                List<object> parts = new List<object> { Account(g, 0, 0) };
                parts.AddRange(g.BuyTimes.Select(t => (object)new CouponBuyTimesDef { iPropId = t.Key, iTimes = t.Value }));
                req.Reply(parts.ToArray());
            }));
            r.Http(EXCHANGE, GoodsStore.Handler(Exchange));
            r.Http(EXCHANGE_RECORD, GoodsStore.Handler((req, g) =>
            {
                List<ExchangeRecordDef> list = Records(g);
                req.Reply(new object[] { list.Count }.Concat(list).ToArray());
            }));
        }

        static Item Find(GameServer server, int id)
        {
            List<string> r = GoodsStore.Rows(server, "moneyCof.xml").FirstOrDefault(x => x[0] == id.ToString());
            return r == null ? null : new Item { id = id, type = int.Parse(r[3]), price = int.Parse(r[4]), count = int.Parse(r[5]), bonus = int.Parse(r[6]) };
        }

        static CouponExchangeResDef Account(GoodsStore g, int result, int propId)
        {
            return new CouponExchangeResDef
            {
                iResult = result, iPropId = propId, iMoney = g.Player.Money, iIntegral = g.Player.Diamond, iCoupon = g.Player.Coupon,
                iMonthCardRemainDays = g.Player.MonthCardDays, iBuyNum = g.BuyTimes.Count,
            };
        }

        /// <summary>
        /// 76: coupons for an item of the money table: gold (its bonus on the first buy only), diamonds (always
        /// with their bonus), the first-pay pack once, or 30 days of month card. Result 1: not enough coupons or
        /// not sold for coupons.
        /// </summary>
        static void CouponExchange(HttpRequest req, GoodsStore g)
        {
            Item item = Find(req.Server, req.Read<CouponExchangeReqDef>().iPropId);
            g.BuyTimes.TryGetValue(item == null ? -1 : item.id, out int times);
            if (item == null || item.type == 0 || g.Player.Coupon < item.price || item.id == FirstPayId && times > 0)
            {
                req.Reply(Account(g, 1, item == null ? 0 : item.id));
                return;
            }
            g.Player.Coupon -= item.price;
            if (item.type == 2)
                g.Player.Diamond += item.count + item.bonus;
            else if (item.id == MonthCardId)
                g.Player.MonthCardDays += MonthCardAdd;
            else
                g.Player.Money += item.count + (times == 0 ? item.bonus : 0);
            g.BuyTimes[item.id] = times + 1;
            req.Reply(Account(g, 0, item.id));
        }

        List<ExchangeRecordDef> Records(GoodsStore g)
        {
            if (!records.TryGetValue(g.Player.UserId, out List<ExchangeRecordDef> list))
                records[g.Player.UserId] = list = new List<ExchangeRecordDef>();
            return list;
        }

        /// <summary>80: the exchange shop row of that goods id (exchangeCof.xml): its coupons for its count.</summary>
        void Exchange(HttpRequest req, GoodsStore g)
        {
            int goodsId = req.Read<ExchangeShopReqDef>().iGoodsID;
            List<string> row = GoodsStore.Rows(req.Server, "exchangeCof.xml").FirstOrDefault(r => r[0] == goodsId.ToString());
            int price = row == null ? 0 : int.Parse(row[1]), count = row == null ? 0 : int.Parse(row[2]);
            if (row == null || g.Player.Coupon < price)
            {
                req.Reply(new ExchangeShopResDef { iResult = 1, iGoodsID = goodsId });
                return;
            }
            g.Add(2, -price);
            g.Add(goodsId, count);
            Records(g).Add(new ExchangeRecordDef { lTime = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(), iGoodsID = goodsId, iNum = count });
            req.Reply(new ExchangeShopResDef { iGoodsID = goodsId });
        }
    }
}
