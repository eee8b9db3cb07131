/*
 * Changes only the alpha of each vertex of the Graphic it sits on, using the gradients of a
 * ScrollViewGradient. UIGradient adds it and calls SetScrollViewGradient. Each later mesh rebuild
 * reruns ModifyMesh, which places every vertex relative to scrollViewGradient.parent and samples
 * the horizontal and vertical gradients there.
 */
using UnityEngine;
using UnityEngine.UI;

public class BaseGradient : BaseMeshEffect
{
    public ScrollViewGradient scrollViewGradient;
    private UIVertex _mUIVertex;
    public UIGradient uiGradient;
    public Graphic graphic;

    protected override void Awake()
    {
        base.Awake();
        graphic = GetComponent<Graphic>();
        _mUIVertex = default(UIVertex);
    }

    public void SetScrollViewGradient(ScrollViewGradient scrollView, UIGradient gradient)
    {
        scrollViewGradient = scrollView;
        uiGradient = gradient;
    }

    private UIVertex oriUIVertex = new UIVertex();

    public override void ModifyMesh(VertexHelper vertexHelper)
    {
        if (!IsActive() || vertexHelper.currentVertCount == 0)
        {
            return;
        }
        // scrollViewGradient is read without a null check, so SetScrollViewGradient must run
        // before the first rebuild.
        Vector3 uiPosScreen = transform.InverseTransformPoint(scrollViewGradient.parent.position);
        for (int i = 0; i < vertexHelper.currentVertCount; i++)
        {
            vertexHelper.PopulateUIVertex(ref _mUIVertex, i);
            oriUIVertex = _mUIVertex;

            // The sample time is (parent x - vertex x - area.x) / area.width. With area.x 0 and
            // width 200, a vertex 50 left of parent samples 0.25. The two samples are multiplied
            // channel by channel.
            _mUIVertex.color = (Color32)(
                scrollViewGradient.gradientHorizontal.Evaluate((uiPosScreen.x - _mUIVertex.position.x - scrollViewGradient.area.x) / scrollViewGradient.area.width)
                * scrollViewGradient.gradientVertical.Evaluate((uiPosScreen.y - _mUIVertex.position.y - scrollViewGradient.area.y) / scrollViewGradient.area.height)
                )
                ;
            // The original RGB is kept, so only the product's alpha reaches the vertex.
            _mUIVertex.color = new Color32(oriUIVertex.color.r, oriUIVertex.color.g, oriUIVertex.color.b, _mUIVertex.color.a);

            vertexHelper.SetUIVertex(_mUIVertex, i);
        }
    }
}
