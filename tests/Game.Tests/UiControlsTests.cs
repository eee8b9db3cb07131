/*
 * Checks the store scroll's edge fade on item graphics and the looping cloud upload fill, both
 * driven by engine steps.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class UiControlsTests : TestScene
{
    [Fact]
    public void TheStoreScrollFadesItsItemsEdgesByTheScrollPositionAndKeepsTheirColour()
    {
        Game.Start();
        StoreGui store = Game.Find<StoreGui>();
        Game.Find<MainMenuGui>().ButtonOpenScreen(store);
        EngineLoop.Run(1);
        Graphic graphic = store.storeItemParent.GetComponentInChildren<StoreItem>().GetComponentInChildren<BaseGradient>().GetComponent<Graphic>();
        graphic.color = new Color(1f, 0.5f, 0f, 1f);
        EngineLoop.Step();

        // The item's bottom and top vertices sit at gradient times 0.75 and 0.25 of the scroll's area.
        var v = new UIVertex();
        graphic.mesh.PopulateUIVertex(ref v, 0);
        // Vertex 0 keeps the set colour 255, 128, 0 with alpha 128. Vertex 1 stays opaque until
        // the scroll is at 0.5, which halves its alpha too.
        Assert.Equal(new[] { 255, 128, 0, 128 }, new int[] { v.color.r, v.color.g, v.color.b, v.color.a });
        graphic.mesh.PopulateUIVertex(ref v, 1);
        Assert.Equal(255, v.color.a);

        store.storeScroll.verticalNormalizedPosition = 0.5f;
        EngineLoop.Step();
        graphic.mesh.PopulateUIVertex(ref v, 1);
        Assert.Equal(128, v.color.a);
    }

    [Fact]
    public void TheCloudUploadFillLoopsUntilFiveSecondsAfterTheTransferEnds()
    {
        Game.Start();
        Device.Send("LoginCallBack", "{\"PlayerUid\":\"u1\"}");
        CloudSaveGui cloud = Game.Find<CloudSaveGui>();
        Game.Find<MainMenuGui>().ButtonOpenScreen(cloud);
        cloud.SaveBtn.Press();
        Game.Menu.messagePopup.ButtonPressed(0);
        Image image = cloud.SaveFillImg.Img;

        // Before the callback the fill loops: about half at 0.55 s, under 0.3 by 1.15 s, while the
        // load fill stays at 1.
        EngineLoop.Run(0.55f);
        Assert.InRange(image.fillAmount, 0.3f, 0.6f);
        EngineLoop.Run(0.6f);
        Assert.InRange(image.fillAmount, 0f, 0.3f);
        Assert.Equal(1f, cloud.LoadFillImg.Img.fillAmount);

        Device.Send("SaveSuccessUnityCallBack", "");
        // About five seconds after SaveSuccessUnityCallBack the flashing stops, and the fill then
        // holds at 1.
        EngineLoop.Run(5.1f);
        Assert.False(cloud.SaveFillImg.isFlashing);
        Assert.Equal(1f, image.fillAmount);
        EngineLoop.Run(1f);
        Assert.Equal(1f, image.fillAmount);
    }
}
