/*
 * Editor helper, run from the component's context menu, that pushes one atlas and one font onto
 * every sprite and label under this object, inactive ones included.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SetInfo : MonoBehaviour 
{
	public UIAtlas atlas;
	public Font fonts;
	public UIFont bitmapFont;
	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
	
	[ContextMenu("SetAtlas")]
	public void SetAtlas()
	{
		UISprite[] t_sprites = this.transform.GetComponentsInChildren<UISprite>(true);
		for(int i = 0; i < t_sprites.Length; i ++)
		{
			t_sprites[i].atlas = atlas;
		}
	}
	
	[ContextMenu("CreateLabel")]
	public void CreateLabel()
	{
		UILabel[] t_labels = this.transform.GetComponentsInChildren<UILabel>(true);
		for(int i = 0; i < t_labels.Length; i ++)
		{
			// Labels with a dynamic bitmap font get the font set on that bitmap font, and labels
			// with no bitmap font take it as their true-type font. Labels with a non-dynamic
			// bitmap font are left alone.
			if(t_labels[i].bitmapFont != null && t_labels[i].bitmapFont.isDynamic)
			{
				t_labels[i].bitmapFont.dynamicFont = fonts;
			}
			else if(t_labels[i].bitmapFont == null)
			{
				t_labels[i].trueTypeFont = fonts;
			}
		}
	}
}
