// Stand-in for Pigeon Coop Toolkit's Better Trails, written for Crazy Escape: only the members the game calls.
using UnityEngine;

namespace PigeonCoopToolkit.Effects.Trails
{
    public class Trail : MonoBehaviour
    {
        public bool Emit = true;
    }
}
