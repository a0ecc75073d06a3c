/*
 * A fish whose collision outline is the convex hull of its 3D collision points seen on screen.
 * ComputeCollisionPoint projects each point with the background's threeCamera, passes the
 * projected points to CalculateOutPoint, and stores the hull vertices as integer CollisionPoints.
 * CalculateOutPoint is a Graham scan: it picks the lowest point, sorts the rest by angle using a
 * 2D cross product, then pops every vertex that fails to turn left. The hull comes back starting
 * at the lowest point and going counterclockwise from the +x axis.
 */
using UnityEngine;
using System.Collections.Generic;
using PokerCommon.Util;
using Happy_BuYu.GlobalVO;

namespace Happy_BuYu.Game
{
    public class BY_TestFish : BY_FishBase
    {
        public override bool SetFishInfo(FishGeneralInfo fishGeneralInfo)
        {
            if (!base.SetFishInfo(fishGeneralInfo))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// 凸包算法求多边形的顶点
        /// </summary>
        /// <param name="listAllPoint">输入点</param>
        /// <returns></returns>
        public static List<Vector3> CalculateOutPoint(List<Vector3> listAllPoint)
        {
            List<Vector3> listPoint = new List<Vector3>();

            // Lowest y wins; on a tie, the smaller x wins, so the start point is always a hull
            // vertex.
            int iLowest = 0;
            //找Y值最低的那个点
            for (int n = 0; n < listAllPoint.Count; n++)
            {
                if (listAllPoint[n].y < listAllPoint[iLowest].y)
                {
                    iLowest = n;
                }
                else if (listAllPoint[n].y == listAllPoint[iLowest].y)
                {
                    //如果Y值一样 那就找X值最小的那个
                    if (listAllPoint[n].x < listAllPoint[iLowest].x)
                    {
                        iLowest = n;
                    }
                }
            } 

            //把Y值最小的点移动到位置0
            Vector3 startPoint = listAllPoint[iLowest];
            // The other points are stored relative to the start point, so the cross products below
            // measure angles around it.
            for (int n = 0; n < listAllPoint.Count; n++)
            {
                if (n != iLowest)
                {
                    listPoint.Add(listAllPoint[n] - startPoint);
                }
            }

            //把剩余的点按顺时针大小进行排序（也就是按切起点的那条线想做方向切出去的线对X正方向之间的夹角大小进行排序）
            listPoint.Sort(ClockDirectionCompare);
            //把起点本身加上
            listPoint.Insert(0, Vector3.zero);

            //做凸包算法 
            int iTop = 2;
            for (int n = 3; n < listPoint.Count; n++)
            {
                //当最新加入的那个向量在第一个那个最新形成的向量(凸包图形边)面积>=0的话，算法是pop掉最新加入的那个向量，然后拿最新形成的那个向量接着去和上一个形成的向量算面积来判断是不是要pop，如果面积小于0的话，那就继续push，这样的话，形成的凸包图形的面积会一直吐出去
                while (MultiplyCross(listPoint[iTop] - listPoint[n], listPoint[iTop - 1] - listPoint[n]) >= 0)
                {
                    listPoint.RemoveAt(iTop);
                    iTop--;
                    // RemoveAt shifts the current point down one index, so n is decremented to
                    // keep pointing at it.
                    n--;
                }
                // The current point becomes the new top of the stack.
                iTop++;
            }

            //把所有的点都偏移回来
            for (int n = 0; n < listPoint.Count; n++)
            {
                // Converts the hull back to the original coordinates.
                listPoint[n] += startPoint;
            }

            return listPoint;
        }


        /// <summary>
        /// 比较两条线顺时针
        /// </summary>
        /// <param name="p1"></param>
        /// <param name="p2"></param>
        /// <returns></returns>
        private static int ClockDirectionCompare(Vector3 p1, Vector3 p2)
        {
            // A positive cross product means p2 lies counterclockwise of p1, so p1 sorts first.
            float m = MultiplyCross(p1, p2);

            if (m > 0)
            {
                return -1;
            }
            else if (m < 0)
            {
                return 1;
            }
            else
            {
                if (p1.sqrMagnitude > p2.sqrMagnitude)
                {
                    return -1;
                }
                else if(p1.sqrMagnitude < p2.sqrMagnitude)
                {
                    return 1;
                }

                return 0;
            }
        }

        /// <summary>
        /// 两条向量的叉乘
        /// </summary>
        /// <param name="p1"></param>
        /// <param name="p2"></param>
        /// <returns></returns>
        private static float MultiplyCross(Vector3 p1, Vector3 p2)
        {
            // Only the z component of the 2D cross product; input z values are ignored.
            return p1.x * p2.y - p1.y * p2.x;
        }

        public override void ComputeCollisionPoint()
        {
            m_lisCollisionPoint.Clear();

            List<Vector3> listAllPoint = new List<Vector3>();

            for (int n = 0; n < m_lisCollsion3dPoint.Count; n++)
            {
                // The depth from WorldToScreenPoint goes into the z value, which the hull code
                // ignores.
                Vector3 pos = BY_GameContain.m_instance.m_bgContain.threeCamera.WorldToScreenPoint(m_lisCollsion3dPoint[n].position);
                listAllPoint.Add(pos);
            }

            listAllPoint = CalculateOutPoint(listAllPoint);

            for (int n = 0; n < listAllPoint.Count; n++)
            {
                // Hull vertices are truncated to whole pixels.
                m_lisCollisionPoint.Add(new CollisionPoint((int)listAllPoint[n].x, (int)listAllPoint[n].y));
            }
            if (CPrint.isPrint)
            {
                Debug.LogError("m_lisCollisionPoint=" + m_lisCollisionPoint.Count);
            }
        }
    }
}
