// The helper scripts, each on an object as a scene would hold it.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static World;

public class HelperTests
{
	[Fact]
	public void CameraFrameDrawsFourStripsRoundTheCameraOrAnErrorWithoutTexture()
	{
		Reset();
		GameObject g = new GameObject("Framed", typeof(Camera));
		g.GetComponent<Camera>().pixelRect = new Rect(100, 100, 500, 300);
		CameraFrame frame = g.AddComponent<CameraFrame>();
		frame.FrameTexture = new Texture2D(1, 1);
		Host.Step();
		// The expected strips are in GUI coordinates, which count y from the top of the screen.
		// They fit a screen 720 pixels high. The top strip sits at 720 - 100 - 300 = 320 and the
		// bottom one at 720 - 100 - 5 = 615. The right strip sits at 100 + 500 - 5 = 595, and
		// every strip is 5 pixels thick.
		Assert.Equal(new[] { new Rect(100, 320, 500, 5), new Rect(100, 615, 500, 5), new Rect(100, 320, 5, 300), new Rect(595, 320, 5, 300) },
			Host.GuiDraws.Select(d => d.rect));
		frame.FrameTexture = null;
		Host.Step();
		// Without a texture, the next frame draws no strip and logs the error instead.
		Assert.Empty(Host.GuiDraws);
		Assert.True(Logged("ERROR Assign a Texture in the inspector."));
	}

	[Fact]
	public void DestroyAfterFadesInThenDestroys()
	{
		Reset();
		GameObject g = new GameObject("Flash", typeof(Image));
		g.AddComponent<DestroyAfter>().duration = 1;
		Host.Run(0.5f);
		// With duration 1, half-way through the fade the alpha is expected near 0.5, so the fade
		// runs linearly in from 0.
		Assert.InRange(g.GetComponent<Image>().canvasRenderer.GetAlpha(), 0.4f, 0.6f);
		// The total is now 1.05 s, past the duration. The comparison with null uses Unity's
		// equality, which counts a destroyed object as null.
		Host.Run(0.55f);
		Assert.True(g == null);
	}

	[Fact]
	public void FpsDisplayShowsTheFrameRate()
	{
		Reset();
		FPSDisplay fps = new GameObject("FPS", typeof(Text)).AddComponent<FPSDisplay>();
		Host.Run(0.6f);
		// The expected reading is 60 frames per second, shown with one decimal.
		Assert.Equal("60.0", fps.txt.text);
	}

	[Fact]
	public void TopCameraMovesFlatAndZooms()
	{
		Reset();
		GameObject g = new GameObject("TopCam", typeof(Camera));
		g.transform.Rotate(new Vector3(90, 0, 0));
		g.AddComponent<MoveCamTop>().speed = 2;
		Host.SetAxis("Horizontal", 1);
		Host.SetAxis("V2", 0.5f);
		Host.SetAxis("Zoom", 1);
		Host.Step();
		// A single step at speed 2 gives x = 2 from the Horizontal axis and z = 1 from V2 at 0.5.
		// The camera is pitched down 90°, yet the move stays in the ground plane. The Zoom axis
		// takes the orthographic size half a unit above Unity's default of 5.
		Assert.Equal(new Vector3(2, 0, 1), g.transform.position);
		Assert.Equal(5.5f, g.GetComponent<Camera>().orthographicSize);
	}

	[Fact]
	public void MessageButtonSendsItsParameterToTheReceiverOrLogsNoReceiver()
	{
		// Level() already resets the world through Home, so no Reset call precedes it.
		LevelManager level = Level();
		Button button = new GameObject("Bump", typeof(Button)).GetComponent<Button>();
		N_BT bt = button.gameObject.AddComponent<N_BT>();
		bt.Receiver = "LevelManager";
		bt.Func = "Crash";
		bt.param = 2;
		// This gives the new N_BT one frame of its own before the first click.
		Host.Step();
		level.Score = 100;
		button.onClick.Invoke();
		// Crash(2) costs 2 × 40 = 80 points here, so 100 falls to 20. This agrees with the
		// rounded-up cost checked in LevelTests.
		Assert.Equal(20, level.Score);
		bt.Func = "Jump";
		button.onClick.Invoke();
		// A method the receiver lacks is reported as an error rather than ignored.
		Assert.True(Logged("ERROR SendMessage Jump has no receiver!"));
	}

	[Fact]
	public void SwipeTurnsByEighthsAndTouchedObjectsAreLogged()
	{
		Reset();
		GameObject g = new GameObject("Swiper", typeof(Camera));
		SwipRotate swipe = g.AddComponent<SwipRotate>();
		swipe.minSwipeDistX = swipe.minSwipeDistY = 50;
		new GameObject("Target", typeof(Collider)).transform.position = new Vector3(0, 0.1f, 5);
		// An upward swipe of 100 pixels clears the 50-pixel threshold. The touch begins at the
		// centre of a 1280 × 720 screen, where the raycast finds Target just ahead.
		Swipe(new Vector2(640, 360), new Vector2(640, 460));
		Assert.True(Logged("touching object name=Target"));
		Assert.Equal(0.2f, g.transform.position.y, 4);
		// 0.707 is sin 45°, so the swipe turns the camera's up vector by one eighth of a turn.
		Assert.Equal(0.707f, g.transform.up.x, 3);
		Swipe(new Vector2(640, 360), new Vector2(540, 260));
		// After the diagonal swipe, up points to (-0.707, 0.707), which is 45° to the other side
		// of vertical.
		Assert.Equal(-0.707f, g.transform.up.x, 3);
		Assert.Equal(0.707f, g.transform.up.y, 3);
	}

	/// <summary>
	/// Each swipe takes two frames: one with a Began touch and one with an Ended touch. The touches
	/// are then cleared so none lingers into later steps.
	/// </summary>
	static void Swipe(Vector2 from, Vector2 to)
	{
		Host.SetTouches(new Touch { position = from, phase = TouchPhase.Began });
		Host.Step();
		Host.SetTouches(new Touch { position = to, phase = TouchPhase.Ended });
		Host.Step();
		Host.SetTouches();
	}

	[Fact]
	public void GamepadTestLogsEachButtonAndAxis()
	{
		Reset();
		new GameObject("Pad", typeof(AxisTEST));
		Host.SetKey(KeyCode.JoystickButton3, true);
		Host.SetAxis("Joystick Axis 5", 0.25f);
		Host.Step();
		// Each button and axis is logged once in a single frame, 18 lines in all. Only the held
		// JoystickButton3 logs True, and only axis 5 logs its 0.25.
		Assert.Equal(18, Count("Bouton "));
		Assert.Equal(1, Count("Bouton True"));
		Assert.Equal(1, Count("Bouton 0.25"));
	}

	[Fact]
	public void ResizeGuiFillsTheScreenWithTheBackgroundAndScalesTheRest()
	{
		Reset();
		Host.SetScreen(960, 640);
		GUITexture background = new GameObject("Background", typeof(GUITexture)).GetComponent<GUITexture>();
		GUITexture icon = new GameObject("Icon", typeof(GUITexture)).GetComponent<GUITexture>();
		icon.pixelInset = new Rect(10, 20, 120, 60);
		background.gameObject.AddComponent<ResizeGUI>();
		icon.gameObject.AddComponent<ResizeGUI>();
		Host.Step();
		// The background's inset is the full 960 × 640 screen, centred on its position.
		Assert.Equal(new Rect(-480, -320, 960, 640), background.pixelInset);
		// The icon's inset doubles, so (10, 20, 120, 60) becomes (20, 40, 240, 120).
		Assert.Equal(new Rect(20, 40, 240, 120), icon.pixelInset);
		// A zero scale makes Unity draw a GUITexture at its pixelInset size in pixels.
		Assert.Equal(Vector3.zero, icon.transform.localScale);
	}
}
