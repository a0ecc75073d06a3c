/*
 * Computes camera values that keep the reference resolution's horizontal view on the current
 * screen.
 */
using UnityEngine;
using System;

namespace Utilities
{
  public class CameraUtils
  {
    public static float RefreshFov(int TARGET_WIDTH, int TARGET_HEIGHT, float TARGET_FOV)
    {
      //固定画布水平视野
      if (Screen.width == TARGET_WIDTH && Screen.height == TARGET_HEIGHT)
      {
        return TARGET_FOV;
      }
      else
      {
        float TARGET_ASPECT = (float)TARGET_WIDTH / (float)TARGET_HEIGHT;
        // Turns the vertical FOV into half the horizontal angle at the target aspect, then back
        // into a vertical FOV at the screen aspect. For example, a 60 degree FOV at 1920x1080 on a
        // 4:3 screen gives about 75 degrees.
        double HALF_HORIZONTAL = Math.Atan(Math.Tan(TARGET_FOV * Math.PI / 360) * TARGET_ASPECT);
        return (float)(Math.Atan(Math.Tan(HALF_HORIZONTAL) * Screen.height / Screen.width) * 360 / Math.PI);
      }
    }

    public static float RefreshOrthoSize(float TARGET_ASPECT, float NOW_ASPECT, float ORTHO_SIZE)
    {
      // For example, size 5 with target 16:9 (1.78) on a 4:3 screen (1.33) gives about 6.67.
      return ORTHO_SIZE * TARGET_ASPECT / NOW_ASPECT;

    }
  }

}
