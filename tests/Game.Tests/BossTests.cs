using UnityEngine;
using Xunit;

// Job 36, the FUT boss: the game-show wheel stops on a colour that its three indicators then show, and a drop target
// given a colour rises lit in it until the hero's shot knocks it out.
public class BossTests : GameTest
{
    static UVRangeSelector Indicator(GameObject parent, string name)
    {
        var go = Level.Child(parent, name, Vector3.zero);
        go.AddComponent<MeshRenderer>().enabled = false;
        return go.AddComponent<UVRangeSelector>();
    }

    [Fact]
    public void WheelStopsOnAColourAndADropTargetRisesInItUntilShot()
    {
        EnemyBehavior_Boss_FUT boss = null;
        EnemyBehavior_BossProp_FUT_DTarget target = null;
        Level.Load(() =>
        {
            var bossGO = new GameObject("FUTBoss");
            bossGO.transform.position = new Vector3(0f, 50f, 0f);
            boss = bossGO.AddComponent<EnemyBehavior_Boss_FUT>();
            boss.gameWheelMaterial = new Material((Shader)null);
            boss.indicator1 = Indicator(bossGO, "light1");
            boss.indicator2 = Indicator(bossGO, "light2");
            boss.indicator3 = Indicator(bossGO, "light3");

            var targetGO = new GameObject("DropTarget"); // at the planet's centre; its target rises out of the ground
            var mesh = Level.Child(targetGO, "target", Vector3.zero);
            var box = mesh.AddComponent<BoxCollider>();
            box.size = new Vector3(2f, 2f, 1f);
            box.isTrigger = true;
            target = targetGO.AddComponent<EnemyBehavior_BossProp_FUT_DTarget>();
            target.childGO = mesh;
            target.meshClassRef = mesh.AddComponent<FUT_DropTargetMesh>();
            target.indicator = Indicator(targetGO, "light");
        });

        boss.OnStopTriggerEnter(null);
        EngineHost.Run(4.5f);
        foreach (UVRangeSelector light in new[] { boss.indicator1, boss.indicator2, boss.indicator3 })
        {
            Assert.True(light.renderer.enabled);
            Assert.Equal(0f, light.GetColorOffset());
        }

        target.SetTargetColor(0.25f);
        Assert.Equal(0.166f, target.indicator.GetColorOffset());
        Assert.Equal(new Vector2(0f, 0.166f), target.indicator.renderer.material.mainTextureOffset);
        EngineHost.Run(2f);
        Assert.Equal(46f, target.childGO.transform.position.y, 1);
        Assert.True(target.meshClassRef.collider.enabled);

        Do("tap FireButton");
        EngineHost.Run(1f);
        Assert.False(target.meshClassRef.collider.enabled);
    }
}
