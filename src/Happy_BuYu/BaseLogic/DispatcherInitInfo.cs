/*
 * Holds the settings StartAction reads to build a dispatcher: transport type, registration key,
 * endpoints, and the codec and packet-structure objects handed to the dispatcher. Every field is
 * public with a default so callers set only what differs; socket mode reads IP, port, proxy and
 * intranet fields, HTTP mode the URLs, D-plus flag and HTTP pack, and single mode the virtual
 * server.
 */
using PokerCommon.Net;
using PokerCommon.Net.HttpImpl;
using PokerCommon.Net.Interface;
using System.Collections.Generic;

namespace Happy_BuYu.BaseLogic
{
    //因socket,http底层设计的时候需要客户端自己封装数据的结构,故socket就有了底层结构,http也有了底层结构(一般请不要修改他们)
    //他们分别是:ILogicDataPack,IHttpDataPack (阅读程序的时候要把这两概念弄清楚,这两个是由开发框架的人设计的,开发派系请不要随意改动)
    //这两个底层结构中,有个净荷,和游戏开发派系有了交集,请注意底层结构的净荷是什么，游戏派系采用什么协议。

    //注意，为了方便,所有的参数都采用默认的，除非特殊需要定制的时候才去定制

    public class DispatcherInitInfo
    {
        public enum DispathcerType
        {
            SOCKET,
            HTTP,
            SINGLE  // 单机模式
        }

        public DispathcerType m_type = DispathcerType.SOCKET;

        // 发送这条消息的,分发器的唯一标志(分发器要给具体游戏逻辑提供唯一的服务标志，这样游戏就可以根据不同的具体分发器,获取该分发器获取到的网络数据)
        public string m_dispatcherKey = string.Empty;

        // 发送网络请求时的ip
        public string m_strIp = string.Empty;

        // 发送网络请求时的端口
        public uint m_iPort;

        // 发送网络请求时的URL
        public string m_strURL = string.Empty;

        /// <summary>
        /// Backup URL handed to HTTP Connect along with m_strURL.
        /// </summary>
        public string m_strBakURL = string.Empty;

        /// <summary>
        /// Copied onto the HttpDispatcher before connecting; the login channel sets it false.
        /// </summary>
        public bool m_bUseDPlus = true;

        //以上作为socket,http连接请求时的数据
        //以下作为具体数据包传递时的数据结构(客户端与服务器通信,客户端具体发什么样的消息,所持的结构体具体是什么样子,就是数据传输的数据结构,与底层无关系)
        //这个底层的接口中的数据是最终具体游戏逻辑需要的，具体游戏逻辑的派系不同，底层肯定也有差别

        public IAesDec m_aesDec = new AesDecDefault();
        public ILogicDataPack m_logicDataBale = new LogicDataPackDefault();

        // 默认的socket数据结构
        public IDataPack m_dataBale = new DataPackDefault();
        public IHttpDataPack m_httpDataPack = new HttpDataPackDefault(); //http

        public int m_iRefuseNetMsgTime = 20;


        /// <summary>
        /// The proxy lists have no default and are passed unchanged to SetProxyServerInfo in socket
        /// mode.
        /// </summary>
        public List<string> ipArr_Proxp;
        public List<int> portArr_Proxy;

        public string m_strIntranetIp = string.Empty;
        public uint m_iIntranetPort;
        //虚拟服务器
        public IVirtualServer m_virtualServer;

    }
}
