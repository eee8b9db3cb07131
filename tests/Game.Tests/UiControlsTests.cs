using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class UiControlsTests : TestScene
{
    [Fact]
    public void UIGradientFadesTheMeshAlphaByTheScrollViewsGradientAndKeepsItsColour()
    {
        var view = new GameObject("ScrollView").AddComponent<ScrollViewGradient>();
        view.area = new Rect(-100f, -100f, 200f, 200f);
        view.parent = view.transform;
        view.gradientHorizontalDisabled.SetKeys(
            new[] { new GradientColorKey(Color.white, 0f), new GradientColorKey(Color.white, 1f) },
            new[] { new GradientAlphaKey(0f, 0f), new GradientAlphaKey(1f, 1f) });
        var item = new GameObject("Item");
        item.transform.SetParent(view.transform);
        var label = new GameObject("Label");
        label.transform.SetParent(item.transform);
        var text = label.AddComponent<Text>();
        text.color = new Color(1f, 0.5f, 0f, 1f);
        var gradient = item.AddComponent<UIGradient>();

        EngineLoop.Step(2);

        // Vertices at x = -50 and x = 50 sit at gradient times 0.75 and 0.25.
        var v = new UIVertex();
        text.mesh.PopulateUIVertex(ref v, 0);
        Assert.Equal(new[] { 255, 128, 0, 191 }, new int[] { v.color.r, v.color.g, v.color.b, v.color.a });
        text.mesh.PopulateUIVertex(ref v, 3);
        Assert.Equal(64, v.color.a);

        gradient.enabled = false;
        EngineLoop.Step(2);
        Assert.Null(label.GetComponent<BaseGradient>());
        text.mesh.PopulateUIVertex(ref v, 3);
        Assert.Equal(255, v.color.a);
    }

    [Fact]
    public void FillImgControlLoopsTheFillUntilFiveSecondsAfterNormalMode()
    {
        var go = new GameObject("Sync");
        var image = go.AddComponent<Image>();
        var fill = go.AddComponent<FillImgControl>();

        fill.FlashMode();
        EngineLoop.Run(0.55f);
        Assert.InRange(image.fillAmount, 0.3f, 0.6f);
        EngineLoop.Run(0.6f);
        Assert.InRange(image.fillAmount, 0f, 0.3f);

        fill.NormalMode();
        EngineLoop.Run(5.1f);
        Assert.False(fill.isFlashing);
        Assert.Equal(1f, image.fillAmount);
        EngineLoop.Run(1f);
        Assert.Equal(1f, image.fillAmount);
    }
}
