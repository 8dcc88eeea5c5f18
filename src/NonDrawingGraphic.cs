/*
 * A UI Graphic that draws nothing: its mesh is emptied and dirty marks are ignored, so it still
 * catches raycasts.
 */
using UnityEngine.UI;

public class NonDrawingGraphic : Graphic
{
    public override void SetMaterialDirty() { return; }
    public override void SetVerticesDirty() { return; }
    protected override void OnPopulateMesh(VertexHelper vh) { vh.Clear(); } 
}
