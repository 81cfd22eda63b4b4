/*
 * Scrolls this renderer's main texture sideways over time; at m_SpeedU 0.1 the offset reaches 1,
 * one full texture width, after ten seconds.
 */
using UnityEngine;

public class CloudFlow : MonoBehaviour
{
    public float m_SpeedU = 0.1f;
    // Update is called once per frame
    void Update()
    {
        float offset = Time.time * m_SpeedU;
        if (GetComponent<Renderer>())
        {
            GetComponent<Renderer>().material.mainTextureOffset = new Vector2(offset, 0);
        }
    }
}
