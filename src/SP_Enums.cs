/*
 * Enumerations for banner alignment, a yes or no flag, and in-app item types.
 */
using UnityEngine;


public enum AMN_BannerAlign {
	Top,
	TopLeft,
	TopRight,
	Bottom,
	BottomLeft,
	BottomRight
}


public enum AN_Bool {
	Yes,
	No
}


public enum AMN_InAppType {
	CONSUMABLE,
	ENTITLED,
	SUBSCRIPTION
}
