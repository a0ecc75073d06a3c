using System;

namespace NetComm
{
	/// <summary>
	/// One connection with a pluggable listener, upper and lower packers, and a cryptor, each with
	/// its own setter and getter.
	/// </summary>
	public interface INetClient
	{
		// ID management
		void SetClientID(int iID);
        int GetClientID();

		//Connection management
		void Connect(string strHost, ushort uIP);
        string GetHost();
        ushort GetPort();
		void SetProxyInfo(ProxyInfo proxyInfo);
		ProxyInfo GetProxyInfo();
        void DisConnect();
		bool IsConnect();
		void LockMsg(bool bLock);
		/// <summary>
		/// Returns an int, not the bool passed to LockMsg.
		/// </summary>
		int GetLockStatus();


		//Message processing
		int Send(int type, object msg);//Send message from application
		int SendRaw(int type, object oriObj);//Send message directly

		void PumpMsg();
		void PutBackMsg(object msg);//When Pump up a msg, we can also push it back for different usage

		//Listener management
		void SetListener(IMsgListener listener);
		IMsgListener GetListener();

		//Packer management
		void SetUpperPacker(INetPacker packager);
		INetPacker GetUpperPacker();

		//Cryptor management
		void SetCryptor(ICryptor cryptor);
		ICryptor GetCryptor();

		//Packer management for lower layer
		void SetLowerPacker(INetPacker packager);
		INetPacker GetLowerPacker();
	}

    //Application outer processing layer
    public interface IMsgListener
    {
        bool HandleMsg(int iClientID, int iMsgType, System.Object oMsgContent, int iMsgLen);
    }

    //Packer layer
    public interface INetPacker
    {
        System.Object Pack(System.Object oriData, int iType);
        /// <summary>
        /// The type is reported through out iType, so every return path must assign it.
        /// </summary>
        System.Object UnPack(System.Object oriData, int iLen, out int iType);
		void SetNetClient(INetClient client);
    }

    //Broadcaster layer
    public interface IMsgBroadCaster : IMsgListener
    {
        bool RegListener(IMsgListener listener);
        bool UnRegListener(IMsgListener listener);
    }

    //Cryptor layer
	public interface ICryptor
	{
        System.Object EnCrypt(System.Object oriData);
        System.Object DeCrypt(System.Object oriData, int iDataLen);
		bool IsCryptEnable();
		void EnableCrypt(bool bEnable);
		void SetNetClient(INetClient client);
	}
}
