using UnityEngine;

/// <summary>
/// 擦除污渍: the tank glass is wiped with a sponge (AQ_FishGuideUI). While clearing, the sponge
/// follows the finger and the strokes add up; once they have crossed the panel's width WIPE_TIMES
/// times, update() reports the glass clean.
/// </summary>
public class UIEraserTexture
{
    private const float WIPE_TIMES = 3f;

    public bool isClearing;

    private readonly Camera camera;
    private readonly UIPanel panel;
    private UITexture spongia;
    private Vector3 lastPos;
    private bool isPressed;
    private float wiped;

    public UIEraserTexture(Camera camera, UIPanel panel)
    {
        this.camera = camera;
        this.panel = panel;
    }

    /// <summary>Starts a wipe of the stain shown in container, with the sponge spongia.</summary>
    public void init(Transform container, UITexture spongia, UITexture stain)
    {
        this.spongia = spongia;
        spongia.gameObject.SetActive(true);
        stain.gameObject.SetActive(true);
        container.gameObject.SetActive(true);
        wiped = 0;
        isPressed = false;
        isClearing = true;
    }

    /// <summary>One frame of wiping; true once the glass is clean.</summary>
    public bool update()
    {
        if (!Input.GetMouseButton(0))
        {
            isPressed = false;
            return false;
        }
        Vector3 pos = Input.mousePosition;
        if (isPressed)
            wiped += Vector3.Distance(pos, lastPos) * panel.GetViewSize().x / Screen.width;
        isPressed = true;
        lastPos = pos;
        if (camera != null)
        {
            Vector3 world = camera.ScreenToWorldPoint(pos);
            spongia.transform.position = new Vector3(world.x, world.y, spongia.transform.position.z);
        }
        return wiped >= WIPE_TIMES * panel.GetViewSize().x;
    }
}
