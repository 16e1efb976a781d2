/*
 * Builds small scenes by hand to test helper components one at a time. The first is a Spawner pool
 * that hands out inactive copies and makes new ones when it runs empty. The second scene holds
 * camera following, parallax, fades, blinks, an FPS counter, device details, a delayed sound,
 * platform hiding, a bonus object tied to another screen's transform, and a collider overlap
 * check. Each of these is checked after a set time.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class HelperTests : Playing
{
	[Fact]
	public void TheSpawnerPoolsCopiesAndMakesMoreWhenEmpty()
	{
		Spawner spawner = null;
		// RegisterScene takes a builder that runs when the level loads, so these locals are filled
		// only after LoadLevel.
		Engine.RegisterScene("Pool", () =>
		{
			spawner = new GameObject("Spawner").AddComponent<Spawner>();
			GameObject original = new GameObject("Coin");
			original.AddComponent<SpriteRenderer>();
			spawner.original = original.AddComponent<Spawnable>();
			spawner.amount = 2;
		});
		Application.LoadLevel("Pool");

		// With amount 2, two copies are made up front, inactive and parented under the spawner,
		// and each has its own renderer rather than the original's.
		Assert.Equal(2, spawner.list.Count);
		Assert.False(spawner.list[0].gameObject.activeSelf);
		Assert.Same(spawner.transform, spawner.list[0].transform.parent);
		Assert.NotSame(spawner.original.sc, spawner.list[0].sc);
		Spawnable first = spawner.Spawn();
		Assert.True(first.gameObject.activeSelf);
		Assert.Null(first.transform.parent);
		spawner.Spawn();
		// The third Spawn finds the pool empty and instantiates a new copy, which is logged.
		// Retire puts it back in the list, inactive.
		Spawnable extra = spawner.Spawn();
		Assert.True(Logged("INSTANTIATING Coin"));
		Assert.Empty(spawner.list);
		spawner.Retire(extra);
		Assert.Single(spawner.list);
		Assert.False(extra.gameObject.activeSelf);
	}

	[Fact]
	public void SceneHelpersFollowTheCameraBlinkFadeAndHide()
	{
		RepeatedObject repeated = null;
		Parallax parallax = null;
		FadeOut fade = null;
		SpriteBlink blink = null;
		TextMesh fps = null;
		Text details = null;
		AudioSource later = null;
		GameObject hidden = null, bonus = null, screen = null;
		BaseClass a = null, b = null;
		Engine.RegisterScene("Helpers", () =>
		{
			GameObject cam = new GameObject("Camera");
			cam.tag = "MainCamera";
			cam.AddComponent<Camera>();
			// The camera sits at x 30, and the hill and the cloud layer place themselves from it.
			cam.transform.position = new Vector3(30, 0, 0);
			repeated = new GameObject("Hill").AddComponent<RepeatedObject>();
			parallax = new GameObject("Clouds").AddComponent<Parallax>();
			parallax.scale = new Vector2(0.5f, 1f);
			GameObject hint = new GameObject("Hint");
			hint.AddComponent<SpriteRenderer>();
			fade = hint.AddComponent<FadeOut>();
			fade.otherSprites = new BaseClass[0];
			fade.fade = true;
			GameObject star = new GameObject("Star");
			star.AddComponent<SpriteRenderer>();
			blink = star.AddComponent<SpriteBlink>();
			TextMesh title = new GameObject("Title").AddComponent<TextMesh>();
			title.gameObject.AddComponent<TextBlink>().text = title;
			fps = new GameObject("FPS").AddComponent<TextMesh>();
			fps.gameObject.AddComponent<FPS>().text = fps;
			DeviceDetails device = new GameObject("Device").AddComponent<DeviceDetails>();
			details = device.details = device.gameObject.AddComponent<Text>();
			PlaySoundAfter after = new GameObject("Later").AddComponent<PlaySoundAfter>();
			later = after.src = after.gameObject.AddComponent<AudioSource>();
			later.clip = new AudioClip("Jingle", 5f);
			after.seconds = 1f;
			hidden = new GameObject("iOSOnly");
			hidden.AddComponent<PlatformHider>().hideOnDroid = true;
			screen = new GameObject("Screen");
			bonus = new GameObject("Bonus");
			bonus.AddComponent<BonusLivesScreen>().screScreentransform = screen.transform;
			new GameObject("Shot").AddComponent<TakeScreenshot>();
			a = new GameObject("A").AddComponent<BaseClass>();
			a.gameObject.AddComponent<BoxCollider2D>();
			b = new GameObject("B").AddComponent<BaseClass>();
			b.gameObject.AddComponent<BoxCollider2D>();
			b.transform.position = new Vector3(0.9f, 0.9f, 0);
		});
		Application.LoadLevel("Helpers");
		Assert.False(hidden.activeSelf);
		Run(0.5f);

		// With the camera at 30 and a parallax x scale of 0.5, the clouds end at -15 while the
		// hill moves to 40.
		Assert.Equal(40f, repeated.transform.position.x);
		Assert.Equal(-15f, parallax.transform.position.x);
		Assert.True(fade.sc.color.a < 0.1f);
		Assert.True(blink.sc.color.a < 1f);
		Assert.True(GameObject.Find("Title").GetComponent<TextMesh>().color.a < 1f);
		// Run steps at 1/60 s, so the counter reads +60.0.
		Assert.Equal("+60.0", fps.text);
		Assert.StartsWith("DeviceInfo", details.text);
		Assert.False(later.isPlaying);
		// B at (0.9, 0.9) overlaps A at the origin, but at x 1.1 it does not, so the default boxes
		// act as about one unit wide.
		Assert.True(Extensions.Overlaps(a, b));
		b.transform.position = new Vector3(1.1f, 0, 0);
		Assert.False(a.Overlaps(b));
		// Turning off the screen whose transform the bonus object holds is expected to hide the
		// bonus object too.
		screen.SetActive(false);
		Run(1f);
		// The sound set to start after 1 s is playing once 1.5 s have passed in all, and not at
		// 0.5 s.
		Assert.True(later.isPlaying);
		Assert.False(bonus.activeSelf);
		Assert.False(Logged("screenshot"));
	}
}
