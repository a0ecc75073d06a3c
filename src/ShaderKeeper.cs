/*
 * Holds a serialized array of shaders assigned in the inspector.
 */
using UnityEngine;

public class ShaderKeeper : MonoBehaviour
{
	public Shader[] m_pShaders;
}
