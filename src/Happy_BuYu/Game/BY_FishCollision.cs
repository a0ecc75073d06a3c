/*
 * Polygon and circle hit tests on integer screen points, used to decide whether fish outlines and
 * bullet outlines touch. OccurCollision checks vertex containment both ways through the
 * ray-casting PtInRegion. TwoPolygonIntersect checks every pair of edges with TwoLineIntersect and
 * its cross-product helper Mulpti. PtInCircle tests each polygon edge against a circle, using
 * FishDistance and a line–circle quadratic. All methods are static and keep no state, and each
 * treats a point list as a closed polygon whose last vertex joins back to the first.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Happy_BuYu.Game
{
    /// <summary>
    /// Integer 2D point; the polygons in this file are ordered lists of these.
    /// </summary>
    public class CollisionPoint
    {
        public int x;
        public int y;

        public CollisionPoint()
        {
            x = 0;
            y = 0;
        }

        public CollisionPoint(int iX,int iY)
        {
            x = iX;
            y = iY;
        }

        override public string ToString()
        {
            return "x:" + x + "y:" + y;
        }
    }

    public class AlgorithmColl
    {
        /*
         * 函数：GetLength
         * 用处：计算两点间的距离
         * 参数：ptStart-线段起始点，ptEnd-线段终点，
         * 返回值：两点间的距离
         */
        private AlgorithmColl()
        {

        }

        /// <summary>
        /// Euclidean distance computed from the integer deltas squared; for (0,0) and (3,4) it
        /// gives sqrt(9 + 16) = 5.
        /// </summary>
        public static double GetLength(CollisionPoint ptStart, CollisionPoint ptEnd)
        {
            int iDx = ptStart.x - ptEnd.x;
            int iDy = ptStart.y - ptEnd.y;
            float x2 = iDx * iDx;
            float y2 = iDy * iDy;
            return System.Math.Sqrt(x2 + y2);
        }
    }
    
	public class BY_FishCollision
	{
		public BY_FishCollision()
		{

		}

		/// <summary>
		/// Reports a hit when any bullet vertex lies inside the fish polygon, on one of its
		/// vertices or on one of its edges (PtInRegion &gt; 0). Failing that, it reports a hit when
		/// any fish vertex lies in the bullet polygon. Only vertex containment is tested here; edge
		/// crossings are what TwoPolygonIntersect checks.
		/// </summary>
		public static bool OccurCollision(List<CollisionPoint> vPtFish, List<CollisionPoint> vPtBullet)
		{

			bool bFishInBullet = false;
			bool bBulletInFish = false;

			// A list with fewer than three points is not treated as a region, so that direction of
			// the test is skipped.
			if (vPtFish.Count >= 3)
			{
				for (int i = 0; i < vPtBullet.Count; ++i)
				{
					if (PtInRegion(vPtFish, vPtBullet[i].x, vPtBullet[i].y) > 0)
					{
						bFishInBullet = true;
						break;
					}
				}
			}

			// The reverse test runs only when the first direction found nothing.
			if (!bFishInBullet)
			{
				if (vPtBullet.Count >= 3)
				{
					for (int i = 0; i < vPtFish.Count; ++i)
					{
						if (PtInRegion(vPtBullet, vPtFish[i].x, vPtFish[i].y) > 0)
						{
							bBulletInFish = true;
							break;
						}
					}
				}
			}

			if (bFishInBullet || bBulletInFish)
			{
				return true;
			}

			return false;
		}

		// 圆碰撞
		// params : vPtObject圆左侧框内的像素点
		// params : -ptCircle 圆的中心点的摄像坐标
		// params : -iRound 半径像素值
		public static bool PtInCircle(List<CollisionPoint> vPtObject, CollisionPoint ptCircle, int iRound)
		{
			// Walks each edge of the closed polygon and returns true at the first edge the circle
			// reaches; it returns false when no edge qualifies or the list is empty.
			int iVecNum = vPtObject.Count;

			int iStartIndex = 0;
			int iEndIndex = 0;
			float fDistance = 0;

			float fMidWhileY = 0;

			int iCircleBeginX = 0;
			int iCircleBeginY = 0;
			int iCircleBeginZ = 0;
			float iCircleLeftAdd = 0;
			float fSqrtValue = 0;

			float fCrossX2 = 0;
			float fCrossX1 = 0;
			int iCrossYAdd = 0;

			float fX2 = 0;
			float fX1 = 0;

			for (int i = 0; i < iVecNum; ++i)
			{
				iStartIndex = i;

				// The last edge wraps back to vertex 0, so n vertices give n edges.
				if (i + 1 == iVecNum)
				{
					iEndIndex = 0;
				}
				else
				{
					iEndIndex = i + 1;
				}

				if (iStartIndex == iVecNum - 1)
				{
					iEndIndex = iStartIndex - iVecNum + 1;
				}

				fDistance = FishDistance(vPtObject[iStartIndex], vPtObject[iEndIndex], ptCircle);

				// An edge whose infinite line lies farther than the radius from the centre cannot
				// meet the circle.
				if (fDistance > iRound)
				{
					continue;
				}

				//垂直线判断
				if (vPtObject[iEndIndex].x - vPtObject[iStartIndex].x == 0)
				{  
					// 垂直线判断   2倍圆半径宽度
					fCrossX2 = iRound * iRound - fDistance * fDistance;

					// A vertical edge is handled separately because its slope would divide by
					// zero. The circle meets its line at centre y ± sqrt(r² − d²), and since d ≤ r
					// at this point the square root is real.
					if (fCrossX2 >= 0)
					{
						iCrossYAdd = ptCircle.y + (int)System.Math.Sqrt(fCrossX2);
						fCrossX1 = ptCircle.y - (int)System.Math.Sqrt(fCrossX2);
					}
					else
					{											
						iCrossYAdd = -2147483369;
						fCrossX1 = -2147483369;
					}

					//没有相交只可能是在上面或者下面
					//2个y轴交点都比2个点的y大或者2个都更小
					if ( vPtObject[iStartIndex].y > iCrossYAdd && vPtObject[iStartIndex].y > fCrossX1 && vPtObject[iEndIndex].y > iCrossYAdd && vPtObject[iEndIndex].y > fCrossX1 || (vPtObject[iStartIndex].y < iCrossYAdd && vPtObject[iStartIndex].y < fCrossX1 && vPtObject[iEndIndex].y < iCrossYAdd && vPtObject[iEndIndex].y < fCrossX1))
					{
						// If both endpoints lie beyond the same intersection, the segment stops
						// short of the circle. Otherwise it overlaps the chord and counts as a
						// hit.
						continue;
					}
					else
					{
						return true;
					}
				}

				// This division is reached only for non-vertical edges. The following lines write
				// the edge as y = m·x + c, with the intercept held in iCircleBeginX, and
				// substitute it into the circle. That gives (1+m²)x² − Zx + Y = 0, with Y in
				// iCircleBeginY, Z in iCircleBeginZ and 1+m² in iCircleLeftAdd.
				fMidWhileY = (float)(vPtObject[iEndIndex].y - vPtObject[iStartIndex].y) / (vPtObject[iEndIndex].x - vPtObject[iStartIndex].x);

				iCircleBeginX = (int)(vPtObject[iEndIndex].y - fMidWhileY * vPtObject[iEndIndex].x);

				iCircleBeginY = ptCircle.x * ptCircle.x + (iCircleBeginX - ptCircle.y) * (iCircleBeginX - ptCircle.y) - iRound * iRound;

				iCircleBeginZ = (int)(2 * ptCircle.x - 2 * fMidWhileY * (iCircleBeginX - ptCircle.y));

				iCircleLeftAdd = 1 + fMidWhileY * fMidWhileY;

				// Discriminant of that quadratic; when it is non-negative the two roots below are
				// the x coordinates where the line crosses the circle.
				fSqrtValue = iCircleBeginZ * iCircleBeginZ - 4 * iCircleLeftAdd * iCircleBeginY;

				if (fSqrtValue >= 0)
				{
					fSqrtValue = (float)System.Math.Sqrt(fSqrtValue);

					fX2 = (int)(iCircleBeginZ + fSqrtValue) / (2 * iCircleLeftAdd);
					fX1 = (int)(iCircleBeginZ - fSqrtValue) / (2 * iCircleLeftAdd);
				}
				else
				{
					// With no real roots both bounds are set very low, so endpoints above them
					// compare greater than both and the edge is skipped.
					fX2 = -1073741824;
					fX1 = -1073741824;
				}

				// Same-side test as in the vertical case, done on x: a segment wholly left or
				// wholly right of both crossings misses the circle.
				if ((vPtObject[iStartIndex].x > fX2 && vPtObject[iStartIndex].x > fX1 && vPtObject[iEndIndex].x > fX2 && vPtObject[iEndIndex].x > fX1) || (vPtObject[iStartIndex].x < fX2 && vPtObject[iStartIndex].x < fX1 && vPtObject[iEndIndex].x < fX2 && vPtObject[iEndIndex].x < fX1))
				{
					continue;
				}
				else
				{					
					return true;
				}
			}

			return false;
		}

		//
		// 多边形边钩是否相交，true-相交，false-不相交
		//
		public static bool TwoPolygonIntersect(List<CollisionPoint> vPtPolygon1, List<CollisionPoint> vPtPolygon2)
		{
			// Compares every edge of the first polygon with every edge of the second, wrapping the
			// last vertex to 0, and stops at the first crossing. The cost grows with the product
			// of the two vertex counts.
			for (int i = 0; i < vPtPolygon1.Count; ++i)
			{
				int iStart1 = i;
				int iEnd1 = i + 1;
				if (iEnd1 >= vPtPolygon1.Count)
				{
					iEnd1 = 0;
				}
				for (int j = 0; j < vPtPolygon2.Count; ++j)
				{
					int iStart2 = j;
					int iEnd2 = j + 1;
					if (iEnd2 >= vPtPolygon2.Count)
					{
						iEnd2 = 0;
					}
					bool bIsIntersect = TwoLineIntersect(vPtPolygon1[iStart1], vPtPolygon1[iEnd1], vPtPolygon2[iStart2], vPtPolygon2[iEnd2]);
					if (bIsIntersect) { return bIsIntersect; }
				}
			}
			return false;
		}

		/*
		  函数名：pntinregion
		  功用：判断点(x,y)点是否在一区域内，区域由顶点串(vPtObject)标识。
		  参数：
		  返回值含义
		  0-点不在区域内
		  1-点在区域内
		  2-点在区域某一顶点上
		  3-点在区域边上
		  */
		private static int PtInRegion(List<CollisionPoint> vPtObject, int iX, int iY)
		{
			// Casts a horizontal ray from (iX, iY) toward +x and counts edge crossings, where an
			// odd count means inside. The four flags record whether some edge was found wholly
			// left of, right of, below or above the point.
			int i, j, k;
			int iCrossNum = 0, n1;
			int n = vPtObject.Count;
			bool bNoXLess = false;
			bool bNoXGret = false;
			bool bNoYLess = false;
			bool bNoYGret = false;

			for (i = 0; i < n; i++)
			{
				//找出相邻的两个顶点
				j = i;
				if ((i + 1) == n)
				{
					k = 0;
				}
				else
				{
					k = i + 1;
				}

				// Edges the point is entirely beside are classified first, so the later branches
				// only see edges whose x and y ranges both include the point.
				if (iX > System.Math.Max(vPtObject[j].x, vPtObject[k].x))
                    bNoXGret = true;//水平射线在顶点的左边
				else if (iX < System.Math.Min(vPtObject[j].x, vPtObject[k].x))
                    bNoXLess = true;//水平射线在顶点的右边
				else if (iY > vPtObject[j].y && iY > vPtObject[k].y)
                    bNoYGret = true;//水平射线在顶点的下边
				else if (iY < vPtObject[j].y && iY < vPtObject[k].y)
                    bNoYLess = true;//水平射线在顶点的上边
				else if (  //点和顶点重合
					(iY == vPtObject[j].y && iX == vPtObject[j].x)
					|| (iY == vPtObject[k].y && iX == vPtObject[k].x))
				{
					return	2; //点在顶点上
				}
				else if (iY == vPtObject[j].y && iY == vPtObject[k].y)
				{
					//水平射线和边重合
					//如果点正好在顶点左边，不统计交点个数
					if (iX > System.Math.Max(vPtObject[j].x, vPtObject[k].x))
						continue;
					else if (iX < System.Math.Max(vPtObject[j].x, vPtObject[k].x) &&
						iX > System.Math.Min(vPtObject[j].x, vPtObject[k].x))
					{
						//水平射线和边重合，并且点正好在边上
						return 3;
					}
					else
					{
						//水平射线和边重合，并且点在边外面
						if (i - 1 < 0)
							j = n - 1;
						else
							j = i - 1;

						// The point lies off a horizontal edge at ray height. The vertex before
						// that edge and the vertex after it decide whether a crossing is counted,
						// and i is advanced so the following edge is not examined again.
						if ((i + 2) >= n)
							k = i + 2 - n;
						else
							k = i + 2;

						i = i + 1;

						if (
							iY < System.Math.Max(vPtObject[j].y, vPtObject[k].y)
							|| iY > System.Math.Min(vPtObject[j].y, vPtObject[k].y))
							iCrossNum++;//水平射线和边相交
					}
				}
				else if (iY == vPtObject[j].y) //
				{
					if (iX < vPtObject[j].x) 	//水平射线穿过定点
						iCrossNum++;
					else
						continue;	//顶点上相交的交点不统计
				}
				else if (iY == vPtObject[k].y) //
				{
					//如果点正好在顶点左边，不统计交点个数

					if (iX > vPtObject[k].x)
						continue;

					// The ray passes through end vertex k. Vertex i and the vertex two ahead
					// (wrapping) are compared with iY to decide whether to count one crossing.
					j = i;
					if ((j + 2) >= n)
					{
						k = j + 2 - n;
					}
					else
					{
						k = j + 2;
					}

					//一个点在上边，一个点在下边
					if (iY > System.Math.Max(vPtObject[j].y, vPtObject[k].y) ||
						iY < System.Math.Min(vPtObject[j].y, vPtObject[k].y))
						iCrossNum++;
				}
				else if (iX <= System.Math.Min(vPtObject[j].x, vPtObject[k].x)) 	//在水平射线左方
					iCrossNum++;
				else	//最后一种情况
				{
					// This branch is reached only with iY strictly between the two end y values,
					// so the divisor is non-zero; integer interpolation gives the edge's x at
					// height iY. For edge (0,0)-(10,10) and iY = 5, n1 = 5: a point at x = 5
					// returns 3, while a point at x = 2 counts a crossing.
					n1 = vPtObject[j].x +
						(vPtObject[k].x - vPtObject[j].x) * (iY - vPtObject[j].y) / (vPtObject[k].y - vPtObject[j].y);
					if (n1 == iX) //水平射线和顶点相交
						return 3;	//点在多边形的边上
					else if (n1 > iX) //有效相交
						iCrossNum++;
				}
			}

			//内部判断
			if (iCrossNum % 2 == 0 && bNoXLess && bNoXGret && bNoYGret && bNoYLess) //点不在多边形内
			{
				return 2;
			}
			else
			{
				// Otherwise the parity is the result: 1 for an odd crossing count, 0 for an even
				// one.
				return (iCrossNum % 2);	//0， 1
			}
		}

		//求直线外一点到直线的距离
		private static float FishDistance(CollisionPoint ptA, CollisionPoint ptB, CollisionPoint ptCircle)
		{
			// Writes the line through A and B as iA·x + iB·y + iC = 0; the distance is |iA·cx +
			// iB·cy + iC| / sqrt(iA² + iB²). For A(0,0), B(4,0) and centre (2,3), iB = 4 and the
			// others are 0, giving 12 / 4 = 3.
			int iA = ptA.y - ptB.y;
			int iB = ptB.x - ptA.x;
			int iC = ptA.x * ptB.y - ptB.x * ptA.y;

			float fDistance = (float)System.Math.Sqrt((double)(iA * iA + iB * iB));

			return System.Math.Abs(iA * ptCircle.x + iB * ptCircle.y + iC) / fDistance;
		}

		// 矢量乘法
		private static double Mulpti(CollisionPoint ps, CollisionPoint pe, CollisionPoint p)
		{
			// Cross product of (pe − ps) and (p − ps): positive when p is left of the directed
			// line ps→pe, negative when right, and zero when collinear. For ps(0,0), pe(1,0) and
			// p(0,1) it is 1.
			double result = (pe.x - ps.x) * (p.y - ps.y) - (p.x - ps.x) * (pe.y - ps.y);

			return result;
		}

		// 两条线之间是否相交
		private static bool TwoLineIntersect(CollisionPoint p1, CollisionPoint p2, CollisionPoint p3, CollisionPoint p4)
		{
			// The bounding boxes must overlap, and each segment's endpoints must lie on opposite
			// sides of the other's line or on it. The <= 0 lets touching and collinear cases count
			// as intersecting.
			if (System.Math.Max(p1.x, p2.x) >= System.Math.Min(p3.x, p4.x) &&
				System.Math.Max(p3.x, p4.x) >= System.Math.Min(p1.x, p2.x) &&
				System.Math.Max(p1.y, p2.y) >= System.Math.Min(p3.y, p4.y) &&
				System.Math.Max(p3.y, p4.y) >= System.Math.Min(p1.y, p2.y) &&
				Mulpti(p1, p2, p3) * Mulpti(p1, p2, p4) <= 0 &&
				Mulpti(p3, p4, p1) * Mulpti(p3, p4, p2) <= 0)
			{
				return true;
			}
			return false;
		}
	}
}
