// Part of the stand-in for the Unity engine (Unity is not on this machine): the player loop,
// which the host drives frame by frame.
namespace UnityEngine
{
	public static class Player
	{
		private static double s_fixedTime;

		/// <summary>
		/// One frame: Time advanced, Start for components not started yet, FixedUpdate once per
		/// whole fixed step, Update, coroutines, animations and audio, OnGUI, then the
		/// coroutines waiting for the end of the frame.
		/// </summary>
		public static void Frame(float deltaTime)
		{
			Time.frameCount++;
			Time.deltaTime = deltaTime;
			Time.s_time += deltaTime;
			Time.s_realtime += deltaTime;

			Lifecycle.Compact();
			Lifecycle.RunStarts();

			float fixedStep = Time.fixedDeltaTime;
			s_fixedTime += deltaTime;
			while (fixedStep > 0f && s_fixedTime + 1e-6 >= fixedStep)
			{
				s_fixedTime -= fixedStep;
				Time.deltaTime = fixedStep;
				Lifecycle.SendToAll(Messages.Kind.FixedUpdate);
			}
			Time.deltaTime = deltaTime;

			Lifecycle.SendToAll(Messages.Kind.Update);
			Coroutine.RunFrame();
			Lifecycle.Tick(deltaTime);

			GUILayout.BeginPass();
			Lifecycle.SendToAll(Messages.Kind.OnGUI);
			GUILayout.EndPass();

			Coroutine.RunEndOfFrame();
		}

		/// <summary>
		/// Destroys every object (OnDisable, OnDestroy) and forgets registered assets; resets Time,
		/// Input, Screen, Application settings, GUI clicks and labels, and the recorded Android
		/// calls.
		/// </summary>
		public static void Reset()
		{
			Lifecycle.DestroyAll();
			Coroutine.Reset();
			Resources.Reset();
			Time.Reset();
			s_fixedTime = 0.0;
			Input.Reset();
			Screen.Reset();
			Application.Reset();
			GUILayout.Reset();
			AndroidJavaObject.Calls.Clear();
		}
	}
}
