// Stand-in for TargetPRO's targets: a Target names the transform aimed at; a TargetList holds the targets marked.
using System.Collections.Generic;
using UnityEngine;

namespace TargetPro
{
    public struct Target
    {
        public Transform transform;
        public Target(Transform transform) { this.transform = transform; }
    }

    public class TargetList : List<Target> { }
}
