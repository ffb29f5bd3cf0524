/*
 * Plays a sprite-sheet animation. It loads a texture from Resources/Images, then an endless
 * coroutine sets the material's texture scale to one tile and its offset to the current frame's
 * tile.
 */
using UnityEngine;
using System.Collections;

public class UVAnimation : MonoBehaviour {

    public int uvTileY = 8;
    public int uvTileX = 2;

    public string textureName = "";
    public int fps = 15;

    int index;
    Vector2 size;
    Vector2 offset;
    Renderer renderer;

    bool playAnimation = false;

    // Use this for initialization
    void Awake(){
        renderer = GetComponent<Renderer>();
        size = new Vector2(1.0f / uvTileY, 1.0f / uvTileX);
        playAnimation = false;

        renderer.material.mainTexture = (Resources.Load("Images/" + textureName) as Texture);

        StartCoroutine("playAnim");
    }

    IEnumerator playAnim()
    {
        playAnimation = true;
        while (true)
        {
            // The frame comes from the clock rather than a counter; uvTileY counts columns and
            // uvTileX counts rows. On an 8 by 2 sheet, frame 10 sits at column 2, row 1, which
            // gives offset (0.25, 0) with tile size (0.125, 0.5).
            index = Mathf.RoundToInt(Time.time * fps);
            index = index % (uvTileY * uvTileX);

            float uIndex = index % uvTileY;
            float vIndex = index / uvTileY;

            // build offset
            // v coordinate is the bottom of the image in opengl so we need to invert.
            offset = new Vector2(uIndex * size.x, 1.0f - size.y - (vIndex * size.y));

            renderer.material.SetTextureOffset("_MainTex", offset);
            renderer.material.SetTextureScale("_MainTex", size);

            yield return new WaitForSeconds(1f / fps);
        }
    }

    void stopAnim()
    {
        playAnimation = false;
    }
}
