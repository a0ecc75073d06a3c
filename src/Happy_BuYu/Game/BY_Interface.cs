/*
 * Pairs an object that tests itself against a list of targets with targets that expose collision
 * points.
 */
using System.Collections.Generic;

namespace Happy_BuYu.Game
{
    public interface BY_IBump
    {
        System.Boolean CollisionObject(List<BY_IBumped> bumpedObjs);
    }

    public interface BY_IBumped
    {
        List<CollisionPoint> GetCollision();
    }
}
