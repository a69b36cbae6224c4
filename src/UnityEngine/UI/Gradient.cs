/*
 * Recolours a UI element's vertices with a vertical gradient from bottomColor at its lowest vertex
 * to topColor at its highest.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace UnityEngine.UI {
	[AddComponentMenu("UI/Effects/Gradient")]

	public class Gradient : BaseMeshEffect	{
		public Color32 topColor = Color.white;
		public Color32 bottomColor = Color.black;
		
		public override void ModifyMesh(VertexHelper helper){
			if(!IsActive() || helper.currentVertCount == 0)
				return;
			
			List<UIVertex> vertexList = new List<UIVertex>();
			helper.GetUIVertexStream(vertexList);
			
			float bottomY = vertexList[0].position.y;
			float topY = vertexList[0].position.y;
			
			// A value above topY cannot also be below bottomY, so one comparison per vertex is
			// enough.
			for(int i=1; i<vertexList.Count; i++){
				float y = vertexList[i].position.y;
				if(y > topY)
					topY = y;
				else if( y < bottomY)
					bottomY = y;
			}
			
			float uiElementHeight = topY - bottomY;
			
			UIVertex vertex = new UIVertex();
			for(int i=0; i<helper.currentVertCount; i++){
				helper.PopulateUIVertex(ref vertex, i);
				// Example: with bottom 0 and top 40, a vertex at 10 gets the colour a quarter of
				// the way from bottomColor to topColor.
				vertex.color = Color32.Lerp(bottomColor, topColor, ((vertex.position.y - bottomY) / uiElementHeight));
				helper.SetUIVertex(vertex, i);
			}
		}
	}
}
