/*
 * Gizmo drawing helpers for a circle outline and an arrow, plus a serialisable min/max range with
 * an inclusive check.
 */
using UnityEngine;

namespace MeltaRa.Utillities
{
	public static class GizmosExtra {
		//----------------GIZMOS HELPER FUNCTIONS-----------------------------

		public static void GizmosDrawCircle(Vector3 position, Vector3 up, float size, int divisions)
		{
			Vector3 axis = Quaternion.Euler(90,0,0) * (up * size);
			for (int i = 0; i < divisions; i++)
			{

				// Each step turns the radius by 360/divisions degrees about up; with 4 divisions
				// that is 90 degrees a step, which draws a square.
				Vector3 newAxis = Quaternion.AngleAxis(360f / divisions, up) * axis;

				Gizmos.DrawLine(position + axis, position + newAxis);


				axis = newAxis;
			}
		}

		public static void GizmosDrawArrow(Vector3 from, Vector3 to, float arrowSize) {
            Gizmos.DrawLine(from, to);

			Vector3 direction = to - from;
			direction = direction.normalized * arrowSize;
			
			// The two head strokes are the direction scaled to arrowSize and turned 45 degrees
			// either way about the world Z axis.
			Gizmos.DrawLine(to, to - (Quaternion.Euler(0,0,45)*direction) );
			Gizmos.DrawLine(to, to - (Quaternion.Euler(0,0,-45)*direction) );
		}
	}

	//---------------------Utility types----------------------
	//use in the public variables for cool slidery type things
	[System.Serializable]
	public class Range {

		public float Min;
		public float Max;

		public bool WithinRange(float value) {
			bool result;
			// Both ends count: with Min 1 and Max 3, both 1 and 3 are accepted.
			if ( (Min <= value) && (Max >= value) )
				result = true;
			else
				result = false;

			return result;
		}
	}
}
