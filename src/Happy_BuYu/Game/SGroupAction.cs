/*
 * Holds a group's attack seat, −1 when none is set, and two flags that start false.
 */
namespace Happy_BuYu.Game
{
    public class SGroupAction
    {
        public int iAttackPos;
        public bool bAllReadyAttack;
        public bool bSendAttckMsg;

        public SGroupAction()
        {
            iAttackPos = -1;
            bAllReadyAttack = false;
            bSendAttckMsg = false;
        }
    };
}
