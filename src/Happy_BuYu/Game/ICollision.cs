/*
 * Lets an object expose its collision points as a list.
 */
using System.Collections.Generic;

namespace Happy_BuYu.Game
{
    public interface ICollision {
       
        List<CollisionPoint> GetCollision();
    }
}
