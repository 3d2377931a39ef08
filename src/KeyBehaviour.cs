using System;
using UnityEngine;

namespace SoDBlackMarketPasswords
{
    /// <summary>
    /// Added by Plugin.Load; handles the password and pin key bindings each frame.
    /// </summary>
    public class KeyBehaviour : MonoBehaviour
    {
        public KeyBehaviour(IntPtr ptr) : base(ptr) { }
    }
}
