using UnityEngine;
using Xunit;

// NGUI buttons pressed by the player's touches through the UI camera.
public class UiButtonTests : GameTest
{
    const int UiLayer = 8;

    static Camera UiCamera()
    {
        var cam = new GameObject("UI Camera").AddComponent<Camera>();
        cam.orthographic = true;
        cam.orthographicSize = 360f; // one unit a pixel
        cam.cullingMask = 1 << UiLayer;
        cam.transform.position = new Vector3(0f, 0f, -10f);
        cam.gameObject.AddComponent<UICamera>();
        return cam;
    }

    static GameObject Button(string name, Vector3 at)
    {
        var go = new GameObject(name);
        go.layer = UiLayer;
        go.transform.position = at;
        go.AddComponent<BoxCollider>().size = new Vector3(100f, 60f, 1f);
        return go;
    }

    // The pause button's UIRequest turns a click into a menu request.
    [Fact]
    public void PauseButtonClickRequestsThePauseMenu()
    {
        UiCamera();
        Button("PauseButton", new Vector3(500f, 300f, 0f)).AddComponent<PRINORIA_Gameplay_UIRequest>().menuContext = PRINORIA_Gameplay_UIRequest.MenuContext.Pause;
        EngineHost.Step();

        Do("tap 640 360"); // beside the button
        Assert.False(Logged("OnMenuRequest"));
        Do("tap PauseButton");
        Assert.True(Logged("OnMenuRequest menuContext: Pause"));
    }
}
