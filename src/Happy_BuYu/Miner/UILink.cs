/*
 * A plain holder component that carries up to four references so a UI object can point back at the
 * data it shows. These are a miner goods object, a target fish, a store item and a store data
 * record. Each property only reads or writes its backing field, with no checks, events or null
 * handling. Any of the four may stay null while the others are set.
 */
using Happy_BuYu.GlobalVO;

namespace Happy_BuYu.Miner {
    public class UILink : UnityEngine.MonoBehaviour {
        private const string TAG = "UILink ";

        /// <summary>
        /// 指向目标的物体基类
        /// </summary>
        private BY_MinerGoodsBase goods;
        /// <summary>
        /// 金鲨鱼的使用的Link
        /// </summary>
        private BY_MinerTargetFish minerTarget;
        /// <summary>
        /// 商城ItemLink
        /// </summary>
        private BY_MinerStoreItem storeItem;
        /// <summary>
        /// 商场直接使用的
        /// </summary>
        private MinerStoreData storeProp;

        public BY_MinerGoodsBase BY_MinerGoodsBase {
            get {
                return goods;
            }

            set {
                goods = value;
            }
        }

        public BY_MinerTargetFish BY_MinerTargetFish {
            get {
                return minerTarget;
            }

            set {
                minerTarget = value;
            }
        }

        public BY_MinerStoreItem BY_MinerStoreItem {
            get {
                return storeItem;
            }

            set {
                storeItem = value;
            }
        }

        /// <summary>
        /// Unlike the other three, this property's name differs from its type name; it reads and
        /// writes storeProp.
        /// </summary>
        public MinerStoreData BY_MinerStoreProp {
            get {
                return storeProp;
            }

            set {
                storeProp = value;
            }
        }
    }
}
