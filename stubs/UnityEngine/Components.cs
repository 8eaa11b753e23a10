// Stand-in for Unity's Animator, rendering, camera and audio components, written for this project
// so its scripts run without Unity. Nothing is drawn or heard: each keeps the state the scripts set.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>An event of an animation clip: at its time the named method is sent to the object.</summary>
    public class AnimationEvent
    {
        public float time;
        public string functionName;
        public float floatParameter;
    }

    /// <summary>
    /// Keeps its parameters. clips, given by the scene, holds the events of the clip that each trigger
    /// plays; a set trigger starts its clip once the one playing has ended, and the clip's events are
    /// sent on scaled time, faster or slower with speed.
    /// </summary>
    public class Animator : Behaviour
    {
        public float speed = 1;
        public Dictionary<string, List<AnimationEvent>> clips = new Dictionary<string, List<AnimationEvent>>();
        [NonSerialized] Dictionary<string, object> parameters = new Dictionary<string, object>();
        [NonSerialized] List<AnimationEvent> playing;
        [NonSerialized] float clipTime;

        public void SetBool(string name, bool value) => parameters[name] = value;
        public void SetFloat(string name, float value) => parameters[name] = value;
        public void SetTrigger(string name) => parameters[name] = true;
        public bool GetBool(string name) => parameters.TryGetValue(name, out object v) && v is bool b && b;

        internal void Step()
        {
            if (playing == null)
            {
                string trigger = clips.Keys.FirstOrDefault(GetBool);
                if (trigger == null)
                {
                    return;
                }
                parameters[trigger] = false;
                playing = clips[trigger].OrderBy(e => e.time).ToList();
                clipTime = 0;
            }
            else
            {
                clipTime += Time.deltaTime * speed;
            }
            while (playing != null && playing.Count > 0 && playing[0].time <= clipTime)
            {
                AnimationEvent e = playing[0];
                playing.RemoveAt(0);
                gameObject.SendMessage(e.functionName, e.floatParameter);
            }
            if (playing != null && playing.Count == 0)
            {
                playing = null;
            }
        }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1;
    }

    public class Sprite : Object
    {
    }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class TrailRenderer : Renderer
    {
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        /// <summary>The clip last played, kept since nothing is heard.</summary>
        public AudioClip lastPlayed;

        public void PlayOneShot(AudioClip clip)
        {
            lastPlayed = clip;
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
        public Color color = Color.white;
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
    }

    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }
}
