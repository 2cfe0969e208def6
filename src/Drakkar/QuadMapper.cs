using UnityEngine;

namespace Drakkar
{
	// A flat quad: the stand-in keeps its size and colour as state
	public class QuadMapper : MonoBehaviour
	{
		public float scale = 1f;
		public Color col = Color.white;
		
		public void RebuildQuad(float scale, float aspect)
		{
			this.scale = scale;
		}
		
		public void SetColor(Color c)
		{
			col = c;
		}
	}
}
