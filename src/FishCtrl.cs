/*
 * Plays a baked vertex animation on a fish by rewriting a mesh's vertices and normals on every
 * Update from BY_FishAnimData. Start looks for a child named like the GameObject and a grandchild
 * with the same name, and decompresses the data if it holds no vertices. It builds the mesh only
 * when the child has no Animation, the grandchild has no SkinnedMeshRenderer and the grandchild
 * does have a MeshRenderer. Update then cycles through the frames of action actIndex.
 */
using UnityEngine;
using Happy_BuYu.Data;

public class FishCtrl : MonoBehaviour
{
    /// <summary>
    /// Shared by all instances; Start divides 60 by it with integer division, so 30 gives a step of
    /// 2 and 20 gives 3.
    /// </summary>
    public static int framesPerSecond = 30;

    private int step = 1;

    public BY_FishAnimData fishAnimData;


    Mesh mesh;

    public int actIndex;
    public int frame;
    bool startPlay;
   MeshFilter meshFilter;
    private int frameCount;

    void Awake()
    {

        Debug.LogWarning("FishCtrl Awake");
    }

    void Start()
    {
        Debug.LogWarning("FishCtrl Start");
        step = 60 / framesPerSecond;
        Transform mySelf = gameObject.transform.FindChild(gameObject.name);

        if (mySelf == null)
        {
            
            Debug.LogWarning("鱼" + gameObject.name + "下面没有" + gameObject.name + "结点");
            return;
        }

        Transform bodyNode = mySelf.FindChild(gameObject.name);

        if (bodyNode == null)
        {
            Debug.LogWarning("鱼" + gameObject.name + "下面没有" + gameObject.name + "二级结点");
            return;
        }

        // Decompression is tried only when no vertex data is present; the second empty check
        // abandons setup if it still produced none.
        if (fishAnimData.verties.Count == 0)
        {
            fishAnimData.Decompression();
        }

        if (fishAnimData.verties.Count == 0)
        {
            Debug.LogWarning("鱼" + this.name + "的网格顶点数据不存在");
            return;
        }

        bool meshAnimFlag = false;
        bool skeletonAnimFlag = false;

        //优先SkinnedMeshRenderer做动画
        if (mySelf.gameObject.GetComponent<Animation>() == null)
        {
            meshAnimFlag = true;
        }

        if (bodyNode.gameObject.GetComponent<SkinnedMeshRenderer>() == null)
        {
            skeletonAnimFlag = true;
        }


        // Both flags are true only when neither an Animation nor a SkinnedMeshRenderer is present,
        // so the vertex animation takes over.
        if (meshAnimFlag && skeletonAnimFlag)
        {
            meshFilter = bodyNode.GetComponent<MeshFilter>();
            
            MeshRenderer meshrender = bodyNode.GetComponent<MeshRenderer>();
            
            if(meshrender != null){
                
                if (meshFilter == null)
                {
                    meshFilter = bodyNode.gameObject.AddComponent<MeshFilter>();
                }

                mesh = new Mesh();

                mesh.name = gameObject.name;

                mesh.vertices = fishAnimData.verties[actIndex][0];

                mesh.normals = fishAnimData.normals[actIndex][0];



                mesh.uv = fishAnimData.uv;
                mesh.triangles = fishAnimData.triangles;

                // Replaces the normals assigned above with ones computed from frame 0's vertices
                // and triangles.
                mesh.RecalculateNormals();

                meshFilter.mesh = mesh;

                // Update does nothing until this is set, so a fish that fails any check above
                // stays static.
                startPlay = true;
                
                Debug.LogWarning("开始鱼动作");
            }
           
        }
    }


    void Update()
    {
        if (startPlay)
        {
            // The frame is drawn before the counter advances and wraps, so it is in range on each
            // draw if the action has at least one frame. With step 2 and a 10-frame action, each
            // frame is shown for two calls and the loop repeats every 20 calls.
            mesh.vertices = fishAnimData.verties[actIndex][frame];
            mesh.normals = fishAnimData.normals[actIndex][frame];
            frameCount += 1;
            if (frameCount % step == 0)
            {
                frame += 1;
            }
            

            if (frame >= fishAnimData.verties[actIndex].Count)
            {
                frame = 0;
            }
           
        }
    }

}
