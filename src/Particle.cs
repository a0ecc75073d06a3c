using UnityEngine;

/// <summary>
/// Moves a cloned quad at a constant world speed, cycles it through a sprite sheet of hSplit by
/// vSplit tiles every uvPeriod seconds, and destroys it after lifeTime.
/// </summary>
public class Particle:MonoBehaviour {
	private float startTime;
	public float lifeTime;
	public Vector3 speed;
	
	public float hSplit=1.0f;
	public float vSplit=1.0f;
	
	private int uvIndex = 0;
	private int uvAmount;

	public float uvPeriod=0.2f;
	
	private MeshFilter mf;
	private Vector2[] uv;
	
	private float uvStartTime;
	
	void Start () {
		startTime = Time.time;
		uvStartTime = Time.time;
		
		mf = this.gameObject.GetComponent<MeshFilter> ();
		// Reading mf.mesh gives this particle its own copy of the shared mesh, so changing its UVs
		// does not affect the other particles.
		uv = mf.mesh.uv;
		
		uvAmount = (int)(hSplit * vSplit);
		
		changeUV ();
	}
	void changeUV() {
		// The row is found by dividing by hSplit and flooring, so tiles are read in row-major order
		// from the top row down: with 4 by 2 and index 5, the row is 1 minus 1, which is 0.
		int _rowIndex = (int)(vSplit-1 - Mathf.Floor(uvIndex/hSplit));
		int _colIndex = (int)(uvIndex%hSplit);
		
		float _uOffset = 1.0f/hSplit;
		float _vOffset = 1.0f/vSplit;
		
		// The corners are written in the reverse order from CreateQuad, so the tile is mirrored on
		// both axes compared with the template.
		uv [0].x = (_colIndex + 1) * _uOffset;
		uv [0].y = (_rowIndex + 1) * _vOffset;
		
		uv [1].x = (_colIndex + 1) * _uOffset;
		uv [1].y = (_rowIndex + 0) * _vOffset;
		
		uv [2].x = (_colIndex + 0) * _uOffset;
		uv [2].y = (_rowIndex + 0) * _vOffset;
		
		uv [3].x = (_colIndex + 0) * _uOffset;
		uv [3].y = (_rowIndex + 1) * _vOffset;
		
		mf.mesh.uv = uv;
		
		uvIndex += 1;
		if(uvIndex>uvAmount-1) {
			uvIndex = 0;
		}
	}
	// Update is called once per frame
	void Update () {
		this.gameObject.transform.Translate (speed*Time.deltaTime,Space.World);
		if (Time.time - uvStartTime > uvPeriod) {
			changeUV ();
			uvStartTime = Time.time;
		}
		if (Time.time - startTime > lifeTime) {
			Destroy(this.gameObject);
		}
	}
}
