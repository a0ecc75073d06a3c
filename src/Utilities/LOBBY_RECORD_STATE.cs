/*
 * Eight lobby record states numbered from zero, so STATE_MAX equals eight, the count.
 */
namespace Utilities
{

    public enum LOBBY_RECORD_STATE
    {
        STATE_FIELD0 = 0,
        STATE_FIELD1,
        STATE_FIELD2,
        STATE_FIELD3,
        STATE_FIELD4,
        STATE_FIELD5,
        STATE_FIELD6,
        STATE_FIELD7,
        STATE_MAX
    }
}
