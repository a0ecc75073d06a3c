/*
 * Converts between client seat numbers, where the local player is seat 1, and server seat indices,
 * using the local player's server seat m_iTableNumExtra as the offset and the table's maximum
 * player count. Both directions step one seat at a time and wrap around the table. GDUtil.myPlay
 * and GDUtil.tableItem must both be set for the current scene.
 */
namespace PokerCommon.Util
{
    public class DealPlayerDataUtil
    {
        /// <summary>
        /// Client seat 1 maps straight to the local player's own server seat.
        /// </summary>
        public static int CChangeS(int iClientSeat)
        {
            int iServerSeat;
            int offset = GDUtil.myPlay.m_iTableNumExtra;

            int off = iClientSeat - 1;
            if (off == 0)
            {
                return offset;
            }
            // Walks forward off seats from the offset and wraps at the maximum to 0; for example
            // offset 2, max 4 and client 3 give 3, then 4 wraps to 0.
            if (off > 0)
            {
                iServerSeat = offset;
                for (int i = 0; i < off; i++)
                {
                    iServerSeat++;
                    if (iServerSeat == GDUtil.tableItem.GetMaxPlayerNum())
                    {
                        iServerSeat = 0;
                    }
                }
                return iServerSeat;
            }
            else
            {
                iServerSeat = offset;
                // Walks backward and wraps below 0 to the last seat; for example offset 2 and
                // client 0 give server seat 1.
                for (int i = 0; i < System.Math.Abs(off); i++)
                {
                    iServerSeat--;
                    // Stepping below seat 0 wraps to the last seat.
                    if (iServerSeat < 0)
                    {
                        iServerSeat = GDUtil.tableItem.GetMaxPlayerNum() - 1;
                    }
                }
                return iServerSeat;
            }
        }
        /// <summary>
        /// Moves the server seat back by offset - 1 steps, or forward when that is negative; a
        /// server seat equal to the offset maps to 1.
        /// </summary>
        public static int SChangeC(int iServerSeat)
        {
            int iClientSeat;
            int offset = GDUtil.myPlay.m_iTableNumExtra;

            int off = offset - 1;
            if (offset == iServerSeat)
            {
                return 1;
            }
            // For example offset 2, max 4 and server seat 0 take one step down, which wraps to 3;
            // with offset 1 no step is taken and the seat is returned unchanged.
            if (off > 0)
            {
                iClientSeat = iServerSeat;
                for (int i = 0; i < off; i++)
                {
                    iClientSeat--;
                    if (iClientSeat < 0)
                    {
                        iClientSeat = GDUtil.tableItem.GetMaxPlayerNum() - 1;
                    }
                }
                return iClientSeat;
            }
            else
            {
                iClientSeat = iServerSeat;
                for (int i = 0; i < System.Math.Abs(off); i++)
                {
                    iClientSeat++;
                    if (iClientSeat == GDUtil.tableItem.GetMaxPlayerNum())
                    {
                        iClientSeat = 0;
                    }
                }
                return iClientSeat;
            }
        }
    }
}
