/*
 * Emits simple billboard particles without a Unity particle system. Start builds a hidden quad
 * child as a template. Every period seconds, Update clones amount copies at random spots around
 * the object, and each copy gets a Particle component with the life, speed and tile counts. Each
 * frame the live clones are turned toward the rendering camera. Entries whose objects have been
 * destroyed, which Particle does when its life runs out, are dropped from the list.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class MyParticleSystem:MonoBehaviour {
	public int amount=10;
	public float size=1.0f;
	public float life=4.0f;
	public float period=0.2f;
	public float radius=1.0f;
	public Vector3 speed=Vector3.up;
	public Material mat;

	public int tilesX=1;
	public int tilesY=1;

	private static System.Random ran;

	private float startTime;

	private GameObject particle;

	private ArrayList list;

	void Start () {
		// A single generator is shared by all instances.
		if(ran==null) {
			ran = new System.Random ();
		}
		list = new ArrayList ();
		startTime = Time.time;
		if(particle==null) {
			particle = new GameObject ();
			particle.transform.parent = this.gameObject.transform;
			particle.transform.localPosition = new Vector3(0,0,0);
			particle.transform.localScale = Vector3.one;
			particle.layer = this.gameObject.layer;
			CreateQuad (particle);
			particle.SetActive(false);
		}
		CreateParticles ();
	}
	
	// Update is called once per frame
	void Update () {
		if (Time.time - startTime > period) {
			CreateParticles ();
			startTime = Time.time;
		}
		ChangeDir ();
		ClearDead ();
	}
	
	void ChangeDir () {
		for(int i=0;i<list.Count;i++) {
			GameObject particle = (GameObject)list[i];
			if (particle != null) {
                if (Camera.current != null)
                {
					// LookAt aims the quad's local z at the camera; the quad faces local y, so the
					// 90 degree turn about local x points its face at the camera.
					particle.transform.LookAt(Camera.current.transform);
					particle.transform.Rotate(Vector3.right,90,Space.Self);
                }
                else if (Camera.main != null)
                {
                }
			}
		}
	}
	//clear disappeared particle
	void ClearDead() {
		if (list.Count <= 0)
			return;
		// Walks backwards so RemoveAt does not skip the next entry; destroyed objects compare
		// equal to null.
		for(int i=list.Count-1;i>=0;i--) {
			GameObject particle = (GameObject)list[i];
			if(particle==null) {
				list.RemoveAt(i);
			}
		}
	}
	
	void CreateParticles() {
		for (int i = 0; i < amount; i++) {
			CreateSingleParticle();
		}
	}
	
	void CreateSingleParticle () {
		// Each offset is uniform between -radius and radius: NextDouble 0.75 with radius 2 gives
		// 1.0.
		float x = (float)((ran.NextDouble () * 2 - 1) * radius);
		float z = (float)((ran.NextDouble () * 2 - 1) * radius);
		Transform _parent = this.gameObject.transform;
		GameObject clone = (GameObject) Instantiate (particle, _parent.position + new Vector3 (x, 0, z),Quaternion.Euler(Vector3.zero));
		clone.transform.parent = this.gameObject.transform;
		clone.transform.localScale = Vector3.one;
		clone.layer = particle.layer;
		// The fields are set while the clone is still inactive, so Particle.Start reads them once
		// it is activated.
		Particle particleComp = clone.AddComponent<Particle>();
		particleComp.lifeTime = life;
		particleComp.speed = speed;
		particleComp.hSplit = tilesX;
		particleComp.vSplit = tilesY;
		clone.SetActive (true);
		list.Add (clone);
	}
	/// <summary>
	/// Builds a size by size quad in the local XZ plane with one corner at the origin and UVs
	/// covering 0 to 1, which Particle later narrows to one tile.
	/// </summary>
	public void CreateQuad (GameObject obj) {
		Vector3[] vertices = new Vector3[4];
		Vector3[] normals = new Vector3[4];
		Vector2[] uv = new Vector2[4];
		vertices [0] = new Vector3 (0.0f, 0.0f, 0.0f);
		uv [0] = new Vector2 (0, 0);
		normals [0] = Vector3.up;
		vertices [1] = new Vector3 (0.0f, 0.0f, size);
		uv [1] = new Vector2 (0, 1);
		normals [1] = Vector3.up;
		vertices [2] = new Vector3 (size, 0.0f, size);
		uv [2] = new Vector2 (1, 1);
		normals [2] = Vector3.up;
		vertices [3] = new Vector3 (size, 0.0f, 0.0f);
		uv [3] = new Vector2 (1, 0);
		normals [3] = Vector3.up;

		int[] tri = { 0, 1, 2, 0, 2, 3 };

		Mesh mesh = new Mesh ();
		mesh.vertices = vertices;
		mesh.normals = normals;
		mesh.uv = uv;
		mesh.triangles = tri;
		mesh.RecalculateBounds ();

		MeshFilter meshFilter = obj.AddComponent<MeshFilter>();
		if (meshFilter != null) {
			meshFilter.sharedMesh = mesh;
		}

		MeshRenderer meshRenderer = obj.AddComponent<MeshRenderer>();
        meshRenderer.sharedMaterial = mat;
	}
}
