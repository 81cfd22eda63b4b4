/*
 * Shows a wave number as 3D digit prefabs cloned under anchor points, with a one-digit group and a
 * two-digit group.
 */
using UnityEngine;

public class ShowWave3D : MonoBehaviour
{
	public GameObject[] 十个数字;
	public GameObject 三字组;
	public Transform 三字组dummy;
	public GameObject 四字组;
	public Transform 四字组dummy0;
	public Transform 四字组dummy00;
	
	public void SetWave(int maxWave)
	{
		if(maxWave >= 10)
		{
			三字组.SetActive(false);
			四字组.SetActive(true);
			// Subtracting 48 turns a digit character into its index: for 27, '2' and '7' give
			// prefabs 2 and 7. Only the first two characters are shown.
			var digits = maxWave.ToString();
			SKY.UnityTool.DelChilds(四字组dummy00.gameObject, true);
			SKY.UnityTool.DelChilds(四字组dummy0.gameObject, true);
			SKY.UnityTool.ClonePrefab(十个数字[digits[0]-48], this.四字组dummy00);
			SKY.UnityTool.ClonePrefab(十个数字[digits[1]-48], this.四字组dummy0);
		}
		else
		{
			三字组.SetActive(true);
			if(四字组)
			{
				四字组.SetActive(false);
			}
		
			SKY.UnityTool.DelChilds(三字组dummy.gameObject, true);
			// The single-digit branch indexes the prefabs with the value itself, so it expects 0
			// to 9.
			SKY.UnityTool.ClonePrefab(十个数字[maxWave], this.三字组dummy);
		}
		
		// On the NGUI layer, the digit materials get render queue 5000 so they draw after the
		// other layers.
		if(gameObject.layer == Define.layerNGUI)
		{
			if(三字组 != null && 三字组.activeSelf)
			{
				var rens = 三字组.GetComponentsInChildren<Renderer>();
				for (int i = 0; i < rens.Length; i++) 
				{
					rens[i].material.renderQueue = 5000;
				}
			}
			if(四字组 != null && 四字组.activeSelf)
			{
				var rens = 四字组.GetComponentsInChildren<Renderer>();
				for (int i = 0; i < rens.Length; i++) 
				{
					rens[i].material.renderQueue = 5000;
				}
			}
		}
	}
}
