// Stand-in for the game's servers: fishing in a room counts towards the player's tasks (the task part, see
// TaskServerPart.cs): each shot fired on the fish child port is a Task.T_Shoot_times event, each award pool draw won
// (GameServerPart.LotteryDrawn) a Task.T_Lottery_times event.
using Happy_BuYu.Game;

namespace BuYu.Server
{
    class TaskRoomServerPart : IServerPart
    {
        public void Register(HandlerRegistry r)
        {
            r.Socket(RoomPort.Child, (int)MessageIdTable.eID_FISH_CLIENT_SHOOT, req =>
            {
                if (req.Player != null && req.Room != null)
                    TaskStore.Of(req.Session.Server, req.Player).Count(Task.T_Shoot_times, 1);
            });
            GameServerPart.LotteryDrawn = req => TaskStore.Of(req.Session.Server, req.Player).Count(Task.T_Lottery_times, 1);
        }
    }
}
