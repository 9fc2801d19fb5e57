// Stand-in for the Unity engine, written from the game scripts' calls: Time, Application, Debug
// and Random.
namespace UnityEngine
{
	public static class Time
	{
		static float frameDelta;
		static float currentTime;
		internal static bool inFixedStep;

		/// <summary>Seconds of scaled time since the start.</summary>
		public static float time { get { return currentTime; } }

		/// <summary>The scaled frame time; inside FixedUpdate, the fixed step.</summary>
		public static float deltaTime { get { return inFixedStep ? fixedDeltaTime : frameDelta; } }

		public static float fixedDeltaTime = 0.02f;
		public static float timeScale = 1f;

		internal static void Advance(float frameTime)
		{
			frameDelta = frameTime * timeScale;
			currentTime += frameDelta;
		}

		internal static void Reset()
		{
			frameDelta = 0f;
			currentTime = 0f;
			inFixedStep = false;
			fixedDeltaTime = 0.02f;
			timeScale = 1f;
		}
	}

	public static class Application
	{
		/// <summary>Loads the level at the end of this frame: every scene object goes and the host
		/// builds the new level.</summary>
		public static void LoadLevel(int index)
		{
			Engine.RequestLoad(index);
		}

		/// <summary>Ends the host program once this frame is over.</summary>
		public static void Quit()
		{
			Engine.QuitRequested = true;
		}
	}

	public static class Debug
	{
		/// <summary>False: the stand-in acts as a release player.</summary>
		public static bool isDebugBuild { get { return false; } }

		public static void Log(object message)
		{
			Engine.Output(message == null ? "Null" : message.ToString());
		}

		/// <summary>Draws only in the editor's scene view, so nothing happens here.</summary>
		public static void DrawLine(Vector3 start, Vector3 end) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }

		/// <summary>Pauses the editor; a player ignores it.</summary>
		public static void Break() { }
	}

	public static class Random
	{
		static int currentSeed;
		static System.Random generator = new System.Random(0);

		public static int seed
		{
			get { return currentSeed; }
			set
			{
				currentSeed = value;
				generator = new System.Random(value);
			}
		}

		/// <summary>max is left out, unless min and max are the same.</summary>
		public static int Range(int min, int max)
		{
			return max <= min ? min : generator.Next(min, max);
		}

		/// <summary>Both ends are included.</summary>
		public static float Range(float min, float max)
		{
			return min + (float)generator.NextDouble() * (max - min);
		}
	}
}
