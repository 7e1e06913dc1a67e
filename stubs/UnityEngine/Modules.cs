// Stand-in for Unity's UI, event system, audio mixer, video player and social modules: plain
// holders of what the scripts set and read. The video player plays its clip's length after it is
// enabled, then raises loopPointReached; Social forwards to the active platform.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = "";
        public TextAnchor alignment;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1;
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
    }

    public class Toggle : Selectable
    {
        public bool isOn;
    }

    public class Scrollbar : Selectable
    {
        float scrollValue;

        /// <summary>
        /// Clamped to 0..1, as Unity's scrollbar does.
        /// </summary>
        public float value
        {
            get { return scrollValue; }
            set { scrollValue = Mathf.Clamp01(value); }
        }
    }

    public class HorizontalLayoutGroup : MonoBehaviour
    {
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
    }

    public interface IPointerUpHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }

    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> parameters = new Dictionary<string, float>();

        /// <summary>
        /// Any name is stored and true is returned in this stub; Unity's mixer returns false for a
        /// name that is not an exposed parameter.
        /// </summary>
        public bool SetFloat(string name, float value)
        {
            parameters[name] = value;
            return true;
        }

        /// <summary>
        /// A name that was never set gives false in this stub, while Unity's mixer reads the
        /// current value of any exposed parameter whether or not it was set.
        /// </summary>
        public bool GetFloat(string name, out float value)
        {
            return parameters.TryGetValue(name, out value);
        }
    }
}

namespace UnityEngine.Video
{
    public class VideoClip : Object
    {
        public double length;
    }

    public class VideoPlayer : Behaviour
    {
        public delegate void EventHandler(VideoPlayer source);

        public event EventHandler loopPointReached;
        public VideoClip clip;

        double played;
        bool ended;

        void OnEnable()
        {
            played = 0;
            ended = false;
        }

        void Update()
        {
            if (clip == null || ended)
                return;
            played += Time.deltaTime;
            if (played >= clip.length)
            {
                ended = true;
                loopPointReached?.Invoke(this);
            }
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface IUserProfile
    {
        string userName { get; }
        string id { get; }
        Texture2D image { get; }
    }

    public interface ILocalUser : IUserProfile
    {
        void Authenticate(Action<bool> callback);
        bool authenticated { get; }
    }

    public interface IAchievement
    {
        string id { get; }
        double percentCompleted { get; }
        bool completed { get; }
        DateTime lastReportedDate { get; }
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportProgress(string achievementID, double progress, Action<bool> callback);
        void ReportScore(long score, string board, Action<bool> callback);
        void LoadAchievements(Action<IAchievement[]> callback);
        void ShowLeaderboardUI();
    }
}

namespace UnityEngine.SocialPlatforms.GameCenter
{
    // Imported by GoogleManager, nothing from it is used.
    class GameCenterPlatform
    {
    }
}

namespace UnityEngine.SocialPlatforms.Impl
{
    // Imported by DataStore, nothing from it is used.
    class Achievement
    {
    }
}

namespace UnityEngine.Networking
{
    // Imported by GoogleManager, nothing from it is used.
    class UnityWebRequest
    {
    }
}

namespace UnityEngine
{
    /// <summary>
    /// Forwards to the active platform, set by the platform's Activate.
    /// </summary>
    public static class Social
    {
        public static ISocialPlatform Active { get; set; }

        public static ILocalUser localUser
        {
            get { return Active.localUser; }
        }

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            Active.ReportProgress(achievementID, progress, callback);
        }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            Active.ReportScore(score, board, callback);
        }

        public static void LoadAchievements(Action<IAchievement[]> callback)
        {
            Active.LoadAchievements(callback);
        }

        public static void ShowLeaderboardUI()
        {
            Active.ShowLeaderboardUI();
        }
    }
}
