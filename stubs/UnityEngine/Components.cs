// Stand-in for the Unity engine: the built-in components src/ uses (Animator, AudioSource,
// UI.Toggle). Nothing is drawn or heard; each prints what it does. Not Unity's code.
using System;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        public void Rebind()
        {
            Console.WriteLine("[Unity] " + name + " Animator.Rebind");
        }
    }

    public class AudioSource : Behaviour
    {
        public void Play()
        {
            Console.WriteLine("[Unity] " + name + " AudioSource.Play");
        }
    }
}

namespace UnityEngine.UI
{
    public class Toggle : MonoBehaviour
    {
        public bool isOn;
    }
}
