/*
 * Pause panel component that UIMain finds under its Pause child.
 */
using UnityEngine;

namespace Calretro.Game.UI
{
    public class UIPause : MonoBehaviour {

        void Start () {
	
	    }

        void Update () {
	
	    }
    }
}
