// Stands in for Marmoset Skyshop's mset.Sky: Apply() makes it the active sky (the mset.Corner enum is in src).
using UnityEngine;

namespace mset
{
	public class Sky : MonoBehaviour
	{
		public static Sky activeSky;

		public void Apply() { activeSky = this; }
	}
}
