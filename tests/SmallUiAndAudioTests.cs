/*
 * Checks small NGUI helpers, timed actions, the Ken Burns slideshow and the audio manager, each
 * built on bare GameObjects and stepped through the host's frame loop. Every test wires only the
 * fields its component reads, then drives it with messages such as OnPress, OnClick and OnRelease,
 * or with frames, and checks the visible result. NoExceptions asserts that no Host.log line starts
 * with "Exception", which catches errors the loop logged instead of throwing.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Small UI pieces and audio.
public class SmallUiAndAudioTests : HostTest
{
	static void NoExceptions() { Assert.DoesNotContain(Host.log, l => l.StartsWith("Exception")); }

	[Fact]
	public void HeaderAnchorAndTouchDownButtonDoWhatTheirCodeSays()
	{
		PlayerDetailsHeader header = new GameObject("header").AddComponent<PlayerDetailsHeader>();
		header.playerDetails = new GameObject("details").AddComponent<UILabel>();
		UIManager ui = new GameObject("ui").AddComponent<UIManager>();
		ui.playerDetailsHeader = header;
		// Setting the name or the rank rewrites the label at once, and SetPlayerEloRank rounds
		// 1412.6 to 1413.
		header.playerName = "Sam";
		header.eloRank = 1200;
		Assert.Equal("Sam  •  1200", header.playerDetails.text);
		PlayerManager.eloRank = 1412.6f;
		ui.SetPlayerEloRank();
		Assert.Equal("Sam  •  1413", header.playerDetails.text);

		// On a 720 x 1280 screen the anchor's proportions scale from a width of 640 and a height
		// of 640 * 1280 / 720 ≈ 1137.8.
		Host.SetScreen(720, 1280, 320f);
		new GameObject("quality").AddComponent<QualityManager>();
		UISprite above = new GameObject("above").AddComponent<UISprite>();
		above.transform.localPosition = new Vector3(0f, 300f, 0f);
		GameObject go = new GameObject("anchored");
		// Built inactive so every component and setting is in place when the anchor wakes on
		// SetActive(true).
		go.SetActive(false);
		UISprite sprite = go.AddComponent<UISprite>();
		BoxCollider box = go.AddComponent<BoxCollider>();
		UITable table = go.AddComponent<UITable>();
		UIPanel panel = go.AddComponent<UIPanel>();
		table.padding = new Vector2(4f, 6f);
		UISizeAnchor anchor = go.AddComponent<UISizeAnchor>();
		anchor.spriteProp = new Vector2(0.5f, 0f);
		anchor.boxColliderProp = new Vector2(0.25f, 0f);
		anchor.tablePadding = new Vector2(0f, 0.01f);
		anchor.localPos = new Vector2(0.1f, 0.5f);
		anchor.panelPos = new Vector2(0f, 0.25f);
		anchor.keepColliderRatio = 1f;
		anchor.spriteTarget = above;
		go.SetActive(true);
		// Sprite width is 0.5 * 640 = 320. A zero proportion leaves padding.x at 4, padding.y is
		// 0.01 * 1137.8 ≈ 11.4, the clip y is 0.25 * 1137.8 ≈ 284.4, and the position is x 0.1 *
		// 640 = 64, y 0.5 * 1137.8 ≈ 568.9.
		Assert.Equal(320, sprite.width);
		Assert.Equal(100, sprite.height);
		Assert.Equal(4f, table.padding.x);
		Assert.Equal(640f * 1280f / 720f * 0.01f, table.padding.y, 3);
		Assert.Equal(640f * 1280f / 720f * 0.25f, panel.baseClipRegion.y, 3);
		Assert.Equal(new Vector3(64f, 640f * 1280f / 720f * 0.5f, 0f), go.transform.localPosition);
		// One frame later y follows the target sprite to 200. The collider is 0.25 * 640 = 160
		// wide and 160 / 4.102564 + 90 = 129 tall, with its centre half its height down.
		Host.RunFrame();
		Assert.Equal(new Vector3(64f, 200f, 0f), go.transform.localPosition);
		Assert.Equal(new Vector3(160f, 160f / 4.102564f + 90f, 0f), box.size);
		Assert.Equal(-box.size.y / 2f, box.center.y);

		// Only the press-down fires onPress: release and click add nothing, and a disabled button
		// ignores presses.
		UIButtonTouchDown button = new GameObject("button").AddComponent<UIButtonTouchDown>();
		int presses = 0;
		button.onPress.Add(new EventDelegate(() => presses++));
		button.gameObject.SendMessage("OnPress", true);
		button.gameObject.SendMessage("OnPress", false);
		button.gameObject.SendMessage("OnClick");
		Assert.Equal(1, presses);
		button.isEnabled = false;
		button.gameObject.SendMessage("OnPress", true);
		Assert.Equal(1, presses);

		// A mouse press and click on a main menu button: no touch is down.
		GameObject menu = new GameObject("menuButton");
		menu.AddComponent<PlayMakerFSM>();
		menu.AddComponent<MainMenuButton>();
		// A main menu button must take press and click without throwing, which NoExceptions checks
		// at the end.
		foreach (object down in new object[] { true, false }) menu.SendMessage("OnPress", down);
		menu.SendMessage("OnClick");

		// The panorama scrolls by a small step each frame, not whole units.
		UIAnchor pano = new GameObject("panorama").AddComponent<UIAnchor>();
		pano.relativeOffset = new Vector2(0.5f, 0.2f);
		pano.gameObject.AddComponent<PanoramaSlider>();
		Host.RunFrame();
		// After one frame x has moved by more than 0.000001 but less than 0.001, and y is
		// unchanged.
		Assert.InRange(pano.relativeOffset.x, 0.500001f, 0.501f);
		Assert.Equal(0.2f, pano.relativeOffset.y);
		NoExceptions();
	}

	[Fact]
	public void DelayedActionWaitsInRealTimeAndAFadeDeactivatesOnlyAtItsChosenEnd()
	{
		new GameObject("tools").AddComponent<DHTools>();
		UIButton target = new GameObject("target").AddComponent<UIButton>();
		int clicks = 0;
		target.onClick.Add(new EventDelegate(() => clicks++));
		DelayedNGUIAction delayed = new GameObject("delayed").AddComponent<DelayedNGUIAction>();
		delayed.target = target.gameObject;
		delayed.delay = 0.5f;
		// With a time scale of 0, game time stands still, so the click can only arrive by counting
		// real time.
		Time.timeScale = 0f;
		// The wait starts from OnClick. After 40 frames there is still no click, one forwarded
		// click lands by frame 60, and it is not repeated.
		delayed.gameObject.SendMessage("OnClick");
		Host.RunFrames(20);
		delayed.gameObject.SendMessage("OnRelease");
		Host.RunFrames(20);
		Assert.Equal(0, clicks);
		Host.RunFrames(20);
		Assert.Equal(1, clicks);
		Host.RunFrames(60);
		Assert.Equal(1, clicks);
		Time.timeScale = 1f;

		// Each pass fades from 1 to 0 in 0.1 s. The object is still active when the tween stops,
		// and a frame later it is deactivated only when the chosen end is zero, the value the fade
		// finished at.
		foreach (DeactivateAfterTween.TweenVal end in new[] { DeactivateAfterTween.TweenVal.zero, DeactivateAfterTween.TweenVal.one })
		{
			GameObject go = new GameObject("fader");
			go.AddComponent<UISprite>();
			TweenAlpha fade = go.AddComponent<TweenAlpha>();
			fade.from = 1f;
			fade.to = 0f;
			fade.duration = 0.1f;
			DeactivateAfterTween deactivate = go.AddComponent<DeactivateAfterTween>();
			deactivate.tweener = fade;
			deactivate.deactivateOnTweenTo = end;
			// onFinished is hooked to the deactivator by method name.
			fade.onFinished.Add(new EventDelegate(deactivate, "OnTweenFinished"));
			Host.RunUntil(() => !fade.enabled, 20);
			Assert.True(go.activeSelf);
			Host.RunFrame();
			Assert.Equal(end == DeactivateAfterTween.TweenVal.one, go.activeSelf);
		}
		NoExceptions();
	}

	/// <summary>
	/// Builds a panel and its blur object, each with a 640 x 156 atlas sprite named after the
	/// object and a disabled fade-to-zero tween. Only panel 0 is the starting panel.
	/// </summary>
	static KenBurnsPanel KenBurns(UIAtlas atlas, int i)
	{
		GameObject go = new GameObject("kenBurns" + i), blur = new GameObject("blur" + i);
		go.SetActive(false);
		foreach (GameObject g in new[] { go, blur })
		{
			UISpriteData data = new UISpriteData { name = g.name, width = 640, height = 156 };
			atlas.spriteList.Add(data);
			UISprite sprite = g.AddComponent<UISprite>();
			sprite.atlas = atlas;
			sprite.spriteName = data.name;
			TweenAlpha fade = g.AddComponent<TweenAlpha>();
			fade.enabled = false;
			fade.to = 0f;
		}
		KenBurnsPanel panel = go.AddComponent<KenBurnsPanel>();
		panel.blurSprite = blur.GetComponent<UISprite>();
		panel.isStartingPanel = i == 0;
		return panel;
	}

	[Fact]
	public void KenBurnsPansAndZoomsThenCrossfadesToTheNextPanel()
	{
		UIAtlas atlas = new GameObject("atlas").AddComponent<UIAtlas>();
		KenBurnsPanel first = KenBurns(atlas, 0), next = KenBurns(atlas, 1);
		first.nextPanel = next;
		first.gameObject.SetActive(true);
		next.gameObject.SetActive(true);
		// After the first frame only the starting panel shows, and the next panel and its blur are
		// hidden.
		Host.RunFrame();
		Assert.False(next.gameObject.activeSelf || next.blurSprite.gameObject.activeSelf);
		// The pan and zoom change the atlas entry itself, so the same UISpriteData is reread, and
		// its width stays within 448 to 640.
		UISpriteData shown = first.imageSprite.GetAtlasSprite();
		float x = shown.x;
		int width = shown.width;
		Host.RunFrames(60);
		Assert.NotEqual(x, shown.x);
		Assert.NotEqual(width, shown.width);
		Assert.InRange(shown.width, 448, 640);

		// Within 540 frames the next panel appears, while the first stays active at depth 1 to
		// fade out above it.
		Assert.True(Host.RunUntil(() => next.gameObject.activeSelf, 9 * 60));
		Assert.True(first.gameObject.activeSelf);
		Assert.Equal(1, first.imageSprite.depth);
		Host.RunFrames(20);
		Assert.InRange(first.imageSprite.alpha, 0.01f, 0.99f);
		// Once hidden, the first panel is reset to depth 0, alpha 1 and sprite x 0, and its blur
		// is hidden with it.
		Assert.True(Host.RunUntil(() => !first.gameObject.activeSelf, 90));
		Assert.False(first.blurSprite.gameObject.activeSelf);
		Assert.Equal(0, first.imageSprite.depth);
		Assert.Equal(1f, first.imageSprite.alpha);
		Assert.Equal(0f, first.imageSprite.GetAtlasSprite().x);
		Host.RunFrames(60);
		Assert.True(next.gameObject.activeSelf && next.blurSprite.gameObject.activeSelf);
		Assert.NotEqual(640, next.imageSprite.GetAtlasSprite().width);
		NoExceptions();
	}

	static AudioLowPassFilter Filter(string name) { return new GameObject(name).AddComponent<AudioLowPassFilter>(); }

	[Fact]
	public void MuteMuffles_UnMuteOpens_AndMusicStartsAtItsTrack()
	{
		// The ambient object is found by its tag. Its child filter becomes the ambient filter and
		// the camera's filter the main listener's, as the name assert shows.
		GameObject ambient = new GameObject("ambient") { tag = "AmbientSounds" };
		Filter("ambientFilter").transform.parent = ambient.transform;
		PlayerController player = new GameObject("player").AddComponent<PlayerController>();
		player.mainCameraTransform = Filter("camera").transform;
		DeckSounds deck = new GameObject("deck").AddComponent<DeckSounds>();
		deck.rollingSound = deck.gameObject.AddComponent<AudioSource>();
		GameObject audio = new GameObject("audio");
		MusicPlayer music = new GameObject("music").AddComponent<MusicPlayer>();
		music.transform.parent = audio.transform;
		music.musicSource = music.gameObject.AddComponent<AudioSource>();
		// Twelve tracks, so that index 11 exists.
		music.tracks = Enumerable.Range(0, 12).Select(i => new AudioClip()).ToArray();
		AudioManager manager = audio.AddComponent<AudioManager>();
		manager.filterFloor = 500f;
		manager.lowPassFilterMusic = Filter("musicFilter");

		AudioManager.Instance.Initialize();
		AudioLowPassFilter[] filters = { manager.lowPassFilterMusic, manager.lowPassFilterAmbient, manager.lowPassFilterMainListener };
		Assert.Equal(new[] { "musicFilter", "ambientFilter", "camera" }, filters.Select(f => f.name));
		// After 70 frames all three filters are open at 22000 Hz and disabled.
		Host.RunFrames(70);
		Assert.All(filters, f => Assert.Equal(22000f, f.cutoffFrequency));
		Assert.DoesNotContain(filters, f => f.enabled);

		// Muting enables the filters at once and sweeps them down. Five frames in, the cutoff and
		// the rolling volume lie between their ends; 30 frames later the cutoff is at the 500
		// floor and the volume is 0.
		manager.MuteAll();
		Assert.All(filters, f => Assert.True(f.enabled));
		Host.RunFrames(5);
		float cutoff = filters[0].cutoffFrequency;
		Assert.InRange(cutoff, 600f, 21000f);
		Assert.InRange(deck.rollingSound.volume, 0.1f, 0.9f);
		Host.RunFrames(30);
		Assert.All(filters, f => Assert.Equal(500f, f.cutoffFrequency));
		Assert.Equal(0f, deck.rollingSound.volume);
		Assert.All(filters, f => Assert.True(f.enabled));

		// Unmuting sweeps the cutoff back to 22000, then disables the filters and restores a
		// rolling volume of 1.
		manager.UnMuteAll();
		Host.RunFrames(5);
		Assert.InRange(filters[0].cutoffFrequency, 600f, 21000f);
		Assert.True(filters[0].enabled);
		Host.RunFrames(70);
		Assert.All(filters, f => Assert.Equal(22000f, f.cutoffFrequency));
		Assert.DoesNotContain(filters, f => f.enabled);
		Assert.Equal(1f, deck.rollingSound.volume);

		// StartPlayingMusic plays track 0, and the other call switches the clip to index 11.
		manager.StartPlayingMusic();
		Assert.Same(music.tracks[0], music.musicSource.clip);
		Assert.True(music.musicSource.isPlaying);
		manager.StartPlayingMusicAtTrackEleven();
		Assert.Same(music.tracks[11], music.musicSource.clip);
		NoExceptions();
	}
}
