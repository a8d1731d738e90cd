/*
 * Centres an orthographic map camera over a point, then renders one frame into a square offscreen
 * texture and copies it into a readable Texture2D; SetupMapCamera sets the framing that
 * GetMapTexture captures.
 */
using UnityEngine;

public class MapCameraController : MonoBehaviour
{
    public int textureSize = 1024;

    private Camera mapCamera;

    private void Awake()
    {
        mapCamera = GetComponent<Camera>();
    }

    public Camera SetupMapCamera(Vector3 position, float width, float margin)
    {
        mapCamera.transform.position = new Vector3(position.x, position.y, mapCamera.transform.position.z);
        // The orthographic size is half the visible height, so a width of 100 with a margin of 1.2
        // gives a size of 60, which shows 120 units.
        mapCamera.orthographicSize = width * margin / 2;

        return mapCamera;
    }

    public Texture2D GetMapTexture()
    {
        var renderTexture = new RenderTexture(textureSize, textureSize, 24);
        mapCamera.targetTexture = renderTexture;
        mapCamera.Render();

        // ReadPixels reads from the active render texture, so that texture is made active for the
        // copy and cleared afterwards.
        RenderTexture.active = renderTexture;
        var texture = new Texture2D(textureSize, textureSize, TextureFormat.RGB24, false);
        texture.ReadPixels(new Rect(0, 0, textureSize, textureSize), 0, 0);
        texture.Apply();

        RenderTexture.active = null;
        mapCamera.targetTexture = null;
        Destroy(renderTexture);

        return texture;
    }
}
