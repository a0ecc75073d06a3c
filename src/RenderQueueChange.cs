/*
 * Keeps a render-queue value and writes it to the assigned material once on Awake and again
 * whenever the property changes.
 */
using UnityEngine;

public class RenderQueueChange : MonoBehaviour 
{
    public Material material;

	[SerializeField]
	protected int				m_iQueueValue = 3000;

	public int queueValue
	{
		set
		{
			// The material is touched only on a real change, but the stored value is always kept,
			// even with no material assigned.
			if( m_iQueueValue != value )
			{
				if( material != null )
				{
					material.renderQueue = value; 
				}
			}
			
			m_iQueueValue = value;
		}
		get
		{
			return m_iQueueValue;
		}
	}

	void		Awake() 
	{
        if (material != null) 
		{
			material.renderQueue = queueValue; 
		}
	}
}
