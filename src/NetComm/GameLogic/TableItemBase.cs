/*
 * Holds the players seated at one table, rotated so that the local player always sits in client
 * slot 1. FillPlayerNode finds the local player's server seat and maps every server seat to a
 * client slot through Server2ClientSeat; Client2ServerSeat is its inverse. The arrays are fixed at
 * 10 slots, and slot 1 is protected from being emptied.
 */
using System;

namespace NetComm.GameLogic
{
    public class TableItemBase
    {
        public int m_iReadyPlayerNum;
		public int m_iNowPlayerNum;
        public bool [] m_bOffLine;   //offline status of each player.
        public sbyte [] m_cOffLineType;
		public PlayerNodeBase [] m_pTablePlayer;

        public virtual void Clear()
        {
			m_iReadyPlayerNum = 0;
			m_iNowPlayerNum = 0;
            ClearPlayerNetStatus();
        }

		public virtual void ClearPlayers()
		{
			for (int i = 0; i < 10; i++)
			{
				// Slot 1's node is not cleared, and SetPlayerNode below only marks it unseated
				// rather than dropping it.
				if (i != 1 && GetPlayerNode(i) != null)
				{
					GetPlayerNode(i).Clear();
				}
				SetPlayerNode(i, null);
			}
		}

        public void ClearPlayerNetStatus()
        {
			for (int i = 0; i < 10; i++)
			{
                m_bOffLine[i] = false;
                m_cOffLineType[i] = 0;
			}
        }


		public void FillPlayerNode(int iMaxPlayers, PlayerNodeBase [] player)
		{
			for (int i=0; i<iMaxPlayers; i++)
			{
				m_pTablePlayer[i] = null;
			}
			
			int iSelfServerIndex = -1;
			for (int i=0; i<iMaxPlayers; i++)
			{
				if (player[i].iUserID == AppInfo.GetUserID())
				{
					iSelfServerIndex = player[i].cTableNumExtra ;
					break;
				}
			}
			
			if (iSelfServerIndex == -1)
			{
				// The local user must be in the list, because every other seat is placed relative
				// to it.
				throw new Exception("FillPlayerNode: not find self node(" + AppInfo.GetUserID() + ").");
			}
			
			for (int i=0; i<iMaxPlayers; i++)
			{
				if (player[i].iUserID == 0)
				{
					SetPlayerNode(Server2ClientSeat(iSelfServerIndex, iMaxPlayers, player[i].cTableNumExtra), null);
				}
				else
				{
					SetPlayerNode(Server2ClientSeat(iSelfServerIndex, iMaxPlayers, player[i].cTableNumExtra), player[i]);
				}
			}
		}
		
		public void SetPlayerNode(int iIndex, PlayerNodeBase playerNode)
		{
			// Clearing slot 1 keeps the node and sets its server seat to -1.
			if (iIndex == 1 && m_pTablePlayer[iIndex] != null && playerNode == null)
			{
                UnityEngine.Debug.Log("SetPlayerNode: clear self " + m_pTablePlayer[iIndex].cTableNumExtra + " " + m_pTablePlayer[iIndex].iUserID);
				m_pTablePlayer[iIndex].cTableNumExtra = -1;
			}
			else
			{
				m_pTablePlayer[iIndex] = playerNode;
			}
		}
		
		public PlayerNodeBase GetPlayerNode( int iIndex )
		{
			return m_pTablePlayer[iIndex];
		}

        public int GetIndexByID(int iUserID)
        {
            for (int i = 0; i < m_pTablePlayer.Length; i++)
            {
                if (m_pTablePlayer[i] != null && m_pTablePlayer[i].iUserID == iUserID)
                {
                    return i;
                }
            }
            return -1;
        }
		
		/// <summary>
		/// Rotates so the local seat becomes 1. With 4 seats and own server seat 2, server seat 2
		/// maps to 1 and server seat 0 to (0 - 2 + 1 + 4) % 4 = 3. Adding iMaxPlayers keeps the
		/// dividend non-negative.
		/// </summary>
		public static int Server2ClientSeat(int iSelfServerIndex, int iMaxPlayers, int iServerIndex)
		{
			return  (iServerIndex - iSelfServerIndex + 1 + iMaxPlayers) % iMaxPlayers;
		}
		
		/// <summary>
		/// With the same numbers, client seat 3 maps back to (3 - 1 + 2 + 4) % 4 = 0.
		/// </summary>
		public static int Client2ServerSeat(int iSelfServerIndex, int iMaxPlayers, int iClientIndex)
		{
			return (iClientIndex - 1 + iSelfServerIndex + iMaxPlayers) % iMaxPlayers;
		}

        public TableItemBase()
        {
            m_bOffLine = new bool[10];
            m_cOffLineType = new sbyte[10];
            m_pTablePlayer = new PlayerNodeBase[10];
        }
    };
}
