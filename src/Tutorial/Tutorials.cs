/*
 * Declares tutorial stage and window-button enums, plus a generic delegate mapping values to
 * objects.
 */
using UnityEngine;

namespace Tutorial {
	/// <summary>
	/// Stages number 0 through 6 in declaration order.
	/// </summary>
	public enum STATE {
	OPENING = 0,
		DRAFT,
		TRAINING,
		MATCH,
		ORGANIZATION,
		ENDING,
		COMPLETE,
	}
	public enum WINDOWTYPE {
		BUTTON_NONE,
		BUTTON_OK,
	}

}

namespace Util {
	public delegate object SorterFunc<T>(T t);
}
