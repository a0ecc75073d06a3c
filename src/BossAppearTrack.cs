/*
 * Serializable data holding a track ID plus lists of position and rotation vectors.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class BossAppearTrack {
    public int iTrackID;
    public List<Vector3> lisPostion = new List<Vector3>();
    public List<Vector3> lisRotation = new List<Vector3>();
}
