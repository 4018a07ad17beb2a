// Stand-in for Unity's UI, events, scene management and video modules: only the members the game's scripts call.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    public class UnityEvent
    {
        readonly List<UnityAction> calls = new List<UnityAction>();

        public void AddListener(UnityAction call) { calls.Add(call); }
        public void Invoke() { foreach (UnityAction call in calls.ToArray()) call(); }
    }

    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> calls = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) { calls.Add(call); }
        public void Invoke(T0 arg0) { foreach (UnityAction<T0> call in calls.ToArray()) call(arg0); }
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite;
    }

    public class RawImage : Behaviour
    {
        public Texture texture;
    }

    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Button : Behaviour
    {
        public UnityEvent onClick = new UnityEvent();
    }

    public class Toggle : Behaviour
    {
        bool on = true;
        public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();

        public bool isOn
        {
            get { return on; }
            set
            {
                if (on == value) return;
                on = value;
                onValueChanged.Invoke(value);
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public enum LoadSceneMode { Single, Additive }

    public static class SceneManager
    {
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        // Done at the end of the frame: the open scene's objects are destroyed, but those kept by DontDestroyOnLoad,
        // then sceneLoaded lets the host build the scene.
        public static void LoadScene(string sceneName)
        {
            Debug.Log("[SceneManager] LoadScene " + sceneName);
            if (Host.Scenes.Contains(sceneName)) Host.pendingScene = sceneName;
            else Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings");
        }

        internal static void Loaded(string sceneName)
        {
            sceneLoaded?.Invoke(new Scene { name = sceneName }, LoadSceneMode.Single);
        }
    }
}

namespace UnityEngine.Video
{
    public enum VideoSource { VideoClip, Url }

    public enum VideoAudioOutputMode { None, AudioSource, Direct, APIOnly }

    public class VideoClip : Object
    {
        public double length;
    }

    // Plays its clip for the clip's length in game time, then stops.
    public class VideoPlayer : Behaviour
    {
        AudioSource target;
        float played;

        public VideoClip clip;
        public VideoAudioOutputMode audioOutputMode;
        public bool isPrepared { get; private set; }
        public bool isPlaying { get; private set; }
        public Texture texture { get; private set; }

        /// <summary>
        /// Both arguments are ignored here, unlike Unity, which turns the given audio track on or
        /// off.
        /// </summary>
        public void EnableAudioTrack(ushort trackIndex, bool enabled) { }
        public void SetTargetAudioSource(ushort trackIndex, AudioSource source) { target = source; }

        /// <summary>
        /// Preparing completes at once in this stub, unlike Unity, where preparation is
        /// asynchronous and isPrepared turns true later.
        /// </summary>
        public void Prepare()
        {
            isPrepared = clip is object;
            texture = isPrepared ? new Texture { name = clip.name } : null;
        }

        public void Play()
        {
            // Play does nothing for an unprepared player here, unlike Unity, which prepares the
            // clip first and then plays it.
            isPlaying = isPrepared;
            played = 0;
            Debug.Log("[Video] " + clip?.name + " plays");
        }

        void Update()
        {
            if (!isPlaying) return;
            played += Time.deltaTime;
            if (played < clip.length) return;
            isPlaying = false;
            target?.Stop();
        }
    }
}
