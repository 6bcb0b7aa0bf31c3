/*
 * Holds a static helper that finds a point a given fraction of the way between two points.
 */
using UnityEngine;

public class MathTool 
{
	public MathTool() 
	{
	}
    /// <summary>
    /// 计算两点之间的点
    /// </summary>
    /// <param name="point1"></param>
    /// <param name="point2"></param>
    /// <param name="percent"></param>
    /// <returns></returns>
    public static Vector3 GetPointInTwoPoint(Vector3 point1,Vector3 point2,float percent)
    {
        // Each axis moves from point1 toward point2 by percent of that axis's distance, which
        // matches an unclamped linear interpolation. Percent 0.5 between (0,0,0) and (4,-2,0)
        // gives (2,-1,0). Exactly equal points or a percent of 0 return a copy of point1.
        if (!point1.Equals(point2) && percent != 0)
        {
            float xDis = Mathf.Abs(point1.x - point2.x);
            float yDis = Mathf.Abs(point1.y - point2.y);
            float zDis = Mathf.Abs(point1.z - point2.z);

            float x = 0;
            float y = 0;
            float z = 0;
            
            if (point1.x < point2.x)
            {
                x = point1.x + percent*xDis;
            }
            else
            {
                x = point1.x - percent*xDis;
            }

            if (point1.y < point2.y)
            {
                y = point1.y + percent*yDis;
            }
            else
            {
                y = point1.y - percent*yDis;
            }

            if (point1.z < point2.z)
            {
                z = point1.z + percent*zDis;
            }
            else
            {
                z = point1.z - percent*zDis;
            }

            return new Vector3(x, y, z);
        }

        return new Vector3(point1.x,point1.y,point1.z);

    }
}
