/*
 * Scrolls a material's texture offset at uvAnimationRate per second while the renderer is enabled.
 */
using UnityEngine;
 
public class ScrollBehaviour : MonoBehaviour {
 
    public int materialIndex = 0;
    public string textureName = "_MainTex";
    public Vector2 uvAnimationRate = new Vector2( 1.0f, 0.0f );
     
    Vector2 uvOffset = Vector2.zero;
 
    void LateUpdate() 
    {
        // Accumulates even while the renderer is disabled. At rate (1,0) the offset moves one full
        // texture width per second.
        uvOffset += ( uvAnimationRate * Time.deltaTime );
        if ( GetComponent<Renderer>().enabled )
        {
            GetComponent<Renderer>().materials[ materialIndex ].SetTextureOffset( textureName, uvOffset );
        }
    }
}
