using UnityEngine;
using UnityEngine.Tilemaps;
using System;

namespace UnityEngine
{
    public class RuleTile<T> : RuleTile
    {
        /// <summary>
        /// Sealing the override pins the neighbor type to T for every subclass.
        /// </summary>
        public sealed override Type m_NeighborType => typeof(T);

        //we need to separate it up one in the hierarchy because monoscripts can only reference classes that inherit from MonoBehaviour. 
        //It doesn't work if it's a reference to a class that that inherits from MonoBehaviour.
    }
}
