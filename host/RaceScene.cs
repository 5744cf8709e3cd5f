// Part of the host, the start: stands in for the Unity scene files of the races (GameScene_NN and
// the developer's TestScene), all on one placeholder course.
using UnityEngine;
using static Host.Build;

namespace Host
{
	public static partial class SceneTable
	{
		/// <summary>
		/// The placeholder course of every race-like scene: the sled falls down a straight drop, and
		/// trigger volumes that span the drop lie across its path at these depths (metres below
		/// the start), in the order the code expects, at least 10 m apart.
		/// </summary>
		public static readonly (string name, float depth)[] Course =
		{
			("StartZone", 1.5f),
			("00.End", 40f),
			("GameTip_01", 60f),
			("1.Check", 100f),
			("RoadSign.0102", 120f),
			("1.Star", 140f),
			("GameTip_02", 190f),
			("1.Continue", 230f),
			("2.Star", 280f),
			("2.Check", 320f),
			("GameTip_03", 360f),
			("3.Star", 420f),
			("3.Check", 560f),
			("GameTip_04", 620f),
			("2.Continue", 900f),
			("01.Start", 1200f),
			("FinishZone", 1300f),
			("01.End", 1340f),
			("StopZone", 1450f),
		};

		public const float CourseLength = 1300f;

		/// <summary>Wide enough that steering never takes the sled off the course.</summary>
		const float CourseWidth = 4000f;

		static void RaceScenes()
		{
			for (int c = 0; c < 15; c++)
				Player.Scenes["GameScene_" + c.ToString("00")] = RaceScene;
			Player.Scenes["TestScene"] = TestScene;
		}

		/// <summary>The developer's TestScene: the kept managers with TestInit, which sets up the
		/// save data, adds its coins and connects, and a race on course m_nTestCourseID, with the
		/// ghost recorder on.</summary>
		static void TestScene()
		{
			Managers();
			TestInit init = Add<TestInit>(Obj("TestInit"));
			init.m_nAddCoin = 1000;
			Race(2);
			RaceSceneManagers();
			Racing(true);
			Recorders();
		}

		/// <summary>GameScene_NN: GameManager&lt;N&gt; racing on the placeholder course.</summary>
		static void RaceScene()
		{
			string scene = Application.loadedLevelName;
			int course = int.Parse(scene.Substring(scene.Length - 2));
			GameManager gm = Race(course);
			RaceSceneManagers();
			if (course < 5)
				Racing(Develop);
			if (Develop)
			{
				Recorders();
				// With the recorders in the scene the game races the inspector's bob kind, which the
				// developer sets to the bob selected.
				gm.m_nBobKind = CXMLManager.m_nBobSelect;
			}
		}

		/// <summary>RacingManager, on courses 0-4: the ghost sled that a recorded run moves, in the
		/// ghost's colour. With record set (the developer's set-up, with its Recorders), RacingControl
		/// records the player's run instead.</summary>
		static void Racing(bool record)
		{
			GameObject racing = Obj("RacingManager");
			RacingManager rm = Add<RacingManager>(racing);
			rm.m_clsRacingControl = Add<RacingControl>(racing);
			rm.m_isSaveDevelop = record;
			rm.m_matBobsleigh = new Material[5];
			for (int i = 0; i < 5; i++)
				rm.m_matBobsleigh[i] = new Material { name = "m_matBobsleigh[" + i + "]" };

			GameObject ghost = rm.m_objRacer = Obj("GhostSleigh");
			Add<MeshRenderer>(ghost);
			rm.m_trsMove = ghost.transform;
			rm.m_objMainChar = rm.m_objChar = Obj("GhostChar", ghost);
			Add<MeshRenderer>(rm.m_objChar);
			Animation clips = Add<Animation>(rm.m_objMainChar);
			foreach (string clip in SledClips)
				clips.AddClip(clip);
			Add<ObjAnimation>(rm.m_objMainChar);
			EffectRender effect = rm.m_clsEffect = Add<EffectRender>(ghost);
			effect.m_partCenterRearLeft = Particles("GhostCenterRearLeft", ghost);
			effect.m_partCenterRearRight = Particles("GhostCenterRearRight", ghost);
			effect.m_partLeftCrash = Particles("GhostLeftCrash", ghost);
			effect.m_partRightCrash = Particles("GhostRightCrash", ghost);
			effect.m_partTopCrash = Particles("GhostTopCrash", ghost);
			effect.m_trailLeft = Add<TrailRenderer>(Obj("GhostTrailLeft", ghost));
			effect.m_trailRight = Add<TrailRenderer>(Obj("GhostTrailRight", ghost));
		}

		static void RaceSceneManagers()
		{
			ReplayManager replay = Add<ReplayManager>(Obj("ReplayManager"));
			replay.m_v3CameraPos = new[] { new Vector3(0f, -10f, -30f), new Vector3(0f, -1200f, -30f) };
			replay.m_v3CameraRot = new[] { Vector3.zero, Vector3.zero };
			replay.m_isFollowCam = new[] { false, true };
			foreach (ReplayTrigger t in Triggers<ReplayTrigger>(".Start", ".End"))
				t.m_objReplayManager = replay;
			Coins();
		}

		/// <summary>CoinControl and its coin template, which it copies to each place in the
		/// course's _Coin_ data: a coin with its shadow, a trigger as thick as the course's zones,
		/// and the Fly clip it plays when taken.</summary>
		static void Coins()
		{
			GameObject control = Obj("CoinControl");
			CoinControl coins = Add<CoinControl>(control);
			GameObject coin = coins.m_objCoinData = Obj("Coin", control);
			CoinTrigger trigger = Add<CoinTrigger>(coin);
			trigger.m_meshRender = Add<MeshRenderer>(coin);
			trigger.m_meshRenderShadow = Add<MeshRenderer>(Obj("CoinShadow", coin));
			BoxCollider box = Add<BoxCollider>(coin);
			box.size = new Vector3(4f, 6f, 4f);
			box.isTrigger = true;
			trigger.m_clsCollider = box;
			Add<Animation>(coin).AddClip("Fly");
			trigger.m_clsAni = Add<ObjAnimation>(coin);
			coin.SetActive(false);
		}

		/// <summary>The developer's recorders: runs (F5/F6 full, F7/F8 partial) and coins (hold
		/// Space). They write into Resources/ under the save folder, which the developer's device
		/// has and the game never makes.</summary>
		static void Recorders()
		{
			System.IO.Directory.CreateDirectory(System.IO.Path.Combine(Application.persistentDataPath, "Resources"));
			Add<SavePlayControl>(Obj("SavePlayControl"));
			Add<SaveCoinZone>(Obj("SaveCoinZone"));
		}

		/// <summary>GameManager&lt;N&gt; with its sled, cameras, stars and effects, and the course's
		/// triggers (the replay zones only where a ReplayManager is); the scene-specific managers
		/// are added by each scene.</summary>
		static GameManager Race(int course, bool replayZones = true)
		{
			GameManager gm = Add<GameManager>(Obj("GameManager" + course));
			gm.m_nTestCourseID = course;
			gm.m_fCourseLen = CourseLength;
			gm.m_fContinueChk1 = Depth("1.Continue");
			gm.m_fContinueChk2 = Depth("2.Continue");
			gm.m_matBobsleigh = new Material[5];
			for (int i = 0; i < 5; i++)
				gm.m_matBobsleigh[i] = new Material { name = "m_matBobsleigh[" + i + "]" };
			gm.m_objCourse = new GameObject[0];
			gm.m_naZoomCourse = gm.m_naHighCourse = gm.m_naSliderCourse = gm.m_naJumpCourse = gm.m_naUnderSkate = new int[0];
			gm.m_faJumpGravity = new float[0];
			gm.m_nMaxCourseUnit = 1;
			gm.m_fBreakValue = 0.1f;

			// The sled lies on its side, so that its -x axis, the way GameStart pushes it, points
			// down the drop.
			GameObject sled = Obj("BobSleigh");
			sled.transform.rotation = Quaternion.Euler(0f, 0f, 90f);
			Add<Rigidbody>(sled).useGravity = false;
			Add<BoxCollider>(sled);
			Add<MeshRenderer>(sled);
			gm.m_trsMove = sled.transform;
			gm.m_objMainChar = Obj("MainChar", sled);
			Animation clips = Add<Animation>(gm.m_objMainChar);
			foreach (string clip in SledClips)
				clips.AddClip(clip);
			Add<ObjAnimation>(gm.m_objMainChar);
			// The skates ride the ice: each has a trail trigger that touches the track below.
			foreach (string trail in new[] { "LeftSkateTrail", "RightSkateTrail" })
			{
				GameObject skate = Obj(trail, sled);
				Add<BoxCollider>(skate).isTrigger = true;
				Add<EffectTrigger>(skate);
			}
			GameObject skateReal = Obj("Skate_Real", sled);
			GameObject skateSupport = Obj("Skate_Support", sled);
			gm.m_objLeftSkate = Obj("LeftSkate", skateReal);
			gm.m_objRightSkate = Obj("RightSkate", skateReal);
			gm.m_objLeftSkateSupport = Obj("LeftSkateSupport", skateSupport);
			gm.m_objRightSkateSupport = Obj("RightSkateSupport", skateSupport);
			gm.m_objLeftSkateView = Obj("LeftSkateView", sled);
			gm.m_objRightSkateView = Obj("RightSkateView", sled);
			gm.m_objLeftCrash = Obj("LeftCrash", sled);
			gm.m_objRightCrash = Obj("RightCrash", sled);
			Obj("BobSleighClone");

			GameObject cameras = Obj("CameraControl");
			CameraControl cam = Add<CameraControl>(cameras);
			gm.m_clsCamera = cam;
			gm.m_objNormalCamera = Obj("NormalCamera", cameras);
			Add<Camera>(gm.m_objNormalCamera);
			gm.m_objFocusCamera = Obj("FocusCamera", cameras);
			Add<Camera>(gm.m_objFocusCamera);
			cam.m_clsGameManager = gm;
			cam.m_trsMove = sled.transform;
			cam.m_trsFocusMove = Obj("FocusMove", sled).transform;
			cam.m_trsChar = gm.m_objMainChar.transform;
			cam.m_trsMainCam = gm.m_objNormalCamera.transform;
			cam.m_v3CameraInit = new Vector3(0f, 5f, -20f);

			gm.m_objStar = new GameObject[3];
			gm.m_objStarRender = new MeshRenderer[3];
			for (int i = 0; i < 3; i++)
			{
				GameObject star = gm.m_objStar[i] = Obj("Star" + (i + 1));
				star.transform.position = new Vector3(0f, -Depth((i + 1) + ".Star"), 0f);
				Add<Animation>(star).AddClip("Jump");
				Add<ObjAnimation>(star);
				gm.m_objStarRender[i] = Add<MeshRenderer>(star);
			}

			GameObject effects = Obj("EffectControl");
			EffectControl effect = Add<EffectControl>(effects);
			effect.m_clsGameManager = gm;
			effect.m_Rigidbody = sled.GetComponent<Rigidbody>();
			effect.m_trailLeft = Add<TrailRenderer>(Obj("TrailLeft", effects));
			effect.m_trailRight = Add<TrailRenderer>(Obj("TrailRight", effects));
			effect.m_trailLeft.enabled = effect.m_trailRight.enabled = false;
			effect.m_partCenterRearLeft = Particles("CenterRearLeft", effects);
			effect.m_partCenterRearRight = Particles("CenterRearRight", effects);
			effect.m_partLeftCrash = Particles("LeftCrashEffect", effects);
			effect.m_partRightCrash = Particles("RightCrashEffect", effects);
			effect.m_partTopCrash = Particles("TopCrashEffect", effects);
			effect.m_partFinishCrash = Particles("FinishCrash", effects);
			effect.m_partFrontLeft = Particles("FrontLeft", effects);
			effect.m_partFrontRight = Particles("FrontRight", effects);
			effect.m_partSuddenEffect = Particles("SuddenEffect", effects);
			effect.m_partMountainCrash = Particles("MountainCrash", effects);
			effect.m_objSuddenEffect = effect.m_partSuddenEffect.gameObject;
			effect.m_partStarEffect = new[] { Particles("StarEffect1", effects), Particles("StarEffect2", effects), Particles("StarEffect3", effects) };
			foreach (EffectTrigger trail in sled.GetComponentsInChildren<EffectTrigger>(true))
				trail.m_objEffectControl = effect;

			// The ice under the skates, the whole way down.
			GameObject track = Obj("Track");
			track.transform.position = new Vector3(0f, -Depth("StopZone") / 2f, 0f);
			BoxCollider ice = Add<BoxCollider>(track);
			ice.size = new Vector3(CourseWidth, Depth("StopZone") + 20f, CourseWidth);
			ice.isTrigger = true;

			foreach ((string name, float depth) in Course)
			{
				if (!replayZones && (name.EndsWith(".Start") || name.EndsWith(".End")))
					continue;
				GameObject zone = Obj(name);
				zone.transform.position = new Vector3(0f, -depth, 0f);
				BoxCollider box = Add<BoxCollider>(zone);
				// Thick enough that a fast sled can't step over one between two frames.
				box.size = new Vector3(CourseWidth, name == "StartZone" ? 0.5f : 6f, CourseWidth);
				box.isTrigger = true;
				if (name.StartsWith("GameTip"))
					Add<TipTrigger>(zone).m_objGameManager = gm;
				else if (name.StartsWith("RoadSign"))
					Add<UITrigger>(zone);
				else if (!name.EndsWith(".Start") && !name.EndsWith(".End"))
					Add<GameTrigger>(zone).m_objGameManager = gm;
				else
					Add<ReplayTrigger>(zone);
			}
			return gm;
		}

		/// <summary>The rider's clips, on the sled and on the ghost's.</summary>
		static readonly string[] SledClips = { "StartReady", "StartIdle", "StartRun", "RideBob", "RideIdle", "DangerIdle",
			"ArrowLeft", "ArrowRight", "MidRideLeft", "MidRideRight", "CenterRearLeft", "CenterRearRight",
			"RearDownLeft", "RearDownRight", "RearDown", "MidRide", "CenterRear" };

		static float Depth(string zone)
		{
			foreach ((string name, float depth) in Course)
				if (name == zone)
					return depth;
			return 0f;
		}

		/// <summary>An effect, off until the game turns it on.</summary>
		static ParticleRenderer Particles(string name, GameObject parent)
		{
			ParticleRenderer effect = Add<ParticleRenderer>(Obj(name, parent));
			effect.enabled = false;
			return effect;
		}

		static System.Collections.Generic.IEnumerable<T> Triggers<T>(params string[] suffixes) where T : Component
		{
			foreach (GameObject go in Player.Objects)
				foreach (string suffix in suffixes)
					if (go.name.EndsWith(suffix) && go.GetComponent<T>() != null)
						yield return go.GetComponent<T>();
		}
	}
}
