/*
 * Tests two front-end building blocks by running frames and reading back the scene. A transition
 * filled with translation, rotation, colour and scale animations is run on a panel. Its timing,
 * its final pose, a jump to its middle and a second run are all checked. A plane mesh is built
 * once from a set size and once from a texture's pixel size through an orthographic camera.
 */
using UnityEngine;
using Xunit;

public class KitTests : Play
{
	/// <summary>
	/// Every animation made here shares one timing, holding for 0.1 s and then playing over 0.25 s,
	/// so it ends at 0.35 s. The animation is fetched back by the integer value of its enum type.
	/// </summary>
	static T Anim<T>(FrontEndTransition transition, FrontEndTransition.AnimTypes type) where T : BaseAnim
	{
		transition.addAnim(type);
		BaseAnim anim = transition.getAnim((int)type);
		anim.Delay = 0.1f;
		anim.Duration = 0.25f;
		return (T)anim;
	}

	[Fact]
	public void PanelTransitionHoldsForDelayThenMovesToItsEnd()
	{
		GameObject root = new GameObject("OldMenus");
		// The manager is disabled so that it leaves this panel to the test.
		root.AddComponent<FrontEndPanelManager>().enabled = false;
		GameObject go = new GameObject("OldPanel");
		go.transform.parent = root.transform;
		FrontEndPanel_old panel = go.AddComponent<FrontEndPanel_old>();
		// Adding the panel component alone brings in a box collider.
		Assert.NotNull(go.GetComponent<BoxCollider>());
		MeshRenderer face = new GameObject("Face").AddComponent<MeshRenderer>();
		face.transform.parent = go.transform;
		face.sharedMaterial = new Material { color = new Color(0.5f, 0.5f, 0.5f) };

		// The panel runs whatever transition sits in its slot for EnterForwards.
		FrontEndTransition enter = (FrontEndTransition)ScriptableObject.CreateInstance(typeof(FrontEndTransition));
		TranslationAnim move = Anim<TranslationAnim>(enter, FrontEndTransition.AnimTypes.TranslationAnim);
		move.To = new Vector3(5, 0, 0);
		RotationAnim turn = Anim<RotationAnim>(enter, FrontEndTransition.AnimTypes.RotationAnim);
		turn.To = Quaternion.Euler(0, 0, 90);
		ColorAnim tint = Anim<ColorAnim>(enter, FrontEndTransition.AnimTypes.ColorAnim);
		tint.To = Color.red;
		ScaleAnim grow = Anim<ScaleAnim>(enter, FrontEndTransition.AnimTypes.ScaleAnim);
		grow.To = new Vector3(2, 2, 2);
		panel.TransitionAnims[(int)FrontEndPanel_old.TransitionAnimType.EnterForwards] = enter;

		panel.runTransition(FrontEndPanel_old.TransitionAnimType.EnterForwards);
		// The first frame keeps time at zero, so frame n plays time (n - 2) / 30.
		Player.Frames(5);
		// After five frames the time is 3/30 = 0.1 s, which is still the delay.
		Assert.Equal(0f, go.transform.position.x, 3);
		Player.Frames(1);
		// At 4/30 s the progress is (0.1333 - 0.1) / 0.25 = 0.133, so x is about 0.667.
		Assert.Equal(5 * (4 / 30f - 0.1f) / 0.25f, go.transform.position.x, 3);
		Player.Frames(6);
		// At 10/30 s the progress is 0.933, so x is about 4.667 and the transition is not over.
		Assert.Equal(5 * (10 / 30f - 0.1f) / 0.25f, go.transform.position.x, 3);
		Assert.False(panel.isTransitionFinished());
		// At 11/30 s, about 0.367, the end at 0.35 s has passed.
		Player.Frames(1);
		Assert.True(panel.isTransitionFinished());
		Assert.Equal(5f, go.transform.position.x, 3);
		Assert.Equal(0f, Quaternion.Angle(turn.To, go.transform.rotation), 1);
		Assert.Equal(0.5f, face.sharedMaterial.color.r, 3);
		Assert.Equal(0f, face.sharedMaterial.color.g, 3);
		Assert.Equal(new Vector3(2, 2, 2), go.transform.localScale);

		// The transition jumps to its midpoint, and one frame shows it. That gives half of x, 45
		// of 90 degrees, and green halfway from 0.5 to 0.
		panel.setTransition(FrontEndPanel_old.TransitionAnimType.EnterForwards, 0.5f);
		Player.Frames(1);
		Assert.Equal(2.5f, go.transform.position.x, 3);
		Assert.Equal(45f, Quaternion.Angle(Quaternion.identity, go.transform.rotation), 1);
		Assert.Equal(0.25f, face.sharedMaterial.color.g, 3);
		Assert.False(panel.isTransitionFinished());

		// A second run draws its last frame too.
		panel.runTransition(FrontEndPanel_old.TransitionAnimType.EnterForwards);
		// The restart follows the same clock, so frame 13 is again the first one past the end.
		Player.Frames(12);
		Assert.False(panel.isTransitionFinished());
		Player.Frames(1);
		Assert.Equal(5f, go.transform.position.x, 3);

		// A transition with no animations copies as an empty one.
		Assert.NotNull(((FrontEndTransition)ScriptableObject.CreateInstance(typeof(FrontEndTransition))).Copy());
	}

	[Fact]
	public void PlaneMeshBuildsQuadFromSizeOrTexturePixels()
	{
		// With Width 2 and Height 1 the quad is centred, running from (-1, 0.5) at the top left to
		// (1, -0.5).
		PlaneMesh plane = new GameObject("Plane").AddComponent<PlaneMesh>();
		BoxCollider box = plane.gameObject.AddComponent<BoxCollider>();
		plane.Width = 2;
		plane.Height = 1;
		Camera camera = new GameObject("Gui").AddComponent<Camera>();
		camera.isOrthoGraphic = true;
		camera.orthographicSize = 5;
		PlaneMesh pixels = new GameObject("Pixels").AddComponent<PlaneMesh>();
		pixels.guiCamera = camera;
		pixels.TextureSize = true;
		// With TextureSize set, the size comes from the texture's pixels and the camera's
		// orthographic size.
		pixels.renderer.sharedMaterial = new Material { mainTexture = new Texture2D(240, 160) };
		// A single frame is enough for both meshes to be built.
		Player.Frames(1);

		Mesh mesh = plane.GetComponent<MeshFilter>().sharedMesh;
		Assert.Equal(new Vector3(-1, 0.5f, 0), mesh.vertices[0]);
		Assert.Equal(new Vector3(1, -0.5f, 0), mesh.vertices[2]);
		Assert.Equal(new[] { 0, 2, 1, 0, 3, 2 }, mesh.triangles);
		Assert.Equal(new Vector3(2, 1, 0), mesh.bounds.size);
		// A box collider grows to hold the quad.
		Assert.Equal(new Vector3(2, 1, 1), box.size);

		// 2 * 5 * 240 / 800 = 3 units wide, 2 * 5 * 160 / 800 = 2 high.
		Assert.Equal(3f, pixels.actualWidth, 4);
		Assert.Equal(2f, pixels.actualHeight, 4);
		Assert.Equal(new Vector3(3, 2, 0), pixels.GetComponent<MeshFilter>().sharedMesh.bounds.size);
	}
}
