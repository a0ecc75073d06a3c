/*
 * Intersects the infinite line through vecPoint1 and vecPoint2 with the line through vecPoint3 and
 * vecPoint4, and reports through bIsCross whether a point was found. A vertical line gets slope 0
 * as a marker, and the branches sort out vertical, horizontal and general cases. The point is not
 * checked to lie between the given points. On failure (0,0) is returned.
 */
using UnityEngine;

namespace PokerUtil
{
	/// <summary>
	/// 交差計算クラス
	/// </summary>
	public class CrossUtil
	{
		public static Vector2 GetCrossPoint(Vector2 vecPoint1,Vector2 vecPoint2,Vector2 vecPoint3,Vector2 vecPoint4, ref bool bIsCross)
		{
            bIsCross = true;
            float k1, k2, b1, b2;
            Vector2 vRt = new Vector2(0, 0);

			// 不正点チェック
            if ((vecPoint1.x == vecPoint2.x && vecPoint1.y == vecPoint2.y) || (vecPoint3.x == vecPoint4.x && vecPoint3.y == vecPoint4.y))
            {
                bIsCross = false;			
                return vRt;
            }	
			
			
			//在一条线上
            if (vecPoint1.x == vecPoint2.x && vecPoint3.x == vecPoint4.x)
            {
                bIsCross = false;
				return vRt;
            }
            if (vecPoint1.y == vecPoint2.y && vecPoint3.y == vecPoint4.y)
            {
                bIsCross = false;
				return vRt;
            }
			
			// 第1の線の傾地
            if (vecPoint1.x == vecPoint2.x)
            {
                k1 = 0; //k1为0.说明第一条直线平行于y，垂直于x
            }
            else
            {
                k1 = ((vecPoint2.y - vecPoint1.y) / (vecPoint2.x - vecPoint1.x)); 
            }
			// 第2の線の傾地
            if (vecPoint3.x == vecPoint4.x)
            {
                k2 = 0; 
            }
            else
            {
                k2 = ((vecPoint4.y - vecPoint3.y) / (vecPoint4.x - vecPoint3.x)); 
            }
			
			// 平行チェック
            if (k1 == k2 && k1 != 0 && k2 != 0)
            {
                bIsCross = false;
				return vRt;
            }

			// 直角交差
            if (k1 == 0 && k2 == 0)
            {
                if (vecPoint1.x == vecPoint2.x)
                {
                    vRt.x = vecPoint1.x;
                    vRt.y = vecPoint3.y;
                }
                else
                {
                    vRt.x = vecPoint3.x;
                    vRt.y = vecPoint1.y;
                }

                return vRt;
            }


            // With one vertical line, x is fixed and y is read off the other line's point-slope
            // form.
            if (vecPoint1.x == vecPoint2.x)
            {
                vRt.x = vecPoint1.x;
                vRt.y = k2 * (vRt.x - vecPoint3.x) + vecPoint3.y;
                return vRt;
            }
            if (vecPoint3.x == vecPoint4.x)
            {
                vRt.x = vecPoint3.x;
                vRt.y = k1 * (vRt.x - vecPoint1.x) + vecPoint1.y;
                return vRt;
            }

            b1 = vecPoint1.y - vecPoint1.x * k1; //变量。一个y直线移动了的距离。假设从原点移动到了1，那么1就是这个变量的值。假设从原点移动到了-1，那么-1就是这个变量的值
            b2 = vecPoint3.y - vecPoint3.x * k2; //变量
            // Intercepts are from y=k*x+b. Example: (0,0)-(1,1) gives k1=1 and b1=0, and
            // (0,4)-(1,3) gives k2=-1 and b2=4. So y=(0*(-1)-4*1)/(-1-1)=2.
            vRt.y = (b1 * k2 - b2 * k1) / (k2 - k1);
            // Solves k1*x+b1 = k2*x+b2 for x. For the same example, x=(4-0)/(1-(-1))=2.
            vRt.x = (b2 - b1) / (k1 - k2);
			
            return vRt;

		}
		
		
	}
}
