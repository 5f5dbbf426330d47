using UnityEngine;

namespace BrireTix.Fluvio.Internal {
	/// <summary>
	/// Provides dummy method to prevent code stripping from taking place.
	/// </summary>
	class Fluvio_PreventCodeStripping {
	
		/// <summary>
		/// Left empty on purpose: it only has to exist, never to run.
		/// </summary>
		private void PreventCodeStripping() {}
	}
}
